/*
 * Keeps one series of clsData samples in a list and derives statistics, extremes and binned plot
 * values from it. Callers fill the list through SetData or AddData. The range methods then pick
 * samples whose Col1 lies inside an inclusive X range and work on Col2 or its log. GetStdDivY
 * builds on GetAverageY and GetCountRangeX, and GetPlotData reads samples through GetOneData by
 * mode.
 */
using System.Collections.Generic;
using clsImgAggrPrj;

namespace PointPickViewer
{
    public class clsPlotData : clsPlotBase
    {
        /// <summary>
        /// ToArray builds a new array on each call, so callers cannot reorder or resize the stored
        /// list through it; the clsData objects inside are still the stored ones.
        /// </summary>
        public clsData[] arrData { get { return m_arrData.ToArray(); } }
        public double Transmittance { get; set; }

        private int m_iColor = -1;
        private List<clsData> m_arrData = new List<clsData>();

        public clsPlotData() : base()
        {
        }
        /// <summary>
        /// The new list holds the same clsData references as the source, so changing a sample
        /// object affects both copies, while adding or removing samples affects only one.
        /// </summary>
        public clsPlotData(clsPlotData cSource) : base()
        {
            Id = cSource.Id;
            PlotFlg = cSource.PlotFlg;
            FileName = cSource.FileName;
            OutputType = cSource.OutputType;

            PlotMode = cSource.PlotMode;
            SubType = cSource.SubType;

            m_iColor = cSource.m_iColor;
            m_arrData = new List<clsData>(cSource.m_arrData);

            Transmittance = cSource.Transmittance;
        }

        /// <summary>
        /// Sums Y over samples with Min &lt;= Col1 &lt;= Max and reports how many were summed. Log
        /// mode skips LogCol2 values that checkDoubleValueEnable rejects; linear mode skips Col2
        /// &lt;= 0. Example: samples (1,2), (2,0), (3,4) with range 1..2 in linear mode return 2
        /// with retCount 1.
        /// </summary>
        public double GetTotalY(bool bLog, clsDblRange cRangeX, ref int retCount)
        {
            int iCount = 0;
            double dTotalY = 0;

            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (cRangeX.Min <= m_arrData[ii].Col1 && cRangeX.Max >= m_arrData[ii].Col1)
                {
                    if (bLog)
                    {
                        if (clsCommonUtil.checkDoubleValueEnable(m_arrData[ii].LogCol2) != false)
                        {
                            dTotalY += m_arrData[ii].LogCol2;
                            iCount++;
                        }
                    }
                    else
                    {
                        if (m_arrData[ii].Col2 > 0)
                        {
                            dTotalY += m_arrData[ii].Col2;
                            iCount++;
                        }
                    }
                }
            }

