/*
 * Wires the main window's event handlers, styles the point-pick chart and setting labels, works
 * out which slice of the loaded plot data is shown and what its title reads, and writes picked
 * results to tab-separated text files. SetShowRangeIndex stores m_iShowMainChIndex and
 * m_stShowMainRange, which SetMainTitle (reached through SetMainInfo) then reads together with
 * GetTargetPlotDataNum, so the range has to be set before the title is refreshed. All range logic
 * reads _cThread.PlotDatas against the limit m_stMainLimitRangeIndex, where Min and Max both zero
 * mean no limit. For output, a header builder produces '#' comment lines that are handed to one of
 * the two save methods, which add data rows and report failure through a bool and a message.
 */
namespace PointPickViewer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using System.Text;
    using System.Diagnostics;
    using System.Threading;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms.DataVisualization.Charting;
    using clsImgAggrPrj;

    public partial class fmMain : Form
    {
        #region -------------------- Private Function --------------------
        #region [Initialize : Set Event]
        /// <summary>
        /// Set Event
        /// </summary>
        private void SetEvent()
        {
            // Trace output is written only while m_bDebug is set, so this costs nothing in normal
            // runs.
            if (m_bDebug == true) { this.tsDebug_SetText("--> SetEvent()"); }
            // Form
            this.FormClosed += new FormClosedEventHandler(this.fmMain_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.fmMain_FormClosing);
            this.Shown += new System.EventHandler(this.fmMain_Shown);
            // Setting.User
            this.ntbPoint.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.ntbPoint.Leave += new System.EventHandler(clsGuiUtil.ntb_Leave);
            this.ntbDebugPoint.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.ntbDebugPoint.Leave += new System.EventHandler(clsGuiUtil.ntb_Leave);
            this.nudPlotMax.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.nudPlotMax.Leave += new System.EventHandler(clsGuiUtil.ntb_Leave);
            this.nudDisplayStart.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.nudDisplayStart.Leave += new System.EventHandler(clsGuiUtil.ntb_Leave);
            this.nudDisplayLast.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.nudDisplayLast.Leave += new System.EventHandler(clsGuiUtil.ntb_Leave);
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            this.btnSetCondition.Click += new System.EventHandler(this.btnSetCondition_Click);
            this.btnLogClear.Click += new System.EventHandler(this.btnLogClear_Click);
            // Debug
            this.btnDebugSend.Click += new System.EventHandler(this.btnDebugSend_Click);
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            this.btnAllPlot.Click += new System.EventHandler(this.btnAllPlot_Click);
            this.btnAtentionClose.Click += new System.EventHandler(this.btnAtentionClose_Click);
            // Setging.User
            this.openToolStripMenuItem.Click += new System.EventHandler(this.mnOpenToolStripMenuItem_Click);
            this.outputToolStripMenuItem.Click += new System.EventHandler(this.mnOutputToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.mnCloseToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.mnAboutToolStripMenuItem_Click);
            // The shared handler is attached only when the configured menu list is non-empty;
            // every entry in MenuItem then goes to the single MenuItem_Click, so any per-item
            // behaviour there has to come from the sender.
            if (CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count > 0)
            {
                for (int i = 0; i < MenuItem.Length; i++)
                {
                    MenuItem[i].Click += new System.EventHandler(this.MenuItem_Click);
                }
            }
            // Data Plot graph.Main
            this.chtPointPick.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chtPointPick_MouseClick);
            // Both graph-switch check boxes share one handler, and both display radio buttons
            // share another, so each handler runs for every toggle of either control in its pair.
            this.ckbSwitchPointPick.CheckedChanged += new System.EventHandler(this.ckbGraphSwitch_CheckedChanged);
            this.ckbSwitchTransmittance.CheckedChanged += new System.EventHandler(this.ckbGraphSwitch_CheckedChanged);
            this.rdbDisplayAll.CheckedChanged += new System.EventHandler(this.rdbDisplay_ChecedChanged);
            this.rdbDisplayRange.CheckedChanged += new System.EventHandler(this.rdbDisplay_ChecedChanged);
            // Data Plot List
            this.dgvFileList.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvFileList_DragDrop);
            // Both grids use the same DragEnter handler, while each grid keeps its own DragDrop
            // handler.
            this.dgvFileList.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgv_DragEnter);
            this.dgvFileList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFileList_RowEnter);
            this.dgvFileList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.dgvFileList_PreviewKeyDown);
            this.dgvFileList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFileList_CellContentClick);
            // data Send.Debug
            this.dgvDebugSendData.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvDebugSendData_DragDrop);
            this.dgvDebugSendData.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgv_DragEnter);
            this.cmbDebugCommand.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.cmbDebugCommand.Leave += new System.EventHandler(clsGuiUtil.control_Leave);
            // Timer
            this.tmDraw.Tick += new System.EventHandler(this.tmDraw_Tick);
            this.tmMemory.Tick += new System.EventHandler(this.tmMemory_Tick);
            this.tmMonitor.Tick += new System.EventHandler(this.tmMonitor_Tick);
        }
        #endregion
        #region [Initialize : Set control color]
        /// <summary>
        /// Set label color
        /// </summary>
        private void InitStringColor()
        {
            // Every setting label gets the same COLOR_SETTING_STRING foreground.
            this.lblOutputType.ForeColor = COLOR_SETTING_STRING;
            this.lblPoint.ForeColor = COLOR_SETTING_STRING;
            this.lblProcessUri.ForeColor = COLOR_SETTING_STRING;
            this.lblPid.ForeColor = COLOR_SETTING_STRING;
            this.lblQ.ForeColor = COLOR_SETTING_STRING;
            this.lblI.ForeColor = COLOR_SETTING_STRING;
            this.lblPlotMax.ForeColor = COLOR_SETTING_STRING;
            this.lblDisplayRange.ForeColor = COLOR_SETTING_STRING;
        }
        #endregion
        #region [Initialize : Common : Chart]
        /// <summary>
        /// Graph initialization(common)
        /// </summary>
        /// <param name="cht">graph control</param>
        private void InitChartCommon(Chart cht)
        {
            // Rebuilds the chart as exactly one fresh ChartArea with no series or legends, so
            // callers can rely on ChartAreas[0] existing afterwards.
            ChartArea retChart = new ChartArea();

            if (cht.Series.Count > 0) { cht.Series.Clear(); }
            if (cht.Legends.Count > 0) { cht.Legends.Clear(); }
            if (cht.ChartAreas.Count > 0) { cht.ChartAreas.Clear(); }

            cht.ChartAreas.Add(retChart);

            // The same settings are applied to the X and Y axes; NaN for Interval, Maximum,
            // Minimum and the scale-view values lets the chart compute them automatically from the
            // data.
            Action<Axis> actChangeAxisIntelval = new Action<Axis>((axisInfo) =>
            {
                axisInfo.IsLabelAutoFit = true;
                axisInfo.IsLogarithmic = false;
                axisInfo.LabelAutoFitMaxFontSize = 7;
                axisInfo.LabelAutoFitMinFontSize = 7;
                axisInfo.LabelStyle.ForeColor = this.ForeColor;
                axisInfo.TitleForeColor = this.ForeColor;
                axisInfo.MajorGrid.Enabled = true;
                axisInfo.MinorGrid.Enabled = false;
                axisInfo.Interval = Double.NaN;
                axisInfo.ScrollBar.Size = 13.0;
                axisInfo.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
                axisInfo.ScrollBar.IsPositionedInside = true;
                axisInfo.ScrollBar.BackColor = Color.White;
                axisInfo.ScrollBar.ButtonColor = Color.FromArgb(70, Color.Silver);
                axisInfo.ScrollBar.LineColor = Color.Black;
                // Zooming is turned off and any earlier zoom is reset, so a re-initialised chart
                // never keeps a previous view.
                axisInfo.ScaleView.Zoomable = false;
                axisInfo.ScaleView.ZoomReset();
                axisInfo.Maximum = Double.NaN;
                axisInfo.Minimum = Double.NaN;
                axisInfo.ScaleView.SmallScrollSize = Double.NaN;
                axisInfo.ScaleView.Position = Double.NaN;
                axisInfo.ScaleView.Size = Double.NaN;
            });
            actChangeAxisIntelval(cht.ChartAreas[0].AxisY);
            actChangeAxisIntelval(cht.ChartAreas[0].AxisX);
        }
        #endregion
        #region [Initialize : PointPick : Chart]
        /// <summary>
        /// Graph initialization Main
        /// </summary>
        private void InitChartPointPick()
        {
            if (m_bDebug == true) { this.tsDebug_SetText("--> InitChartPointPick()"); }

            // The common setup must run first, because it clears the chart areas and would discard
            // any settings made before it.
            InitChartCommon(chtPointPick);
            chtPointPick.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.StaggeredLabels;
            chtPointPick.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont;

            // cursor
            chtPointPick.ChartAreas[0].CursorX.AutoScroll = true;
            chtPointPick.ChartAreas[0].CursorY.AutoScroll = true;
            chtPointPick.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
            chtPointPick.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;

            // Inner
            chtPointPick.ChartAreas[0].InnerPlotPosition.Auto = false;
            chtPointPick.ChartAreas[0].InnerPlotPosition.Width = 85;
            chtPointPick.ChartAreas[0].InnerPlotPosition.Height = 83;
            chtPointPick.ChartAreas[0].InnerPlotPosition.X = 8;
            chtPointPick.ChartAreas[0].InnerPlotPosition.Y = 3;
            // Axis:X/Y
            chtPointPick.ChartAreas[0].AxisX.Interval = Double.NaN;
            chtPointPick.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
            chtPointPick.ChartAreas[0].AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chtPointPick.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisX.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chtPointPick.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
            chtPointPick.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisY.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            // The secondary Y axis uses a dashed major grid so that its lines can be told apart
            // from the solid primary grid.
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.Enabled = true;
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.LineDashStyle = ChartDashStyle.Dash;

            chtPointPick.AntiAliasing = AntiAliasingStyles.None;
            chtPointPick.Series.Clear();
            chtPointPick.Legends.Clear();
        }
        #endregion
        #region [Push process : Output Header]
        /// <summary>
        /// Make output file header
        /// </summary>
        /// <param name="cData">outout data</param>
        /// <param name="sDate">date</param>
        private string[] GetOutputHeaderLine(clsPlotPointData cData, string sDate)
        {
            // Every header line starts with '#', and the list ends with a lone '##' line that
            // marks the end of the header.
            List<string> retVal = new List<string>();
            retVal.Clear();
            string sWk = "";
            sWk = "# Date: " + sDate;
            retVal.Add(sWk);
            sWk = "# PointPickViewer Version: 1.1.2";
            retVal.Add(sWk);
            sWk = "# Type: Point pick DATA";
            retVal.Add(sWk);
            sWk = "# Output type: " + GetOutputTypeString(m_emOutputType);
            retVal.Add(sWk);
            // The picking point is formatted with the pattern clsCommonUtil returns for 7, and
            // Col1 of the first entry follows it in parentheses, so cData.arrData must hold at
            // least one entry or this line throws.
            sWk = "# Picking point: " + m_dPoint.ToString(clsCommonUtil.getFormatToString(7));
            sWk += " (" + cData.arrData[0].Data.Col1.ToString() + ")";
            retVal.Add(sWk);
            for (int i = 0; i < cData.arrData.Length; i++)
            {
                // {0:0000} pads the Id to four digits, for example 7 becomes 0007, while a larger
                // Id such as 12345 is printed in full.
                sWk = string.Format(
                      "# File: [{0:0000}] {1}"
                    , cData.arrData[i].Id
                    , cData.arrData[i].FileName
                );
                retVal.Add(sWk);
            }
            retVal.Add("##");

            return retVal.ToArray();
        }
        /// <summary>
        /// Make output file header 3D data
        /// </summary>
        /// <param name="cData">outout data</param>
        /// <param name="sDate">date</param>
        private string[] GetOutput3dHeaderLine(clsPlotPointData cData, string sDate)
        {
            // Builds the same kind of header as the point-pick output but with no picking-point
            // line; instead it describes the column layout written by SaveOutput3dData.
            List<string> retVal = new List<string>();
            retVal.Clear();
            string sWk = "";
            sWk = "# Date: " + sDate;
            retVal.Add(sWk);
            sWk = "# PointPickViewer Version: 1.1.2";
            retVal.Add(sWk);
            sWk = "# Type: Point pick 3D data";
            retVal.Add(sWk);
            sWk = "# 1st column: " + GetOutputTypeString(m_emOutputType);
            retVal.Add(sWk);
            sWk = "# In the second and subsequent columns, each file information.";
            retVal.Add(sWk);
            for (int i = 0; i < cData.arrData.Length; i++)
            {
                sWk = string.Format(
                      "# File: [{0:0000}] {1}"
                    , cData.arrData[i].Id
                    , cData.arrData[i].FileName
                );
                retVal.Add(sWk);
            }
            retVal.Add("##");

            return retVal.ToArray();
        }
        #endregion
        #region [Push process : Set display infomation]
        /// <summary>
        /// Set display infomation
        /// </summary>
        private void SetMainInfo()
        {
            // The title update is bracketed by clsGuiUtil's BeginUpdate and EndUpdate on the
            // settings panel; keep the two calls paired around any work added here.
            clsGuiUtil.BeginUpdate(this.pnlPointPickSetting);

            SetMainTitle();

            clsGuiUtil.EndUpdate(this.pnlPointPickSetting);
        }
        #endregion
        #region [Push process : Others]
        #region SetShowRangeIndex
        /// <summary>
        /// Set Display intervals and title.Main
        /// </summary>
        /// <param name="iStartIndex"></param>
        private void SetShowRangeIndex(int iStartIndex)
        {
            // Fills m_iShowMainChIndex and m_stShowMainRange from a requested start index, the
            // page size m_iMainPlotMax and the optional index limit.
            bool bAllDisplay = false;
            int iMax = 0;
            // Limit range(数量)
            if (this.m_stMainLimitRangeIndex.Max == 0 && this.m_stMainLimitRangeIndex.Min == 0)
            {
                bAllDisplay = true;
                // With no limit, iMax stays 0 when no thread or data is loaded. Otherwise it is
                // the last index, capped to a page: with 100 items, start 10 and m_iMainPlotMax
                // 20, iMax 99 exceeds 30 and becomes 29, giving the range 10..29.
                if (this._cThread != null && this._cThread.PlotDatas != null)
                {
                    if (this._cThread.PlotDatas.Length == 0)
                    {
                        iMax = 0;
                    }
                    else
                    {
                        iMax = this._cThread.PlotDatas.Length - 1;
                    }
                    if (iMax > iStartIndex + this.m_iMainPlotMax)
                    {
                        iMax = iStartIndex + this.m_iMainPlotMax - 1;
                    }
                }
            }
            // Limit range(Index)
            if (bAllDisplay == false)
            {
                // With a limit, _cThread and its PlotDatas must already be set. The start is
                // raised to the limit's Min, and the page end is clipped to the last data index or
                // to the limit's Max. For example, with Min 5, Max 40, page 20 and 100 items,
                // start 0 becomes 5..24, while start 30 gives 30..49, which is cut to 30..40.
                if (iStartIndex < this.m_stMainLimitRangeIndex.Min)
                { 
                    iStartIndex = this.m_stMainLimitRangeIndex.Min; 
                }
                iMax = iStartIndex + this.m_iMainPlotMax - 1;
                if (iMax <= this.m_stMainLimitRangeIndex.Max)
                {
                    if (iMax >= this._cThread.PlotDatas.Length - 1)
                    {
                        iMax = this._cThread.PlotDatas.Length - 1;
                    }
                }
                else
                {
                    if (iMax > this.m_stMainLimitRangeIndex.Max)
                    {
                        iMax = this.m_stMainLimitRangeIndex.Max;
                    }
                }
                if (this.m_stMainLimitRangeIndex.Max > 0 && iMax > this.m_stMainLimitRangeIndex.Max)
                {
                    iMax = this.m_stMainLimitRangeIndex.Max;
                }
            }

            // SetMainTitle reads these two fields, so the range must be stored before the title is
            // refreshed.
            this.m_iShowMainChIndex = iStartIndex;
            this.m_stShowMainRange = new stIntRange(iStartIndex, iMax);
        }
        #endregion
        #region GetTargetPlotDataNum
        /// <summary>
        /// Get Number of display target plot data
        /// </summary>
        /// <returns></returns>
        private int GetTargetPlotDataNum()
        {
            // Counts how many items fall inside the index limit, reading _cThread.PlotDatas, so a
            // thread with data must exist before it is called.
            int retVal = 0;
            int iMin = 0;
            int iMax = this._cThread.PlotDatas.Length;

            // Limit range(Index Min)
            if (this.m_stMainLimitRangeIndex.Min > 0)
            {
                // Data count not reached
                if (this._cThread.PlotDatas.Length < this.m_stMainLimitRangeIndex.Min)
                {
                    retVal = 0;
                    return retVal;
                }
                iMin = this.m_stMainLimitRangeIndex.Min;
            }
            // Limit range(Index Max)
            if (this.m_stMainLimitRangeIndex.Max > 0)
            {
                if (this._cThread.PlotDatas.Length > this.m_stMainLimitRangeIndex.Max)
                {
                    iMax = this.m_stMainLimitRangeIndex.Max;
                }
            }
            // Number of display
            retVal = iMax - iMin;
            // When both bounds are equal and positive, the difference would be 0, so it is counted
            // as one item; for example, Min and Max both 30 with 100 items gives 1.
            if (iMin > 0 && iMax > 0 && iMax == iMin)
            {
                retVal = 1;
            }
            return retVal;
        }
        #endregion
        #region SetMainTitle
        /// <summary>
        /// Set Title(Main)
        /// </summary>
        private void SetMainTitle()
        {
            // Builds a title of the form "first - last" from the four-digit Ids at the ends of the
            // shown range, for example "0005 - 0014".
            string sRet = "";
            string sMin = "";
            string sMax = "";
            int iMaxCtrl = 0;

            // A negative show index, or no items inside the limit, leaves both parts empty and
            // clears the title.
            if (this.m_iShowMainChIndex >= 0)
            {
                if (GetTargetPlotDataNum() > 0)
                {
                    iMaxCtrl = this.m_stShowMainRange.Max;
                    // Limit range(Index Max)あり場合
                    if (this.m_stMainLimitRangeIndex.Max > 0)
                    {
                        // With an index limit, the last shown entry is the last plotted one
                        // (PlotCount - 1), but never beyond the range end. For example, with range
                        // 5..24 and PlotCount 15, the title ends at index 14.
                        iMaxCtrl = this._cThread.PlotCount - 1;
                        // Limit range.Maxより小さい場合はControl optionsを適用
                        if (iMaxCtrl > this.m_stShowMainRange.Max) 
                        { 
                            iMaxCtrl = this.m_stShowMainRange.Max;
                        }
                    }
                    sMin = string.Format("{0:0000}", this._cThread.PlotDatas[this.m_stShowMainRange.Min].Id);
                    sMax = string.Format("{0:0000}", this._cThread.PlotDatas[iMaxCtrl].Id);
                }

                sRet = sMin;
                if (sMax.Length > 0) { sRet += " - " + sMax; }
            }
            this.lblTitle.Text = sRet;
        }
        #endregion
        #region GetMsMove
        /// <summary>
        /// Moving process from mouse
        /// </summary>
        private void GetMsMove(Point pMove)
        {
            // m_bPrcAction is a guard flag that makes a call arriving while another is still
            // running return at once; it is cleared at the end of the method.
            if (this.m_bPrcAction == true) { return; }
            this.m_bPrcAction = true;

            // The X delta is the old position minus the new one, so dragging left is positive,
            // while the Y delta is the new position minus the old one, so dragging down is
            // positive.
            int iMoveX = this.m_posMouseCapture.X - pMove.X;
            int iMoveY = pMove.Y - this.m_posMouseCapture.Y;

            // The movement is looked at only when at least 50 plot items are loaded.
            if (0 > this._cThread.PlotDatas.Length || this._cThread.PlotDatas.Length >= 50)
            {
                if (50 <= this._cThread.PlotDatas.Length)
                {
                    if (iMoveX != 0)
                    {
                        // Integer division by 5 truncates toward zero, for example 12 pixels gives
                        // 2 and -7 gives -1.
                        int iShowRangeLength = iMoveX / 5;
                    }
                    if (iMoveY != 0)
                    {
                        int iShowRangeLength = iMoveY / 5;
                    }
                }
            }

            // The current point becomes the new reference, so the next call measures only the
            // movement since this one.
            this.m_posMouseCapture = new Point(pMove.X, pMove.Y);
            this.m_bPrcAction = false;
        }
        #endregion
        #region SaveOutputData
        /// <summary>
        /// Method of saving data
        /// </summary>
        /// <param name="sSaveFile">Output file name</param>
        /// <param name="arrHeader">Output file header information</param>
        /// <param name="retErrMsg">Exception error message</param>
        /// <returns>Error determination</returns>
        private bool SaveOutputData(string sSaveFile, string[] arrHeader, clsPlotPointData cData, ref string retErrMsg)
        {
            // Returns true only when every line was written; on any exception it returns false
            // with the exception text in retErrMsg.
            bool bRetVal = false;
            retErrMsg = "";

            #region 変数Initialize
            System.IO.StreamWriter swSave = null;
            #endregion
            try
            {
                string sOut = "";
                // The file is overwritten rather than appended and is encoded as Shift_JIS.
                swSave = new System.IO.StreamWriter(sSaveFile, false, System.Text.Encoding.GetEncoding("shift_jis"));
                for (int i = 0; i < arrHeader.Length; i++)
                {
                    swSave.WriteLine(arrHeader[i]);
                }
                sOut = "# Number of DATA: " + cData.arrData.Length.ToString();
                swSave.WriteLine(sOut);
                // The transmittance column title and each row's transmittance value both depend on
                // m_bTransmittanceEnable, which keeps the header and the data rows with the same
                // number of columns.
                sOut = "# FileID\tI";
                if (this.m_bTransmittanceEnable == true) { sOut += "\tTransmittance"; }
                swSave.WriteLine(sOut);
                for (int i = 0; i < cData.arrData.Length; i++)
                {
                    // Each row holds the four-digit file Id and the Col2 value, tab-separated,
                    // plus the transmittance in the pattern returned for 5 when that column is
                    // enabled.
                    sOut = string.Format("{0:0000}", cData.arrData[i].Id) + "\t" + cData.arrData[i].Data.Col2.ToString();
                    if (this.m_bTransmittanceEnable == true) { sOut = sOut + "\t" + cData.arrData[i].Transmittance.ToString(clsCommonUtil.getFormatToString(5)); }
                    swSave.WriteLine(sOut);
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                retErrMsg = e.Message;
            }
            finally
            {
                // The writer is closed even after a failure; a file that was already created keeps
                // whatever was written before the error.
                if (swSave != null)
                {
                    swSave.Close();
                    swSave.Dispose();
                    swSave = null;
                }
            }
            return bRetVal;
        }
        /// <summary>
        /// Method of saving data
        /// </summary>
        /// <param name="sSaveFile">Output file name</param>
        /// <param name="arrHeader">Output file header information</param>
        /// <param name="retErrMsg">Exception error message</param>
        /// <returns>Error determination</returns>
        private bool SaveOutput3dData(string sSaveFile, string[] arrHeader, clsPlotData[] cDatas, ref string retErrMsg)
        {
            // Writes one row per data point and one column per file, returning false with the
            // exception message on failure.
            bool bRetVal = false;
            retErrMsg = "";

            #region 変数Initialize
            System.IO.StreamWriter swSave = null;
            #endregion
            try
            {
                string sOut = "";
                swSave = new System.IO.StreamWriter(sSaveFile, false, System.Text.Encoding.GetEncoding("shift_jis"));
                for (int i = 0; i < arrHeader.Length; i++)
                {
                    swSave.WriteLine(arrHeader[i]);
                }
                // cDatas[0] sets the row count, so an empty cDatas array throws here and is
                // reported through retErrMsg. Every other file needs at least as many points, or
                // the loop below throws part way through the file.
                int iMaxDataNum = cDatas[0].arrData.Length;
                sOut = "# Number of DATA: " + iMaxDataNum.ToString();
                swSave.WriteLine(sOut);
                // The column-title line lists the output type and then each file's four-digit Id;
                // for files with Ids 3 and 8 it reads "# type", then a tab, then 0003, then a tab,
                // then 0008.
                sOut = "# " + GetOutputTypeString(this.m_emOutputType);
                for (int i = 0; i < cDatas.Length; i++)
                {
                    sOut += string.Format("\t{0:0000}", cDatas[i].Id);
                }
                swSave.WriteLine(sOut);
                for (int i = 0; i < cDatas[0].arrData.Length; i++)
                {
                    // Col1 from the first file labels each row, and Col2 of every file at the same
                    // index follows it. This assumes all files share the same Col1 values at each
                    // index.
                    sOut = cDatas[0].arrData[i].Col1.ToString();
                    for (int j = 0; j < cDatas.Length; j++)
                    {
                        sOut = sOut + "\t" + cDatas[j].arrData[i].Col2.ToString();
                    }
                    swSave.WriteLine(sOut);
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                retErrMsg = e.Message;
            }
            finally
            {
                // The writer is closed on both success and failure, so the file handle is never
                // left open.
                if (swSave != null)
                {
                    swSave.Close();
                    swSave.Dispose();
                    swSave = null;
                }
            }
            return bRetVal;
        }
        #endregion
        #endregion
        #region -------------------- Draw graph --------------------
        private void DrawData()
        {
        }
        #endregion
        #endregion
    }
}
