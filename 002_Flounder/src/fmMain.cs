/*
 * Part of the main form class, which derives from clsInvisibleForm. It declares fixed settings,
 * the form's control fields and public properties, and two setup helpers. The constants cover the
 * application name and version, external executable names, layout sizes, display and refresh
 * intervals, calibration counts and the autorg_kek path pieces. AdjustmentSystemPath rewrites the
 * log path in the CLS_SETUP system settings in place, so any code that reads SysLogPath after it
 * runs sees the rewritten value. SetLinkageFlg writes three fixed flags into LINKAGE_EXTERNAL_EXE,
 * and the same flags result no matter how often it is called.
 */
using System;
using System.IO;
using System.Windows.Forms;

using clsImgAggrPrj;
using Microsoft.Win32;
using System.Xml.Serialization;


namespace Flounder {
    public partial class fmMain : clsInvisibleForm {
        /// <summary>
        /// Returned unchanged by the read-only AppName property, so every caller of AppName sees
        /// this exact text.
        /// </summary>
        private const string APPLICATION = "FLOUNDER";
        /// <summary>
        /// Returned unchanged by the read-only Version property; it is a compile-time constant, so
        /// changing it needs a rebuild.
        /// </summary>
        private const string VERSION     = "1.0.35";

        /// <summary>画像出力</summary>
        private const bool OUTPUT_IMAGE_DATA = false;

        /// <summary>外部アプリケーション</summary>
        private const string APP_CONFIG_CUSTOM = "ConfigCustom.exe";
        /// <summary>
        /// Executable names are bare file names with no directory part.
        /// </summary>
        private const string APP_POINTPICKVIEWER = "PointPickViewer.exe";
        private const string APP_AIH = "AzimuthalIntensityHistogram.exe";
        private const string APP_ANALYSIS_TOOL = "AnalysisTool.exe";
        /// <summary>
        /// A separate, shorter string than APP_POINTPICKVIEWER, with no .exe extension, so it is
        /// not interchangeable with the executable file name.
        /// </summary>
        private const string POINTPICKVIEWER_PROCESS = "PointPick";
        /// <summary>
        /// Kept next to the process name as the second PointPickViewer linkage string; it is lower
        /// case, unlike the other string constants here.
        /// </summary>
        private const string POINTPICKVIEWER_MARSHAL = "message";
        /// <summary>
        /// Integer setting for the PointPickViewer linkage; its unit depends on the code that
        /// consumes it, since nothing shown here applies it.
        /// </summary>
        private const int POINTPICKVIEWER_INTERVAL = 20;

        /// <summary>
        /// Shared three-dash text kept as a constant so every use shows the same string.
        /// </summary>
        private const string DEF_STR = "---";

        /// <summary>フォームハイト(分析画面以外のフォームハイト)</summary>
        private const int FORM_HEIGHT = 720;
        /// <summary>フォーム幅</summary>
        private const int FORM_WIDTH  = 1280;
        /// <summary>分析データ表示user controlホーム位置</summary>
        private const int UCL_LEFT =  631;
        /// <summary>
        /// Together with UCL_LEFT, these four values give the home rectangle of the analysis
        /// display control. The right edge is 631 + 635 = 1266 and the bottom edge is 29 + 640 =
        /// 669. Both lie inside the 1280 by 720 form size declared above.
        /// </summary>
        private const int UCL_TOP  = 29;
        /// <summary>
        /// Width 635 plus left 631 gives 1266, which leaves 14 of the 1280 form width to the right
        /// of the control.
        /// </summary>
        private const int UCL_WIDTH  = 635;
        /// <summary>
        /// Height 640 plus top 29 gives 669, which is under the 720 form height given for screens
        /// other than analysis.
        /// </summary>
        private const int UCL_HEIGHT = 640;

        /// <summary>情報表示タブ表示時間</summary>
        private const int AUTORUN_STR_SHOW = 4000;
        /// <summary>
        /// Pairs with AUTORUN_STR_SHOW: the show value of 4000 is eight times this hide value of
        /// 500, so the information text stays visible much longer than it stays hidden in each
        /// cycle.
        /// </summary>
        private const int AUTORUN_STR_HIDE = 500;