            retCount = iCount;
            return dTotalY;
        }
        /// <summary>
        /// Returns -1 when no sample lies in range. Unlike GetTotalY, it filters no values, and the
        /// divisor is every in-range sample from GetCountRangeX. Y values 2, 0, 4 average to 2.
        /// </summary>
        public double GetAverageY(bool bLog, clsDblRange cRangeX)
        {
            int iCount = GetCountRangeX(cRangeX);
            double dTotalY = 0;
            double dAve = -1;

            if (iCount > 0)
            {
                for (int ii = 0; ii < m_arrData.Count; ii++)
                {
                    if (cRangeX.Min <= m_arrData[ii].Col1 && cRangeX.Max >= m_arrData[ii].Col1)
                    {
                        if (bLog)
                        {
                            dTotalY += m_arrData[ii].LogCol2;
                        }
                        else
                        {
                            dTotalY += m_arrData[ii].Col2;
                        }
                    }
                }
                dAve = dTotalY / iCount;
            }
            return dAve;
        }
        /// <summary>
        /// Population standard deviation (divides by n, not n-1) around GetAverageY, or -1 when
        /// nothing is in range. Example: Y values 2, 0, 4 give mean 2, squared deviations 0, 4, 4,
        /// and sqrt(8/3) ≈ 1.633.
        /// </summary>
        public double GetStdDivY(bool bLog, clsDblRange cRangeX)
        {
            double dStdDiv = -1;
            int iCount = GetCountRangeX(cRangeX);
            if (iCount > 0)
            {
                double dAve = GetAverageY(bLog, cRangeX);
                double dTotal = 0;
                double dValue = 0;

                for (int ii = 0; ii < m_arrData.Count; ii++)
                {
                    if (cRangeX.Min <= m_arrData[ii].Col1 && cRangeX.Max >= m_arrData[ii].Col1)
                    {
                        dValue = 0;
                        if (bLog)
                        {
                            dValue = m_arrData[ii].LogCol2;
                        }
                        else
                        {
                            dValue = m_arrData[ii].Col2;
                        }
                        dTotal += System.Math.Pow(dAve - dValue, 2);
                    }
                }
                dStdDiv = System.Math.Sqrt(dTotal / iCount);
            }
            return dStdDiv;
        }
        public int GetCountRangeX(clsDblRange cRangeX)
        {
            int iCount = 0;
            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (cRangeX.Min <= m_arrData[ii].Col1 && cRangeX.Max >= m_arrData[ii].Col1)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Finds extremes of the chosen column for samples inside the X range: bX picks Col1 over
        /// Col2, and bLog picks the log form. A range bound that checkDoubleValueEnable rejects is
        /// replaced by the most extreme finite double, which leaves that side open.
        /// </summary>
        public void GetMaxMinValue(bool bLog, bool bX, clsDblRange cRangeX, ref double retMax, ref double retMin)
        {
            retMax = double.NaN;
            retMin = double.NaN;

            double dMax = double.MinValue;
            double dMin = double.MaxValue;
            double dMaxRange = double.MaxValue;
            double dMinRange = double.MinValue;

            if (clsCommonUtil.checkDoubleValueEnable(cRangeX.Min))
            {
                dMinRange = cRangeX.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(cRangeX.Max))
            {
                dMaxRange = cRangeX.Max;
            }

            double dCmpValue = 0;
            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (dMinRange <= m_arrData[ii].Col1 && dMaxRange >= m_arrData[ii].Col1)
                {
                    dCmpValue = 0;
                    if (bLog)
                    {
                        if (bX)
                        {
                            dCmpValue = m_arrData[ii].LogCol1;
                        }
                        else
                        {
                            dCmpValue = m_arrData[ii].LogCol2;
                        }
                    }
                    else
                    {
                        if (bX)
                        {
                            dCmpValue = m_arrData[ii].Col1;
                        }
                        else
                        {
                            dCmpValue = m_arrData[ii].Col2;
                        }
                    }
                    if (clsCommonUtil.checkDoubleValueEnable(dCmpValue) == false)
                    {
                        continue;
                    }

                    if (dMax < dCmpValue)
                    {
                        dMax = dCmpValue;
                    }
                    if (dMin > dCmpValue)
                    {
                        dMin = dCmpValue;
                    }
                }
            }

            // The starting sentinels survive only when no value passed the check, so in that case
            // the outputs stay NaN.
            if (dMax.Equals(double.MinValue) == false)
            {
                retMax = dMax;
            }
            if (dMin.Equals(double.MaxValue) == false)
            {
                retMin = dMin;
            }
        }

        public void SetData(clsData[] arrData)
        {
            m_arrData = new List<clsData>(arrData);
        }

