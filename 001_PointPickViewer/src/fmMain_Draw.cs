/*
 * Draws and maintains the point-pick chart on the main form and the panels that describe a chosen
 * point. After files are loaded, PostProcessEntryFile locks the UI and turns the display options
 * into a 0-based plot range. SetData then refreshes the file grid and calls DrawPointPick, which
 * rebuilds series and legends and calls SetChartPointPickLabel. That method scales the X axis, the
 * Y axis and the optional Y2 axis with 1-2-5 step intervals and custom labels. A row choice goes
 * through SelectIndexControl, which updates the detail labels and overlays a highlighted marker
 * series through SelectPoint. The steps share form fields such as m_cPointData, _cThread,
 * m_emGraphSwitch and the display range fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        /// <summary>
        /// Sets interval, range, offsets, minor grid and labels of the chart axes from the current
        /// AxisX Minimum/Maximum and the data in the shown window. The caller must set the X range
        /// first. Y and Y2 follow parallel steps, and Y2 is handled only while
        /// m_bTransmittanceEnable is set.
        /// </summary>
        private void SetChartPointPickLabel()
        {
            //マージンを計算し、適切な数値を求める
            double dblT = 0;
            double dblB = 0;
            double dblMax = 0;
            double dblMin = 0;
            double dblY = 0;
            double dblHeight = 0;

            // X軸
            double interval = double.NaN;
            // Step multipliers: each loop below tries 1, 2 and 5 times a power of ten, then moves
            // up to the next power.
            int[] pattern = { 1, 2, 5 };
            int index = 0;
            int length = 0;

            double v = 0;

            // X span being divided. It is read back from the axis, so it is the Id range that
            // DrawPointPick just assigned.
            double value = (chtPointPick.ChartAreas[0].AxisX.Maximum - chtPointPick.ChartAreas[0].AxisX.Minimum);
            // 数列パターンを乗せた線形で、10～(数列)*10倍まで細分化する。
            bool loop = true;
            // Example: span 73 tries 1 (73 divisions), 2 (36.5), 5 (14.6), then 10 (7.3), and
            // stops with interval 10. A span of 10 or less keeps interval 1, because length never
            // goes below zero. A NaN span also stops at 1, since the comparison is then false.
            while (loop)
            {
                v = pattern[index] * Math.Pow(10, length);
                v = clsCommonUtil.correctErrorValue(v);
                // The first step that gives at most 10 divisions wins.
                if ((value / v) > 10)
                {
                    index++;
                    if (index >= pattern.Length)
                    {
                        //桁繰り上げを行う
                        index = 0;
                        length++;
                    }
                    continue;
                }
                else
                {
                    interval = v;
                    loop = false;
                }
            }
            chtPointPick.ChartAreas[0].AxisX.Interval = interval;

            // The offset is the negated remainder of Minimum. With interval 2 and Minimum 3, d = 1
            // and the offset is -1. A negative remainder, from a negative Minimum, leaves the
            // offset as it was.
            if (interval == 2)
            {
                double d = Math.Round((chtPointPick.ChartAreas[0].AxisX.Minimum % 2), 0, MidpointRounding.AwayFromZero);
                if (d > 0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = d * -1;
                }
                else if (d == 0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = 0;

                }
            }
            else if (interval >= 5)
            {
                // Every interval of 5 or more (10, 20, 50...) uses the remainder mod 5. For
                // example, Minimum 13 gives d = 3 and offset -3.
                double d = Math.Round((chtPointPick.ChartAreas[0].AxisX.Minimum % 5), 0, MidpointRounding.AwayFromZero);
                if (d > 0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = d * -1;
                }
                else if (d == 0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = 0;

                }
            }

            // End of the shown window: start index plus plot count, clamped to the number of
            // loaded plots.
            int iTo = m_iShowMainChIndex + m_iMainPlotMax;
            if (iTo > _cThread.PlotDatas.Length) iTo = _cThread.PlotDatas.Length;

            m_cPointData.GetMaxMinValue(false, m_iShowMainChIndex, iTo, ref dblMax, ref dblMin);

            double d1 = dblMax - dblMin;
            // The rounding scale comes from GetDecimalPlases of the span, multiplied by 10.
            dblY = GetDecimalPlases(d1) * 10;

            // Floor and Ceiling snap outward to multiples of 1/dblY, so the data always stays
            // inside. With dblY 100, a minimum of 0.123 becomes 0.12 and a maximum of 0.987
            // becomes 0.99.
            dblB = Math.Floor(dblMin * dblY) / dblY;
            dblT = Math.Ceiling(dblMax * dblY) / dblY;

            // Y軸
            interval = clsCommonUtil.getIntervalMaxMin(dblT, dblB);
            // The base interval from getIntervalMaxMin is only ever scaled up, since the first
            // multiplier is 1.
            value = interval;
            index = 0;
            length = 0;

            loop = true;
            while (loop)
            {
                value = interval * pattern[index] * Math.Pow(10, length);
                value = clsCommonUtil.correctErrorValue(value);
                // Grows the interval until at most 5 steps cover the span. Example: base 0.1 over
                // span 1.8 gives 18, then 9 with 0.2, then 3.6 with 0.5, which is accepted. The
                // ratio is passed through correctErrorValue before the test.
                if (clsCommonUtil.correctErrorValue((dblT - dblB) / value) > 5)
                {
                    index++;
                    if (index >= pattern.Length)
                    {
                        //桁繰り上げを行う
                        index = 0;
                        length++;
                    }
                    continue;
                }
                else
                {
                    interval = value;
                    loop = false;
                }
            }

            chtPointPick.ChartAreas[0].AxisY.Interval = interval;

            // +　＋ 2
            double TdblRate = 2;

            // Headroom above the data: 2 intervals, or 1 when fewer than 3 intervals fit. In the
            // 0.5 example, 3.6 ≥ 3, so 1.0 is added to the top.
            if (((dblT - dblB) / interval) < 3)
            {
                TdblRate = 1;
            }

            // Flat data. An all-zero series gets a fixed 0..1 axis with interval 1. Any other
            // constant value uses the snapped bounds without headroom.
            if (dblMax == dblMin)
            {
                if (dblMax == 0)
                {
                    chtPointPick.ChartAreas[0].AxisY.Minimum = 0;
                    chtPointPick.ChartAreas[0].AxisY.Maximum = 1;
                    chtPointPick.ChartAreas[0].AxisY.Interval = 1;
                }
                else
                {
                    chtPointPick.ChartAreas[0].AxisY.Minimum = dblB;
                    chtPointPick.ChartAreas[0].AxisY.Maximum = dblT;
                }

            }
            else if (dblMax > dblMin)
            {
                // If dblMax < dblMin, neither branch runs and Minimum/Maximum keep their previous
                // values. When called from DrawPointPick, those are NaN, which means automatic.
                chtPointPick.ChartAreas[0].AxisY.Minimum = dblB;
                chtPointPick.ChartAreas[0].AxisY.Maximum = dblT + (interval * TdblRate);
            }

            //マイナス0
            chtPointPick.ChartAreas[0].AxisY.Crossing = chtPointPick.ChartAreas[0].AxisY.Minimum;

            //offset
            dblHeight = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY.Interval, chtPointPick.ChartAreas[0].AxisY.Minimum);
            // Crossing was just tied to Minimum, so the X axis sits at the bottom edge. The offset
            // comes from getOffsetValue on the final Interval, which is 1 in the all-zero case,
            // and the final Minimum.
            chtPointPick.ChartAreas[0].AxisY.IntervalOffset = dblHeight * -1;

            chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            // The integer cast truncates, so a span of 1.5 intervals counts as 1. Fewer than two
            // whole major steps switches on a minor grid at one fifth of the major interval.
            if ((int)((chtPointPick.ChartAreas[0].AxisY.Maximum - chtPointPick.ChartAreas[0].AxisY.Minimum) / interval) < 2)
            {
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = true;
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.Interval = chtPointPick.ChartAreas[0].AxisY.Interval / 5;

                dblHeight = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY.MinorGrid.Interval, chtPointPick.ChartAreas[0].AxisY.Minimum);
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.IntervalOffset = dblHeight * -1;
            }

            // Labels are built last because SetPointPickLabelY reads Minimum, Maximum and Interval
            // back from the axis.
            SetPointPickLabelY(false);

            // 透過率
            if (m_bTransmittanceEnable)
            {
                // Transmittance axis: the same scheme with its own min/max over the same window.
                m_cPointData.GetMaxMinTransmittance(m_iShowMainChIndex, iTo, ref dblMax, ref dblMin);

                double d2 = dblMax - dblMin;
                // Unlike the Y axis, this scale is not multiplied by 10.
                dblY = GetDecimalPlases(d2);

                dblB = Math.Floor(dblMin * dblY) / dblY;
                dblT = Math.Ceiling(dblMax * dblY) / dblY;

                // Y軸
                interval = clsCommonUtil.getIntervalMaxMin(dblT, dblB);
                value = interval;
                index = 0;
                length = 0;

                loop = true;
                while (loop)
                {
                    value = interval * pattern[index] * Math.Pow(10, length);
                    value = clsCommonUtil.correctErrorValue(value);
                    // This ratio is not passed through correctErrorValue. There is also no
                    // flat-data branch below, so headroom is always added.
                    if (((dblT - dblB) / value) > 5)
                    {
                        index++;
                        if (index >= pattern.Length)
                        {
                            //桁繰り上げを行う
                            index = 0;
                            length++;
                        }
                        continue;
                    }
                    else
                    {
                        interval = value;
                        loop = false;
                    }
                }

                // +　＋ 2	
                TdblRate = 2;

                if (((dblT - dblB) / interval) < 3)
                {
                    TdblRate = 1;
                }

                // Interval, range, crossing, offset and minor grid are set on Y2 in the same order
                // as on Y.
                chtPointPick.ChartAreas[0].AxisY2.Interval = interval;
                chtPointPick.ChartAreas[0].AxisY2.Minimum = dblB;
                chtPointPick.ChartAreas[0].AxisY2.Maximum = dblT + (interval * TdblRate);

                //マイナス0
                chtPointPick.ChartAreas[0].AxisY2.Crossing = chtPointPick.ChartAreas[0].AxisY2.Minimum;

                //offset
                dblHeight = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY2.Interval, chtPointPick.ChartAreas[0].AxisY2.Minimum);
                chtPointPick.ChartAreas[0].AxisY2.IntervalOffset = dblHeight * -1;

                chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;
                if ((int)((chtPointPick.ChartAreas[0].AxisY2.Maximum - chtPointPick.ChartAreas[0].AxisY2.Minimum) / interval) < 2)
                {
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = true;
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Interval = chtPointPick.ChartAreas[0].AxisY2.Interval / 5;

                    dblHeight = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Interval, chtPointPick.ChartAreas[0].AxisY2.Minimum);
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.IntervalOffset = dblHeight * -1;
                }

                SetPointPickLabelY(true);
            }

        }

        /// <summary>
        /// UI操作ロック
        /// </summary>
        /// <param name="bLock">true:ロック</param>
        public void LockControl(bool bLock)
        {
            // Each control is enabled exactly when bLock is false, apart from the two cases below.
            pnlGraphSwitch.Enabled = !bLock;
            btnSetCondition.Enabled = !bLock;

            ntbPoint.Enabled = !bLock;

            nudPlotMax.Enabled = !bLock;
            rdbDisplayAll.Enabled = !bLock;
            rdbDisplayRange.Enabled = !bLock;

            bool bTmp = false;
            // The range panel is enabled only when unlocking and "display range" is selected.
            if (rdbDisplayRange.Checked && !bLock)
            {
                bTmp = true;
            }
            pnlDisplayRange.Enabled = bTmp;

            // In monitor mode the output button keeps whatever state it already has.
            if (!m_bMonitor) btnOutput.Enabled = !bLock;

            dgvFileList.Enabled = !bLock;

            chtPointPick.Enabled = !bLock;

            // Forces a repaint so the lock state shows before any long work that follows.
            Refresh();

        }
        /// <summary>
        /// Replaces the custom labels of Y (bY2 false) or Y2 with one label per whole multiple of
        /// the interval. It uses trunc(Min/Interval) through trunc(Max/Interval). Example: Min 0,
        /// Max 3, Interval 0.5 gives indexes 0..6 and seven labels, 0 to 3.
        /// </summary>
        private void SetPointPickLabelY(bool bY2)
        {
            double dblMin = 0;
            double dblMax = 0;
            double dblInterval = 0;

            String sTitle = "";

            // ラベル初期化
            if (bY2)
            {
                chtPointPick.ChartAreas[0].AxisY2.CustomLabels.Clear();
                dblMin = chtPointPick.ChartAreas[0].AxisY2.Minimum;
                dblMax = chtPointPick.ChartAreas[0].AxisY2.Maximum;
                dblInterval = chtPointPick.ChartAreas[0].AxisY2.Interval;
                sTitle = "Transmittance";
            }
            else
            {
                chtPointPick.ChartAreas[0].AxisY.CustomLabels.Clear();
                dblMin = chtPointPick.ChartAreas[0].AxisY.Minimum;
                dblMax = chtPointPick.ChartAreas[0].AxisY.Maximum;
                dblInterval = chtPointPick.ChartAreas[0].AxisY.Interval;
                sTitle = "I";
            }

            int iMin = 0;
            int iMax = 0;

            // When checkDoubleValueEnable rejects the bounds or the interval, iMin and iMax stay 0
            // and a single label at 0 is made. The cast truncates toward zero, so Min -0.7 with
            // Interval 0.5 gives iMin -1 and a first label of -0.5.
            if (clsCommonUtil.checkDoubleValueEnable(dblMin) && clsCommonUtil.checkDoubleValueEnable(dblInterval))
            {
                iMin = (int)(dblMin / dblInterval);
            }
            if (clsCommonUtil.checkDoubleValueEnable(dblMax) && clsCommonUtil.checkDoubleValueEnable(dblInterval))
            {
                iMax = (int)(dblMax / dblInterval);
            }

            // The number format comes from the decimal place of the interval, so all labels share
            // the same digits.
            String sFormat = clsCommonUtil.getFormatToString((int)Math.Abs(clsCommonUtil.getDecimalPlaceToValue(dblInterval)));
            for (int index = 0; index <= (iMax - iMin); index++)
            {
                CustomLabel cstLable = new CustomLabel();

                // Each value is computed from its integer step rather than accumulated, so
                // rounding error does not build up from label to label.
                double dblValue = (double)(index + iMin) * dblInterval;

                dblValue = clsCommonUtil.correctErrorValue(dblValue);

                String sText = dblValue.ToString(sFormat);

                cstLable.Text = sText;
                // The label covers half an interval on each side, so its text is centred on its
                // value.
                cstLable.FromPosition = dblValue - dblInterval / 2;
                cstLable.ToPosition = dblValue + dblInterval / 2;

                cstLable.RowIndex = 0;
                cstLable.LabelMark = LabelMarkStyle.None;

                if (bY2)
                {
                    chtPointPick.ChartAreas[0].AxisY2.CustomLabels.Add(cstLable);
                    // The title is reassigned on each pass with the same text.
                    chtPointPick.ChartAreas[0].AxisY2.Title = sTitle;
                }
                else
                {
                    chtPointPick.ChartAreas[0].AxisY.CustomLabels.Add(cstLable);
                    chtPointPick.ChartAreas[0].AxisY.Title = sTitle;
                }
            }

        }
        /// <summary>
        ///点指定ON/OFF
        /// </summary>
        /// <param name="iIdx">-1の場合は全選択解除を行う。</param>
        /// <param name="bSelectOn"></param>
        private void SelectPlot(int iIdx, bool bSelectOn)
        {
        }

        /// <summary>
        /// ランダムな数値を取得する
        /// </summary>
        /// <param name="iRange">返却する数値の範囲を指定する</param>
        /// <returns>ランダム値</returns>
        private int GetRamdomInt(int iRange = 0)
        {
            int iRet = 0;

            // A range of 0 falls back to NUM_CHT_MAIN_STEP.
            if (iRange == 0)
            {
                iRet = NUM_CHT_MAIN_STEP;
            }
            else
            {
                iRet = iRange;
            }

            Random r = new Random();
            int iTmp = 0;
            // Adds iRet draws, each reduced mod iRet, using a new Random instance on every call.
            for (int index = 0; index < iRet; index++)
            {
                int v = (int)Math.Abs(r.Next() % iRet);
                iTmp += v;
            }
            // For a positive iRet the result lies in 0..iRet-1. For example, iRange 10 yields 0 to
            // 9.
            return (int)Math.Abs(iTmp % iRet);

        }

        // thinning
        private void GetThinningOutParam(int iLineCount, int iShowPlot, ref int retX, ref int retZ)
        {
            // Both steps are set to 1, whatever the counts passed in.
            retX = 1;
            retZ = 1;
        }


        /// <summary>
        /// Rebuilds the chart from m_cPointData. It adds series for the point pick and
        /// transmittance flags, sets the X range from plot Ids, scales the axes and adds one legend
        /// per series.
        /// </summary>
        private void DrawPointPick()
        {
            var sw = new Stopwatch();
            sw.Start();

            // BeginUpdate and EndUpdate bracket all chart changes. Neither the no-data branches
            // nor the catch skip EndUpdate.
            clsGuiUtil.BeginUpdate(chtPointPick);


            chtPointPick.Series.Clear();
            chtPointPick.Legends.Clear();

            // Resets the Y range to NaN (automatic) so no earlier limits remain when
            // SetChartPointPickLabel finds no valid min/max.
            chtPointPick.ChartAreas[0].AxisY.Maximum = double.NaN;
            chtPointPick.ChartAreas[0].AxisY.Minimum = double.NaN;
            chtPointPick.ChartAreas[0].AxisY.Interval = double.NaN;

            // With no plot data, or no point data, the chart is left cleared, with no series and
            // no legends.
            if (_cThread.PlotDatas == null || GetTargetPlotDataNum() <= 0)
            {
                // データ無し
            }
            else if (m_cPointData.arrData == null || m_cPointData.arrData.Length == 0 || m_cPointData.arrData[0].Data == null)
            {
                // データ無し
            }
            else
            {
                try
                {
                    // m_emGraphSwitch is a bit set, so both series can be shown together.
                    if ((m_emGraphSwitch & emGraphSwitch.PointPick) > 0)
                    {
                        Series loSeries = GetSeriesPointPickData(m_cPointData);
                        loSeries.IsVisibleInLegend = true;
                        chtPointPick.Series.Add(loSeries);
                    }
                    if ((m_emGraphSwitch & emGraphSwitch.Transmittance) > 0)
                    {
                        Series loSeries = GetSeriesTransmittance(m_cPointData);
                        loSeries.IsVisibleInLegend = true;
                        chtPointPick.Series.Add(loSeries);
                    }

                    // The X range is the Ids of the first and last plot in the shown range. It
                    // must be set before SetChartPointPickLabel, which reads it.
                    chtPointPick.ChartAreas[0].AxisX.Maximum = _cThread.PlotDatas[m_stShowMainRange.Max].Id;
                    chtPointPick.ChartAreas[0].AxisX.Minimum = _cThread.PlotDatas[m_stShowMainRange.Min].Id;
                    SetChartPointPickLabel();

                    GetPlotExAreaSize();


                    // 凡例
                    for (int i = 0; i < chtPointPick.Series.Count; i++)
                    {
                        // Each legend takes the series name and is docked inside the first chart
                        // area.
                        Legend legend = new Legend(chtPointPick.Series[i].Name);
                        legend.Position.Auto = true;
                        legend.DockedToChartArea = chtPointPick.ChartAreas[0].Name;
                        legend.TableStyle = LegendTableStyle.Wide;
                        chtPointPick.Legends.Add(legend);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user and not rethrown, so the chart still leaves
                    // update mode.
                    clsCommonUtil.showMsg(ex.Message, 0);
                }
            }


            clsGuiUtil.EndUpdate(chtPointPick);


            // The elapsed time is formatted into a local string only.
            sw.Stop();
            String s = String.Format("DrawPointPick: {0:0.### s}", sw.ElapsedMilliseconds / 1000d);


            sw = null;
        }

        /// <summary>
        /// 最大・最小値取得
        /// </summary>
        /// <param name="iStartIndex">開始index</param>
        /// <param name="iLastIndex">終了index</param>
        /// <param name="cRangeX"></param>
        /// <param name="retRangeY"></param>
        /// <returns></returns>
        private bool GetDataMaxMinValue(int iStartIndex, int iLastIndex, clsDblRange cRangeX, ref clsDblRange retRangeY)
        {

            bool bRet = false;
            // The result range starts as NaN/NaN and the method returns false when nothing usable
            // is found.
            retRangeY = new clsDblRange(double.NaN, double.NaN);

            if (_cThread.PlotDatas.Length == 0)
            {
                return bRet;
            }

            // Sentinels. If either survives the scan, no valid value was seen and the method
            // returns false.
            double dMax = double.MinValue;
            double dMin = double.MaxValue;

            // The end index is exclusive and clamped to the plot count.
            if (iLastIndex > _cThread.PlotDatas.Length)
            {
                iLastIndex = _cThread.PlotDatas.Length;
            }

            // Each plot reports max (v1) and min (v2) within cRangeX, in log units when m_bLogY is
            // set. Only values that pass checkDoubleValueEnable count.
            for (Int32 iIdx = iStartIndex; iIdx < iLastIndex; iIdx++)
            {
                // ColorRange用
                double v1 = 0d;
                double v2 = 0d;

                double v1_ = 0d;
                double v2_ = 0d;

                _cThread.PlotDatas[iIdx].GetMaxMinValue(m_bLogY, false, cRangeX, ref v1, ref v2);  // Log
                _cThread.PlotDatas[iIdx].GetMaxMinValue(false, false, cRangeX, ref v1_, ref v2_);    // NonLog

                if (clsCommonUtil.checkDoubleValueEnable(v1))
                {
                    if (dMax < v1) dMax = v1;
                }

                if (clsCommonUtil.checkDoubleValueEnable(v2))
                {
                    if (dMin > v2) dMin = v2;
                }
            }

            if (clsCommonUtil.checkDoubleValueEnable(dMax) && clsCommonUtil.checkDoubleValueEnable(dMin))
            {
                // At least one sentinel remained, so bRet stays false and retRangeY stays NaN.
                if ((dMax == double.MinValue) || (dMin == double.MaxValue))
                {

                }
                else
                {
                    // colorBarのMaxMinを更新します
                    if (!m_bLogY)
                    {
                        // On a linear axis the lower bound is forced to 0. The color range and
                        // retRangeY become 0..dMax.
                        dMin = 0;   // Log表示以外は右下がりのグラフになっていない限り、０スタートにしておいた方がいい

                        m_cMainColorRange = new clsDblRange(dMin, dMax);
                    }
                    else
                    {
                        // On a log axis the color range is converted back to linear values. For
                        // example, dMin -1 and dMax 2 give 0.1..100.
                        m_cMainColorRange = new clsDblRange(Math.Pow(10, dMin), Math.Pow(10, dMax));
                    }

                    // retRangeY keeps the log-unit values when m_bLogY is set.
                    retRangeY = new clsDblRange(dMin, dMax);

                    bRet = true;
                }

            }

            return bRet;
        }

        /// <summary>
        /// Point選択
        /// </summary>
        /// <param name="idx">選択index</param>
        /// <param name="bSelectOn">選択ON</param>
        /// <param name="retErr"></param>
        private void SelectPoint(int idx, bool bSelectOn, ref string retErr)
        {
            retErr = "";

            // With no point data the method returns before clearing, so any existing highlight
            // stays.
            if (m_cPointData.arrData.Length == 0) return;

            // <!> 本処理は時間がかかる

            // 前回表示をクリア (有効の場合はOFFの処理だけ)
            int iRemoveIndex = chtPointPick.Series.IndexOf("ActivePointPick");
            // The old highlight series and legends are found by name and removed first. A call
            // with bSelectOn false therefore only clears the highlight.
            if (iRemoveIndex >= 0) chtPointPick.Series.RemoveAt(iRemoveIndex);

            iRemoveIndex = chtPointPick.Legends.IndexOf("ActivePointPick");
            if (iRemoveIndex >= 0) chtPointPick.Legends.RemoveAt(iRemoveIndex);


            iRemoveIndex = chtPointPick.Series.IndexOf("ActiveTransmittance");
            if (iRemoveIndex >= 0) chtPointPick.Series.RemoveAt(iRemoveIndex);

            iRemoveIndex = chtPointPick.Legends.IndexOf("ActiveTransmittance");
            if (iRemoveIndex >= 0) chtPointPick.Legends.RemoveAt(iRemoveIndex);


            int iId = -1;
            double dCol1 = 0;
            double dCol2 = 0;
            double dTransmittance = 0;

            try
            {
                // A negative idx also only clears.
                if (bSelectOn && idx >= 0)
                {
                    // idx counts plotted points only. See GetPlotPointData.
                    GetPlotPointData(idx, ref iId, ref dCol1, ref dCol2, ref dTransmittance);

                    if ((m_emGraphSwitch & emGraphSwitch.PointPick) > 0)                {
                        Series smpPoint = new Series();

                        smpPoint.YAxisType = AxisType.Primary;
                        smpPoint.Name = "ActivePointPick";
                        smpPoint.Legend = "";
                        smpPoint.IsVisibleInLegend = false;
                        smpPoint.Color = Color.Lime;
                        // One-point line series with a large marker at (Id, Col2) on the primary
                        // axis.
                        smpPoint.Points.AddXY(iId, dCol2);
                        smpPoint.ChartType = SeriesChartType.Line;   //Pointオブジェクトのスタイルをポイントに
                        smpPoint.MarkerStyle = MarkerStyle.Circle;
                        smpPoint.MarkerSize = 8;                    //Pointオブジェクトのサイズを大きく

                        chtPointPick.Series.Add(smpPoint);
                    }

                    // The transmittance marker goes on the secondary axis and is drawn only for a
                    // positive value.
                    if ((m_emGraphSwitch & emGraphSwitch.Transmittance) > 0 && dTransmittance > 0)
                    {
                        Series smpTransmittance = new Series();

                        smpTransmittance.YAxisType = AxisType.Secondary;
                        smpTransmittance.Name = "ActiveTransmittance";
                        smpTransmittance.Legend = "";
                        smpTransmittance.IsVisibleInLegend = false;
                        smpTransmittance.Color = Color.Magenta;
                        smpTransmittance.Points.AddXY(iId, dTransmittance);
                        smpTransmittance.ChartType = SeriesChartType.Line;   //Pointオブジェクトのスタイルをポイントに
                        smpTransmittance.MarkerStyle = MarkerStyle.Circle;
                        smpTransmittance.MarkerSize = 8;                    //Pointオブジェクトのサイズを大きく

                        chtPointPick.Series.Add(smpTransmittance);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are returned through retErr rather than shown.
                retErr = ex.Message;
            }
        }

        /// <summary>
        /// プロットデータ取得
        /// </summary>
        /// <param name="idx">プロット対象データ上のindex</param>
        /// <param name="retId"></param>
        /// <param name="retCol1"></param>
        /// <param name="retCol2"></param>
        /// <param name="retTransmittance"></param>
        private void GetPlotPointData(int idx, ref int retId, ref double retCol1, ref double retCol2, ref double retTransmittance)
        {
            retId = -1;
            retCol1 = 0;
            retCol2 = 0;
            retTransmittance = 0;

            // iLoop counts only entries whose PlotFlg is set. For example, with flags [true,
            // false, true], idx 1 maps to array entry 2.
            int iLoop = 0;
            for (Int32 i = 0; i < m_cPointData.arrData.Length; i++)
            {
                if (m_cPointData.arrData[i].PlotFlg)
                {
                    // If idx is past the last plotted entry, the defaults remain: Id -1 and zero
                    // values.
                    if (idx == iLoop)
                    {
                        retId = m_cPointData.arrData[i].Id;
                        retCol1 = m_cPointData.arrData[i].Data.Col1;
                        retCol2 = m_cPointData.arrData[i].Data.Col2;
                        retTransmittance = m_cPointData.arrData[i].Transmittance;
                        return;
                    }

                    iLoop++;
                }
            }
        }


        private void SetFileList(String[] arrFileList)
        {
            List<string> list = new List<string>();
            String sErrMsg = "";
            // When sorting fails, the message is shown and the loaded files are left untouched.
            if (!clsCommonUtil.sortList(arrFileList, ref list, ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
                return;
            }

            // Clears the old files before passing in the sorted list, then starts preparing plots.
            _cThread.ClearFiles();

            _cThread.ReceiveData(list.ToArray());
            _cThread.BeginPrc_PreparePlot();
        }
        /// <summary>
        /// ファイル読み込み後処理
        /// </summary>
        /// <returns></returns>
        public void PostProcessEntryFile()
        {
            // Only a successful load redraws. The status, progress and log lines below run in
            // every case.
            if (_cThread.Result.Equals(emResultState.Success))
            {
                //グラフ描画中はオペレーションを受け付けない
                pnlAction_SetVisible(true, "Drawing ...");
                LockControl(true);

                // The RowEnter handler is detached while the grid is refilled, so the refill does
                // not trigger point selection. It is reattached after SetData.
                dgvFileList.RowEnter -= new DataGridViewCellEventHandler(dgvFileList_RowEnter);

                m_bSelectPlotOn = false;
                m_iSelectBefIndex = -1;



                // show設定----
                //出力形式を保存
                if (m_emOutputType == (emOutputType)(-1))
                {
                    // (emOutputType)(-1) means "not yet set". The output type is taken once, from
                    // the first plot.
                    m_emOutputType = _cThread.PlotDatas[0].OutputType;
                }

                int iMin = 0;
                int iMax = 0;
                // 全て表示
                if (rdbDisplayAll.Checked)
                {
                    // Show all: indexes 0..m_iMainPlotMax-1, capped at the last loaded plot.
                    iMin = 0;
                    iMax = iMin + (m_iMainPlotMax - 1);
                    if (_cThread != null && _cThread.PlotCount > 0 && _cThread.PlotCount <= iMax)
                    {
                        iMax = _cThread.PlotCount - 1;
                    }
                }
                // 指定表示
                else if (rdbDisplayRange.Checked)
                {
                    // The spinners are 1-based and are converted to 0-based indexes below.
                    iMin = (int)nudDisplayStart.Value;
                    iMax = (int)nudDisplayLast.Value;

                    if (iMin > 0)
                    {
                        iMin--;
                    }
                    // A last value of 0 means m_iMainPlotMax plots from the start, capped.
                    // Example: start 5, last 0, max 100, 50 plots gives iMin 4, iMax 103, capped
                    // to 49. Start 5 with last 20 gives 4..19.
                    if (iMax == 0)
                    {
                        iMax = iMin + (m_iMainPlotMax - 1);
                        if (_cThread != null && _cThread.PlotCount > 0 && iMax >= _cThread.PlotCount && iMin < _cThread.PlotCount)
                        {
                            iMax = _cThread.PlotCount - 1;
                        }
                    }
                    else if (iMax > 0)
                    {
                        iMax--;
                    }
                }

                // 表示範囲（index） （Plot File List側に設定したPlot範囲）
                m_stMainLimitRangeIndex = new stIntRange(iMin, iMax);

                // The range must be set before SetPointData and SetData, which build and draw from
                // it.
                SetShowRangeIndex(iMin);


                //それ用にデータを抽出する
                SetPointData();

                SetData();

                // The handler is reattached and the UI unlocked only after drawing finishes.
                dgvFileList.RowEnter += new DataGridViewCellEventHandler(dgvFileList_RowEnter);

                LockControl(false);
                pnlAction_SetVisible(false, "");


            }


            // Status, debug text and progress are cleared, and the point and file count are
            // logged, whatever the result.
            SetStatuslbl("");
            tsDebug_SetText("");
            VisibleProgress(false);


            String s = "";
            s = string.Format("FileEntry --> PT={0}, File={1}\r\n", m_dPoint, _cThread.PlotDatas.Length);

            txtLog_SetLog(s);
        }

        private bool SetData()
        {
            bool bRet = false;

            // Returns false without drawing when there are no plots or the first plot holds no
            // data.
            if (_cThread.PlotDatas.Length == 0)
            {
                // データ無し
                return bRet;
            }

            if (_cThread.PlotDatas[0].arrData.Length == 0)
            {
                // データ無し
                return bRet;
            }

            // The grid is filled before the chart, and the detail panel is reset to its
            // placeholders after the chart is drawn.
            String sStatusMsg = "Plot draw ...";
            SetStatuslbl(sStatusMsg);

            // DGV(Plot File List)表示
            dgvFileList_SetAll();

            // ---chtMainGraph‐---
            DrawPointPick();

            // ---Plot Detail表示---
            SetDetailInfo(-1);

            // ---chtMainGraph‐---
            SetMainInfo();

            SetStatuslbl("");

            // Point Pick
            SetPickInfo(m_emOutputType, m_dPoint, false);


            bRet = true;

            return bRet;
        }


        private void SelectIndexControl(int iIndex)
        {
            // Negative indexes are ignored. Otherwise the details update first, then the highlight
            // follows m_bSelectPlotOn.
            if (iIndex >= 0)
            {
                // plot-detail(右寄せ情報)表示更新
                SetDetailInfo(iIndex);


                string sErrMsg = "";
                SelectPoint(iIndex, m_bSelectPlotOn, ref sErrMsg);
            }
        }


        /// <summary>
        /// 「Plot Detail Infomation」更新
        /// </summary>
        /// <param name="iIndex">-1の場合、初期化する。</param>
        private void SetDetailInfo(int iIndex)
        {
            // bToNull tells the label setters to show placeholders. DEF_STR fills the file fields
            // when iIndex is -1.
            bool bToNull = true;
            double dCol1 = 0.0;
            double dCol2 = 0.0;
            double dTransmittance = 0.0d;
            String sFileName = DEF_STR;
            string sFileId = DEF_STR;

            clsGuiUtil.BeginUpdate(grpDetail);



            if (iIndex >= 0)
            {
                // iIndex indexes arrData directly, over all entries rather than only the plotted
                // ones.
                dCol1 = m_cPointData.arrData[iIndex].Data.Col1;
                dCol2 = m_cPointData.arrData[iIndex].Data.Col2;
                dTransmittance = m_cPointData.arrData[iIndex].Transmittance;

                emOutputType emOutType = m_cPointData.arrData[iIndex].OutputType;

                sFileName = m_cPointData.arrData[iIndex].FileName;
                // The Id is padded to four digits with a trailing colon, so 7 shows as "0007:".
                sFileId = string.Format("{0:0000}:", m_cPointData.arrData[iIndex].Id);
                bToNull = false;
            }

            // The second argument picks the Col1 (true) or Col2 (false) label.
            lblQI_SetText(dCol1, true, bToNull);    // unit不要時
            lblQI_SetText(dCol2, false, bToNull);   // unit不要時

            // 透過率
            lblTransmittance_SetText(dTransmittance, bToNull);

            // FileName
            lblFile.Text = sFileName;
            lblFileId.Text = sFileId;

            clsGuiUtil.EndUpdate(grpDetail);

        }

    }
}
