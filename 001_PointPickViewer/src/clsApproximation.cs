/*
 * Picks a reduced set of indices from a clsData series, with Col1 as the x (Q) value and Col2 as
 * the y value, inside a Q range. The constructor copies the inputs and resolves the range bounds
 * to the nearest data indices. GetIndexThinOut then gathers the two ends, the positions of the
 * largest and smallest Col2 in range, and the points found by GetIndexInflectionPoint. That method
 * smooths the y values with 21 passes of a 3-point moving average, takes differences, smooths them
 * again, marks flat stretches against a threshold taken from the first y value, and records where
 * the slope changes sign and where flat stretches start and end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PointPickViewer
{
    /// <summary>
    /// データ間引き（データ近似）のクラス
    /// </summary>
    public class clsApproximation
    {
        /// <summary>近似処理範囲</summary>
        public clsImgAggrPrj.clsDblRange Range { get; private set; } = null;
        /// <summary>近似処理データ列</summary>
        public clsData[] Datas { get; private set; } = null;
        /// <summary>近似処理範囲の、先頭データの配列番号</summary>
        public int StartIndex { get; private set; } = -1;
        /// <summary>近似処理範囲の、最終データの配列番号</summary>
        public int LastIndex { get; private set; } = -1;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cRange">近似処理範囲</param>
        /// <param name="arrData">近似処理データ列</param>
        public clsApproximation(
            clsImgAggrPrj.clsDblRange cRange, clsData[] arrData)
        {
            // The range is copied, so later changes to the caller's object do not move this range.
            this.Range = new clsImgAggrPrj.clsDblRange(cRange.Min, cRange.Max);

            this.Datas = new clsData[arrData.Length];
            // A new array, so later changes to which elements the caller's array holds do not
            // affect Datas.
            System.Array.Copy(arrData, this.Datas, arrData.Length);

            // Each bound maps to the entry whose Col1 is nearest, even when that entry lies
            // outside the range. -1 comes back only for an empty array, in which case StartIndex
            // becomes 0 and LastIndex becomes -1.
            this.StartIndex = this.GetIndexApproxQ(this.Range.Min);
            this.LastIndex = this.GetIndexApproxQ(this.Range.Max);
            if (this.StartIndex < 0)
            {
                this.StartIndex = 0;
            }
            if (this.LastIndex < 0)
            {
                this.LastIndex = arrData.Length - 1;
            }
        }
        /// <summary>
        /// 近似処理実施
        /// </summary>
        /// <returns>近似処理で抽出したデータに対応する、データ列配列の配列番号配列</returns>
        public int[] GetIndexThinOut()
        {
            // Indices go in as start, the max/min pair, the last index, then the inflection
            // points; Sort orders them but keeps duplicates, so an index can appear more than
            // once.
            List<int> vecRetIndex = new List<int>();
            // データの先頭
            vecRetIndex.Add(this.StartIndex);

            // 最大値と最小値
            int iIndexMax = this.GetIndexRangeMaxMin(true);
            int iIndexMin = this.GetIndexRangeMaxMin(false);
            int[] wIndexMaxMin = new int[2];
            // The two positions are ordered so the smaller is tested against StartIndex and the
            // larger against LastIndex. Example: start 0, last 10, max at 4, min at 7 gives [4,
            // 7], and both are added.
            if (iIndexMax > iIndexMin)
            {
                wIndexMaxMin[0] = iIndexMin;
                wIndexMaxMin[1] = iIndexMax;
            }
            else
            {
                wIndexMaxMin[0] = iIndexMax;
                wIndexMaxMin[1] = iIndexMin;
            }
            // -1 means no entry has Col1 inside the range.
            if ((this.StartIndex != wIndexMaxMin[0]) && (wIndexMaxMin[0] >= 0))
            {
                vecRetIndex.Add(wIndexMaxMin[0]);
            }
            if ((this.LastIndex != wIndexMaxMin[1]) && (wIndexMaxMin[1] >= 0))
            {
                vecRetIndex.Add(wIndexMaxMin[1]);
            }
            // データの最終
            vecRetIndex.Add(this.LastIndex);

            // 近似により傾きが変わる（左下がりから右下がりに転じる）境界点
            List<int> vecIndex = new List<int>();
            // These indices are already shifted to positions in Datas.
            int[] iIndexLine = this.GetIndexInflectionPoint(this.StartIndex, this.LastIndex);
            vecIndex.AddRange(iIndexLine);
            vecRetIndex.AddRange(vecIndex.ToArray());

            vecRetIndex.Sort();
            return vecRetIndex.ToArray();
        }
        /// <summary>
        /// 引数のQ値の配列番号を取得
        /// </summary>
        /// <param name="dQ">対象Q値（「配列[先頭Q値 + x番目 × Q刻み値]」になっていなくても問題ないこと。）</param>
        /// <returns>対象Q値の配列番号（近似処理範囲に該当するQ値が１つもなければ-1が返る。）</returns>
        private int GetIndexApproxQ(double dQ)
        {
            double dGap = 0.0;
            double dGapMin = double.MaxValue;
            int iRetIndex = -1;
            int iIndexGapMin = -1;
            // データを順次参照し、引数Qに一番近いデータを探す。
            for (int i = 0; i < this.Datas.Length; i++)
            {
                // Absolute Col1 distance; the strict < keeps the first of equally near entries, so
                // dQ = 1.5 with Col1 values 1.0 and 2.0 returns the index of 1.0.
                dGap = dQ - this.Datas[i].Col1;
                dGap = System.Math.Abs(dGap);
                if (dGap < dGapMin)
                {   // 前に検索したQ値よりも近い値を見つけた
                    dGapMin = dGap;
                    iIndexGapMin = i;
                }
            }
            if (iIndexGapMin >= 0)
            {   // 前に検索したQ値よりも近い値が見つかった
                iRetIndex = iIndexGapMin;
            }
            return iRetIndex;
        }
        /// <summary>
        /// 範囲内最大値・最小値に対応する、データ列配列の配列番号を取得
        /// </summary>
        /// <param name="bMax"></param>
        /// <returns>最大値・最小値に該当するデータが見当たらない場合は-1が返る。</returns>
        private int GetIndexRangeMaxMin(bool bMax)
        {
            int iRetIndex = -1;
            double dMaxMin = 0.0;
            if (bMax == true)
            {
                // Starting from the opposite extreme lets the first in-range finite value replace
                // it.
                dMaxMin = double.MinValue;
            }
            else
            {
                dMaxMin = double.MaxValue;
            }
            int iIndexMaxMin = -1;
            for (int i = 0; i < this.Datas.Length; i++)
            {
                // Both range bounds count as inside; the strict comparisons below keep the first
                // occurrence of a tied extreme.
                if ((this.Datas[i].Col1 >= this.Range.Min)
                    && (this.Datas[i].Col1 <= this.Range.Max))
                {   // 範囲内
                    if (bMax == true)
                    {
                        if (this.Datas[i].Col2 > dMaxMin)
                        {   // 値の大きい方を検知
                            dMaxMin = this.Datas[i].Col2;
                            iIndexMaxMin = i;
                        }
                    }
                    else
                    {
                        if (this.Datas[i].Col2 < dMaxMin)
                        {   // 値の小さい方を検知
                            dMaxMin = this.Datas[i].Col2;
                            iIndexMaxMin = i;
                        }
                    }
                }
            }
            if (iIndexMaxMin >= 0)
            {
                iRetIndex = iIndexMaxMin;
            }
            return iRetIndex;
        }
        /// <summary>
        /// データ列から、近似により傾きが変わる（左下がりから右下がりに転じる）境界点を取得。
        /// </summary>
        /// <param name="iStart"></param>
        /// <param name="iLast"></param>
        /// <returns>傾きが変わる（左下がりから右下がりに転じる）箇所に対応するデータ列配列の配列番号配列</returns>
        private int[] GetIndexInflectionPoint(int iStart, int iLast)
        {
            List<int> vecRetIndex = new List<int>();

            // 処理対象の範囲のy値抽出
            double[] arrY = this.GetDoubleData(iStart, iLast);
            // ノイズキャンセル
            double[] arrDataNC = this.GetNoiseCancelData(arrY, 1);
            // Counting the call above, this makes 21 passes of a 3-point average; the first and
            // last values stay fixed in every pass.
            for (int i = 0; i < 20; i++)
            {
                arrDataNC = this.GetNoiseCancelData(arrDataNC, 1);
            }
            // 微分処理
            double[] arrDataDiff = this.GetDifferentialData(arrDataNC);
            // 微分値をノイズキャンセル
            double[] arrDataDiffNC = this.GetNoiseCancelData(arrDataDiff, 1);
            for (int i = 0; i < 20; i++)
            {
                arrDataDiffNC = this.GetNoiseCancelData(arrDataDiffNC, 1);
            }
            // 微分値を用い、微分値が変化していない箇所を抽出する
            double dDataDiffStandard = (System.Math.Log10(arrY[0]));
            dDataDiffStandard += (-1 * 3.0);
            dDataDiffStandard = System.Math.Ceiling(dDataDiffStandard);
            dDataDiffStandard = System.Math.Pow(10, dDataDiffStandard);
            stIntRange[] arrIntRange
                = this.GetRangeNoChange(arrDataDiffNC, dDataDiffStandard);

            // 微分値が変わる境界点
            bool bPositive = false;
            for (int i = 0; i < arrDataDiff.Length; i++)
            {
                // 傾きの変わらない箇所に該当するかどうか確認
                bool bFlgChange = false;
                // Indices inside any flat range are skipped for the sign test.
                for (int j = 0; j < arrIntRange.Length; j++)
                {
                    if ((arrIntRange[j].Start <= i)
                        && (i <= arrIntRange[j].Last))
                    {
                        bFlgChange = true;
                        break;
                    }
                }
                if (bFlgChange == false)
                {
                    if (arrDataDiff[i] < 0.0)
                    {   // 負側突入
                        if (bPositive == false)
                        {   // 正から負に変化した箇所
                            vecRetIndex.Add(i);
                            bPositive = true;
                        }
                    }
                    else if (arrDataDiff[i] > 0.0)
                    {   // 正側突入
                        if (bPositive == true)
                        {   // 負から正に変化した箇所
                            vecRetIndex.Add(i);
                            bPositive = false;
                        }
                    }
                }
            }
            // 傾きの変わらない箇所抽出
            for (int i = 0; i < arrIntRange.Length; i++)
            {
                int iRngChangeIndex = -1;
                for (int j = 0; j < vecRetIndex.Count; j++)
                {
                    if (arrIntRange[i].Start == vecRetIndex[j])
                    {
                        iRngChangeIndex = j;
                        break;
                    }
                }
                if (iRngChangeIndex < 0)
                {
                    vecRetIndex.Add(arrIntRange[i].Start);
                }

                iRngChangeIndex = -1;
                for (int j = 0; j < vecRetIndex.Count; j++)
                {
                    if (arrIntRange[i].Last == vecRetIndex[j])
                    {
                        iRngChangeIndex = j;
                        break;
                    }
                }
                if (iRngChangeIndex < 0)
                {
                    vecRetIndex.Add(arrIntRange[i].Last);
                }
            }
            // データ列配列の配列番号に換算
            for (int i = 0; i < vecRetIndex.Count; i++)
            {
                // Converts local indices to positions in Datas.
                vecRetIndex[i] += iStart;
            }

            return vecRetIndex.ToArray();
        }
        /// <summary>
        /// データ列Yの配列を新たに最配列して返却
        /// </summary>
        /// <param name="iStart">データ列の配列の、コピー開始配列</param>
        /// <param name="iLast">データ列の配列の、コピー終了配列</param>
        /// <returns>データ列Yの配列</returns>
        private double[] GetDoubleData(int iStart, int iLast)
        {
            // Requires iStart <= iLast, both valid indices into Datas.
            double[] arrRet = new double[iLast - iStart + 1];
            for (int i = 0; i < arrRet.Length; i++)
            {
                arrRet[i] = this.Datas[iStart + i].Col2;
            }
            return arrRet;
        }
        /// <summary>
        /// 微分計算
        /// </summary>
        /// <param name="arrData"></param>
        /// <returns></returns>
        private double[] GetDifferentialData(double[] arrData)
        {
            double[] arrRet = new double[arrData.Length];
            for (int i = 0; i < arrData.Length; i++)
            {
                double dTgt = 0.0;
                if (i == 0)
                {
                    dTgt = 0.0;
                }
                else
                {
                    // Backward difference: element i is y[i] - y[i-1], so a sign change at i
                    // refers to the step that ends at i; element 0 is always 0.
                    dTgt = arrData[i] - arrData[i - 1];
                }
                arrRet[i] = dTgt;
            }
            return arrRet;
        }
        /// <summary>
        /// ノイズキャンセル
        /// </summary>
        /// <param name="arrData">データ列</param>
        /// <param name="iBundleHalfWidth">データ列のデータの平均を取る時、ノイズキャンセル対象データを
        /// 中心としたデータ列幅から、対象の左右に片側何個分のデータを取得するかを表す</param>
        /// <returns></returns>
        private double[] GetNoiseCancelData(double[] arrData, int iBundleHalfWidth)
        {
            double[] arrRet = new double[arrData.Length];
            for (int i = 0; i < arrData.Length; i++)
            {
                double dTgt = 0.0;
                // The first and last values are copied unchanged.
                if ((i == 0) || (i == (arrData.Length - 1)))
                {   // 0番目の配列（先頭データ）と最終データは、配列の前や後にデータが足りないため、対象にしない。
                    dTgt = arrData[i];
                }
                else
                {   // 前に2つ、後に2つ　等と取得するデータが足りないこともある
                    double[] wData = null;
                    int iStartIndex = -1;
                    int iLastIndex = -1;
                    // The window is clipped to the array; with half-width 1 every interior index
                    // gets the full 3 values, so [1, 4, 7] gives 4 for the middle one.
                    this.GetBundleIndex(i, iBundleHalfWidth, arrData.Length, out iStartIndex, out iLastIndex);
                    int iDataLength = iLastIndex - iStartIndex + 1;
                    wData = new double[iDataLength];
                    System.Array.Copy(arrData, iStartIndex, wData, 0,
                        iDataLength);
                    dTgt = this.GetAverageData(wData);
                }
                arrRet[i] = dTgt;
            }
            return arrRet;
        }
        /// <summary>
        /// データの配列番号を計算
        /// </summary>
        /// <param name="iOwnIndex">基準となる配列番号</param>
        /// <param name="iHalfWidth">データ列のデータの平均を取る時、ノイズキャンセル対象データを
        /// 中心としたデータ列幅から、対象の左右に片側何個分のデータを取得するかを表す</param>
        /// <param name="iDataLength">データ列の長さ</param>
        /// <param name="retStartIndex">iOwnIndex - iHalfWidthが0未満にならないよう調整済みの配列番号が返却される
        /// 例5 - 2より、配列番号3が返却される。</param>
        /// <param name="retLastIndex">iDataLength - 1以下となるように調整した配列番号が返却される</param>
        private void GetBundleIndex(int iOwnIndex, int iHalfWidth, int iDataLength, 
            out int retStartIndex, out int retLastIndex)
        {
            // Example: own index 1 with half-width 2 gives start -1, clipped to 0.
            retStartIndex = iOwnIndex - iHalfWidth;
            if (retStartIndex < 0)
            {
                retStartIndex = 0;
            }
            retLastIndex = iOwnIndex + iHalfWidth;
            if (retLastIndex >= iDataLength)
            {
                retLastIndex = iDataLength - 1;
            }
        }
        /// <summary>
        /// データの平均値を計算
        /// </summary>
        /// <param name="arrData"></param>
        /// <returns></returns>
        private double GetAverageData(double[] arrData)
        {
            double dRet = 0.0;
            for (int i = 0; i < arrData.Length; i++)
            {
                dRet += arrData[i];
            }
            // Divides by the element count, so the input must not be empty; the callers always
            // pass at least one value.
            dRet = dRet / arrData.Length;
            return dRet;
        }
        /// <summary>
        /// 一定の値以上の変化がない範囲を探す
        /// </summary>
        /// <param name="arrDiff"></param>
        /// <param name="dStandard"></param>
        /// <returns></returns>
        private stIntRange[] GetRangeNoChange(double[] arrDiff, double dStandard)
        {
            List<stIntRange> vecRange = new List<stIntRange>();
            bool bRecord = false;
            int iStart = -1;
            int iLast = -1;

            // Starts at 1 because element 0 of a difference array is the fixed 0 placeholder,
            // which would always count as flat.
            for (int i = 1; i < arrDiff.Length; i++)
            {
                // Strictly below the threshold counts as flat. Example: diffs [0, 1, 20, 2, 3]
                // with threshold 10 give the ranges (1,1) and (3,4).
                if (System.Math.Abs(arrDiff[i]) < dStandard)
                {   // 基準値未満の値
                    if (bRecord == false)
                    {   // 範囲抽出スタート
                        iStart = i;
                        bRecord = true;
                    }
                }
                else
                {
                    if (bRecord == true)
                    {   // 範囲抽出終了
                        // The range ends at the last flat index, just before the first large
                        // difference.
                        iLast = i - 1;
                        vecRange.Add(new stIntRange(iStart, iLast));
                        bRecord = false;
                    }
                }
            }
            // A flat run still open at the end is closed at the last index.
            if (bRecord == true)
            {
                iLast = arrDiff.Length - 1;
                vecRange.Add(new stIntRange(iStart, iLast));
            }
            stIntRange[] arrRet = vecRange.ToArray();
            return arrRet;
        }
    }
    /// <summary>
    /// int値の範囲
    /// </summary>
    public struct stIntRange
    {
        /// <summary>
        /// Start and Last are inclusive indices.
        /// </summary>
        public int Start;
        public int Last;
        /// <summary>Start (the callers of fmMain read the range as Min/Max)</summary>
        public int Min { get { return Start; } }
        /// <summary>Last</summary>
        public int Max { get { return Last; } }
        public stIntRange(int iStart, int iLast)
        {
            this.Start = iStart;
            this.Last = iLast;
        }
    }
}