        /// <summary>
        /// Replaces the first sample whose Col1 exactly equals the new one, keeping its position,
        /// or else appends the new sample.
        /// </summary>
        public void AddData(clsData cData)
        {
            int iIndex = -1;

            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (cData.Col1.Equals(m_arrData[ii].Col1))
                {
                    iIndex = ii;
                    break;
                }
            }
            if (iIndex < 0)
            {
                m_arrData.Add(cData);
            }
            else
            {
                m_arrData.RemoveAt(iIndex);
                m_arrData.Insert(iIndex, cData);
            }
        }

        /// <summary>
        /// Splits samples into bins of iSeparate, stores each bin's maximum emModeZ value in retZ
        /// and returns the bin count. An iLast below zero means the last sample.
        /// </summary>
        public int GetPlotData(emDataMode emModeZ, int iStart, int iLast, int iSeparate, ref List<float> retZ)
        {
            retZ = new List<float>();
            try
            {
                if (iLast < 0)
                {
                    iLast = m_arrData.Count - 1;
                }

                // The bin count is (iLast - iStart) / iSeparate in integer division, and the last
                // bin takes the remainder. Example: iStart 0, iLast 10, iSeparate 3 gives three
                // bins over indices 0-2, 3-5 and 6-9; index iLast itself is never read. A quotient
                // of 0 gives no bins.
                int iPlotCnt = (iLast - iStart) / iSeparate - 1;
                double dValue = 0;

                for (int ii = 0; ii <= iPlotCnt; ii++)
                {
                    dValue = 0;
                    int iLoop = iSeparate;
                    if (ii == iPlotCnt)
                    {
                        iLoop = iLast - (iStart + (ii * iSeparate));
                    }

                    double dMax = double.MinValue;
                    int iCount = 0;
                    for (int jj = 0; jj < iLoop; jj++)
                    {
                        int iIndex = iStart + (ii * iSeparate) + jj;
                        // Whatever emModeZ is, only samples whose LogCol2 passes
                        // checkDoubleValueEnable take part; a bin with none of them stays 0.
                        if (clsCommonUtil.checkDoubleValueEnable(GetOneData(iIndex, emDataMode.LogCol2)))
                        {
                            double dCmpValue = GetOneData(iIndex, emModeZ);
                            if (dMax < dCmpValue)
                            {
                                dMax = dCmpValue;
                            }
                            iCount++;
                        }
                    }

                    if (iCount > 0)
                    {
                        dValue = dMax;
                    }

                    retZ.Add((float)dValue);
                    dValue = 0;
                }

            // Fills each 0 from its neighbours: their mean when both are nonzero, else the nonzero
            // one, else it stays 0. The pass runs left to right over values already filled, so
            // [5,0,0,7] becomes [5,5,6,7]. A bin whose true maximum was 0 is filled too.
            for(int ii=0; ii<retZ.Count; ii++)
            {
                if(retZ[ii] == 0)
                {
                    double dTemp = 0;
                    double dBefore = 0;
                    double dAfter = 0;
                    if(ii > 0)
                    {
                        dBefore = retZ[ii - 1];
                    }
                    if(ii < retZ.Count - 1)
                    {
                        dAfter = retZ[ii + 1];
                    }
                    if(dBefore == 0)
                    {
                        if(dAfter != 0)
                        {
                            dTemp = dAfter;
                        }
                    }
                    else
                    {
                        if(dAfter == 0)
                        {
                            if(dBefore != 0)
                            {
                                dTemp = dBefore;
                            }
                        }
                        else
                        {
                            dTemp = (dBefore + dAfter) / 2;
                        }
                    }
                    retZ.RemoveAt(ii);
                    retZ.Insert(ii, (float)dTemp);

                }
            }
            }
            catch (System.Exception)
            {
                // Any exception, such as an index out of range or an iSeparate of 0, yields an
                // empty list and a return of 0.
                retZ.Clear();
            }
            return retZ.Count;
        }

        /// <summary>
        /// Reads the field of the sample at iIndex that the mode selects; a mode with no match
        /// returns 0.
        /// </summary>
        private double GetOneData(int iIndex, emDataMode emMode)
        {
            double dRet = 0;
            if (emMode.Equals(emDataMode.Col1))
            {
                dRet = m_arrData[iIndex].Col1;
            }
            else if (emMode.Equals(emDataMode.LogCol1))
            {
                dRet = m_arrData[iIndex].LogCol1;
            }
            else if (emMode.Equals(emDataMode.Col2))
            {
                dRet = m_arrData[iIndex].Col2;
            }
            else if (emMode.Equals(emDataMode.LogCol2))
            {
                dRet = m_arrData[iIndex].LogCol2;
            }
            else if (emMode.Equals(emDataMode.Se))
            {
                dRet = m_arrData[iIndex].Se;
            }
            return dRet;
        }
    }
}
