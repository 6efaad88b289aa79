/*
 * Holds the state and helper routines of an analysis plot window that shows one of three plot
 * kinds (Log, Kratky, Guinier) for a list of analysis files. The constructor stores the shared
 * objects and wires the file grid, the result scroll bar and the close event, which removes this
 * window's entry from the shared open-plot list. Edits in the file grid are written back into
 * m_arrAnalysisList and trigger a redraw. SetScaleArea maps the show range onto the chart axes and
 * caches the plot area's pixel corners. For output, SetOutputData fills m_cOutput from the
 * settings and the enabled files; OutputAnalysisPrc and SetOutputAnalysisLog then read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 分析プロット (Log / Kratky / Guinier) フォーム: コンストラクタ, フィールド, 補助関数。
    /// この版のメニューからは開かない (Analysis メニューは AnalysisTool.exe を起動する)。
    /// </summary>
    public partial class fmAnaPlt : Form
    {
        private const string DEF_STR = "-";
        private const int GUI_RESULT_ROWS = 4;      // Guinier 結果欄の行数

        private fmMain FORM_MAIN;
        private clsSetup CLS_SETUP;
        private clsLog CLS_LOG;
        private clsAnalysisOutput CLS_OUTPUT;
        private clsAnaPlt CLS_ANAPLT;
        private clsColorFunc CLS_COLORTABLE = new clsColorFunc();

        /// <summary>
        /// The plot kind is kept in emClass. This exact object is removed from
        /// CLS_ANAPLT.ARR_ANA_LIST on close, so it must stay the same instance for the form's
        /// lifetime.
        /// </summary>
        private clsAnaFrmData m_cAnaFrmData = new clsAnaFrmData();
        /// <summary>
        /// Row order matches dgPltFileList, so row indexes from grid events are used directly as
        /// indexes into this list.
        /// </summary>
        private List<clsAnalysisInfo> m_arrAnalysisList = new List<clsAnalysisInfo>();
        private clsSettingInfo m_cSettingInfo;
        private clsAnaOutput m_cOutput = new clsAnaOutput();
        /// <summary>
        /// Passed to every output call and logged. Editing the Factor column (5) resets it to
        /// Factor.
        /// </summary>
        private emStdState m_emStdState = emStdState.Factor;
        private double[] m_arrDataRange = new double[0];

        // 計測点 (Scale), 表示範囲・全範囲 (値), プロットエリア (ピクセル)
        private PointF MS_CAP_1, MS_CAP_2;
        /// <summary>
        /// Until a valid show range is set, these are all-zero points, so SetScaleArea's min &lt;
        /// max test fails and it uses the full range.
        /// </summary>
        private PointF PLT_SHOW_VAL_MIN, PLT_SHOW_VAL_MAX, PLT_ALL_VAL_MIN, PLT_ALL_VAL_MAX;
        /// <summary>
        /// ST is the top-left pixel (X minimum, Y maximum) and LT is the bottom-right pixel (X
        /// maximum, Y minimum) of the visible plot area.
        /// </summary>
        private Point PLT_AREA_PX_ST, PLT_AREA_PX_LT;
        private bool PLOT_ZOOM = false;
        private bool m_bChtZoomLimit = true;
        private bool m_bDoubleLog = false;
        private bool m_bPltMark = false;
        private bool m_bShowRight = true;
        private bool m_bDebug = false;
        private SeriesChartType m_emPltType = SeriesChartType.Line;
        /// <summary>
        /// -1 when the grid has no current row.
        /// </summary>
        private int m_iFileListSelectIndex = -1;
        private string m_sChartLabelX = "";
        private string m_sChartLabelXUnit = "";
        private string m_sChartLabelY = "";

        /// <summary>
        /// 対話フォーム (fmAnaPltSettings) が OK で渡す設定情報
        /// </summary>
        public clsSettingInfo SETTING_INFO
        {
            get { return m_cSettingInfo; }
            set { m_cSettingInfo = value; }
        }

        // 進捗・状態表示は fmMain のもの
        private ToolStripProgressBar tsProgress { get { return FORM_MAIN.tsProgress; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fmMain">メインフォーム (一覧更新, 状態表示)</param>
        /// <param name="cSetup">設定</param>
        /// <param name="cLog">ログ</param>
        /// <param name="cAnaPlt">開いている分析プロットの一覧</param>
        /// <param name="emMode">プロットの種類</param>
        /// <param name="bDebug">デバッグ</param>
        public fmAnaPlt(fmMain fmMain, clsSetup cSetup, clsLog cLog, clsAnaPlt cAnaPlt, emAnaPltMode emMode, bool bDebug)
        {
            InitializeComponent();
            FORM_MAIN = fmMain;
            CLS_SETUP = cSetup;
            CLS_LOG = cLog;
            CLS_ANAPLT = cAnaPlt;
            m_bDebug = bDebug;
            // A separate output helper is made per form. It supplies the class name for the title,
            // the digit count for Factor and Conc, and the file writing.
            CLS_OUTPUT = new clsAnalysisOutput(cSetup, fmMain.AppName, fmMain.Version, bDebug);
            m_cAnaFrmData.emClass = emMode;
            this.Text = CLS_OUTPUT.GetClassName(emMode) + " plot";
            pnlGuiResult.Visible = emMode == emAnaPltMode.Guinier;

            dgPltFileList.CellValueChanged += new DataGridViewCellEventHandler(dgPltFileList_CellValueChanged);
            dgPltFileList.SelectionChanged += (s, e) => m_iFileListSelectIndex = dgPltFileList.CurrentRow == null ? -1 : dgPltFileList.CurrentRow.Index;
            // The scroll value is the index of the first file listed in the Guinier result label.
            sbvGuiResult.ValueChanged += (s, e) => pnlGuiResult_SetDataAll(sbvGuiResult.Value);
            // 閉じたら一覧から外す
            FormClosed += (s, e) => { CLS_ANAPLT.ARR_ANA_LIST.Remove(m_cAnaFrmData); FORM_MAIN.UpdateAnaPltList(); };
        }

        #region 状態・進捗 (fmMain)
        private void SetStatuslbl(string sMsg) { FORM_MAIN.SetStatuslbl(sMsg); }
        private void SetStatusDone() { FORM_MAIN.SetStatusDone(); }
        private void tsProgress_Set(int iMax) { FORM_MAIN.tsProgress_Set(iMax, 0); }
        private void tsProgress_Visible(bool bVisible) { FORM_MAIN.tsProgress_Visible(bVisible); }
        private void tsProgress_Update(int iValue) { FORM_MAIN.tsProgress_Update(iValue); }
        #endregion

        #region 表示
        /// <summary>
        /// 処理中表示 (iMode 0: 描画, 他: 処理)
        /// </summary>
        private void pnlAction_Show(bool bShow, int iMode = 0)
        {
            lblAction.Text = iMode == 0 ? "Drawing..." : "Processing...";
            // Centres the panel over the chart using the chart's current size, so it stays centred
            // after a resize.
            pnlAction.Location = new Point((chtMain.Width - pnlAction.Width) / 2, (chtMain.Height - pnlAction.Height) / 2);
            pnlAction.Visible = bShow;
            pnlAction.BringToFront();
            // Repaints at once, so the message is visible before the following synchronous work
            // holds the UI thread.
            pnlAction.Update();
        }

        /// <summary>
        /// 表示範囲 (未設定なら全範囲) を軸に当て、目盛ラベルと範囲ラベルを更新する
        /// </summary>
        private void SetScaleArea()
        {
            // Falls back to the full range when the show range is empty or inverted on either
            // axis, for example the initial zero points, where 0 < 0 is false.
            if (!(PLT_SHOW_VAL_MIN.X < PLT_SHOW_VAL_MAX.X && PLT_SHOW_VAL_MIN.Y < PLT_SHOW_VAL_MAX.Y))
            {
                PLT_SHOW_VAL_MIN = PLT_ALL_VAL_MIN;
                PLT_SHOW_VAL_MAX = PLT_ALL_VAL_MAX;
            }
            ChartArea cArea = chtMain.ChartAreas[0];
            // Checked again because the full range can itself be degenerate, such as a single
            // point with min equal to max. In that case the axes keep their previous limits.
            if (PLT_SHOW_VAL_MIN.X < PLT_SHOW_VAL_MAX.X && PLT_SHOW_VAL_MIN.Y < PLT_SHOW_VAL_MAX.Y)
            {
                cArea.AxisX.Minimum = PLT_SHOW_VAL_MIN.X;
                cArea.AxisX.Maximum = PLT_SHOW_VAL_MAX.X;
                cArea.AxisY.Minimum = PLT_SHOW_VAL_MIN.Y;
                cArea.AxisY.Maximum = PLT_SHOW_VAL_MAX.Y;
                // Puts the X axis at the bottom of the visible Y range.
                cArea.AxisY.Crossing = cArea.AxisY.Minimum;
                SetChtXLavel(PLT_SHOW_VAL_MIN.X, PLT_SHOW_VAL_MAX.X);
                SetChtYLavel(PLT_SHOW_VAL_MIN.Y, PLT_SHOW_VAL_MAX.Y);
            }
            SetPnlMsCapParam();
            // Taken after the axes are set, because ValueToPixelPosition uses the current axis
            // limits.
            PLT_AREA_PX_ST = new Point((int)cArea.AxisX.ValueToPixelPosition(cArea.AxisX.Minimum), (int)cArea.AxisY.ValueToPixelPosition(cArea.AxisY.Maximum));
            PLT_AREA_PX_LT = new Point((int)cArea.AxisX.ValueToPixelPosition(cArea.AxisX.Maximum), (int)cArea.AxisY.ValueToPixelPosition(cArea.AxisY.Minimum));
        }

        /// <summary>
        /// 表示ファイルの描画値 (GetSeriesData と同じ値) の最小・最大
        /// </summary>
        private void GetDataMinMax(emAnaPltMode emMode, ref double dMinX, ref double dMaxX, ref double dMinY, ref double dMaxY)
        {
            // The first accepted point seeds all four values, so the caller's starting values
            // matter only when no point passes the filters; they are then returned unchanged.
            bool bFirst = true;
            foreach (clsAnalysisInfo cAna in m_arrAnalysisList.FindAll(a => a.bEnable))
            {
                foreach (stAnalysisData st in cAna.cShowData.arrData)
                {
                    // Points with zero or negative intensity are dropped in every mode except
                    // Kratky.
                    if (emMode != emAnaPltMode.Kratky && st.dI <= 0) { continue; }
                    // X is dFirstSq for Guinier, dLogFirst for Log with double-log on, and dFirst
                    // otherwise. Y is dLnI for Guinier, dLogI for Log and dIQ2 for Kratky.
                    double dX = emMode == emAnaPltMode.Guinier ? st.dFirstSq : (emMode == emAnaPltMode.Log && m_bDoubleLog ? st.dLogFirst : st.dFirst);
                    double dY = emMode == emAnaPltMode.Guinier ? st.dLnI : (emMode == emAnaPltMode.Log ? st.dLogI : st.dIQ2);
                    if (!clsCommonUtil.checkDoubleValueEnable(dX) || !clsCommonUtil.checkDoubleValueEnable(dY)) { continue; }
                    if (bFirst || dX < dMinX) { dMinX = dX; }
                    if (bFirst || dX > dMaxX) { dMaxX = dX; }
                    if (bFirst || dY < dMinY) { dMinY = dY; }
                    if (bFirst || dY > dMaxY) { dMaxY = dY; }
                    bFirst = false;
                }
            }
        }

        /// <summary>
        /// ファイル一覧 (列: 0 表示, 1 No., 2 色, 3 標準, 4 ファイル, 5 Factor, 6 点数, 7 Conc)
        /// </summary>
        private void dgPltFileList_Set()
        {
            // One format string built from DigitConcFactor serves both the Factor and Conc
            // columns.
            string sFmt = clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor);
            dgPltFileList.Rows.Clear();
            foreach (clsAnalysisInfo cAna in m_arrAnalysisList)
            {
                // Values must follow the column order in the summary. The change handler reads the
                // standard flag back by index 3 and treats index 5 as Factor.
                dgPltFileList.Rows.Add(cAna.bEnable, cAna.sId, GetSampleBmp(cAna.iColor), cAna.bStd, clsCommonUtil.getFileName(cAna.sFileName),
                    cAna.cShowData.dFactor.ToString(sFmt), cAna.cShowData.arrData.Count, cAna.cShowData.dConc.ToString(sFmt));
            }
        }

        /// <summary>
        /// キャプチャ情報の一覧 (表示ファイル; Factor と Conc は Capture 設定の Scale のとき)
        /// </summary>
        private void dgPltHideList_Set()
        {
            string sFmt = clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor);
            dgPltHideList.Rows.Clear();
            foreach (clsAnalysisInfo cAna in m_arrAnalysisList.FindAll(a => a.bEnable))
            {
                dgPltHideList.Rows.Add(GetSampleBmp(cAna.iColor), cAna.sId, clsCommonUtil.getFileName(cAna.sFileName),
                    cAna.cShowData.dFactor.ToString(sFmt), cAna.cShowData.dConc.ToString(sFmt));
            }
            // Factor and Conc (columns 3 and 4) stay visible when no settings have been received
            // yet or when bCapScale is set.
            bool bScale = m_cSettingInfo == null || m_cSettingInfo.bCapScale;
            dgPltHideList.Columns[3].Visible = bScale;
            dgPltHideList.Columns[4].Visible = bScale;
        }

        /// <summary>
        /// 一覧の編集を反映して描き直す. 標準 (列 3) は一つだけ.
        /// </summary>
        private void dgPltFileList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header cells (row -1) and rows that have no matching list entry.
            if (e.RowIndex < 0 || e.RowIndex >= m_arrAnalysisList.Count)
            {
                return;
            }
            if (e.ColumnIndex == 3)
            {
                // Checking a row passes its index to SetBaseArrList, and unchecking passes -1.
                SetBaseArrList((bool)dgPltFileList[3, e.RowIndex].Value ? e.RowIndex : -1);
                // The handler is detached while column 3 is rewritten for every row, so those
                // writes do not re-enter it. For example, checking row 2 while row 0 was standard
                // leaves only row 2 checked if bStd shows that.
                dgPltFileList.CellValueChanged -= dgPltFileList_CellValueChanged;
                for (int i = 0; i < m_arrAnalysisList.Count; i++)
                {
                    dgPltFileList[3, i].Value = m_arrAnalysisList[i].bStd;
                }
                dgPltFileList.CellValueChanged += dgPltFileList_CellValueChanged;
                return;
            }
            if (e.ColumnIndex == 5)
            {
                // An edit to the Factor column returns the standard state to Factor before the
                // grid is copied back and the plot redrawn.
                m_emStdState = emStdState.Factor;
            }
            SetArrAnalysisListToDG();
            UpdatePlot();
        }

        /// <summary>
        /// Guinier 結果欄: iValue 番目から GUI_RESULT_ROWS 件のファイル (この版は autorg の結果を持たない)
        /// </summary>
        private void pnlGuiResult_SetDataAll(int iValue)
        {
            List<string> arrLine = new List<string>();
            // Lists at most GUI_RESULT_ROWS files starting at iValue. With 6 files and iValue 3,
            // rows 3, 4 and 5 are shown. Math.Max stops a negative start.
            for (int i = Math.Max(0, iValue); i < m_arrAnalysisList.Count && i < iValue + GUI_RESULT_ROWS; i++)
            {
                arrLine.Add(m_arrAnalysisList[i].sId + "  " + clsCommonUtil.getFileName(m_arrAnalysisList[i].sFileName));
            }
            lblGuiResult.Text = string.Join("\r\n", arrLine);
        }

        private void sbvGuiResult_SetMaximum()
        {
            sbvGuiResult.LargeChange = GUI_RESULT_ROWS;
            // With LargeChange 4, the highest value a user can scroll to is Maximum - LargeChange
            // + 1. For 6 files that is 5 - 4 + 1 = 2, which shows rows 2 to 5.
            sbvGuiResult.Maximum = Math.Max(0, m_arrAnalysisList.Count - 1);
            sbvGuiResult.Enabled = m_arrAnalysisList.Count > GUI_RESULT_ROWS;
        }
        #endregion

        #region 出力
        /// <summary>
        /// 出力情報 (設定の出力先・モード, 表示ファイル)
        /// </summary>
        private void SetOutputData()
        {
            m_cOutput.Clear();
            // m_cSettingInfo must be set before this call, unlike dgPltHideList_Set, which accepts
            // null.
            m_cOutput.sPath = m_cSettingInfo.sOutPath;
            m_cOutput.bIndiv = m_cSettingInfo.bOutIndiv;
            m_cOutput.bCollect = m_cSettingInfo.bOutCollect;
            m_cOutput.sCollectFile = m_cSettingInfo.sOutCollect;
            m_cOutput.arrList.AddRange(m_arrAnalysisList.FindAll(a => a.bEnable));
        }

        /// <summary>
        /// 分析データの出力 (個別ファイル, まとめファイル). 失敗はログへ.
        /// </summary>
        private bool OutputAnalysisPrc()
        {
            // One timestamp is shared by every file written in this run.
            string sDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
            List<string> arrErr = new List<string>();
            CLS_LOG.WriteOneLine("-->> Output analysis data Start.", true);
            // A failed file does not stop the loop. ErrMsg is read right after each failing call
            // so each line gets that call's message.
            if (m_cOutput.bIndiv)
            {
                foreach (clsAnalysisInfo cAna in m_cOutput.arrList)
                {
                    if (!CLS_OUTPUT.OutputIndivAnalysisData(sDate, m_cOutput.sPath, m_emStdState, cAna))
                    {
                        arrErr.Add(" - " + cAna.sFileName + ": " + CLS_OUTPUT.ErrMsg);
                    }
                }
            }
            if (m_cOutput.bCollect && !CLS_OUTPUT.OutputCollectAnalysisData(sDate, m_cOutput.sPath, m_emStdState, m_cOutput))
            {
                arrErr.Add(" - " + m_cOutput.sCollectFile + ": " + CLS_OUTPUT.ErrMsg);
            }
            // A header line is put in front so the error block in the log starts with it.
            if (arrErr.Count > 0)
            {
                arrErr.Insert(0, "Err OutputAnalysisPrc.");
                CLS_LOG.Write(arrErr.ToArray(), true);
            }
            CLS_LOG.WriteOneLine("<<-- Output analysis data End.", true);
            // Returns true when every requested write succeeded, and also when neither output mode
            // is selected.
            return arrErr.Count == 0;
        }

        // autorg (ATSAS) はこの版では連携しない (fmMain: LINKAGE_EXTERNAL_EXE.bLinkageAtsas = false)
        private void bwAutorgAll_DoWork(object sender, DoWorkEventArgs e)
        {
            throw new NotSupportedException("Autorg (ATSAS) is not linked in this version.");
        }
        #endregion

        #region ログ
        /// <summary>
        /// arrLog is cleared first, so anything the caller had in it is lost.
        /// </summary>
        private void SetAddFileLog(List<string> arrFile, ref List<string> arrLog)
        {
            arrLog.Clear();
            arrLog.Add("Analysis plot (" + CLS_OUTPUT.GetClassName(m_cAnaFrmData.emClass) + "): add files.");
            foreach (string sFile in arrFile)
            {
                arrLog.Add(" - File: " + sFile);
            }
        }

        private void SetScaleLog(ref List<string> arrLog)
        {
            // The standard is looked up through the grid. -1 means there is no standard and the
            // line reads "None.".
            int iStd = GetStdIdxToDgPltFileList();
            arrLog.Clear();
            arrLog.Add("Scale Setting.");
            arrLog.Add(" - Fitting: " + (m_cSettingInfo.iSclFitMode == 0 ? "Peak" : "Range"));
            arrLog.Add(" - Range: " + m_cSettingInfo.cSclRange.Min.ToString() + " - " + m_cSettingInfo.cSclRange.Max.ToString());
            arrLog.Add(" - Standard: " + (iStd >= 0 ? m_arrAnalysisList[iStd].sFileName : "None."));
        }

        private void SetCaptureImageLog(ref List<string> arrLog)
        {
            arrLog.Clear();
            arrLog.Add("Capture Setting.");
            arrLog.Add(" - File: " + m_cSettingInfo.sCapFile);
            // "None." is logged when bCapInfo is false. Otherwise iCapInfoSpace 0 is logged as
            // Above and any other value as Below.
            arrLog.Add(" - Information: " + (!m_cSettingInfo.bCapInfo ? "None." : m_cSettingInfo.iCapInfoSpace == 0 ? "Above" : "Below"));
            arrLog.Add(" - Factor/Conc: " + m_cSettingInfo.bCapScale.ToString());
            arrLog.Add(" - Size: " + m_cSettingInfo.iCapImgWidth.ToString() + " x " + m_cSettingInfo.iCapImgHeight.ToString());
        }

        /// <summary>
        /// Reads m_cOutput, so SetOutputData must run first for the lines to match the current
        /// settings.
        /// </summary>
        private void SetOutputAnalysisLog(emSettingMode emSet, ref List<string> arrLog)
        {
            arrLog.Clear();
            arrLog.Add("Output analysis data Setting (" + emSet.ToString() + ").");
            arrLog.Add(" - OutputPath: " + m_cOutput.sPath);
            arrLog.Add(" - Individual: " + m_cOutput.bIndiv.ToString());
            arrLog.Add(" - Collect: " + (m_cOutput.bCollect ? m_cOutput.sCollectFile : "None."));
            arrLog.Add(" - Status: " + m_emStdState.ToString());
            foreach (clsAnalysisInfo cAna in m_cOutput.arrList)
            {
                arrLog.Add(" - File: " + cAna.sFileName);
            }
        }
        #endregion
    }
}