        /// <summary>画面イメージ更新</summary>
        private const int TOTALMEMORY_UPDATE = 3000;

        /// <summary>校正回数</summary>
        private const int CALIBRATION_COUNT_TOTAL = 1;
        /// <summary>
        /// Upper bound paired with CALIBRATION_COUNT_TOTAL (1); with these values the bound is five
        /// times the total.
        /// </summary>
        private const int CALIBRATION_COUNT_MAX   = 5;

        /// <summary>検出器校正sector</summary>
        private const int CALIBRATION_SECTOR_DEF     = 360;
        /// <summary>処理コア数の分割数</summary>
        private const int LOGICAL_PROCESSOR_DIV = 2;

        /// <summary>背景パネルハイト</summary>
        private const int BACKPANEL_HEIGHT = 27;
        /// <summary>
        /// Upper-case like a constant but writable, and it has no initializer here. SetLinkageFlg
        /// sets its three linkage members.
        /// </summary>
        private stLinkageExternalExe LINKAGE_EXTERNAL_EXE;

        /// <summary>
        /// Declared without an access modifier, so like the other members it is private to the
        /// class. The .exe and .bat names are file names only.
        /// </summary>
        const string APP_AUTORG_KEK = "autorg_kek.exe";
        const string DAT_AUTORG_KEK = "autorg_kek_client.bat";
        /// <summary>
        /// Both path pieces end in an escaped backslash, so they join directly: "autorg_kek\\"
        /// followed by "lib\\" gives autorg_kek\lib\ with no separator to add.
        /// </summary>
        private const string APP_AUTORG_KEK_PATH = "autorg_kek\\";
        private const string LIB_AUTORG_KEK = "lib\\";

        /// <summary>
        /// Small fixed count kept beside the calibrant-related arrays below.
        /// </summary>
        private const int CALIBRANT_SHOW_LOW = 5;
        /// <summary>
        /// The five myD_ control arrays are declared without a size or an initializer, so each one
        /// is null until it is assigned.
        /// </summary>
        private System.Windows.Forms.CheckBox[] myD_Ckbs;
        private System.Windows.Forms.NumericUpDown[] myD_Values;
        private System.Windows.Forms.NumericUpDown[] myD_Widths;
        private System.Windows.Forms.Label[] myD_lblWidths;
        private System.Windows.Forms.Panel[] myD_Backs;

