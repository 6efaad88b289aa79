using System;
using System.Collections.Generic;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Analysis curve: the points of one file with its factor and concentration.
    /// </summary>
    public class clsAnalysisData
    {
        public List<stAnalysisData> arrData = new List<stAnalysisData>();
        public double dFactor;
        public double dConc;

        /// <summary>
        /// Copy with its own point list.
        /// </summary>
        public clsAnalysisData Clone()
        {
            return new clsAnalysisData { arrData = new List<stAnalysisData>(arrData), dFactor = dFactor, dConc = dConc };
        }

        /// <summary>
        /// First and last index of the points whose squared X lies in the range (NaN when none).
        /// </summary>
        public bool getIndexRangeToAxisXSqRange(clsDblRange cRange, ref clsDblRange retIndex)
        {
            retIndex = new clsDblRange(Double.NaN, Double.NaN);
            for (int i = 0; i < arrData.Count; i++)
            {
                if (arrData[i].dFirstSq >= cRange.Min && arrData[i].dFirstSq <= cRange.Max)
                {
                    if (Double.IsNaN(retIndex.Min)) { retIndex.Min = i; }
                    retIndex.Max = i;
                }
            }
            return !Double.IsNaN(retIndex.Min);
        }

        /// <summary>
        /// Min/max of the value (I or I*Q^2) over the points whose X lies in the range; retX holds
        /// the X of the minimum and of the maximum. False when no point lies in the range.
        /// </summary>
        public bool getMaxMinToRangeX(clsDblRange cRange, emMaxMinType emType, ref clsDblRange retX, ref clsDblRange retY)
        {
            return getMaxMinToRange(cRange, emType, false, ref retX, ref retY);
        }

        /// <summary>
        /// Same as getMaxMinToRangeX over the squared X (Guinier).
        /// </summary>
        public bool getMaxMinToRangeXSq(clsDblRange cRange, emMaxMinType emType, ref clsDblRange retX, ref clsDblRange retY)
        {
            return getMaxMinToRange(cRange, emType, true, ref retX, ref retY);
        }

        private bool getMaxMinToRange(clsDblRange cRange, emMaxMinType emType, bool bSq, ref clsDblRange retX, ref clsDblRange retY)
        {
            retX = new clsDblRange(Double.NaN, Double.NaN);
            retY = new clsDblRange(Double.NaN, Double.NaN);
            if (emType == emMaxMinType.None) { return false; }
            foreach (stAnalysisData st in arrData)
            {
                double dX = bSq ? st.dFirstSq : st.dFirst;
                double dY = emType == emMaxMinType.I ? st.dI : st.dIQ2;
                if (dX < cRange.Min || dX > cRange.Max || Double.IsNaN(dY)) { continue; }
                if (Double.IsNaN(retY.Min) || dY < retY.Min) { retY.Min = dY; retX.Min = dX; }
                if (Double.IsNaN(retY.Max) || dY > retY.Max) { retY.Max = dY; retX.Max = dX; }
            }
            return !Double.IsNaN(retY.Max);
        }

        /// <summary>
        /// The points whose X lies in the range. False when the range is not set.
        /// </summary>
        public bool getArrDataToRange(clsDblRange cRange, ref List<stAnalysisData> retArr)
        {
            retArr = new List<stAnalysisData>();
            if (cRange == null || Double.IsNaN(cRange.Min) || Double.IsNaN(cRange.Max)) { return false; }
            retArr = arrData.FindAll(st => st.dFirst >= cRange.Min && st.dFirst <= cRange.Max);
            return true;
        }
    }
}
