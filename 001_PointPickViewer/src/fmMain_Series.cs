/*
 * Turns loaded plot data into Windows Forms chart series and supplies the helpers those series
 * need: point coordinates, colour bands, index lookups, value averaging and resampling, and file
 * loading. GetSeriesMainData and GetSeriesMainDataThinOut share one path: clamp the X window from
 * m_cMainXRange, find the index range with GetIndexApproxQ, build keep flags from log differences
 * of neighbouring values, then walk the index range from high to low through GetMainPoint. Point
 * colours come from GetPointColor, which reads m_dMainPlotColorStdDiv, so SetMainPlotStdDiv has to
 * run before series are built for correct bands. LoadPlotFile tries three .dat parsers in turn and
 * accepts the result only when its output type fits the request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        /// <summary>
        /// Writes the picked value into lblPoint using the format string from
        /// clsCommonUtil.getFormatToString(7), shows DEF_STR in lblOutputType when emOutput is
        /// Undefined, and then refreshes the H/Q label through lblH_Q_SetText.
        /// </summary>
        private void SetPickInfo(emOutputType emOutput, double dPointPick, bool bDef = false)
        {
            clsGuiUtil.lbl_SetTextDouble(lblPoint, dPointPick, clsCommonUtil.getFormatToString(7), false);

            string strOutput = DEF_STR;
            if (!emOutput.Equals(clsImgAggrPrj.emOutputType.Undefined))
            {
                strOutput = GetOutputTypeString(m_emOutputType);
            }
            lblOutputType.Text = strOutput;

            lblH_Q_SetText(m_emOutputType, false);
        }

        /// <summary>
        /// Builds the "PointPick" line on the primary Y axis: one point per entry whose PlotFlg is
        /// set, with X = Id and Y = Data.Col2, and each point labelled with its Id padded to four
        /// digits, so Id 7 shows as "0007". Returns null for null input. The chart type depends on
        /// min(arrData.Length, m_iMainPlotMax) and not on how many points were flagged: 50 entries
        /// with a limit of 200 stay Line, while 300 entries with a limit of 200 compare 200 against
        /// 75 and switch to FastLine.
        /// </summary>
        private Series GetSeriesPointPickData(clsPlotPointData cPlotData)
        {
            if (cPlotData == null)
            {
                return null;
            }
            Series ser = new Series();
            ser.Name = "PointPick";
            ser.LegendText = ser.Name;
            ser.IsVisibleInLegend = true;
            ser.YAxisType = AxisType.Primary;
            for (int i = 0; i < cPlotData.arrData.Length; i++)
            {
                if (cPlotData.arrData[i].PlotFlg)
                {
                    ser.Points.AddXY(cPlotData.arrData[i].Id, cPlotData.arrData[i].Data.Col2);
                    ser.Points[ser.Points.Count - 1].AxisLabel = string.Format("{0:0000}", (cPlotData.arrData[i].Id));
                }
            }
            ser.Color = Color.DarkCyan;
            SeriesChartType chtType = SeriesChartType.Line;
            // A count below the limit is judged by itself, and any larger count is judged by
            // m_iMainPlotMax, so the series becomes FastLine only when the smaller of the two is
            // above 75.
            if (cPlotData.arrData.Length < m_iMainPlotMax)
            {
                // 75件より多いならマーカーを消す
                if (cPlotData.arrData.Length > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            else
            {
                // 75件より多いならマーカーを消す
                if (m_iMainPlotMax > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            // The marker settings below are set for both chart types, but FastLine does not draw
            // markers, so they only show on the Line variant.
            ser.ChartType = chtType;
            ser.BorderWidth = 2;
            ser.MarkerSize = 6;
            ser.MarkerStyle = MarkerStyle.Circle;
            return ser;
        }

        #region 線

        /// <summary>
        /// Same layout as GetSeriesPointPickData, but the Y value is Transmittance and the series
        /// sits on the secondary Y axis, so it can share X positions (the Ids) with the PointPick
        /// line while keeping its own scale.
        /// </summary>
        private Series GetSeriesTransmittance(clsPlotPointData cPlotData)
        {
            if (cPlotData == null)
            {
                return null;
            }
            Series ser = new Series();
            ser.Name = "Transmittance";
            ser.LegendText = ser.Name;
            ser.IsVisibleInLegend = true;
            ser.YAxisType = AxisType.Secondary;
            for (int i = 0; i < cPlotData.arrData.Length; i++)
            {
                if (cPlotData.arrData[i].PlotFlg)
                {
                    ser.Points.AddXY(cPlotData.arrData[i].Id, cPlotData.arrData[i].Transmittance);
                    ser.Points[ser.Points.Count - 1].AxisLabel = string.Format("{0:0000}", (cPlotData.arrData[i].Id));
                }
            }
            ser.Color = Color.DarkOrchid;
            SeriesChartType chtType = SeriesChartType.Line;
            if (cPlotData.arrData.Length < m_iMainPlotMax)
            {
                // 75件より多いならマーカーを消す
                if (cPlotData.arrData.Length > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            else
            {
                // 75件より多いならマーカーを消す
                if (m_iMainPlotMax > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            ser.ChartType = chtType;
            ser.BorderWidth = 2;
            ser.MarkerSize = 6;
            ser.MarkerStyle = MarkerStyle.Circle;
            return ser;
        }

        #endregion 線

        #region 間引き

        // 隣接データの対数差分を返す
        private double[] GetDifferentialData(clsData[] arrData)
        {
            // The result has the same length as the input, and its last slot is always 0 because
            // slot i holds the step from i to i+1. Both values positive gives the LogCol2
            // difference. A sign change in either direction gives a fixed 1. Any zero, or two
            // negative values, leaves 0.
            double[] ret = new double[arrData.Length];
            for (int i = 0; i < arrData.Length-1; i++)
            {
                double tmp = 0;
                if (arrData[i + 1].Col2 > 0 && arrData[i].Col2 > 0)
                {
                    tmp = arrData[i + 1].LogCol2 - arrData[i].LogCol2;
                }
                else if(arrData[i + 1].Col2 < 0 && arrData[i].Col2 > 0)
                {
                    tmp = 1;
                }
                else if (arrData[i + 1].Col2 > 0 && arrData[i].Col2 < 0)
                {
                    tmp = 1;
                }
                ret[i] = tmp;
            }
            return ret;
        }

        // 差分が大きいところに間引かないフラグを立てる
        private bool[] GetNonThinningOutFlg(double[] arrData)
        {
            // An entry is flagged when log10 of its absolute value is above -0.1, which means a
            // magnitude above about 0.794. The fixed 1 written for a sign change gives log10(1) =
            // 0, so every sign change is flagged. Zeros are skipped before Math.Log10 so they
            // never reach log10(0).
            bool[] ret = new bool[arrData.Length];
            for (int i = 0; i < arrData.Length; i++)
            {
                bool bRet = false;
                double dbl = arrData[i];
                if (dbl != 0)
                {
                    if (Math.Log10(Math.Abs(dbl)) > -0.1)
                    {
                        bRet = true;
                    }
                }
                ret[i] = bRet;
            }
            return ret;
        }

        // trueのところのiMarginマージンをとったフラグ配列を返す
        private bool[] GetMarginIndex(bool[] arrData, double[] arrReference, int iMargin)
        {
            // For each true entry this marks the window from i - iMargin up to i + iMargin - 1,
            // clamped to the array. Neighbours are marked only where arrReference is non-zero, but
            // i itself is always marked. The loop then jumps to the window's end. Example with
            // iMargin = 1 and a flag at 5: indices 4 and 5 are considered and scanning resumes at
            // 6.
            bool[] ret = new bool[arrData.Length];
            for (int i = 0; i < arrData.Length; i++)
            {
                // trueなら若干前後をとる
                if (arrData[i])
                {
                    ret[i] = true;

                    // iMargin分の前後をとる
                    int iBefore = i - iMargin;
                    int iAfter = i + iMargin;
                    if (iBefore < 0)
                    {
                        iBefore = 0;
                    }
                    if (iAfter >= arrData.Length)
                    {
                        // Clamping to Length and not Length - 1 is correct here because both loops
                        // below use an exclusive upper bound.
                        iAfter = arrData.Length;
                    }

                    for (int k = iBefore; k < i; k++)
                    {
                        if (arrReference[k] != 0)
                        {
                            ret[k] = true;
                        }
                    }
                    for (int k = i; k < iAfter; k++)
                    {
                        if (arrReference[k] != 0)
                        {
                            ret[k] = true;
                        }
                    }
                    // The for-loop's i++ then moves scanning to iAfter. Any flag inside the window
                    // after i is not handled as a centre of its own.
                    i = iAfter - 1;
                }
            }
            return ret;
        }

        // trueの数を返す
        private int GetEnableNum(bool[] arrData)
        {
            // Counts the true entries; the callers divide this by the data length to get the share
            // of points kept.
            int num = 0;
            for (int i = 0; i < arrData.Length; i++)
            {
                if (arrData[i])
                {
                    num++;
                }
            }
            return num;
        }

        // 範囲内のデータ数を返す
        private int GetRangeDataNum(clsDblRange cRange, clsData[] arrData)
        {
            // Both bounds are inclusive, so a point whose Col1 equals cRange.Min or cRange.Max is
            // counted.
            int num = 0;
            for (int i = 0; i < arrData.Length; i++)
            {
                if (arrData[i].Col1 >= cRange.Min && arrData[i].Col1 <= cRange.Max)
                {
                    num++;
                }
            }

            return num;
        }

        // ある範囲における最大値または最小値のインデックスを返す
        private int GetIndexRangeMaxMin(bool bMax, clsDblRange cRange, clsData[] arrData)
        {
            // Starting at double.MinValue or double.MaxValue lets the first in-range point win.
            // Strict comparisons mean the earliest of equal extremes is kept. The result is -1
            // when no Col1 falls inside cRange (inclusive bounds).
            int ret = -1;
            double maxMin = 0;
            if(bMax)
            {
                maxMin = double.MinValue;
            }
            else
            {
                maxMin = double.MaxValue;
            }
            int tmpIndex=-1;
            for (int i = 0; i < arrData.Length; i++)
            {
                if(arrData[i].Col1 >= cRange.Min && arrData[i].Col1 <= cRange.Max)
                {
                    if(bMax)
                    {
                        if (arrData[i].Col2 > maxMin)
                        {
                            maxMin = arrData[i].Col2;
                            tmpIndex = i;
                        }
                    }
                    else
                    {
                        if (arrData[i].Col2 < maxMin)
                        {
                            maxMin = arrData[i].Col2;
                            tmpIndex = i;
                        }
                    }
                }
            }
            
            if (tmpIndex >= 0)
            {
                ret = tmpIndex;
            }

            return ret;
        }


        // 両端とY軸範囲の最大最小にも間引かないフラグを立てる
        private bool[] GetNonThinningOutFlg(clsData[] arrData)
        {
            // Begins with the flags from large neighbour steps, then forces the first and last
            // index on, along with any point whose value exactly equals m_cMainYRange.Max or Min.
            // LogCol2 is compared when m_bLogY is set and Col2 otherwise, so the chosen value has
            // to be in the same scale as the stored range.
            double[] daData = GetDifferentialData(arrData);
            bool[] ret = GetNonThinningOutFlg(daData);

            for (int i = 0; i < ret.Length; i++)
            {
                if (i == 0 || i == ret.Length - 1)
                {
                    ret[i] = true;
                }

                if (m_bLogY)
                {
                    if (arrData[i].LogCol2 == m_cMainYRange.Max)
                    {
                        ret[i] = true;
                    }
                    if (arrData[i].LogCol2 == m_cMainYRange.Min)
                    {
                        ret[i] = true;
                    }
                }
                else
                {
                    if (arrData[i].Col2 == m_cMainYRange.Max)
                    {
                        ret[i] = true;
                    }
                    if (arrData[i].Col2 == m_cMainYRange.Min)
                    {
                        ret[i] = true;
                    }
                }
            }

            return ret;
        }


        // 表示グラフ 途中でカットするバージョン
        private Series GetSeriesMainDataThinOut(int idx, bool bLogX, bool bLogY, int iRemainder, int iThinningOut, ref bool retAtention, ref int retPointNum)
        {
            // Resets the warning flag first so it reports only this call.
            retAtention = false;

            Series ser = new Series(_cThread.PlotDatas[idx].FileName);
            // The suffix keeps this series' name apart from the plain series built for the same
            // file by GetSeriesMainData.
            ser.Name += "_ThinOut";
            // Every series starts with a point at X = 0 whose Y is NaN, so the point count is one
            // larger than retPointNum.
            ser.Points.AddXY(0, double.NaN);
            double readX = 0;
            double readY = 0;
            // Each unset bound of m_cMainXRange stays at the extreme double, so the window is open
            // on that side.
            double dMaxX = double.MaxValue;
            double dMinX = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dMinX = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dMaxX = m_cMainXRange.Max;
            }

            // The warning threshold is the file's full length times ATENTION_ERROR_RATE, rounded
            // with Math.Round's default to-even rule, even though only the X window is scanned
            // below.
            int iAte = (int)Math.Round(_cThread.PlotDatas[idx].arrData.Length * ATENTION_ERROR_RATE, 0);
            int error = 0;
            int pointNum = 0;

            int iThinNum = 0;
            bool[] bFlgArr = null;
            // With fewer than 100 points inside the X window every index is flagged. Otherwise
            // flags come from the neighbour differences and the kept share picks the thinning
            // step: under 10% kept grows the flags by a margin of 1 (the step stays 100 either
            // way), and over 50% kept sets the step to 0, which keeps only flagged points.
            if (GetRangeDataNum(new clsDblRange(dMinX, dMaxX), _cThread.PlotDatas[idx].arrData) < 100)
            {
                bFlgArr = new bool[_cThread.PlotDatas[idx].arrData.Length];
                for (int i = 0; i < bFlgArr.Length; i++)
                {
                    bFlgArr[i] = true;
                }
            }
            else
            {
                // 絶対値が大きな領域にフラグを立てて
                bFlgArr = GetNonThinningOutFlg(_cThread.PlotDatas[idx].arrData);
                iThinNum = 100;

                //非間引き割合
                double dble = (double)GetEnableNum(bFlgArr) / _cThread.PlotDatas[idx].arrData.Length;
                if (dble < 0.1)
                {
                    double[] daData = GetDifferentialData(_cThread.PlotDatas[idx].arrData);
                    bFlgArr = GetMarginIndex(bFlgArr, daData, 1);
                    dble = (double)GetEnableNum(bFlgArr) / _cThread.PlotDatas[idx].arrData.Length;
                    if (dble < 0.1)
                    {
                        iThinNum = 100;
                    }
                }
                else if(dble > 0.5)
                {
                    iThinNum = 0;
                }

            }

            // The nearest-index lookups return -1 when nothing matches, and the fallbacks widen
            // the scan to the first or last index.
            int iMinIndex = GetIndexApproxQ(dMinX, _cThread.PlotDatas[idx].arrData);
            int iMaxIndex = GetIndexApproxQ(dMaxX, _cThread.PlotDatas[idx].arrData);
            if (iMinIndex < 0)
            {
                iMinIndex = 0;
            }

            if (iMaxIndex < 0)
            {
                iMaxIndex = _cThread.PlotDatas[idx].arrData.Length-1;
            }

            // The loop runs from high index to low, so points are appended in reverse file order.
            // If iMinIndex ends up above iMaxIndex, only the leading NaN point is added.
            for (int i = iMaxIndex; i >= iMinIndex; i--)
            {
                bool bPointEnable = false;
                if (bFlgArr[i])
                {
                    bPointEnable = true;
                }
                else
                {
                    if (iThinNum > 0)
                    {
                        // An unflagged index qualifies when its remainder modulo iThinNum matches
                        // that of the value returned by GetRamdomInt(0).
                        int iRdm = GetRamdomInt(0);
                        if (i % iThinNum == iRdm % iThinNum)
                        {
                            bPointEnable = true;
                        }
                    }
                }

                readX = 0;
                readY = 0;
                Color color = Color.Empty;

                // 暫定的にすべて検査
                bPointEnable = true;

                // Points that GetMainPoint rejects are counted as errors instead of being plotted,
                // and that count drives retAtention.
                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[i], bLogX, bLogY, ref readX, ref readY, ref color))
                {
                    if (bPointEnable)
                    {
                        ser.Points.AddXY(readX, readY);
                        ser.Points[ser.Points.Count - 1].Color = color;
                        ser.Points[ser.Points.Count - 1].MarkerColor = color;
                        ser.Points[ser.Points.Count - 1].MarkerBorderColor = color;
                        ser.Points[ser.Points.Count - 1].MarkerBorderWidth = 1;
                        pointNum++;
                    }
                }
                else
                {
                    error++;
                }
            }
            // For example, if iAte rounds to 5, then five or more rejected points set the warning.
            if (error >= iAte)
            {
                retAtention = true;
            }
            ser.ChartType = SeriesChartType.Line;
            int iSize = 0;
            iSize = 1;
            ser.BorderWidth = iSize;
            retPointNum = pointNum;

            return ser;
        }


        // 表示グラフ　途中でカットするバージョン 1点目と最終値以外は相当する
        private Series GetSeriesThinOutDebug(int idx, bool bLogX, bool bLogY, ref bool retAtention, ref int retPointNum)
        {
            // Unlike the other builders, this one plots block averages of Y against evenly spaced
            // X values instead of the file's own X values, and it returns their count in
            // retPointNum. retAtention is reset but never set here, and the error count is not
            // reported.
            retAtention = false;

            Series ser = new Series(_cThread.PlotDatas[idx].FileName);
            ser.Name += "_Debug";
            
            ser.Points.AddXY(0, double.NaN);
            double readX = 0;
            double readY = 0;
            double dMaxX = double.MaxValue;
            double dMinX = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dMinX = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dMaxX = m_cMainXRange.Max;
            }

            int iMinIndex = GetIndexApproxQ(dMinX, _cThread.PlotDatas[idx].arrData);
            int iMaxIndex = GetIndexApproxQ(dMaxX, _cThread.PlotDatas[idx].arrData);
            if (iMinIndex < 0)
            {
                iMinIndex = 0;
            }

            if (iMaxIndex < 0)
            {
                iMaxIndex = _cThread.PlotDatas[idx].arrData.Length - 1;
            }

            // 最大最小を探す
            double dMaxFindX = double.MinValue;
            double dMinFindX = double.MaxValue;
            Color color = Color.Empty;

            List<double> lstY = new List<double>();

            int error = 0;
            for (int i = iMaxIndex; i >= iMinIndex; i--)
            {
                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[i], bLogX, bLogY, ref readX, ref readY, ref color))
                {
                    if (readX > dMaxFindX)
                    {
                        dMaxFindX = readX;
                    }
                    if (readX < dMinFindX)
                    {
                        dMinFindX = readX;
                    }

                    // Y values are collected in the same high-to-low index order as the loop.
                    lstY.Add(readY);
                }
                else
                {
                    error++;
                }
            }

            // 間引かれた値
            double[] arrYLabel = GetValueThinOut(lstY.ToArray(), 5);

            // X軸に値を満遍なく配置した値
            double[] arrYPoint = GetLabelValueEquality(dMinFindX, dMaxFindX, arrYLabel.Length);
            // Sorting and then reversing gives descending X, which lines up with the high-to-low
            // order of lstY, so the first reduced value gets the largest X.
            Array.Sort(arrYPoint);
            Array.Reverse(arrYPoint);


            // 満遍なく配置したところに値の点をおく
            for (int i = 0; i < arrYPoint.Length; i++)
            {
                ser.Points.AddXY(arrYPoint[i], arrYLabel[i]);

                // Colour is taken from the Y that was actually plotted. When bLogY is set this is
                // a log value, while GetMainPoint colours from the linear Col2.
                color = GetPointColor(arrYLabel[i]);
                ser.Points[ser.Points.Count - 1].Color = color;
                ser.Points[ser.Points.Count - 1].MarkerColor = color;
                ser.Points[ser.Points.Count - 1].MarkerBorderColor = color;
                ser.Points[ser.Points.Count - 1].MarkerBorderWidth = 1;
            }

            ser.ChartType = SeriesChartType.Line;
            int iSize = 0;
            iSize = 1;
            ser.BorderWidth = iSize;
            retPointNum = arrYLabel.Length;

            return ser;
        }

        // 値を少ない個数で抽出する　両端の値は必ず抽出する
        private double[] GetValueThinOut(double[] arrBefore, int iNum)
        {
            // Keeps the first and last values and puts the average of each block of iNum interior
            // values between them. With 12 values and iNum 5 the blocks are 1–5 and 6–10, giving 4
            // results. With 10 values the blocks are 1–5 and 6–8, giving 4 results. A single value
            // comes back twice.
            List<double> lstRet = new List<double>();

            double dStr = arrBefore[0];
            double dLast = arrBefore[arrBefore.Length - 1];
            lstRet.Add(dStr);

            for (int i = 1; i < arrBefore.Length-1; i+=iNum)
            {
                int iSecNum = iNum; //最終周の時の制限
                // The final block is cut off at the last index, since that value is added on its
                // own below.
                if(i + iNum > arrBefore.Length-1)
                {
                    iSecNum = (arrBefore.Length - 1) - i;
                }

                double[] arrSeg = new double[iSecNum];
                Array.Copy(arrBefore, i, arrSeg, 0, iSecNum);
                double dTmp = GetAverageValue(arrSeg);
                lstRet.Add(dTmp);
            }
            lstRet.Add(dLast);

            return lstRet.ToArray();
        }

        // 値を少ない個数で抽出する　両端の値は必ず抽出する
        private float[] GetValueFloatThinOut(float[] arrBefore, int iNum)
        {
            // Same reduction as GetValueThinOut for floats. Array.Copy widens each float into the
            // double segment so GetAverageValue can average it, and each result is narrowed back
            // to float.
            List<float> lstRet = new List<float>();

            double dStr = arrBefore[0];
            double dLast = arrBefore[arrBefore.Length - 1];
            lstRet.Add((float)dStr);

            for (int i = 1; i < arrBefore.Length - 1; i += iNum)
            {
                int iSecNum = iNum; //最終周の時の制限
                if (i + iNum > arrBefore.Length - 1)
                {
                    iSecNum = (arrBefore.Length - 1) - i;
                }

                double[] arrSeg = new double[iSecNum];
                Array.Copy(arrBefore, i, arrSeg, 0, iSecNum);
                double dTmp = GetAverageValue(arrSeg);

                lstRet.Add((float)dTmp);
            }
            lstRet.Add((float)dLast);

            return lstRet.ToArray();
        }

        // 軸用に値を分割する
        private double[] GetLabelValueEquality(double dMin, double dMax, int iSeparate)
        {
            // Splits [dMin, dMax] into iSeparate evenly spaced values. For 0, 10 and 5 this gives
            // 0, 2.5, 5, 7.5, 10. The last slot is set to dMax directly, so accumulated rounding
            // cannot leave it short. With iSeparate = 1 the loop does not run and the result is
            // just dMax.
            double[] ret = new double[iSeparate];
            double dividend = (dMax - dMin)/(iSeparate-1);
            ret[iSeparate-1] = dMax;
            
            for (int i = 0; i < iSeparate-1; i++)
            {
                ret[i] = dMin + (dividend * i);
            }

            return ret;
        }


        // 軸用に値を分割する float
        private float[] GetLabelFloatValueEquality(float fStart, float fLast, int iSeparate)
        {
            // The float version of GetLabelValueEquality, with the same layout: fStart + step·i
            // for every slot except the last, which is set to fLast exactly.
            float[] ret = new float[iSeparate];
            float fDividend = (fLast - fStart) / (iSeparate - 1);
            ret[iSeparate - 1] = fLast;

            for (int i = 0; i < iSeparate - 1; i++)
            {
                ret[i] = fStart + (fDividend * i);
            }

            return ret;
        }

        // 平均値を求める
        private double GetAverageValue(double[] arr)
        {
            // An empty array gives 0/0, which is NaN.
            double dRet = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                dRet += arr[i];
            }
            return dRet / arr.Length;
        }

        /// <summary>
        /// 各データの平均からの偏差の絶対値を求める
        /// </summary>
        public double[] GetVarianceValue(double[] arr, double dAve)
        {
            // The square root of the squared deviation is the absolute deviation, so arr = [1, 4]
            // with dAve = 2 gives [1, 2].
            double[] retAry = new double[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                double dVariance = Math.Pow((arr[i] - dAve), 2);
                retAry[i] = Math.Sqrt(dVariance);
            }

            return retAry;
        }

        #endregion 間引き



        /// <summary>
        /// 表示グラフ
        /// </summary>
        /// <param name="idx">index</param>
        /// <param name="iRemainder">剰余</param>
        /// <param name="iThinningOut">何間隔で間引くか？</param>
        /// <param name="retAtention">返却パラメーター：無効な点が多い場合true</param>
        /// <param name="retPointNum">返却パラメーター：出力したデータ点数</param>
        /// <returns>Series</returns>
        private Series GetSeriesMainData(int idx, bool bLogX, bool bLogY, int iRemainder, int iThinningOut, ref bool retAtention, ref int retPointNum)
        {
            // Shares the flow of GetSeriesMainDataThinOut, but widens sparse flags by a margin of
            // 20 and drops to a thinning step of 25 when fewer than 10% are still kept. The series
            // keeps the file name with no suffix.
            retAtention = false;

            Series ser = new Series(_cThread.PlotDatas[idx].FileName);

            ser.Points.AddXY(0, double.NaN);
            double readX = 0;
            double readY = 0;

            double dMaxX = double.MaxValue;
            double dMinX = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dMinX = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dMaxX = m_cMainXRange.Max;
            }

            int iAte = (int)Math.Round(_cThread.PlotDatas[idx].arrData.Length * ATENTION_ERROR_RATE, 0);
            int error = 0;
            int pointNum = 0;

            int iThinNum = 0;
            bool[] bFlgArr = null;
            // The count uses inclusive X bounds. Files with fewer than 100 points in the window
            // keep every index.
            if(GetRangeDataNum(new clsDblRange(dMinX, dMaxX), _cThread.PlotDatas[idx].arrData) < 100)
            {
                bFlgArr = new bool[_cThread.PlotDatas[idx].arrData.Length];
                for (int i = 0; i < bFlgArr.Length; i++)
                {
                    bFlgArr[i] = true;
                }
            }
            else
            {
                // 絶対値が大きな領域にフラグを立てて
                bFlgArr = GetNonThinningOutFlg(_cThread.PlotDatas[idx].arrData);
                iThinNum = 100;

                //非間引き割合
                double dble = (double)GetEnableNum(bFlgArr) / _cThread.PlotDatas[idx].arrData.Length;
                if (dble < 0.1)
                {
                    double[] daData = GetDifferentialData(_cThread.PlotDatas[idx].arrData);
                    bFlgArr = GetMarginIndex(bFlgArr, daData, 20);
                    dble = (double)GetEnableNum(bFlgArr) / _cThread.PlotDatas[idx].arrData.Length;
                    if (dble < 0.1)
                    {
                        iThinNum = 25;
                    }
                }
                else if (dble > 0.5)
                {
                    iThinNum = 0;
                }
            }

            // Both ends are resolved against Col1 of the same data, so the loop below stays inside
            // the array.
            int iMinIndex = GetIndexApproxQ(dMinX, _cThread.PlotDatas[idx].arrData);
            int iMaxIndex = GetIndexApproxQ(dMaxX, _cThread.PlotDatas[idx].arrData);
            if (iMinIndex < 0)
            {
                iMinIndex = 0;
            }

            if (iMaxIndex < 0)
            {
                iMaxIndex = _cThread.PlotDatas[idx].arrData.Length - 1;
            }

            List<double> lstTmp = new List<double>();
            for (int i = iMaxIndex; i >= iMinIndex; i--)
            {
                bool bPointEnable = false;
                if(bFlgArr[i])
                {
                    bPointEnable = true;
                }
                else
                {
                    if (iThinNum > 0)
                    {
                        // An unflagged index qualifies when its remainder modulo iThinNum matches
                        // that of the value returned by GetRamdomInt(0).
                        int iRdm = GetRamdomInt(0);
                        if (i % iThinNum == iRdm % iThinNum)
                        {
                            bPointEnable = true;
                        }
                    }
                }

                readX = 0;
                readY = 0;
                Color color = Color.Empty;

                // 暫定的にすべて検査
                bPointEnable = true;

                // GetMainPoint fills readX, readY and the colour only on success. Rejected points
                // add to the error count.
                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[i], bLogX, bLogY, ref readX, ref readY, ref color))
                {
                    if (bPointEnable)
                    {
                        ser.Points.AddXY(readX, readY);
                        ser.Points[ser.Points.Count - 1].Color = color;
                        ser.Points[ser.Points.Count - 1].MarkerColor = color;
                        ser.Points[ser.Points.Count - 1].MarkerBorderColor = color;
                        ser.Points[ser.Points.Count - 1].MarkerBorderWidth = 1;
                        pointNum++;

                        lstTmp.Add(readY);
                    }
                }
                else
                {
                    error++;
                }
            }

            // The same threshold rule as in the ThinOut variant: reaching the rounded share of the
            // full file length sets retAtention.
            if(error >= iAte)
            {
                retAtention = true;
            }
            ser.ChartType = SeriesChartType.Line;
            int iSize = 0;
            iSize = 1;

            ser.BorderWidth = iSize;
            retPointNum = pointNum;

            return ser;
        }

        /// <summary>
        /// Scans every point of arrData, comparing dQ with each Col1 against a running distance,
        /// and keeps the last index that passed the test. Returns -1 when no point passes, for
        /// example on an empty array. The series builders replace -1 with the first or last index.
        /// </summary>
        private int GetIndexApproxQ(double dQ, clsData[] arrData)
        {
            double dTmp;
            double dDist = double.MaxValue;
            int iRet = -1;

            int iTmpIndex = -1;

            for (int i = 0; i < arrData.Length; i++)
            {
                // Idx=0が一番小さい値
                dTmp = dQ - arrData[i].Col1;

                if (Math.Abs(dTmp) < dDist)
                {
                    dDist = dTmp;
                    iTmpIndex = i;
                }

            }

            if (iTmpIndex >= 0)
            {
                iRet = iTmpIndex;
            }

            return iRet;
        }

        #region 座標

        /// <summary>
        /// Accepts a point only when LogCol2 passes checkDoubleValueEnable, even for a linear Y
        /// axis, and when the X value in the chosen scale (LogCol1 or Col1) passes too. On success
        /// it writes X and Y in the requested scales and a colour from the linear Col2. On failure
        /// retX and retY are 0 and retColor is left as it was.
        /// </summary>
        private bool GetMainPoint(clsData cData, bool bLogX, bool bLogY, ref double retX, ref double retY, ref System.Drawing.Color retColor)
        {
            bool bRet = false;
            retX = 0;
            retY = 0;
            if (clsCommonUtil.checkDoubleValueEnable(cData.LogCol2))
            {
                bool bEnable = false;
                // X軸ログ
                if (bLogX)
                {
                    if(clsCommonUtil.checkDoubleValueEnable(cData.LogCol1))
                    {
                        bEnable = true;
                    }
                }
                else
                {
                    if (clsCommonUtil.checkDoubleValueEnable(cData.Col1))
                    {
                        bEnable = true;
                    }
                }

                if (bEnable)
                {
                    // X軸ログ
                    if (bLogX)
                    {
                        retX = cData.LogCol1;
                    }
                    else
                    {
                        retX = cData.Col1;
                    }
                    // Y軸ログ
                    if (bLogY)
                    {
                        retY = cData.LogCol2;
                    }
                    else
                    {
                        retY = cData.Col2;
                    }
                    retColor = GetPointColor(cData.Col2);
                    bRet = true;
                }
            }

            return bRet;
        }

        // idx＝iStart~ilastまでのデータの平均を出す
        private double GetDataAverageY(bool bLog, clsDblRange cRangeX, int iStart, int iLast, ref int retTotalCount)
        {
            // Covers files from iStart up to iLast, not including iLast. Each file returns its Y
            // total in cRangeX along with how many values it read, and only files with at least
            // one value count. Files with totals 30 over 3 values and 10 over 2 values give 40 / 5
            // = 8. With no values the result is 0 and retTotalCount stays 0.
            int totalSum = 0;
            int readCount = 0;
            retTotalCount = 0;
            double ave = 0;
            double tmpTotal = 0;
            for (int i = iStart; i < iLast; i++)
            {
                tmpTotal = _cThread.PlotDatas[i].GetTotalY(bLog, cRangeX, ref readCount);
                if (readCount > 0)
                {
                    ave += tmpTotal;
                    totalSum += readCount;
                }
            }

            if (totalSum > 0)
            {
                ave = ave / totalSum;
                retTotalCount = totalSum;
            }

            return ave;
        }

        /// <summary>
        /// The X range is taken from the first and last Col1 of the first file and applies to every
        /// file in the mean. The deviation sum, though, covers all positive Col2 values of every
        /// file and is divided by the count from the mean. Returns -1 when there are no files, the
        /// first file is empty, or no values were counted.
        /// </summary>
        private double GetDataStdDivY()
        {
            double stdDiv = -1;
            int totalCount = 0;
            if (_cThread.PlotDatas.Length != 0)
            {
                if (_cThread.PlotDatas[0].arrData.Length != 0)
                {
                    clsDblRange cRange = new clsDblRange(_cThread.PlotDatas[0].arrData[0].Col1, _cThread.PlotDatas[0].arrData[_cThread.PlotDatas[0].arrData.Length - 1].Col1);
                    double ave = GetDataAverageY(false, cRange, 0, _cThread.PlotDatas.Length, ref totalCount);
                    double total = 0;
                    if(totalCount > 0)
                    {
                        for (int i = 0; i < _cThread.PlotDatas.Length; i++)
                        {
                            
                            for (int j = 0; j < _cThread.PlotDatas[i].arrData.Length; j++)
                            {
                                double temp = 0;
                                if (_cThread.PlotDatas[i].arrData[j].Col2 > 0)
                                {
                                    temp = _cThread.PlotDatas[i].arrData[j].Col2;
                                    total += Math.Pow(ave - temp, 2);
                                }
                                    
                            }
                        }
                        stdDiv = Math.Sqrt(total / totalCount);
                    }
                }
            }

            return stdDiv;
        }

        /// <summary>
        /// Stores the spread in m_dMainPlotColorStdDiv, which GetPointColor uses as the width of
        /// its lowest colour band. Run it before building coloured series.
        /// </summary>
        private void SetMainPlotStdDiv()
        {
            double sttDiv = GetDataStdDivY();
            m_dMainPlotColorStdDiv = sttDiv;
        }

        /// <summary>
        /// Series index idx wraps around the colour table by modulo, so file n and file n + table
        /// length share a colour. An idx of -1 gives Color.Empty.
        /// </summary>
        private System.Drawing.Color GetPlotColor(int idx)
        {
            System.Drawing.Color retColor = System.Drawing.Color.Empty;
            if (idx != -1)
            {
                clsColorInfo clsinfo = CLS_COLORTABLE.getColorInfo(idx % CLS_COLORTABLE.m_arrColorIndex.Length);
                retColor = Color.FromArgb(clsinfo.Alpha, clsinfo.R, clsinfo.G, clsinfo.B);
            }

            return retColor;
        }

        /// <summary>
        /// The bottom stdDiv of m_cMainColorRange maps to the last table colour, and the remaining
        /// span is split into ColorCount equal bands, with higher values getting lower indexes.
        /// With Min 0, Max 100, stdDiv 20 and 8 colours the step is 10: 5 gives index 7, 45 falls
        /// in [40, 50) and gives 8 - 3 = 5, and 100 or more gives 0.
        /// </summary>
        private System.Drawing.Color GetPointColor(double dData)
        {
            System.Drawing.Color retColor = System.Drawing.Color.Empty;
            // 範囲 Q/I0
            double dbl = m_cMainColorRange.Max - m_cMainColorRange.Min;

            // 標準偏差
            double dbl2 = m_dMainPlotColorStdDiv;

            // 刻み幅
            double Sep = (dbl - dbl2) / CLS_COLORTABLE.ColorCount;

            // dData の色格納
            int iTmpIndex = -1;

            // 標準偏差より小さいならば最後の色
            if (dData < (m_cMainColorRange.Min + dbl2))
            {
                iTmpIndex = CLS_COLORTABLE.ColorCount - 1;
            }
            else
            {
                // 範囲を指定
                for (int i = 0; i < CLS_COLORTABLE.ColorCount; i++)
                {
                    double dFrom = m_cMainColorRange.Min + dbl2 + (Sep * i);
                    double dTo = 0;
                    dTo = m_cMainColorRange.Min + dbl2 + (Sep * (i + 1));

                    // 最後の場合は余裕を持たせる
                    if (i == CLS_COLORTABLE.ColorCount - 1)
                    {
                        // The top band ends exactly at Max, so gaps from rounding in Sep cannot
                        // leave values just below Max without a band.
                        dTo = m_cMainColorRange.Max;
                    }

                    // 色格納
                    if (dData >= dFrom && dData < dTo)
                    {
                        iTmpIndex = CLS_COLORTABLE.ColorCount - (i + 1);
                        break;
                    }
                }

                // 標準偏差より小さいならば最後の色
                if (dData <= (m_cMainColorRange.Min + dbl2))
                {
                    iTmpIndex = CLS_COLORTABLE.ColorCount - 1;
                }
                else if (dData >= (m_cMainColorRange.Max))
                {
                    iTmpIndex = 0;
                }
            }

            // When no index was chosen, for example for NaN, which fails every comparison,
            // clsCommonUtil.showMsg is called and Color.Empty is returned.
            if (iTmpIndex < 0 || iTmpIndex >= CLS_COLORTABLE.ColorCount)
            {
                // Error
                clsImgAggrPrj.clsCommonUtil.showMsg("Err!", 0);
            }
            else
            {
                clsColorInfo clsinfo = CLS_COLORTABLE.getColorInfo(iTmpIndex);
                retColor = Color.FromArgb(clsinfo.Alpha, clsinfo.R, clsinfo.G, clsinfo.B);
            }

            return retColor;
        }

        // デバッグ用　送信データ列挙
        private string[] GetDebugSendFile()
        {
            // Collects the text of column 1 from each grid row and skips rows where that cell
            // holds null.
            List<string> ret = new List<string>();
            for (int i = 0; i < dgvDebugSendData.Rows.Count; i++)
            {
                if (dgvDebugSendData.Rows[i].Cells[1].Value != null)
                {
                    ret.Add(dgvDebugSendData.Rows[i].Cells[1].Value.ToString());
                }
            }
            return ret.ToArray();
        }

        #endregion 座標

        #region 色見本

        /// <summary>
        /// Draws a swatch that is 15 pixels wide and NUM_CHT_MAIN_STEP pixels tall: a white
        /// background with a 13×8 block of the series colour at (1, 1). The caller owns the
        /// returned Bitmap and must dispose of it.
        /// </summary>
        private Bitmap GetSampleBmp(int color)
        {
            Color retColor = System.Drawing.Color.Empty;
            retColor = GetPlotColor(color);

            Bitmap retBmp = new Bitmap(15, NUM_CHT_MAIN_STEP);
            using (Graphics g = Graphics.FromImage(retBmp))
            using (SolidBrush br = new SolidBrush(retColor))
            {
                g.FillRectangle(new SolidBrush(Color.White), 0, 0, 15, NUM_CHT_MAIN_STEP);
                g.FillRectangle(br, 1, 1, 13, 8);
            }
            return retBmp;
        }

        #endregion 色見本

        #region 小数点

        /// <summary>
        /// 小数点減らす
        /// </summary>
        private double GetDecimalPlases(double value)
        {
            // The result depends on how value.ToString() formats the number under the current
            // culture, since the code looks for "E-" and for "." in that text.
            string sValue = value.ToString();

            int iAns = 0;

            // In exponent form the power is read straight after "E-", so "1E-05" gives 5 and the
            // method returns 10^5.
            if (Regex.IsMatch(sValue, "E-\\d{1,}"))
            {
                int lastidx = sValue.IndexOf("E-");
                int.TryParse(sValue.Substring(lastidx, sValue.Length - lastidx).Replace("E-", ""), out iAns);
            }
            else
            {
                int pointidx = sValue.IndexOf(".");

                int num = 0;
                // Finds the position of the first non-zero digit. Characters that do not parse,
                // such as "-", count as 0. For "0.005" the point is at 1 and the digit 5 is at 4,
                // so 4 - 1 = 3 and the result is 1000. For "250" the first digit is at 0, so the
                // result is 1.
                for (int i = 0; i < sValue.Length; i++)
                {
                    if (i != pointidx)
                    {
                        int.TryParse(sValue.Substring(i, 1), out num);
                        if (num > 0)
                        {
                            iAns = i;
                            break;
                        }
                    }
                }
                if (pointidx >= 0 && iAns > pointidx)
                {
                    iAns -= pointidx;
                }
            }

            // Returns a power of ten rather than a digit count, after passing it through
            // clsCommonUtil.correctErrorValue.
            return clsImgAggrPrj.clsCommonUtil.correctErrorValue(Math.Pow(10, iAns));
        }

        #endregion 小数点

        #region 描画範囲

        /// <summary>
        /// 実際の描画範囲を取得
        /// </summary>
        private void GetPlotExAreaSize()
        {
            Axis xAxis = chtPointPick.ChartAreas[0].AxisX;
            Axis yAxis = chtPointPick.ChartAreas[0].AxisY;

            double xMin = xAxis.Minimum;
            double yMin = yAxis.Minimum;
            double xMax = xAxis.Maximum;
            double yMax = yAxis.Maximum;

            // The method returns before converting anything if any axis bound fails
            // checkDoubleValueEnable, so the stored pixel corners keep their old values.
            if (!clsCommonUtil.checkDoubleValueEnable(xMin)
                || !clsCommonUtil.checkDoubleValueEnable(xMax)
                || !clsCommonUtil.checkDoubleValueEnable(yMin)
                || !clsCommonUtil.checkDoubleValueEnable(yMax))
            {
                return;
            }

            // 値から対応するピクセル座標を返却
            xMin = xAxis.ValueToPixelPosition(xMin);
            xMax = xAxis.ValueToPixelPosition(xMax);
            yMin = yAxis.ValueToPixelPosition(yMin);
            yMax = yAxis.ValueToPixelPosition(yMax);

            clsCommonUtil.checkMaxMin(ref xMax, ref xMin);
            clsCommonUtil.checkMaxMin(ref yMax, ref yMin);

            POINTPICK_PLT_AREA_PX_ST.X = (float)xMin;
            POINTPICK_PLT_AREA_PX_LT.X = (float)xMax;
            POINTPICK_PLT_AREA_PX_ST.Y = (float)yMin;
            POINTPICK_PLT_AREA_PX_LT.Y = (float)yMax;
        }

        #endregion 描画範囲

        #region その他

        /// <summary>
        /// A new clsConfigProcess is created on each call to turn the output type into its display
        /// text.
        /// </summary>
        private string GetOutputTypeString(clsImgAggrPrj.emOutputType emType)
        {
            clsConfigProcess cProCfg = new clsConfigProcess();

            return cProCfg.getOutputType(emType);
        }


        #endregion その他
        #region
        /// <summary>
        /// Idをつける
        /// </summary>
        private void SetDataId()
        {
            // Ids start at 1 and follow the order of PlotDatas. GetSeriesPointPickData and
            // GetSeriesTransmittance use Id as the X value and as the four-digit axis label.
            for (int i = 0; i < _cThread.PlotDatas.Length; i++)
            {
                // 1スタート
                _cThread.PlotDatas[i].Id = i + 1;
            }
        }



        #endregion

        # region ファイル操作

        // ファイル内容確認
        private bool CheckEntryFile(string file, ref string retErr)
        {
            // The check uses only the extension returned by clsCommonUtil.getFileExtension, and
            // the file's contents are not read. retErr is cleared first and collects one line per
            // failed check.
            bool bRet = true;
            retErr = "";
            
            // 拡張子
            if (!clsCommonUtil.getFileExtension(file).Equals(".dat"))
            {
                bRet = false;
                retErr += "- This file is invalid.\r\n";
            }

            return bRet;
        }

        // 透過率取得可能かどうか
        private bool CheckTransmittanceEnable()
        {
            // True as soon as any point has a positive Transmittance. An empty array gives false.
            bool bRet = false;

            for (int i = 0; i < m_cPointData.arrData.Length; i++)
            {
                if (m_cPointData.arrData[i].Transmittance > 0)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        // 内容取得
        public bool LoadPlotFile(
            string file,
            clsImgAggrPrj.emOutputType emOutput,
            bool bDebug,
            ref clsPlotData retData,
            ref string retErr)
        {
            // Outputs are cleared first, so on any false return retData is null. retErr is empty
            // unless all three loaders failed.
            bool bRet = false;
            retErr = "";
            retData= null;

            #region データ読み込み
            // .datファイル処理
            string strErrMessage = "";
            clsPlotData cTmpData = new clsPlotData();
            // Three parsers are tried in a fixed order. Each retry starts from a new clsPlotData
            // and an empty message so the failed attempt leaves nothing behind, and only the last
            // parser's error text reaches retErr.
            if (clsDatUtil.LoadDatToSAngler(file, ref cTmpData, ref strErrMessage))
            {
            }
            else
            {
                cTmpData = new clsPlotData();
                strErrMessage = "";
                if (clsDatUtil.LoadSubtractDataToAxis(file, ref cTmpData, ref strErrMessage))
                {
                }
                else
                {
                    cTmpData = new clsPlotData();
                    strErrMessage = "";
                    if (clsDatUtil.LoadSubtractDataToOthers(file, ref cTmpData, ref strErrMessage))
                    {
                    }
                    else
                    {
                        retErr = strErrMessage;
                        return bRet;
                    }
                }
            }
            #endregion データ読み込み
            #region データ検査
            // データ検査
            if (emOutput.Equals(clsImgAggrPrj.emOutputType.Undefined))
            {
                // 問題なし
                bRet = true;

                // The caller receives a new clsPlotData constructed from the parsed one, not the
                // local object itself.
                retData = new clsPlotData(cTmpData);
            }
            else if (emOutput.Equals(cTmpData.OutputType))
            {
                // 問題なし
                bRet = true;

                retData = new clsPlotData(cTmpData);
            }
            #endregion データ検査

            return bRet;
        }

        #endregion ファイル操作

    }
}