        /// <summary>
        /// From here the fields are the form's controls. They are declared as fields so every
        /// method of the partial class can reach them.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionToolStripMenuItem;
        /// <summary>
        /// uclPict and uclPlt are custom control types from the referenced libraries. Their
        /// behavior is defined there and not in this form.
        /// </summary>
        private uclPictBox uclPict;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tbpMask;
        private System.Windows.Forms.TabPage tbpCalibration;
        private System.Windows.Forms.TabPage tbpAveraging;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configCustomToolStripMenuItem;
        /// <summary>
        /// The form declares several Windows Forms timers (memory, auto show, auto, linkage
        /// interval and timeout). Their Tick events are raised on the UI thread, so handlers can
        /// touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer tmMemory;
        private uclPlot uclPlt;
        private System.Windows.Forms.Panel pnlInformation;
        private System.Windows.Forms.Button btnInfoClose;
        private System.Windows.Forms.Panel pnlAuto;
        private System.Windows.Forms.Label lblAutoStatus;
        private System.Windows.Forms.Timer tmAutoShow;
        private System.Windows.Forms.ToolStripMenuItem configSettingToolStripMenuItem;
        private System.Windows.Forms.Timer tmAuto;
        private System.Windows.Forms.TabPage tbpSubtract1;
        private System.Windows.Forms.TabPage tbpAnalysis;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.StatusStrip sttStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsMem;
        /// <summary>
        /// The only control field here marked internal rather than private, so code elsewhere in
        /// the same assembly can reach the progress bar in the status strip.
        /// </summary>
        internal System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Timer tmLinkageInterval;
        private System.Windows.Forms.Timer tmLinkageTimeout;
        private System.Windows.Forms.TabPage tbpDetector;
        private System.Windows.Forms.PictureBox pbxBack;
        private System.Windows.Forms.TabPage tbpSubtract2;
        private System.Windows.Forms.Panel pnlDetcBack;
        private System.Windows.Forms.Button btnDetcSet;
        private System.Windows.Forms.GroupBox grpDetc;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.ComboBox cmbDetcFileType;
        private System.Windows.Forms.Label lblDetcPxSize;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.ComboBox cmbDetcName;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Panel pnlDetcCustom;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.NumericUpDown ntbDetcHeight;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.NumericUpDown ntbDetcWidth;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.ComboBox cmbDetcModel;
        private System.Windows.Forms.Panel pnlMskBack;
        private System.Windows.Forms.GroupBox grpMsk;
        private System.Windows.Forms.Button btnMskDraw;
        private System.Windows.Forms.GroupBox grpMskSetting;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblMskDetcFileType;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label lblMskDetcName;
        private System.Windows.Forms.Label lblMskDetcModel;
        private System.Windows.Forms.Button btnMskMaskClear;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Panel pnlMskMsk;
        private System.Windows.Forms.Button btnMskMaskBrowse;
        private System.Windows.Forms.TextBox txtMskMaskFile;
        private System.Windows.Forms.Panel pnlMskImg;
        private System.Windows.Forms.Button btnMskImgBrowse;
        private System.Windows.Forms.TextBox txtMskImgFile;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox grpMskValue;
        private System.Windows.Forms.Button btnMskPaint;
        private System.Windows.Forms.Panel pnlMskInc;
        private System.Windows.Forms.Label lblMskIncRight;
        private System.Windows.Forms.Label lblMskIncLeft;
        private System.Windows.Forms.CheckBox ckbMskInclude0;
        private System.Windows.Forms.NumericUpDown ntbMskGreater;
        private System.Windows.Forms.CheckBox ckbMskGreater;
        private System.Windows.Forms.Panel pnlMskRange;
        private System.Windows.Forms.Button btnMskModRange;
        private System.Windows.Forms.DataGridView dgvMskRange;
        private System.Windows.Forms.GroupBox grpMskRange;
        private System.Windows.Forms.Panel pnlMskRangeLt;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown ntbMskRightY;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown ntbMskRightX;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel pnlMskRangeSt;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown ntbMskLeftY;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown ntbMskLeftX;
        private System.Windows.Forms.PictureBox pbxMsk;
        private System.Windows.Forms.Button btnMskAddRange;
        private System.Windows.Forms.CheckBox ckbMskRange;
        private System.Windows.Forms.CheckBox ckbMskLess0;
        private System.Windows.Forms.Button btnMskSet;
        private System.Windows.Forms.Button btnMskSave;
        private System.Windows.Forms.Panel pnlAveBack;
        private System.Windows.Forms.GroupBox grpI_pUnit;
        private System.Windows.Forms.GroupBox grpPrcRange;
        /// <summary>
        /// The averaging range list grid has its column fields declared right after it: number,
        /// file, individual and average check boxes, and name.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvAveRangeList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAveRangeNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAveRangeFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colAveRangeIndiv;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colAveRangeAve;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAveRangeName;
        private System.Windows.Forms.Button btnRangeListDel;
        private System.Windows.Forms.Button btnRangeListClear;
        private System.Windows.Forms.Label lblAveFileNum;
        private System.Windows.Forms.ListBox lstAveRangeItem;
        private System.Windows.Forms.Button btnAddRange;
        private System.Windows.Forms.GroupBox grpPrcAll;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Panel pnlPrcAllAve;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtPrcAllAve;
        private System.Windows.Forms.CheckBox ckbPrcAllAve;
        private System.Windows.Forms.CheckBox ckbPrcAllIndiv;
        private System.Windows.Forms.Button btnAveAuto;
        private System.Windows.Forms.GroupBox grpAveOutput;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox ckbNormlize;
        private System.Windows.Forms.Panel pnlAveOutput;
        private System.Windows.Forms.Button btnAveOutBrowse;
        private System.Windows.Forms.TextBox txtAveOutputPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbAveOutCol;
        private System.Windows.Forms.GroupBox grpAveNormlize;
        private System.Windows.Forms.RadioButton rdbUseFile;
        private System.Windows.Forms.RadioButton rdbUseFactor;
        private System.Windows.Forms.GroupBox grpUseFile;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox cmbFacility;
        private System.Windows.Forms.Panel pnlAveStdFactor;
        private System.Windows.Forms.Panel pnlNonOrDark;
        private System.Windows.Forms.RadioButton rdbNonDark;
        private System.Windows.Forms.RadioButton rdbUseDark;
        private System.Windows.Forms.NumericUpDown ntbAveAbsAverage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbSubDark;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.ComboBox cmbNormCol;
        private System.Windows.Forms.NumericUpDown ntbMultipleFactor;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Panel pnlUseFactor;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown ntbUseFactor;
        private System.Windows.Forms.GroupBox grpAveInput;
        private System.Windows.Forms.GroupBox grpAveData;
        private System.Windows.Forms.Panel pnlAveMaskFile;
        private System.Windows.Forms.Button btnAveMaskBrowse;
        private System.Windows.Forms.TextBox txtAveMaskFile;
        private System.Windows.Forms.CheckBox ckbAveMask;
        private System.Windows.Forms.Panel pnlAveInput;
        private System.Windows.Forms.Button btnAveInBrowse;
        private System.Windows.Forms.TextBox txtAveInputPath;
        private System.Windows.Forms.Button btnAveRun;
        private System.Windows.Forms.Panel pnlCalBack;
        private System.Windows.Forms.Panel pnlParamHistory;
        /// <summary>
        /// The calibration parameter history grid has eight declared columns, from a row number
        /// through centre X/Y, wavelength, distance, horizontal and vertical tilts to a match
        /// value.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvCalParamHistory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisCenterX;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisCenterY;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisWavelength;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisDistance;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisHorizontal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisVertical;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHisMatch;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Button btnHistoryClear;
        private System.Windows.Forms.Button btnParamSet;
        private System.Windows.Forms.GroupBox grpCalFile;
        private System.Windows.Forms.TextBox txtCalLoadFile;
        private System.Windows.Forms.Button btnCalLoad;
        private System.Windows.Forms.Panel pnlRefine;
        private System.Windows.Forms.PictureBox pbxCalMatch;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label lblCalMatch;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.NumericUpDown ntbSector;
        private System.Windows.Forms.Button btnRefine;
        private System.Windows.Forms.Button btnCalSave;
        private System.Windows.Forms.Button btnRegist;
        private System.Windows.Forms.GroupBox grpCalDetector;
        private System.Windows.Forms.Label lblCalDetcFileType;
        private System.Windows.Forms.Label lblCalDetcName;
        private System.Windows.Forms.Label lblCalDetcModel;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.GroupBox grpCalSetting;
        private System.Windows.Forms.CheckBox ckbRefSurveyPoint;
        private System.Windows.Forms.Button btnCalMaskClear;
        private System.Windows.Forms.Button btnRefRedraw;
        private System.Windows.Forms.CheckBox ckbRefBC;
        private System.Windows.Forms.CheckBox ckbRefWL;
        private System.Windows.Forms.CheckBox ckbRefTilts;
        private System.Windows.Forms.CheckBox ckbRefDisplay;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Button btnCalDraw;
        private System.Windows.Forms.Panel pnlCalImg;
        private System.Windows.Forms.Button btnCalImgBrowse;
        private System.Windows.Forms.TextBox txtCalImgFile;
        private System.Windows.Forms.Panel pnlCalMask;
        private System.Windows.Forms.Button btnCalMaskBrowse;
        private System.Windows.Forms.TextBox txtCalMaskFile;
        private System.Windows.Forms.GroupBox grpCalWLSD;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlInput01;
        private System.Windows.Forms.NumericUpDown ntbDistance;
        private System.Windows.Forms.NumericUpDown ntbWaveLength;
        private System.Windows.Forms.RadioButton rdbDistance;
        private System.Windows.Forms.RadioButton rdbWavelength;
        private System.Windows.Forms.GroupBox grpRefTilts;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.NumericUpDown ntbVertical;
        private System.Windows.Forms.NumericUpDown ntbHorizontal;
        private System.Windows.Forms.GroupBox grpCalBC;
        private System.Windows.Forms.Panel pnlCalRefBC;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.NumericUpDown ntbCenterY;
        private System.Windows.Forms.NumericUpDown ntbCenterX;
        private System.Windows.Forms.GroupBox grpCalCalibrant;
        private System.Windows.Forms.Button btnCalibLoad;
        /// <summary>
        /// A vertical scroll bar stored beside the calibrant panel pnlD and the add-entry controls.
        /// </summary>
        private System.Windows.Forms.VScrollBar vsbChb;
        private System.Windows.Forms.Panel pnlCalAdd;
        private System.Windows.Forms.NumericUpDown ntbD_AddW;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.NumericUpDown ntbD_Add;
        private System.Windows.Forms.CheckBox ckbAdd;
        private System.Windows.Forms.Panel pnlD;
        private System.Windows.Forms.ComboBox cmbCalibrant;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label lblAutoTitle;
        private System.Windows.Forms.ToolTip ttpCounterFile;
        private System.Windows.Forms.DataGridView dgvInfoItem;
        private System.Windows.Forms.Label lblInfoTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn clInfoNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn clInfoItem;
        /// <summary>
        /// uclSub1, uclSub2 and uclSub3 are custom control types, each declared for its own
        /// subtract tab page.
        /// </summary>
        private uclSub2Control uclSub2;
        private System.Windows.Forms.Label lblCounterFileNum;
        private System.Windows.Forms.Button btnCounterFile;
        private System.Windows.Forms.ComboBox cmbAveCounterFile;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown ntbSampleThickness;
        private System.Windows.Forms.DataGridView dgvCategory;
        private System.Windows.Forms.ListBox lstImageFile;
        private uclSub1Control uclSub1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblAveHSampleThickness;
        private System.Windows.Forms.ComboBox cmbAveMulti;
        private System.Windows.Forms.Label lblAvePixcel;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lblAvePitch;
        /// <summary>
        /// Column fields of a grid (check, start, last and the column named clPastern), declared
        /// here without an owning grid.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn clCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn clStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn clPastern;
        private System.Windows.Forms.DataGridViewTextBoxColumn clLast;
        /// <summary>
        /// Labels that display linkage details such as URI and process id. They are plain Label
        /// fields with no value given here.
        /// </summary>
        private System.Windows.Forms.Panel pnlPointPickViewerState;
        private System.Windows.Forms.Label lblAutoUri;
        private System.Windows.Forms.Label lblH_Uri;
        private System.Windows.Forms.Label lblAutoPid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tbpSubtract3;
        private uclSub3Control uclSub3;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pointPickViewerToolStripMenuItem;
        private System.Windows.Forms.CheckBox ckbNotShow;
        private System.Windows.Forms.Button btnMskReadMask;
        private System.Windows.Forms.Label lblMskAddMaskHeader;
        private System.Windows.Forms.Panel pnlMskAddMask;
        private System.Windows.Forms.Button btnMskAddMaskBrowse;
        private System.Windows.Forms.TextBox txtMskAddMask;
        private System.Windows.Forms.Label lblMskServerStart;
        private System.Windows.Forms.Label lblMskUri;
        private System.Windows.Forms.Label lblMskHeadUri;
        private System.Windows.Forms.Label lblMskProcessMarshal;
        private System.Windows.Forms.Label lblMskHeadProcessMarshal;
        private System.Windows.Forms.Label lblMskProcessName;
        private System.Windows.Forms.Label lblMskHeadProcessName;
        private System.Windows.Forms.Label lblMskPid;
        private System.Windows.Forms.Label lblMskHeadPid;
        private System.Windows.Forms.Button btnMskUniformity;
        private System.Windows.Forms.Label lblMskChildPid;
        private System.Windows.Forms.Label lblMskHeadChildPid;
        private System.Windows.Forms.ToolStripMenuItem analysisStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AnalysisToolToolStripMenuItem;
        private System.Windows.Forms.Button btnDetcOutput;
        private System.Windows.Forms.GroupBox grpDetcOutputImage;
        private System.Windows.Forms.RadioButton rdbDetcAdd;
        private System.Windows.Forms.RadioButton rdbDetcAve;
        private System.Windows.Forms.Label lblDetcOutputFileType;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Panel pnlDetcOutput;
        private System.Windows.Forms.Button btnDetcOutputBrowse;
        private System.Windows.Forms.TextBox txtDetcOutput;
        private System.Windows.Forms.Panel pnlDetcInput;
        private System.Windows.Forms.Button btnDetcInputBrowse;
        private System.Windows.Forms.TextBox txtDetcInput;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label lblDetcTargetNum;
        private System.Windows.Forms.Label lblDetcInputFileType;
        private System.Windows.Forms.ComboBox cmbDetcOutputFileType;
        private System.Windows.Forms.Label lblMskReflectUniformity;
        private System.Windows.Forms.Label lblMskThreshold;
        private System.Windows.Forms.Label lblMskHeadThreshold;
        private System.Windows.Forms.NumericUpDown ntbAveThreshold;
        private System.Windows.Forms.CheckBox ckbAveThreshold;
        private System.Windows.Forms.Label lblInfoFileNum;
        /// <summary>
        /// Columns of the averaging category grid: a button column and a combo box column sit among
        /// the text columns, so cells in those two columns are not plain text.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn dgAveColCategory;
        private System.Windows.Forms.DataGridViewButtonColumn dgAveColFileBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgAveColFile;
        private System.Windows.Forms.DataGridViewComboBoxColumn dgAveColCounter;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgAveColAverage;

