/*
 * Draws the data of the plot control onto two charts. The main chart (chtMain) gets one line per
 * plotted file, with log-valued Y and either log or linear X. The excerpt chart (chtExcerpt) shows
 * the value of each file at one chosen excerpt value. Both read their data through
 * GetMainPlotDataMode/GetExcerptPlotDataMode for the current m_emPlotMode, and the main chart
 * shares the full data range in MAIN_ALL_VAL_X/MAIN_ALL_VAL_Y with the zoom and scroll code.
 * DrawPlotFileList is the entry point: it refills the file grid, then calls DrawPlot or DrawPlotEx
 * depending on the selected tab. SetPlotFile loads files into clsPlotParam entries, and
 * SetExcerptPlotParam derives the excerpt entries from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.Drawing.Imaging;

using clsImgAggrPrj;
using static clsImgAggrPrj.clsCommonDef;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class uclPlot : UserControl
    {
        /// <summary>
        /// 文字列取得（科学計数法が小数点第７で出るようにする）
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="bLog"></param>
        /// <returns></returns>
        private string GetScaleStr(double dValue, bool bLog)
        {
            // Chooses a .NET numeric format string from the decimal exponent of the value, so that
            // axis text keeps about six significant places. Example: 123.4 gives iPow 2, so the
            // format is getFormatToString(4).
            string sRet = "";
            int iPow = 0;

            string retStr = "";

            // With bLog the argument is an exponent and is turned into the real value first, so an
            // input of 2 is formatted as 100.
            if (bLog) dValue = Math.Pow(10, dValue);

            // Log10 is undefined for zero or negative values, so those keep iPow 0 and fall into
            // the 0..4 branch with getFormatToString(6).
            if (dValue > 0)
                iPow = (int)Math.Floor(Math.Log10(dValue));

            // Very small magnitudes (below 1E-5) switch to general "G6" format, which allows
            // scientific notation instead of long runs of leading zeros.
            if (iPow < -5)
            {
                retStr = "G6";
            }
            else if (iPow >= -5 && iPow < 0)
            {
                retStr = clsCommonUtil.getFormatToString(6);
            }
            else if (iPow >= 0 && iPow < 5)
            {
                retStr = clsCommonUtil.getFormatToString(6 - iPow);
            }
            else if (iPow > 5)
            {
                retStr = clsCommonUtil.getFormatToString(6);
            }

            sRet = dValue.ToString(retStr);

            return sRet;
        }

        /// <summary>
        /// 詳細パネル表示
        /// </summary>
        private void ShowGraphDetails(bool bOpen)
        {
            // The details panel and the line-details button are toggled in opposite directions, so
            // the panel cannot be opened again while it is already shown.
            pnlGraphDetails.Visible = bOpen;
            btnDetClose.Enabled = bOpen;

            btnLineDetails_SetEnabled(!bOpen);
        }

        /// <summary>
        /// 指定値のポイント選択
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="retErr"></param>
        private void SelectPlotExPoint(int idx, ref string retErr)
        {
            // Cleared first so that every early return reports no error.
            retErr = "";

            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);

            if (plotEx == null) return;
            if (plotEx.arrParam.Count == 0) return;

            int cntParam = 0;
            int i = 0;

            int iId = 0;
            string sId = "";
            string sName = DEF_STR;
            string sFile = DEF_STR;
            string sVal = DEF_STR;
            string sY = DEF_STR;
            double dVal = 0;
            double dX = 0;
            double dY = 0;

            for (i = 0; i < plotEx.arrParam.Count; i++)
            {
                // Only entries flagged bPlot count; with none of them plotted there is nothing to
                // highlight, and the labels are left untouched.
                if (plotEx.arrParam[i].bPlot) cntParam++;
            }

            if (cntParam == 0) return;

            try
            {
                #region 設定値取得
                // Fills id, name, file, excerpt value and the plotted value for row idx; dX here
                // holds the Y-axis value of the excerpt line.
                GetPltExParam(idx, ref sId, ref sName, ref sFile, ref dVal, ref dX);
                dY = idx + 1; // Excerpt用のラインなのでYは行分の値を入れておく

                #endregion

                #region Excerptの軸データを作成

                // Series 0 is the excerpt line added by DrawPlotEx; anything at index 1 is the
                // previous highlight, so removing it keeps only one Active marker on the chart.
                if (chtExcerpt.Series.Count > 1)
                    chtExcerpt.Series.RemoveAt(1);

                //プロットデータ作成
                System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series();
                series.Name = "Active";
                series.Color = Color.Lime;
                // Point is (row number, value), matching the excerpt chart where X is the row and
                // Y the value.
                series.Points.AddXY(dY, dX);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                series.MarkerStyle = MarkerStyle.Circle;
                series.MarkerSize = PANEL_OPENCLOSE_ANIMATION_NUM;

                chtExcerpt.Series.Add(series);

                sVal = dVal.ToString();
                sY = dX.ToString();

                // An empty id means no entry was found for idx, so every label falls back to the
                // DEF_STR placeholder instead of showing zeros.
                if (sId.Length == 0)
                {
                    sId = DEF_STR;
                    sName = DEF_STR;
                    sFile = DEF_STR;
                    sVal = DEF_STR;
                    sY = DEF_STR;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On error the labels below are still written, using whatever values had been
                // filled before the exception.
                retErr = ex.Message;
            }

            lblExId.Text = sId;
            lblExName.Text = sName;
            lblExFile.Text = sFile;
            lblExX.Text = sVal;
            lblExY.Text = sY;
        }

        /// <summary>
        /// 指定行のプロットを選択
        /// </summary>
        /// <param name="idx"></param>
        private void SelectPlot(int idx)
        {
            // Redraws the whole main chart so that row idx stands out; an idx of -1 redraws
            // without any highlight.
            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);

            if (plot == null) return;
            if (plot.Params.Length == 0) return;

            int cntParam = 0;

            try
            {
                for (int i = 0; i < plot.Params.Length; i++)
                {
                    if (plot.Params[i].PlotFlg)
                    {
                        // Counts entries that are both flagged and have valid ranges; if none
                        // qualify, the chart is left as it is.
                        if (this.CheckMainPlotData(plot.Params[i])) cntParam++;
                    }
                }

                if (cntParam == 0) return;

                Series seriesActive = null;

                #region Plot
                // All series are rebuilt rather than restyled, because the chosen line must be
                // re-added last.
                chtMain.Series.Clear();

                if (idx != -1)
                {
                    if (plot.Params[idx].PlotFlg)
                    {
                        // The selected line is built separately with a thicker border and held
                        // back, so it can be added after the others.
                        seriesActive = GetMainSeriesData(idx, LOG_MODE_X);
                        seriesActive.BorderWidth = 3;
                    }
                }

                // Every other flagged entry is added in index order; unlike DrawPlot, this loop
                // does not filter them through CheckMainPlotData.
                for (int i = 0; i < plot.Params.Length; i++)
                {
                    if (idx != i)
                    {
                        if (plot.Params[i].PlotFlg)
                        {
                            Series s = GetMainSeriesData(i, LOG_MODE_X);
                            chtMain.Series.Add(s);
                        }
                    }
                }

                // Added last so that the highlighted line draws over the others.
                if (seriesActive != null) chtMain.Series.Add(seriesActive);

                this.Refresh();
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, including an idx outside Params, is shown as a message box instead
                // of being returned.
                clsCommonUtil.showMsg(ex.Message);
            }
        }

        /// <summary>
        /// プロット画面表示
        /// </summary>
        private void DrawPlotEx()
        {
            // Renders the excerpt chart from the clsPlotEx of the current mode.
            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);

            if (plotEx == null) return;

            chtExcerpt.Series.Clear();
            // NaN puts the Y axis back on automatic scaling, so the limits of an earlier excerpt
            // do not carry over when the list is empty or no limits are set below.
            chtExcerpt.ChartAreas[0].AxisY.Maximum = double.NaN;
            chtExcerpt.ChartAreas[0].AxisY.Minimum = double.NaN;
            chtExcerpt.ChartAreas[0].AxisY.Interval = double.NaN;

            if (plotEx.arrParam.Count == 0) return;

            // The busy panel is shown and painted before the work starts; it is hidden again at
            // the end even if an exception was caught.
            this.pnlAction.Visible = true;
            this.Refresh();

            try
            {
                //GetData

                #region 1行見出し、見出し表示文字
                double dVal = GetExcerptValue(m_emPlotMode);
                lblExSet1col.Text = plotEx.s1stCol;
                lbl_SetDouble(lblExcerpt, dVal, clsCommonUtil.getFormatToString(7), false);
                lblExXHead.Text = plotEx.s1stCol + ":";
                // Places the X value label 5 pixels right of its heading, so it follows the width
                // of the heading text.
                lblExX.Left = lblExXHead.Left + lblExXHead.Width + 5;
                #endregion


                //Set
                #region Plot
                Series series = GetExcerptSeriesData();
                chtExcerpt.Series.Add(series);
                #endregion

                #region スケール設定
                double max = 0;
                double min = 0;
                double interval = Double.NaN;

                // pwd is a power of ten matching the first significant decimal place of the Y
                // range; see GetDecimalPlases.
                double pwd = this.GetDecimalPlases((plotEx.dMaxY - plotEx.dMinY));

                min = Math.Round(plotEx.dMinY, (int)Math.Log10(pwd) + 1, MidpointRounding.AwayFromZero);
                // Floors the minimum to that decimal place. Example: minY 1.2345 and maxY 1.2685
                // give a range of 0.034, pwd 100, min floor(123.45)/100 = 1.23, and below max
                // ceiling(126.85)/100 = 1.27.
                min = Math.Floor(plotEx.dMinY * pwd) / pwd;

                max = Math.Round(plotEx.dMaxY, (int)Math.Log10(pwd) + 1, MidpointRounding.AwayFromZero);
                max = Math.Ceiling(plotEx.dMaxY * pwd) / pwd;

                // Limits are set only when they differ; a flat series can round to max == min, and
                // the axis then stays on the automatic scale reset above.
                if (max > min)
                {
                    chtExcerpt.ChartAreas[0].AxisY.Maximum = max;
                    chtExcerpt.ChartAreas[0].AxisY.Minimum = min;
                    // Crossing at the minimum keeps the X axis at the bottom edge, even when the
                    // range does not include zero.
                    chtExcerpt.ChartAreas[0].AxisY.Crossing = chtExcerpt.ChartAreas[0].AxisY.Minimum;

                    interval = clsCommonUtil.getIntervalMaxMin(max, min);

                    chtExcerpt.ChartAreas[0].AxisY.Interval = interval;
                }

                // Excerpt X values are row numbers, so a tick is shown every 5 rows.
                chtExcerpt.ChartAreas[0].AxisX.Interval = 5;

                GetPlotExAreaSize();
                #endregion

            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(ex.Message);
            }

            this.pnlAction.Visible = false;
        }

        /// <summary>
        /// pnlActionの表示切り替え
        /// </summary>
        /// <param name="bVisible"></param>
        public void pnlActionVisible(bool bVisible)
        {
            this.pnlAction.Visible = bVisible;
            // Refresh forces an immediate repaint, so the busy panel appears before the caller
            // blocks the UI thread.
            this.Refresh();
        }

        /// <summary>
        /// プロットチェック
        /// </summary>
        /// <param name="cParam"></param>
        /// <returns></returns>
        private bool CheckMainPlotData(clsPlotParam cParam)
        {
            // True only when the entry is flagged for plotting and both its Y log range and the X
            // range of the active mode (log range when LOG_MODE_X, linear otherwise) pass
            // checkDoubleValueEnable at Min and Max.
            bool bRet = false;

            if (cParam.PlotFlg)
            {
                // Y is always checked on the log range, because GetMainSeriesData always plots
                // LogCol2 for Y.
                if (clsCommonUtil.checkDoubleValueEnable(cParam.LogMaxMinY.Min))
                {
                    if (clsCommonUtil.checkDoubleValueEnable(cParam.LogMaxMinY.Max))
                    {
                        if (LOG_MODE_X)
                        {
                            if (clsCommonUtil.checkDoubleValueEnable(cParam.LogMaxMinX.Min))
                            {
                                if (clsCommonUtil.checkDoubleValueEnable(cParam.LogMaxMinX.Max))
                                {
                                    bRet = true;
                                }
                            }
                        }
                        else
                        {
                            if (clsCommonUtil.checkDoubleValueEnable(cParam.MaxMinX.Min))
                            {
                                if (clsCommonUtil.checkDoubleValueEnable(cParam.MaxMinX.Max))
                                {
                                    bRet = true;
                                }
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// プロットデータ描画
        /// </summary>
        private bool DrawPlot(ref string retErr)
        {
            // Rebuilds the main chart and its full-range state; it returns false with a
            // user-facing message in retErr when nothing can be drawn.
            bool ret = false;
            retErr = "";

            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);

            if (plot == null)
            {
                retErr = "Failed to graph drawing.\r\n\r\n - Plot data is invalid.";
                return false;
            }

            if (plot.Params.Length == 0)
            {
                retErr = retErr = "Failed to graph drawing.\r\n\r\n - Plot data is nothing.";
                return false;
            }

            // Ranges are recomputed before any of them are read below.
            plot.SetMaxMin();

            // The zoom is reset before new series are added, so the axis limits set below are not
            // clipped by an old view.
            SetMainAreaZoomReset();

            this.chtMain.Series.Clear();

            try
            {
                //グラフ見出し
                lblSet1col.Text = plot.Col1st;

                bool bParam = false;

                //プロットデータ生成
                for (int i = 0; i < plot.Params.Length; i++)
                {
                    if (plot.Params[i].PlotFlg)
                    {
                        bool bParamOne = this.CheckMainPlotData(plot.Params[i]);

                        if (bParamOne)
                        {
                            Series series = GetMainSeriesData(i, LOG_MODE_X);

                            this.chtMain.Series.Add(series);

                            // Becomes true after the first valid series is added and stays true,
                            // so the check below fails only when no entry was drawable.
                            bParam = bParamOne;
                        }
                    }
                }

                if (!bParam)
                {
                    this.chtMain.Series.Clear();
                    retErr = "Failed to graph drawing.\r\n\r\n - The value is invalid.";
                    return false;
                }

                #region マウス操作初期化
                clsDblRange MaxMinX = plot.MaxMinX;

                clsDblRange LogMaxMinX = plot.LogMaxMinX;

                //buff
                double dBuffMaxX = 0;
                double dBuffMaxMinX = 0;

                double dBuffLogMaxX = 0;
                double dBuffLogMaxMinX = 0;

                double dBuffLogMaxY = 0;
                double dBuffLogMaxMinY = 0;

                // Each limit goes through getBuffMaxMin, with true for an upper bound and false
                // for a lower one, before it is used as an axis limit.
                dBuffMaxX = clsCommonUtil.getBuffMaxMin(true, plot.MaxMinX.Max);
                dBuffMaxMinX = clsCommonUtil.getBuffMaxMin(false, plot.MaxMinX.Min);

                dBuffLogMaxX = clsCommonUtil.getBuffMaxMin(true, plot.LogMaxMinX.Max);
                dBuffLogMaxMinX = clsCommonUtil.getBuffMaxMin(false, plot.LogMaxMinX.Min);

                dBuffLogMaxY = clsCommonUtil.getBuffMaxMin(true, plot.LogMaxMinY.Max);
                dBuffLogMaxMinY = clsCommonUtil.getBuffMaxMin(false, plot.LogMaxMinY.Min);

                // The X limits come from the log or the linear range depending on LOG_MODE_X; Y
                // below always uses the log range.
                if (LOG_MODE_X)
                {
                    chtMain_SetMaxMin(true, dBuffLogMaxX, dBuffLogMaxMinX);
                }
                else
                {
                    chtMain_SetMaxMin(true, dBuffMaxX, dBuffMaxMinX);
                }
                chtMain_SetMaxMin(false, dBuffLogMaxY, dBuffLogMaxMinY);
            #endregion

                //各plotファイルの最大値を取得
                if (this.GetAreaZoomFlg())
                {
                    // While zoomed, the stored full range is only widened to include the new data,
                    // never narrowed. Example: stored X 0..10 and new data -1..5 give -1..10.
                    double dMaxX = MAIN_ALL_VAL_X.Max;
                    double dMinX = MAIN_ALL_VAL_X.Min;

                    double dMaxY = MAIN_ALL_VAL_Y.Max;
                    double dMinY = MAIN_ALL_VAL_Y.Min;

                    if (LOG_MODE_X)
                    {
                        if (dMaxX < dBuffLogMaxX) dMaxX = dBuffLogMaxX;
                        if (dMinX > dBuffLogMaxMinX) dMinX = dBuffLogMaxMinX;
                    }
                    else
                    {
                        if (dMaxX < dBuffMaxX) dMaxX = dBuffMaxX;
                        if (dMinX > dBuffMaxMinX) dMinX = dBuffMaxMinX;
                    }

                    MAIN_ALL_VAL_X = new clsDblRange(dMinX, dMaxX);

                    if (dMaxY < dBuffLogMaxY) dMaxY = dBuffLogMaxY;
                    if (dMinY > dBuffLogMaxMinY) dMinY = dBuffLogMaxMinY;

                    MAIN_ALL_VAL_Y = new clsDblRange(dMinY, dMaxY);
                }
                else
                {
                    // When not zoomed, the full range is replaced by the buffered limits of the
                    // current data.
                    if (LOG_MODE_X)
                    {
                        MAIN_ALL_VAL_X = new clsDblRange(dBuffLogMaxMinX, dBuffLogMaxX);
                    }
                    else
                    {
                        MAIN_ALL_VAL_X = new clsDblRange(dBuffMaxMinX, dBuffMaxX);
                    }

                    MAIN_ALL_VAL_Y = new clsDblRange(dBuffLogMaxMinY, dBuffLogMaxY);
                }

                // Scrolling is reset only after MAIN_ALL_VAL_X/Y hold their final values.
                ResetMainScroll();

                #region 初期化
                //テキストボックスの領域設定
                GetPlotAreaSize();
                #endregion

                // Grid intervals are computed last, from the view that results from the steps
                // above.
                SetMainGridInterval(m_emPlotMode);

                ret = true;
            }
            catch (Exception ex)
            {
                // On failure the chart is emptied, so no half-built set of series stays visible.
                this.chtMain.Series.Clear();
                retErr = "Failed to graph drawing.\r\n\r\n - " + ex.Message;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// メイングラフの見出し間隔を設定する
        /// </summary>
        /// <param name="emMode"></param>
        private void SetMainGridInterval(emPlotMode emMode)
        {
            // Sets major intervals and offsets on both main axes from the range currently in view,
            // then passes the two intervals on to SetMainPlotInterval.
            double dMax = 0;
            double dMin = 0;
            double interval = 0;
            double interval2 = 0;

            //Limit
            dMax = Math.Round(this.chtMain.ChartAreas[0].AxisX.ScaleView.ViewMaximum, 8, MidpointRounding.AwayFromZero);
            dMin = Math.Round(this.chtMain.ChartAreas[0].AxisX.ScaleView.ViewMinimum, 8, MidpointRounding.AwayFromZero);

            interval = clsCommonUtil.getIntervalMaxMin(dMax, dMin);
            this.chtMain.ChartAreas[0].AxisX.Interval = interval;

            // Reads back the interval just set; the negated offset is applied as IntervalOffset so
            // that the gridlines are positioned relative to the view minimum.
            double offset = clsCommonUtil.getOffsetValue(this.chtMain.ChartAreas[0].AxisX.Interval, dMin);
            this.chtMain.ChartAreas[0].AxisX.IntervalOffset = offset * (-1);

            //Limit
            dMax = Math.Round(this.chtMain.ChartAreas[0].AxisY.ScaleView.ViewMaximum, 8, MidpointRounding.AwayFromZero);
            dMin = Math.Round(this.chtMain.ChartAreas[0].AxisY.ScaleView.ViewMinimum, 8, MidpointRounding.AwayFromZero);
            interval2 = clsCommonUtil.getIntervalMaxMin(dMax, dMin);
            this.chtMain.ChartAreas[0].AxisY.Interval = interval2;

            offset = clsCommonUtil.getOffsetValue(this.chtMain.ChartAreas[0].AxisY.Interval, dMin);
            this.chtMain.ChartAreas[0].AxisY.IntervalOffset = offset * (-1);

            SetMainPlotInterval(emMode, interval, interval2);
        }

        /// <summary>
        /// プロットパネルのlabel設定(LogValue)
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        private void SetMainLabelX(double min, double max)
        {
            //Label消去
            this.chtMain.ChartAreas[0].AxisX.CustomLabels.Clear();

            double dValMin = 0;
            double dValMax = 0;

            // With log X the arguments are already exponents; in linear mode they are converted
            // with Log10.
            if (LOG_MODE_X)
            {
                dValMin = min;
                dValMax = max;
            }
            else
            {
                // Log10 needs positive input, so a non-positive limit shows a message and leaves
                // the axis with no custom labels, since they were cleared above.
                if (min <= 0 || max <= 0)
                {
                    clsCommonUtil.showMsg("Data is invalid.");
                    return;
                }

                dValMin = Math.Log10(min);
                dValMax = Math.Log10(max);
            }

            Double divGap = this.chtMain.ChartAreas[0].AxisX.MajorGrid.Interval;

            string retStr;

            CustomLabel pLabel = null;
            // One "10^i" label for each integer exponent between the truncated limits, each
            // spanning i±0.5 so it is centred on position i. The cast truncates toward zero, so a
            // min of -2.7 starts at -2.
            for (int i = (int)(dValMin); i <= (int)(dValMax); i++)
            {
                retStr = "10^" + i.ToString();
                pLabel = new CustomLabel();
                pLabel.Text = retStr;
                pLabel.FromPosition = i - 0.5;
                pLabel.ToPosition = i + 0.5;

                pLabel.RowIndex = 0;
                pLabel.LabelMark = System.Windows.Forms.DataVisualization.Charting.LabelMarkStyle.None;

                this.chtMain.ChartAreas[0].AxisX.CustomLabels.Add(pLabel);
            }
        }

        /// <summary>
        /// プロットパネルのlabel設定(LogValue)
        /// </summary>
        /// <param name="dMax"></param>
        /// <param name="dMin"></param>
        private void SetMainLabelY(double dMin, double dMax)
        {
            //Label消去
            this.chtMain.ChartAreas[0].AxisY.CustomLabels.Clear();

            // Expects log exponents. Example: dMin -3.4 and dMax 1.8 give i from -3 to 1, labelled
            // 10^-3 through 10^1, each centred on its integer position.
            for (int i = (int)(dMin); i <= (int)(dMax); i++)
            {
                string retStr = "10^" + i.ToString();
                CustomLabel pLabel = new CustomLabel();
                pLabel.Text = retStr;
                pLabel.FromPosition = i - 0.5;
                pLabel.ToPosition = i + 0.5;

                pLabel.RowIndex = 0;
                pLabel.LabelMark = System.Windows.Forms.DataVisualization.Charting.LabelMarkStyle.None;
                this.chtMain.ChartAreas[0].AxisY.CustomLabels.Add(pLabel);
            }
        }

        /// <summary>
        /// マウスカーソルがメインプロット画面内にあるかチェック
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private bool CheckMainPlotArea(Point location)
        {
            // Inside means MAIN_PLT_AREA_PX_ST.X <= X <= MAIN_PLT_AREA_PX_LT.X and the same for Y;
            // points on the edges count as inside.
            if (location.X > MAIN_PLT_AREA_PX_LT.X || location.X < MAIN_PLT_AREA_PX_ST.X)
            {
                return false;
            }
            else if (location.Y > MAIN_PLT_AREA_PX_LT.Y || location.Y < MAIN_PLT_AREA_PX_ST.Y)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// マウスカーソルがリスト値プロット画面内にあるかチェック
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private bool CheckExcerptPlotArea(Point location)
        {
            // Uses the same inclusive bounds test as CheckMainPlotArea, with the excerpt chart's
            // corner points.
            if (location.X > EXCERPT_PLT_AREA_PX_LT.X || location.X < EXCERPT_PLT_AREA_PX_ST.X)
            {
                return false;
            }
            else if (location.Y > EXCERPT_PLT_AREA_PX_LT.Y || location.Y < EXCERPT_PLT_AREA_PX_ST.Y)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// データ出力を出したいリスト値があるかチェック
        /// </summary>
        /// <param name="emMode"></param>
        /// <returns></returns>
        private bool CheckExcerptOutputData(emPlotMode emMode)
        {
            bool bRet = false;

            // Any positive count from CheckExcerptPlotFlg means there is excerpt data to output.
            int iPlotOnFile = this.CheckExcerptPlotFlg(emMode);

            if (iPlotOnFile > 0) bRet = true;

            return bRet;
        }

        /// <summary>
        /// プロットファイルリスト表示
        /// </summary>
        public void SetListPlotFile()
        {
            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);
            if (plot == null) return;

            // The line-details button is enabled only when at least one file is loaded.
            btnLineDetails_SetEnabled(false);
            if (plot.Params.Length != 0) btnLineDetails_SetEnabled(true);

            // The cell-change and row-enter handlers are detached while the grid is refilled, so
            // filling rows does not trigger selection or value-change logic.
            clsGuiUtil.BeginUpdate(dgvPlotFile);
            dgvPlotFile.CellValueChanged -= new DataGridViewCellEventHandler(dgvPlotFile_CellValueChanged);
            dgvPlotFile.RowEnter -= new DataGridViewCellEventHandler(dgvPlotFile_RowEnter);

            this.dgvPlotFile_SetAll(plot);

            // Selection and current cell are cleared before RowEnter is attached again, so no row
            // counts as entered until the user picks one.
            dgvPlotFile.ClearSelection();
            dgvPlotFile.CurrentCell = null;
            dgvPlotFile.RowEnter += new DataGridViewCellEventHandler(dgvPlotFile_RowEnter);
            dgvPlotFile.CellValueChanged += new DataGridViewCellEventHandler(dgvPlotFile_CellValueChanged);
            clsGuiUtil.EndUpdate(dgvPlotFile);

            //lblエリアの見出し変更
            lblSet1col.Text = plot.Col1st;
            lblExSet1col.Text = plot.Col1st;
            lblExXHead.Text = plot.Col1st + ":";
            lblExX.Left = lblExXHead.Left + lblExXHead.Width + 5;
        }

        /// <summary>
        /// プロットの色設定
        /// </summary>
        public void SetPlotColor()
        {
            int iIndex = 0;

            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);

            if (plot == null) return;

            for (int i = 0; i < plot.Params.Length; i++)
            {
                // Colour indices cycle through the colour table. If the table held 8 entries, the
                // entry at i = 8 would get index 0 again.
                iIndex = i % CLS_COLORTABLE.m_arrColorIndex.Length;
                plot.Params[i].Color = iIndex;
            }
        }

        /// <summary>
        /// 指定値でのPLOTｹｽ設定
        /// </summary>
        public void SetExcerptPlotParam()
        {
            // Rebuilds the excerpt list from the main plot of the current mode: one entry per file
            // in the same order, with unplotted files kept but flagged off.
            bool bPlot = false;

            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);
            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);

            if (plot == null || plotEx == null) return;

            plotEx.iId = 0;
            plotEx.dExcerptVal = GetExcerptValue(m_emPlotMode);
            plotEx.s1stCol = plot.Col1st;
            // Cleared before refilling, because each new id is derived from the current list
            // count.
            plotEx.arrParam.Clear();

            for (int i = 0; i < plot.Params.Length; i++)
            {
                bPlot = plot.Params[i].PlotFlg;
                clsPlotExParam data = new clsPlotExParam();

                data.bPlot = bPlot;
                // Ids are the 1-based position padded with "0" to three digits, e.g. "001", "002".
                data.sId = clsCommonUtil.getDisitNumPadding((plotEx.arrParam.Count + 1).ToString(), "0", 3);

                data.arrFile = plot.Params[i].Files.ToArray();
                data.sName = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(plot.Params[i].FileName));
                data.sFileName = plot.Params[i].FileName;
                // Fills cData with the value of file i at the excerpt value, using
                // GetMainDataApproxmation.
                this.GetMainDataApproxmation(plotEx.dExcerptVal, i, ref data.cData);

                plotEx.arrParam.Add(data);
            }

            // The excerpt's max/min are recalculated only after the whole list is built.
            SetExcerptPlotDataMaxMin(ref plotEx);
        }

        private clsPlotExParam MakeExcertPlotDataParam(clsPlotParam cParam)
        {
            // Builds one excerpt entry for cParam without adding it; the id assumes it will be
            // appended as the next item of arrParam. If no excerpt data exists for the mode, a
            // default entry is returned.
            clsPlotExParam data = new clsPlotExParam();

            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);

            if (plotEx != null)
            {
                data.bPlot = cParam.PlotFlg;
                data.sId = clsCommonUtil.getDisitNumPadding((plotEx.arrParam.Count + 1).ToString(), "0", 3);
                data.arrFile = cParam.Files.ToArray();
                data.sName = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(cParam.FileName));
                data.sFileName = cParam.FileName;
                this.GetMainDataApproxmation(plotEx.dExcerptVal, cParam, ref data.cData);
            }

            return data;
        }

        /// <summary>
        /// プロットデータセット
        /// </summary>
        /// <param name="file"></param>
        /// <param name="retArrParam"></param>
        /// <param name="retErr"></param>
        /// <param name="retDiff"></param>
        /// <returns></returns>
        public bool SetPlotFile(string file, ref List<clsPlotParam> retArrParam, ref string retErr, ref string retDiff)
        {
            // Loads one file and appends it to retArrParam. It returns true whenever the file was
            // read, even when it was not appended; a non-empty retDiff then reports the mismatch.
            bool ret = false;

            retErr = "";
            retDiff = "";

            string sErr = "";

            clsPlotParam cParam = new clsPlotParam();
            // A second loader is tried when the first fails; a fresh cParam and a cleared sErr
            // keep the first attempt's partial state and error out of the second.
            if (!clsDatUtil.LoadDatToSAngler(file, ref cParam, ref sErr))
            {
                cParam = new clsPlotParam();
                sErr = "";

                if (!clsDatUtil.LoadSubtractDataToAxis(file, ref cParam, ref sErr)) 
                {
                    // Only the error text of the second loader is reported.
                    retErr = sErr;
                    return ret;
                }
            }

            bool bSet = true;

            if (retArrParam.Count > 0)
            {
                // The first entry fixes the output type of the list; an ordinal, case-sensitive
                // compare of Col1st decides whether later files may join it.
                if (!retArrParam[0].Col1st.Equals(cParam.Col1st))
                {
                    bSet = false;
                }
            }

            if (bSet)
            {
                retArrParam.Add(cParam);
            }
            else
            {
                retDiff = cParam.FileName + " ...Output type: " + cParam.Col1st;
            }

            ret = true;

            return ret;
        }

        /// <summary>
        /// プロットデータセット
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sOutputType"></param>
        /// <param name="retParam"></param>
        /// <param name="retErr"></param>
        /// <param name="retDiff"></param>
        /// <returns></returns>
        public bool SetPlotFile(string file, string sOutputType, ref clsPlotParam retParam, ref string retErr, ref string retDiff)
        {
            // Uses the same two loaders as the list overload. The outcome is true in every branch
            // once the file is read, and retParam always gets a clone; the caller tells a type
            // mismatch apart only by a non-empty retDiff.
            bool ret = false;

            retErr = "";
            retDiff = "";

            string sErr = "";

            clsPlotParam cParam = new clsPlotParam();
            if (!clsDatUtil.LoadDatToSAngler(file, ref cParam, ref sErr))
            {
                cParam = new clsPlotParam();
                sErr = "";

                if (!clsDatUtil.LoadSubtractDataToAxis(file, ref cParam, ref sErr))
                {
                    retErr = sErr;
                    return ret;
                }
            }

            // DEF_STR as the output type means no type has been chosen yet, so any file is
            // accepted without a retDiff.
            if (sOutputType.Equals(DEF_STR))
            {
                ret = true;
            }
            else if (sOutputType.Equals(cParam.Col1st))
            {
                ret = true;
            }
            else
            {
                ret = true;
                retDiff = cParam.FileName + " ...Output type: " + cParam.Col1st;
            }

            retParam = cParam.Clone();

            return ret;
        }

        /// <summary>
        /// プロットファイルリスト表示処理
        /// </summary>
        /// <param name="iSelectTab"></param>
        /// <param name="bMaxView"></param>
        public void DrawPlotFileList(int iSelectTab, bool bMaxView)
        {
            int iPlotOnFile = 0;
            string retErr = "";

            // Refreshes the file grid and redraws the chart of the selected tab; iSelectTab 0 is
            // the main plot, 1 the excerpt plot.
            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);
            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);

            if (plot == null || plotEx == null) return;

            #region 初期化
            // With no files loaded, both charts are reset and the method returns before the busy
            // panel is shown.
            if (plot.Params.Length == 0)
            {
                this.InitPlot();
                this.InitPlotEx();
                return;
            }
            #endregion

            pnlActionVisible(true);

            try
            {
                // RowEnter is detached while selection and the detail panels are reset, so those
                // resets do not fire row handling.
                dgvPlotFile.RowEnter -= new DataGridViewCellEventHandler(dgvPlotFile_RowEnter);
                dgvPlotFile.CurrentCell = null;
                dgvPlotFile.ClearSelection();

                InitGraphDetails();
                InitExPointDetails();

                //詳細設定パネルの表示有無
                iPlotOnFile = this.CheckMainPlotFlg(m_emPlotMode);

                //ｴ-ｸｾﾙ出力ボタンのenabled設定
                btnExOutput_SetEnabled(false);

                bool bMainVisble = false;
                bool bExcerptVisible = false;

                //スケールボタンのEnabled制御
                this.SetBtnScaleEnabled();

                //プロットファイル表示
                this.SetListPlotFile();

                // The view start and end are read before DrawPlot, because DrawPlot resets the
                // zoom and rewrites MAIN_ALL_VAL_X/Y.
                if (iSelectTab == 0)        //MainPlot
                {
                    #region スクロールファイル表示
                    bMainVisble = true;

                    //最大値データ取得
                    PointF ptStart = GetMainAreaValueStart(m_emPlotMode);
                    PointF ptLast = GetMainAreaValueLast(m_emPlotMode);

                    clsGuiUtil.BeginUpdate(chtMain);

                    this.DrawPlot(ref retErr);

                    // When not zoomed, the view is expanded to the full data area if no view was
                    // stored (all zero) or if the stored view no longer equals the new full range,
                    // so an unzoomed chart always follows the data.
                    if (!GetAreaZoomFlg())        //拡大してないエリアであれば
                    {
                        #region データの表示エリアを設定
                        if (ptStart.X == 0 && ptStart.Y == 0 && ptLast.X == 0 && ptLast.X == 0)
                        {
                            bMaxView = true;
                        }
                        else
                        {
                            if (!ptStart.X.Equals(MAIN_ALL_VAL_X.Min) || !ptStart.Y.Equals(MAIN_ALL_VAL_Y.Min)
                                || !ptLast.X.Equals(MAIN_ALL_VAL_X.Max) || !ptLast.Y.Equals(MAIN_ALL_VAL_Y.Max))
                            {
                                bMaxView = true;
                            }
                        }

                        if (bMaxView)
                        {
                            // Overwrites ptStart and ptLast with the full area before they are
                            // applied as the view.
                            this.GetMainAreaMax(ref ptStart, ref ptLast);
                        }
                        #endregion
                    }

                    //スクロールの位置情報をセット
                    this.SetMainPlotArea(ptStart.X, ptStart.Y, ptLast.X, ptLast.Y);

                    #region 表示エリアの制御

                    // BeginUpdate and EndUpdate around the redraw suppress painting until the new
                    // area is set.
                    this.ShowMainPlotArea(false);

                    clsGuiUtil.EndUpdate(chtMain);
                    #endregion
                    #endregion

                }
                else if (iSelectTab == 1)   //ExcerptPlot
                {
                    bExcerptVisible = true;

                    chtExcerpt.Series.Clear();

                    // The excerpt chart is drawn, and the Excel output button enabled, only when
                    // an excerpt value is set for the mode.
                    if (this.CheckExcerptValueMode(m_emPlotMode))
                    {
                        this.DrawPlotEx();  //ﾌﾟﾛｯﾄ画面表示

                        //ｴ-ｸｾﾙ出力ボタンのenabled設定
                        btnExOutput_SetEnabled(true);
                    }
                }

                // Only the settings group of the active tab is shown; a tab index other than 0 or
                // 1 hides both groups.
                grpSetting.Visible = bMainVisble;
                grpExSetting.Visible = bExcerptVisible;

                // Removing before adding keeps RowEnter from being subscribed twice.
                dgvPlotFile.RowEnter -= new DataGridViewCellEventHandler(dgvPlotFile_RowEnter);
                dgvPlotFile.RowEnter += new DataGridViewCellEventHandler(dgvPlotFile_RowEnter);
            }
            catch (Exception) { }

            // Runs after the catch, so the busy panel is hidden even when drawing throws, since
            // any exception is discarded.
            pnlActionVisible(false);
            tabPlot.Refresh();
        }

        /// <summary>
        /// 値のLog10を取得
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private double GetLog10Data(double val)
        {
            // Positive values are returned unchanged; zero or negative input is replaced with
            // DBL_MIN.
            double ret = val;

            if (ret <= 0) ret = DBL_MIN;

            return ret;
        }

        /// <summary>
        /// 小数の遡り桁数を取得する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private double GetDecimalPlases(double value)
        {
            // Returns 10 raised to the number of decimal places up to the first significant digit
            // of value, as it appears in ToString.
            double ret = 0d;
            string str = value.ToString();
            int idx = 0;

            // Scientific form uses the negative exponent directly: "3.4E-05" gives idx 5 and the
            // result 100000.
            if (Regex.IsMatch(str, "E-\\d{1,}"))
            {
                int start = str.IndexOf("E-");
                String sDigit = str.Substring(start, str.Length - start);
                sDigit = sDigit.Replace("E-", "");
                Int32.TryParse(sDigit, out idx);
            }
            else
            {
                // Otherwise the position of the first non-zero digit is taken; the period is
                // skipped, and "-" parses as 0 so the sign is ignored.
                int iPeriodNdx = str.IndexOf(".");
                int iNum = 0;

                for (int i = 0; i < str.Length; i++)
                {
                    if (i == iPeriodNdx) continue;

                    Int32.TryParse(str.Substring(i, 1), out iNum);

                    if (iNum > 0)
                    {
                        idx = i;
                        break;
                    }
                }

                // A digit after the period becomes a count of decimal places. "0.034" has the
                // period at 1 and '3' at 3, so idx 2 and the result is 100; "25.3" has its first
                // digit before the period, so idx 0 and the result is 1. With no period IndexOf
                // returns -1, so "250" gives idx 1 and the result is 10.
                if (idx > iPeriodNdx) idx = idx - iPeriodNdx;
            }

            ret = Math.Pow(10, (double)idx);

            return ret;
        }

        /// <summary>
        /// 小数の遡り桁数を取得する
        /// </summary>
        /// <param name="val"></param>
        private void GetDecimalPlase(string val, ref bool retDecimal, ref int retDicit)
        {
            // retDicit is the distance between the first non-zero digit and the period, and
            // retDecimal tells whether that digit lies after the period. Example: "0.05" gives
            // true and 2; "120.5" gives false and 1. If no non-zero digit exists, both keep their
            // defaults.
            retDecimal = false;
            retDicit = 0;

            // With no period, every index exceeds -1, so retDecimal becomes true and retDicit is
            // the digit's index plus one.
            int iPeriodNdx = val.IndexOf(".");

            int iNum = 0;
            for (int i = 0; i < val.Length; i++)
            {
                if (i == iPeriodNdx) continue;

                Int32.TryParse(val.Substring(i, 1), out iNum);

                if (iNum > 0)
                {
                    if (i > iPeriodNdx) retDecimal = true;

                    //差分を取る
                    retDicit = Math.Abs(i - iPeriodNdx);
                    break;
                }
            }
        }

        /// <summary>
        /// プロットデータ作成
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="bLog"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetMainSeriesData(int idx, bool bLog)
        {
            // Returns null when the mode has no plot data; callers add the series directly, so an
            // idx outside Params throws.
            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);

            if (plot == null)
            {
                return null;
            }

            //プロットデータ作成
            System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series(plot.Params[idx].FileName);

            double dX = 0;
            double dY = 0;

            for (int j = 0; j < plot.Params[idx].Datas.Length; j++)
            {
                // A point is kept only when its log Y and the X value for the chosen mode both
                // pass checkDoubleValueEnable; all other rows are dropped instead of being plotted
                // as gaps.
                if (clsCommonUtil.checkDoubleValueEnable(plot.Params[idx].Datas[j].LogCol2))
                {
                    bool bFlg = false;

                    if (bLog)
                    {
                        if (clsCommonUtil.checkDoubleValueEnable(plot.Params[idx].Datas[j].LogCol1)) bFlg = true;
                    }
                    else
                    {
                        if (clsCommonUtil.checkDoubleValueEnable(plot.Params[idx].Datas[j].Col1)) bFlg = true;
                    }

                    if (bFlg)
                    {
                        //X値設定
                        if (bLog)
                        {
                            dX = plot.Params[idx].Datas[j].LogCol1;
                        }
                        else
                        {
                            dX = plot.Params[idx].Datas[j].Col1;
                        }

                        //Y値設定
                        dY = plot.Params[idx].Datas[j].LogCol2;

                        series.Points.AddXY(dX, dY);
                    }
                }
            }

            // The stored colour index goes through GetPlotColor, so the series colour matches the
            // one assigned in SetPlotColor.
            series.Color = this.GetPlotColor(plot.Params[idx].Color);

            // FastLine draws without per-point markers or styling, which keeps redrawing many
            // files quick.
            series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;

            return series;
        }
    }
}
