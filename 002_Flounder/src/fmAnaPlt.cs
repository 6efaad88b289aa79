/*
 * Loads analysis data files into the shared list m_arrAnalysisList and plots it on chtMain in one
 * of three modes held in m_cAnaFrmData.emClass: Log, Kratky or Guinier. EntryAnaFileList parses
 * each file, fills or replaces list entries, rebuilds the sorted X table m_arrDataRange and the
 * colour table, then refills the grid with its change handler detached. UpdatePlot wraps DrawPlot,
 * which reads the title fields set by GetChartLabel, adds one series per enabled entry through
 * GetSeriesData and sets the rounded axis limits. The grid and the list are synchronised in both
 * directions by matching the id column, and both directions recompute the scaled display data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using clsImgAggrPrj;

using System.Windows.Forms.DataVisualization.Charting;
using System.Text.RegularExpressions;

namespace Flounder {
    public partial class fmAnaPlt : Form {

        #region フォーム コントロール
        /// <summary>
        /// Replaces the X axis labels with one custom label per major-grid tick between min and
        /// max. Worked example: interval 0.5, min 0.3, max 2.2 gives changeMinimun (int)0.6 = 0 and
        /// changeMaximum (int)4.4 = 4, so five labels 0, 0.5, 1, 1.5 and 2 are made. The int casts
        /// truncate toward zero, so a negative fractional quotient such as -0.6 becomes 0.
        /// </summary>
        private void SetChtXLavel(double min, double max) {
            chtMain.ChartAreas[0].AxisX.CustomLabels.Clear();
            double dXAxisMajorGrid = chtMain.ChartAreas[0].AxisX.MajorGrid.Interval;
            double iXAxisRange = Math.Ceiling(min / dXAxisMajorGrid);

            // A NaN or infinite grid interval returns here, and the axis is left with no custom
            // labels because they were already cleared.
            if (!clsCommonUtil.checkDoubleValueEnable(dXAxisMajorGrid)) {
                return;
            }
            CustomLabel pXCusLbl = null;
            int changeMinimun = (int)(min / dXAxisMajorGrid);
            int changeMaximum = (int)(max / dXAxisMajorGrid);
            // The format is built from the absolute value of the decimal-place figure derived from
            // the grid interval, so every label on the axis uses one format.
            string format = clsCommonUtil.getFormatToString((int)Math.Abs(clsCommonUtil.getDecimalPlaceToValue(dXAxisMajorGrid)));
            for (int i = 0; i <= changeMaximum - changeMinimun; i++) {
                double tic = dXAxisMajorGrid * (i + changeMinimun);
                string strTic = "";
                pXCusLbl = new CustomLabel();
                strTic = tic.ToString(format);
                pXCusLbl.Text = strTic;
                // Each label spans half an interval on each side of its tic, so the text is
                // centred on the grid line and neighbouring labels do not overlap.
                pXCusLbl.FromPosition = tic - dXAxisMajorGrid / 2;
                pXCusLbl.ToPosition = tic + dXAxisMajorGrid / 2;
                pXCusLbl.RowIndex = 0;
                pXCusLbl.LabelMark = LabelMarkStyle.None;
                chtMain.ChartAreas[0].AxisX.CustomLabels.Add(pXCusLbl);
            }
        }

        /// <summary>
        /// Same tick-label logic as SetChtXLavel, applied to the Y axis and its own major-grid
        /// interval.
        /// </summary>
        private void SetChtYLavel(double min, double max) {
            chtMain.ChartAreas[0].AxisY.CustomLabels.Clear();
            double dYAxisMajorGrid = chtMain.ChartAreas[0].AxisY.MajorGrid.Interval;
            if (!clsCommonUtil.checkDoubleValueEnable(dYAxisMajorGrid)) {
                //double type is NAN or infinity.
                return;
            }
            CustomLabel pYCusLbl = null;
            int changeMinimun = (int)(min / dYAxisMajorGrid);
            int changeMaximum = (int)(max / dYAxisMajorGrid);
            string format = clsCommonUtil.getFormatToString((int)Math.Abs(clsCommonUtil.getDecimalPlaceToValue(dYAxisMajorGrid)));
            for (int i = 0; i <= changeMaximum - changeMinimun; i++) {
                double tic = dYAxisMajorGrid * (i + changeMinimun);
                string strTic = "";
                pYCusLbl = new CustomLabel();
                strTic = tic.ToString(format);
                pYCusLbl.Text = strTic;
                pYCusLbl.FromPosition = tic - dYAxisMajorGrid / 2;
                pYCusLbl.ToPosition = tic + dYAxisMajorGrid / 2;
                pYCusLbl.RowIndex = 0;
                pYCusLbl.LabelMark = LabelMarkStyle.None;
                chtMain.ChartAreas[0].AxisY.CustomLabels.Add(pYCusLbl);
            }
        }

        /// <summary>
        /// Shows the action panel and suspends chart painting while the series are rebuilt.
        /// SetScaleArea runs after DrawPlot, so it works on the axis limits DrawPlot has just set.
        /// </summary>
        public void UpdatePlot() {

            pnlAction_Show(true);
            clsGuiUtil.BeginUpdate(chtMain);
            this.DrawPlot();
            this.SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);
            pnlAction_Show(false);
            this.Refresh();
        }

        /// <summary>
        /// Every series is cleared first, so an empty list leaves a blank chart that keeps its
        /// previous axis limits and titles.
        /// </summary>
        public void DrawPlot() {
            chtMain.Series.Clear();
            if (m_arrAnalysisList.Count == 0) {
                return;
            }
            try {
                string strXLabel = "";
                // In double-log mode the X title is "Log" plus the name and carries no unit,
                // because the plotted X values are logarithms.
                if (m_bDoubleLog) {
                    strXLabel = "Log" + m_sChartLabelX;
                } else {
                    strXLabel = m_sChartLabelX + m_sChartLabelXUnit;
                }
                chtMain.ChartAreas[0].AxisX.Title = strXLabel;
                chtMain.ChartAreas[0].AxisY.Title = m_sChartLabelY;

                for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                    // Disabled entries are skipped, but the real list index i is passed on, so
                    // GetSeriesData reads the matching entry.
                    if (m_arrAnalysisList[i].bEnable) {
                        Series ser = this.GetSeriesData(i, m_cAnaFrmData.emClass, m_emPltType, m_bPltMark);
                        chtMain.Series.Add(ser);
                    }
                }
                double dMinX = 0;
                double dMinY = 0;
                double dMaxX = 0;
                double dMaxY = 0;
                GetDataMinMax(m_cAnaFrmData.emClass, ref dMinX, ref dMaxX, ref dMinY, ref dMaxY);

                // Minimums are floored and maximums ceiled at CLS_OUTPUT.DigitRange digits, so the
                // rounded range still contains every data point.
                double min_X = clsCommonUtil.getRoundNumeric(dMinX, CLS_OUTPUT.DigitRange, EN_FORMAT_ROUND.EN_FLOOR);
                double min_Y = clsCommonUtil.getRoundNumeric(dMinY, CLS_OUTPUT.DigitRange, EN_FORMAT_ROUND.EN_FLOOR);
                double max_X = clsCommonUtil.getRoundNumeric(dMaxX, CLS_OUTPUT.DigitRange, EN_FORMAT_ROUND.EN_CEILING);
                double max_Y = clsCommonUtil.getRoundNumeric(dMaxY, CLS_OUTPUT.DigitRange, EN_FORMAT_ROUND.EN_CEILING);

                chtMain.ChartAreas[0].AxisX.Minimum = min_X;
                chtMain.ChartAreas[0].AxisX.Maximum = max_X;
                chtMain.ChartAreas[0].AxisY.Minimum = min_Y;
                chtMain.ChartAreas[0].AxisY.Maximum = max_Y;
                // Setting AxisY.Crossing to the Y minimum places the axis crossing at the bottom
                // of the Y range even when that range does not include zero.
                chtMain.ChartAreas[0].AxisY.Crossing = chtMain.ChartAreas[0].AxisY.Minimum;
                // The full rounded range is kept as PointF values, which narrows the doubles to
                // float.
                this.PLT_ALL_VAL_MIN = new PointF((float)min_X, (float)min_Y);
                this.PLT_ALL_VAL_MAX = new PointF((float)max_X, (float)max_Y);
            } catch (Exception ex) {
                clsCommonUtil.showMsg(ex.Message);
            }
        }

        public void DrawGuinierLine() {
        }

        private void ClearSeriesGuiLine() {
            // Walks backwards so RemoveAt does not shift the indices of series not yet visited;
            // only names ending in "_GuiLine" are removed.
            for (int i = chtMain.Series.Count - 1; i >= 0; i--) {
                if (Regex.IsMatch(chtMain.Series[i].Name, "_GuiLine$")) {
                    chtMain.Series.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// With reset the zoom flag is cleared and the zoom reset; otherwise the scale area is
        /// applied and the flag set.
        /// </summary>
        private void DrawScaleArea(bool reset = false) {
            if (reset) {
                this.PLOT_ZOOM = false;
                SetChartZoomReset();
                return;
            }
            SetScaleArea();
            this.PLOT_ZOOM = true;
        }

        /// <summary>
        /// Builds the axis titles from the first entry's sOutputType, so the list must not be
        /// empty. Example: "q [1/nm]" matches "[1/nm]", leaving name "q" and unit " [1/nm]". In
        /// Guinier mode this gives X "q^2" and Y "LnI", and in Kratky mode Y "I * q^2".
        /// </summary>
        private void GetChartLabel() {

            string strXLabel = "";
            string strYLabel = "";
            strXLabel = m_arrAnalysisList[0].sOutputType;

            // The lazy pattern stops at the first closing bracket, so only the first bracketed
            // part is treated as the unit.
            Regex regUnit = new Regex("\\[.+?\\]", RegexOptions.IgnoreCase);
            Match mUnit = regUnit.Match(strXLabel);
            string strName = "";
            if (mUnit.Success) {
                strName = strXLabel.Replace(mUnit.Value, "").Trim();
                m_sChartLabelXUnit = " " + mUnit.Value;
            }
            // When no bracket matched, strName stays empty and the label falls back to "Q"
            // whatever sOutputType held. m_sChartLabelXUnit is not cleared in that case and keeps
            // its earlier value.
            if (strName.Length == 0) {
                strXLabel = "Q";
            } else {
                strXLabel = strName;
            }

            // Any mode other than these three leaves the Y title empty.
            switch (m_cAnaFrmData.emClass) {
                case emAnaPltMode.Guinier:
                    strXLabel += "^2";
                    strYLabel = "LnI";
                    break;
                case emAnaPltMode.Log:
                    strYLabel = "LogI";
                    break;
                case emAnaPltMode.Kratky:
                    strYLabel = "I * " + strXLabel + "^2";
                    break;
            }
            m_sChartLabelX = strXLabel;
            m_sChartLabelY = strYLabel;
        }

        /// <summary>
        /// Builds one series named after the entry's file from its scaled cShowData rows. Log and
        /// Guinier modes skip rows with dI &lt;= 0 or a non-finite log value. Kratky adds every row
        /// unfiltered.
        /// </summary>
        private Series GetSeriesData(int idx, emAnaPltMode emCls, SeriesChartType emType, bool bMark) {
            Series pSeries = new Series(m_arrAnalysisList[idx].sFileName);
            double dX = 0;
            double dY = 0;

            for (int r = 0; r < m_arrAnalysisList[idx].cShowData.arrData.Count; r++) {
                switch (emCls) {
                    case emAnaPltMode.Log:
                        if (m_arrAnalysisList[idx].cShowData.arrData[r].dI <= 0) {
                            continue;
                        }
                        // In double-log mode X is the pre-computed log of the first column, so
                        // both axes are logarithmic.
                        if (m_bDoubleLog) {
                            dX = m_arrAnalysisList[idx].cShowData.arrData[r].dLogFirst;
                        } else {
                            dX = m_arrAnalysisList[idx].cShowData.arrData[r].dFirst;
                        }
                        dY = m_arrAnalysisList[idx].cShowData.arrData[r].dLogI;
                        if (!clsCommonUtil.checkDoubleValueEnable(dY)) {
                            continue;
                        }
                        pSeries.Points.AddXY(dX, dY);
                        break;
                    case emAnaPltMode.Kratky:
                        dX = m_arrAnalysisList[idx].cShowData.arrData[r].dFirst;
                        dY = m_arrAnalysisList[idx].cShowData.arrData[r].dIQ2;
                        pSeries.Points.AddXY(dX, dY);
                        break;
                    case emAnaPltMode.Guinier:
                        if (m_arrAnalysisList[idx].cShowData.arrData[r].dI <= 0) {
                            continue;
                        }
                        dX = m_arrAnalysisList[idx].cShowData.arrData[r].dFirstSq;
                        dY = m_arrAnalysisList[idx].cShowData.arrData[r].dLnI;
                        if (!clsCommonUtil.checkDoubleValueEnable(dY)) {
                            continue;
                        }
                        pSeries.Points.AddXY(dX, dY);
                        break;
                    default:
                        break;
                }
            }
            pSeries.Color = GetPlotColor(m_arrAnalysisList[idx].iColor);
            // The count tested is all rows, not the points actually added. Above 500 rows, Line
            // without markers becomes FastLine and Point becomes FastPoint; Line with markers
            // stays Line because markers were requested.
            if(m_arrAnalysisList[idx].cShowData.arrData.Count > 500) {
                if (emType.Equals(SeriesChartType.Line) && !bMark) {
                    emType = SeriesChartType.FastLine;
                } else if (emType.Equals(SeriesChartType.Point)) {
                    emType = SeriesChartType.FastPoint;
                }
            }
            pSeries.ChartType = emType;
            pSeries.BorderWidth = 2;
            if (bMark) {
                pSeries.MarkerStyle = MarkerStyle.Circle;
            } else {
                pSeries.MarkerStyle = MarkerStyle.None;
            }
            pSeries.MarkerSize = 6;
            return pSeries;
        }

        /// <summary>
        /// Index -1 means no colour has been assigned yet and returns Color.Empty. Other indices
        /// wrap through the colour table; with 10 colours, index 12 uses entry 2.
        /// </summary>
        public Color GetPlotColor(int idx) {
            Color col = Color.Empty;
            if (idx != -1) {
                clsColorInfo pInfo = CLS_COLORTABLE.getColorInfo(idx % CLS_COLORTABLE.m_arrColorIndex.Length);
                col = Color.FromArgb(pInfo.Alpha, pInfo.R, pInfo.G, pInfo.B);
            }

            return col;
        }

        /// <summary>
        /// Hit-tests the pixel and shows the file name and X/Y of a hit data point in the three
        /// labels. Any other hit resets them to DEF_STR. A hit on a "_GuiLine" series returns
        /// before the labels are written, so they keep their previous text.
        /// </summary>
        private void GetChtPointData(int iPosX, int iPosY) {
            HitTestResult pHit = null;
            string sFName = DEF_STR;
            string sX = DEF_STR;
            string sY = DEF_STR;
            try {
                pHit = chtMain.HitTest(iPosX, iPosY, true);
                if (pHit.ChartElementType == ChartElementType.DataPoint) {
                    if (Regex.IsMatch(pHit.Series.Name, "_GuiLine$")) { return; }
                    int nIndex = pHit.PointIndex;
                    DataPoint pDP = pHit.Series.Points[nIndex];
                    sFName = pHit.Series.Name;
                    sX = pDP.XValue.ToString();
                    sY = pDP.YValues[0].ToString();
                }
            } catch (Exception ex) {
                // After an exception the labels still get whatever values were collected,
                // defaulting to DEF_STR.
                clsCommonUtil.showMsg(ex.Message);
            } finally {
                pHit = null;
            }
            this.lblPltFile.Text = sFName;
            this.lblPltX.Text = sX;
            this.lblPltY.Text = sY;
        }
        #endregion

        #region 共通関数

        /// <summary>
        /// Accepts a file only if its extension equals the first configured save extension,
        /// compared with case-sensitive Equals. On failure a reason line and the bracketed path are
        /// appended to retErr.
        /// </summary>
        private bool CheckEntryDat(string file, ref string retErr) {
            retErr = "";
            bool result = true;

            //拡張子
            if (!clsCommonUtil.getFileExtension(file).Equals(CLS_SETUP.SAVE_FILE_EXTENSION[0])) {
                retErr += " - Not a dat file.\r\n";
                retErr += "  [" + file + "]\r\n";
                
                result = false;
            }


            return result;
        }

        /// <summary>
        /// Loads the chosen files in sorted order and adds or replaces entries in
        /// m_arrAnalysisList. After the loop it rebuilds the X table, colours, grid and log. A sort
        /// failure shows its message and loads nothing.
        /// </summary>
        private void EntryAnaFileList(string[] arrFile) {

            string sMsg = "";
            bool isAdd = false;
            int cnt = 0;
            List<string> arrAddedFileList = new List<string>();
            arrAddedFileList.Clear();

            List<string> sortArrFile = new List<string>();
            if (!clsCommonUtil.sortList(arrFile, ref sortArrFile, ref sMsg)) {
                clsCommonUtil.showMsg(sMsg);
                return;
            }
            SetStatuslbl("dat file loading...");
            tsProgress_Set(sortArrFile.Count);
            tsProgress_Visible(true);
            foreach (string s in sortArrFile.ToArray()) {
                // Reaching AnalysisMaxPlot stops the whole loop; the message is kept in sMsg and
                // reported after the loop.
                if (m_arrAnalysisList.Count >= CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.AnalysisMaxPlot) {
                    sMsg =
                        "- The number of the selected file exceeds the maximum value.(MAX: " +
                        CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.AnalysisMaxPlot.ToString() + ")\r\n";
                    break;
                }
                sMsg = "";
                if (CheckEntryDat(s, ref sMsg)) {
                    clsAnalysisInfo cAna = new clsAnalysisInfo();
                    cAna.bEnable = true;
                    cAna.sFileName = s;
                    // Factor and concentration start at 1.0, so the original data is unscaled.
                    cAna.cOrgData.dFactor = 1.0;
                    cAna.cOrgData.dConc = 1.0;

                    bool isLoad = false;
                    sMsg = "";
                    // Tries the separators in the order tab, double space, single space, comma. A
                    // later one is tried only when the previous call returned true but produced no
                    // rows, and that empty result's message is cleared first. Example: tab parses
                    // with 0 rows, so "  " is tried next. A call returning false stops the chain
                    // and keeps its message.
                    if(clsDatUtil.LoadDatLnAnalysisToSAngler(s, "\t", m_cAnaFrmData.emClass, ref cAna, ref sMsg)) {
                        if (cAna.cOrgData.arrData.Count > 0) {
                            isLoad = true;
                        } else { sMsg = ""; }
                        if (!isLoad && clsDatUtil.LoadDatLnAnalysisToSAngler(s, "  ", m_cAnaFrmData.emClass, ref cAna, ref sMsg)) {
                            if (cAna.cOrgData.arrData.Count > 0) {
                                isLoad = true;
                            } else { sMsg = ""; }
                            if (!isLoad && clsDatUtil.LoadDatLnAnalysisToSAngler(s, " ", m_cAnaFrmData.emClass, ref cAna, ref sMsg)) {
                                if (cAna.cOrgData.arrData.Count > 0) {
                                    isLoad = true;
                                } else { sMsg = ""; }
                                if (!isLoad && clsDatUtil.LoadDatLnAnalysisToSAngler(s, ",", m_cAnaFrmData.emClass, ref cAna, ref sMsg)) {
                                    if (cAna.cOrgData.arrData.Count > 0) {
                                        isLoad = true;
                                    }
                                }
                            }
                        }
                    }

                    if (isLoad) {
                        cAna.emClass = m_cAnaFrmData.emClass;
                        // The first entry loaded into an empty list becomes the standard.
                        if (m_arrAnalysisList.Count == 0) {
                            cAna.bStd = true;
                        }
                        CLS_ANAPLT.AddFileToFrmInfo(cAna.sFileName, ref m_cAnaFrmData);
                        int dupIdx = 0;
                        // Reloading a file name already in the list replaces that entry at the
                        // same index and keeps its id and standard flag, so list order and the
                        // standard do not change.
                        if (CheckDuplicateData(s, ref dupIdx)) {
                            cAna.sId = m_arrAnalysisList[dupIdx].sId;
                            cAna.bStd = m_arrAnalysisList[dupIdx].bStd;
                            m_arrAnalysisList.RemoveAt(dupIdx);
                            m_arrAnalysisList.Insert(dupIdx, cAna);
                        } else {
                            // New ids are the current count as two digits; the third entry gets
                            // "02". The colour stays -1 until the colour pass below.
                            cAna.sId = m_arrAnalysisList.Count.ToString("00");
                            cAna.iColor = -1;
                            m_arrAnalysisList.Add(cAna);
                        }
                        isAdd = true;
                        arrAddedFileList.Add(cAna.sFileName);
                    } else {
                        clsCommonUtil.showMsg(sMsg);
                    }
                }
                // Rejected files are counted too, so the progress bar reaches the total.
                cnt++;
                tsProgress_Update(cnt);
            }
            UpdateDataRange();
            tsProgress_Update(tsProgress.Maximum);
            tsProgress_Visible(false);
            SetStatusDone();

            if (sMsg.Length > 0) {
                sMsg = "File load was failed.\r\n\r\n" + sMsg;
                clsCommonUtil.showMsg(sMsg);
            }
            // The rest runs only when at least one file loaded. The colour table is rebuilt for
            // arrFile.Count colours, and every entry gets index n modulo the table length.
            if (isAdd) {
                if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier)) {
                    pnlGuiResult_SetDataAll(sbvGuiResult.Value);
                    sbvGuiResult_SetMaximum();
                }
                CLS_ANAPLT.UpdateArrAnaListInfo(m_cAnaFrmData);
                FORM_MAIN.UpdateAnaPltList();
                clsColorInfo pColInfo = new clsColorInfo(255, 238, 0, 0);
                CLS_COLORTABLE.createColorTable(m_cAnaFrmData.arrFile.Count, 0, pColInfo, null, null, null, emColorTableMode.SpectrumRevRGB, false, false);
                for (int n = 0; n < m_arrAnalysisList.Count; n++) {
                    m_arrAnalysisList[n].iColor = n % CLS_COLORTABLE.m_arrColorIndex.Length;
                }
                // The change handler is detached while the grid is refilled, so programmatic cell
                // writes do not run it.
                dgPltFileList.CellValueChanged -= dgPltFileList_CellValueChanged;
                dgPltFileList_Set();
                dgPltFileList.CellValueChanged += dgPltFileList_CellValueChanged;
                List<string> sLog = new List<string>();
                sLog.Clear();
                SetAddFileLog(arrAddedFileList, ref sLog);
                CLS_LOG.Write(sLog.ToArray(), true);
            }
        }

        /// <summary>
        /// Collects the distinct X values of the original data of every entry, all enabled or not,
        /// and sorts them ascending. Guinier uses dFirstSq, Log and Kratky use dFirst, and other
        /// modes contribute 0. Example: entries with X {0.1, 0.2} and {0.2, 0.3} give [0.1, 0.2,
        /// 0.3].
        /// </summary>
        private void UpdateDataRange() {
            m_arrDataRange = null;
            List<double> lstTmp = new List<double>();
            lstTmp.Clear();
            for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                for (int j = 0; j < m_arrAnalysisList[i].cOrgData.arrData.Count; j++) {
                    double dWkVal = 0;
                    if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier)) {
                        dWkVal = m_arrAnalysisList[i].cOrgData.arrData[j].dFirstSq;
                    } else if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Log) || m_cAnaFrmData.emClass.Equals(emAnaPltMode.Kratky)) {
                        dWkVal = m_arrAnalysisList[i].cOrgData.arrData[j].dFirst;
                    }
                    // cnt reaches lstTmp.Count only when no exactly equal value was found. This
                    // linear search makes the method quadratic in the number of distinct values.
                    int cnt = 0;
                    for (int k = 0; k < lstTmp.Count; k++) {
                        if (lstTmp[k] == dWkVal) { break; }
                        cnt++;
                    }
                    if (cnt >= lstTmp.Count) {
                        lstTmp.Add(dWkVal);
                    }
                }
            }
            m_arrDataRange = new double[lstTmp.Count];
            // ToArray replaces the array allocated on the previous line.
            m_arrDataRange = lstTmp.ToArray();
            Array.Sort(m_arrDataRange);
        }

        /// <summary>
        /// True when at least one entry is enabled; an empty list gives false.
        /// </summary>
        private bool CheckDataCount() {
            bool result = false;
            if (m_arrAnalysisList.Count == 0) {
                result = false;
            }
            for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                if (m_arrAnalysisList[i].bEnable) {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private int GetDataCount() {
            int result = 0;
            if (m_arrAnalysisList.Count > 0) {
                for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                    if (m_arrAnalysisList[i].bEnable) {
                        result++;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the toggle button's tooltip text matching the current m_bShowRight state.
        /// </summary>
        private string GetMsgOnttpBtn() {
            string strRet = "";
            if (m_bShowRight) {
                strRet = "Hide the information";
            } else {
                strRet = "Display the information";
            }
            return strRet;
        }

        /// <summary>
        /// 重複確認
        /// </summary>
        private bool CheckDuplicateData(string sFile, ref int retIndex) {
            // Returns the first entry whose file name matches exactly. retIndex is 0 when nothing
            // matches, so callers must check the result before using it.
            bool result = false;
            retIndex = 0;
            for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                if (sFile.Equals(m_arrAnalysisList[i].sFileName)) {
                    result = true;
                    retIndex = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Draws a 15x10 colour swatch: a white rectangle with a one-pixel border and the plot
        /// colour inside. For index -1 the colour is Color.Empty, whose alpha is 0, so the swatch
        /// stays white. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap GetSampleBmp(int color) {
            Color col = Color.Empty;
            col = GetPlotColor(color);

            Bitmap bmp = new Bitmap(15, 10);
            using (Graphics g = Graphics.FromImage(bmp)) {
                using (SolidBrush sb = new SolidBrush(col)) {
                    g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, 15, 10));
                    g.FillRectangle(sb, new Rectangle(1, 1, 13, 8));
                }
            }
            return bmp;
        }

        /// <summary>
        /// Returns the index of the first entry that is both enabled and standard, or -1 when none
        /// is or nothing is enabled.
        /// </summary>
        private int GetStdIdxToDgPltFileList() {
            int retIdx = -1;
            if (CheckDataCount()) {
                for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                    if (m_arrAnalysisList[i].bEnable && m_arrAnalysisList[i].bStd) {
                        retIdx = i;
                        break;
                    }
                }
            }
            return retIdx;
        }

        /// <summary>
        /// Maps an X² range to row indices in the original data and multiplies the first-column
        /// values at those rows by dRg. Example: rows with dFirst 0.1 and 0.5 and dRg 20 give
        /// limits 2 and 10. A non-finite index bound returns false with both limits NaN.
        /// </summary>
        private bool GetSRgLimit(clsAnalysisInfo cAna, clsDblRange cRangeXSq, double dRg, ref clsDblRange retLimit) {
            bool result = false;
            retLimit = new clsDblRange(Double.NaN, Double.NaN);

            double dMin = Double.NaN;
            double dMax = Double.NaN;
            double dLimit1 = Double.NaN;
            double dLimit2 = Double.NaN;
            clsDblRange rangeIndex = new clsDblRange(Double.NaN, Double.NaN);

            cAna.cOrgData.getIndexRangeToAxisXSqRange(cRangeXSq, ref rangeIndex);
            if(!clsCommonUtil.checkDoubleValueEnable(rangeIndex.Min)
                || !clsCommonUtil.checkDoubleValueEnable(rangeIndex.Max)) {
                result = false;
            } else {
                dMin = cAna.cOrgData.arrData[(int)rangeIndex.Min].dFirst;
                dMax = cAna.cOrgData.arrData[(int)rangeIndex.Max].dFirst;
                dLimit1 = dMin * dRg;
                dLimit2 = dMax * dRg;
                retLimit = new clsDblRange(dLimit1, dLimit2);
                result = true;
            }
            return result;
        }

        #endregion

        #region ArrayList
        /// <summary>
        /// Marks only the entry at idx as standard and clears all others; an out-of-range idx
        /// leaves no standard.
        /// </summary>
        private void SetBaseArrList(int idx) {
            for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                if (i == idx) {
                    m_arrAnalysisList[i].bStd = true;
                } else {
                    m_arrAnalysisList[i].bStd = false;
                }
            }
        }
        /// <summary>
        /// Recomputes each display row from the original row times cShowData.dFactor, so both lists
        /// must have the same length. Logs are reset to NaN first and filled only for positive
        /// values. Example: dI 200 and factor 0.5 give dI 100, dLogI 2 and dLnI about 4.605.
        /// </summary>
        private void UpdateAnaShowData(ref clsAnalysisInfo retAna) {
            double dThreshold = Double.NaN;
            double dMaxLogI = Double.NaN;
            double dMaxLnI = Double.NaN;
            double dMinLnLooI = Double.NaN;
            for (int j = 0; j < retAna.cShowData.arrData.Count; j++) {
                stAnalysisData sdWK = retAna.cShowData.arrData[j];
                sdWK.dLogI = Double.NaN;
                sdWK.dLogSigma = Double.NaN;
                sdWK.dLnI = Double.NaN;
                sdWK.dLnSigma = Double.NaN;

                sdWK.dI = retAna.cOrgData.arrData[j].dI * retAna.cShowData.dFactor;
                sdWK.dSigma = retAna.cOrgData.arrData[j].dSigma * retAna.cShowData.dFactor;
                sdWK.dIQ2 = retAna.cOrgData.arrData[j].dIQ2 * retAna.cShowData.dFactor;
                sdWK.dIQ2Sigma = retAna.cOrgData.arrData[j].dIQ2Sigma * retAna.cShowData.dFactor;

                if (sdWK.dI > 0) {
                    sdWK.dLogI = Math.Log10(sdWK.dI);
                    sdWK.dLnI = Math.Log(sdWK.dI);
                    if (!clsCommonUtil.checkDoubleValueEnable(dMaxLogI)) {
                        dMaxLogI = sdWK.dLogI;
                    }
                    if (!clsCommonUtil.checkDoubleValueEnable(dThreshold)) {
                        dThreshold = sdWK.dLogI;
                    }
                    if (dMaxLogI < sdWK.dLogI) {
                        dMaxLogI = sdWK.dLogI;
                    }
                    if (dThreshold > sdWK.dLogI) {
                        dThreshold = sdWK.dLogI;
                    }
                    if (!clsCommonUtil.checkDoubleValueEnable(dMaxLnI)) {
                        dMaxLnI = sdWK.dLnI;
                    }
                    if (!clsCommonUtil.checkDoubleValueEnable(dMinLnLooI)) {
                        dMinLnLooI = sdWK.dLnI;
                    }
                    if (dMaxLnI < sdWK.dLnI) {
                        dMaxLnI = sdWK.dLnI;
                    }
                    if (dMinLnLooI > sdWK.dLnI) {
                        dMinLnLooI = sdWK.dLnI;
                    }
                }
                if (sdWK.dSigma > 0) {
                    sdWK.dLogSigma = Math.Log10(sdWK.dSigma);
                    sdWK.dLnSigma = Math.Log(sdWK.dSigma);
                }
                // The modified working value is written back at the same index by removing and
                // reinserting it, which keeps row order.
                retAna.cShowData.arrData.RemoveAt(j);
                retAna.cShowData.arrData.Insert(j, sdWK);
            }
        }

        /// <summary>
        /// Copies the grid into the list: column 1 is the id, 0 the enable check, 5 the factor and
        /// 7 the concentration. An empty id or an id with no entry ends the whole method. Only a
        /// parsed factor triggers recomputing the display data.
        /// </summary>
        private void SetArrAnalysisListToDG() {
            for (int i = 0; i < dgPltFileList.Rows.Count; i++) {
                clsAnalysisInfo cAnaWk = null;
                string sId = dgPltFileList[1, i].Value.ToString();
                if(sId.Length == 0) {
                    return;
                }
                for (int j = 0; j < m_arrAnalysisList.Count; j++) {
                    if (sId.Equals(m_arrAnalysisList[j].sId)) {
                        cAnaWk = m_arrAnalysisList[j];
                        break;
                    }
                }
                if (cAnaWk == null) {
                    return;
                }
                cAnaWk.bEnable = (bool)dgPltFileList[0, i].Value;
                double result = 0;
                if (Double.TryParse(dgPltFileList[7, i].Value.ToString(), out result)) {
                    cAnaWk.cShowData.dConc = result;
                }
                result = 0;
                if (Double.TryParse(dgPltFileList[5, i].Value.ToString(), out result)) {
                    cAnaWk.cShowData.dFactor = result;
                    UpdateAnaShowData(ref cAnaWk);
                }
                // The entry is stored at the grid row's index i, so grid row order must match list
                // order.
                m_arrAnalysisList.RemoveAt(i);
                m_arrAnalysisList.Insert(i, cAnaWk);
            }
        }

        /// <summary>
        /// Copies the list back into the grid row with the same id, formatting concentration and
        /// factor to DigitConcFactor decimals. Display data is recomputed for every entry even when
        /// no row matches. Meeting an empty id ends the whole method, leaving later entries
        /// unprocessed.
        /// </summary>
        private void SetArrAnalysisListToMem() {
            for (int i = 0; i < m_arrAnalysisList.Count; i++) {
                clsAnalysisInfo cAnaWk = m_arrAnalysisList[i];
                for (int j = 0; j < dgPltFileList.Rows.Count; j++) {
                    string sId = dgPltFileList[1, j].Value.ToString();
                    if (sId.Length == 0) {
                        return;
                    }
                    if (sId.Equals(cAnaWk.sId)) {
                        dgPltFileList[0, j].Value = cAnaWk.bEnable;
                        dgPltFileList[7, j].Value = cAnaWk.cShowData.dConc.ToString(
                                                    clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                        dgPltFileList[5, j].Value = cAnaWk.cShowData.dFactor.ToString(
                                                    clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                        break;
                    }
                }
                UpdateAnaShowData(ref cAnaWk);
                m_arrAnalysisList.RemoveAt(i);
                m_arrAnalysisList.Insert(i, cAnaWk);
            }
        }

        private void SetConcArrGuiResultData() {
        }

        /// <summary>
        /// Shows an open-file dialog and returns true only on OK; otherwise retFiles is left
        /// unchanged. An empty path keeps the dialog's default folder. The dialog is disposed in
        /// finally even after an exception.
        /// </summary>
        private bool SelectFile(string filter, string path, bool multi, ref string[] retFiles) {
            OpenFileDialog ofDlg = new OpenFileDialog();
            bool result = false;
            try {
                ofDlg.Filter = filter;
                ofDlg.Title = "select the file.";
                ofDlg.Multiselect = multi;
                if (path.Length > 0) {
                    ofDlg.InitialDirectory = path;
                }
                ofDlg.CheckFileExists = true;
                ofDlg.CheckPathExists = true;
                if (ofDlg.ShowDialog() == DialogResult.OK) {
                    result = true;
                    retFiles = ofDlg.FileNames;
                }
            } catch (Exception ex) {
                clsCommonUtil.showMsg(ex.Message);
            } finally {
                if (ofDlg != null) {
                    ofDlg.Dispose();
                    ofDlg = null;
                    GC.Collect();
                }
            }
            return result;
        }

        /// <summary>
        /// Shows a folder dialog starting at defDir. retPath is empty and the result false unless
        /// OK is pressed.
        /// </summary>
        private bool SelectFolder(string title, string defDir, ref string retPath) {
            retPath = "";
            bool result = false;
            FolderBrowserDialog FBD = new FolderBrowserDialog();

            FBD.SelectedPath = defDir;
            FBD.Description = title;
            FBD.ShowNewFolderButton = true;

            if (FBD.ShowDialog() == DialogResult.OK) {
                retPath = FBD.SelectedPath;
                result = true;
            }

            FBD.Dispose();
            FBD = null;
            GC.Collect();
            return result;
        }


        /// <summary>
        /// Temporarily shows and fills the hidden grid, clears its selection so no highlight is
        /// captured, then sizes it to fit exactly and draws it to a bitmap. Example: visible
        /// columns 100 and 60, header 23 and two rows of 22 give 163 x 69 after the 3 and 2 pixel
        /// margins. The grid is hidden again afterwards.
        /// </summary>
        private Bitmap CreatCaptureInfo() {
            Bitmap bmp = null;
            clsGuiUtil.BeginUpdate(dgPltHideList);
            dgPltHideList.Visible = true;
            dgPltHideList.Enabled = true;
            dgPltHideList_Set();
            clsGuiUtil.dgv_ClearSelection(dgPltHideList);
            int apartX = 0;
            int apartY = 0;
            for (int i = 0; i < dgPltHideList.Columns.Count; i++) {
                if (dgPltHideList.Columns[i].Visible) {
                    apartX += dgPltHideList.Columns[i].Width;
                }
            }
            apartY = dgPltHideList.ColumnHeadersHeight;
            for (int i = 0; i < dgPltHideList.Rows.Count; i++) {
                apartY += dgPltHideList.Rows[i].Height;
            }
            apartX += 3;
            apartY += 2;
            dgPltHideList.Width = apartX;
            dgPltHideList.Height = apartY;
            bmp = new Bitmap(apartX, apartY);
            dgPltHideList.DrawToBitmap(bmp, new Rectangle(0, 0, apartX, apartY));
            dgPltHideList.Visible = false;
            dgPltHideList.Enabled = false;
            clsGuiUtil.EndUpdate(dgPltHideList);
            return bmp;
        }
        #endregion
    }
}