        /// <summary>アプリケーション名</summary>
        public string AppName { get { return APPLICATION; } }
        /// <summary>バージョン情報</summary>
        public string Version { get { return VERSION; } }
        /// <summary>ファシリティ名</summary>
        public string FacilityName { get; set; }
        /// <summary>colm0名</summary>
        public string Col0Name { get; set; }
        /// <summary>colm1名</summary>
        public string Col1Name { get; set; }
        /// <summary>減弱補正係数の扱い方</summary>
        public clsImgAggrPrj.emAbsBaseType ConversionFactorType { get; set; }
        /// <summary>>減弱補正係数</summary>
        public double ConversionFactor { get; set; }

        /// <summary>背景データ：Air</summary>
        public clsImgAggrPrj.clsSubtractFile Air { get; set; }
        /// <summary>背景データ：Cell</summary>
        public clsImgAggrPrj.clsSubtractFile Cell { get; set; }
        /// <summary>背景データ：Backgound</summary>
        public clsImgAggrPrj.clsSubtractFile Background { get; set; }

        /// <summary> 選択したタブのIndex </summary>
        public int SelectTabIndex { get; set; }
        /// -------- ------------------------------------------------
        /// <summary>
        /// /SYSTEM_INFO/SysLogPath　相対指定ならめずぱんからの絶対値に書き換える
        /// </summary>
        /// -------- ------------------------------------------------
        private void AdjustmentSystemPath() {
          // The variable is replaced on the next line, so its empty starting value is never used.
          string path = "";
          // Whatever chkPathEnd returns is the value tested and stored, so any change it makes to
          // the configured path carries into the saved setting.
          path = clsCommonUtil.chkPathEnd(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogPath);
          // An empty setting skips the conversion and stays empty. This matters because
          // Path.GetFullPath throws ArgumentException for an empty string.
          if(path.Length > 0) {
            // IsPathRooted is true for both "C:\logs\" and "\logs\", so both are left as they are.
            // Only a relative path such as "logs\" is converted.
            if(!Path.IsPathRooted(path)) {
              // GetFullPath resolves against the process's current working directory. For example,
              // "logs\" under a working directory of C:\app becomes C:\app\logs\, so the result
              // depends on that directory at the time of the call.
              path = Path.GetFullPath(path);
            }
          }
          // Written back on every path, including empty and already-rooted ones, so the setting
          // always holds the value that went through chkPathEnd.
          CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogPath = path;
        }
        /// -------- ------------------------------------------------
        /// <summary>
        /// 外部連携するアプリケーション毎の設定を行う。
        /// </summary>
        /// <returns>なし</returns>
        /// -------- ------------------------------------------------
        private void SetLinkageFlg() {
        // The flags are assigned fixed values rather than read from configuration, so every call
        // gives the same three settings.
        LINKAGE_EXTERNAL_EXE.bLinkageAtsas = false;
        // Turned off in the same way as the previous flag.
        LINKAGE_EXTERNAL_EXE.bLinkageGnuplot = false;
        // The only one of the three flags set to true.
        LINKAGE_EXTERNAL_EXE.bLinkageAutorgKek = true;
        }
    } 
}
