// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class fmAnaPlt
    {
        // designer controls
        private Chart chtMain;
        private DataGridView dgPltFileList, dgPltHideList;
        private Label lblScaleMinX, lblScaleMaxX, lblScaleMinY, lblScaleMaxY, lblPltFile, lblPltX, lblPltY;
        private VScrollBar sbvGuiResult;
        private ToolStripProgressBar tsProgress;
        // state
        private fmMain FORM_MAIN;
        private clsSetup CLS_SETUP;
        private clsLog CLS_LOG;
        private clsAnalysisOutput CLS_OUTPUT;
        private clsAnaPlt CLS_ANAPLT;
        private clsImgAggrPrj.clsColorFunc CLS_COLORTABLE;
        private clsAnaFrmData m_cAnaFrmData;
        private List<clsAnalysisInfo> m_arrAnalysisList = new List<clsAnalysisInfo>();
        private clsSettingInfo m_cSettingInfo;
        private clsAnaOutputPath m_cOutput;
        private const string DEF_STR = "-";
        private PointF MS_CAP_1, MS_CAP_2, PLT_SHOW_VAL_MIN, PLT_SHOW_VAL_MAX, PLT_ALL_VAL_MIN, PLT_ALL_VAL_MAX;
        private Point PLT_AREA_PX_ST, PLT_AREA_PX_LT;
        private bool PLOT_ZOOM, m_bChtZoomLimit, m_bDoubleLog, m_bPltMark, m_bShowRight, m_bDebug;
        private SeriesChartType m_emPltType;
        private int m_iFileListSelectIndex = -1;
        private string m_sChartLabelX, m_sChartLabelXUnit, m_sChartLabelY;
        private double[] m_arrDataRange;
        // methods
        private void SetScaleArea() { }
        private void SetScaleLog(ref List<string> arrLog) { }
        private void SetAddFileLog(List<string> arrFile, ref List<string> arrLog) { }
        private void SetCaptureImageLog(ref List<string> arrLog) { }
        private void SetOutputAnalysisLog(emSettingMode emSet, ref List<string> arrLog) { }
        private void SetOutputData() { }
        private bool OutputAnalysisPrc() => false;
        private void GetDataMinMax(emAnaPltMode emMode, ref double dMinX, ref double dMaxX, ref double dMinY, ref double dMaxY) { }
        private void SetStatuslbl(string sMsg) { }       // same as fmMain.SetStatuslbl (fmMain.6.cs:378)
        private void SetStatusDone() { }                 // same as fmMain.SetStatusDone (fmMain.6.cs:368)
        private void tsProgress_Set(int iMax) { }        // cf. fmMain.tsProgress_Set(int,int) fmMain.18.cs:369
        private void tsProgress_Visible(bool b) { }
        private void tsProgress_Update(int i) { }
        private void pnlAction_Show(bool b, int iMode = 0) { }
        private void dgPltFileList_Set() { }
        private void dgPltHideList_Set() { }
        private void dgPltFileList_CellValueChanged(object sender, DataGridViewCellEventArgs e) { }
        private void pnlGuiResult_SetDataAll(int iValue) { }
        private void sbvGuiResult_SetMaximum() { }
        private void bwAutorgAll_DoWork(object sender, DoWorkEventArgs e) { }
    }
}
