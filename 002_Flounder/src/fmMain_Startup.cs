/*
 * Builds and starts the main window: the constructor lays out the picture and plot user controls,
 * records whether it runs in linkage mode, and in GUI mode runs Init and then a
 * startup-information process once the form is shown. Init creates the setup and log objects,
 * sizes and places the controls, runs each tab's initialiser and wires events last through
 * InitEvent and the per-tab InitEvent methods. InitSetting loads the system, facility, detector,
 * calibrant and user config files into CLS_SETUP.CLS_CONF_PRC and sets logging, debug mode and
 * parallelism from them. The many fields hold state shared across the partial class's tab
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder.Properties;
using RemoteTrance;
using static System.Math;
using Rectangle = System.Drawing.Rectangle;

// Disable warning CA1416: This call site is reachable on all platforms. 'FreeHGlobal(nint)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        private bool AUTORUN_SHOW = true;
        private bool LOGMODE = false;
        private bool m_bDebug = false;
        private int m_iPid = 0;
        private string m_sProcessName = "";
        private List<stFacilityInfo> ARR_FACILITY = new List<stFacilityInfo>();

        // Mask
        private double m_dCheckValueBefore = double.NaN;

        /// <summary>
        /// Averaging parameters shared by the averaging tab code; it starts as a default struct
        /// rather than null.
        /// </summary>
        private stAverageParametor m_stAveParam = new stAverageParametor();
        private stComboInfo[] m_stArrAvePixPitch = null;


        private Color BTN_ACTIVE = Color.Tomato;
        private Color BTN_PASSIVE = Color.Transparent;
        private Color BTN_ACTIVE_STR = Color.White;
        private Color BTN_PASSIVE_STR = Color.Black;

        // Debug 
        private clsSetup CLS_SETUP = null;
        private clsLog CLS_LOG = null;
        private clsDebugOutput CLS_DEBUG = null;
        private clsShowImg PBX_IMG = null;

        /// <summary>
        /// Mask working arrays stay null until mask code assigns them, so readers must check for
        /// null.
        /// </summary>
        private int[][] m_arrMskTmpValueSet = null;
        private int[][] m_arrMskTmpDrawingSet = null;

        private List<stRangePoint> ARR_MASK_RANGE = new List<stRangePoint>();
        private clsShowImg MSK_MAIN_IMG = null;
        private string MSK_SAVE_FILE = "";

        private string BEFORE_INPUT_PATH = "";
        private PointF BEFORE_CENTER = new PointF();
        private clsImgAggrPrj.stCalibrationParam BEFORE_CALI_PARAM = new clsImgAggrPrj.stCalibrationParam();
        private clsImgAggrPrj.stCalibrationParam AFTER_CALI_PARAM = new clsImgAggrPrj.stCalibrationParam();
        private List<clsImgAggrPrj.stCalibrationParam> ARR_PARAM_HISTORY = new List<clsImgAggrPrj.stCalibrationParam>();
        private List<stRefineCalibrantInfo> ARR_REFINE_CALI_D = new List<stRefineCalibrantInfo>();
        private clsImgAggrPrj.stRefineCalibrationFlg REFINE_CALIBRAION = new clsImgAggrPrj.stRefineCalibrationFlg();
        private int REFINE_CALI_SECTOR = 0;
        private clsImgAggrPrj.stCalibrationParam BEFORE_AGGPRC_PARAM = new clsImgAggrPrj.stCalibrationParam();

        private System.Windows.Forms.MouseButtons m_mbMouseBotton = MouseButtons.None;

        private bool m_bDebugOmitCalibration = false;

        private bool ADD_RANGE_FLG = false;
        private List<clsImgAggrPrj.clsRangeSpecification> ARR_RANGE_LIST = new List<clsImgAggrPrj.clsRangeSpecification>();

        private List<string> ARR_ALL_FILE = new List<string>();

        private stAveragingInfo m_stAveragingInfo = new stAveragingInfo();
        private stAverageAutorunInfo m_stAutorunInfo = new stAverageAutorunInfo();
        private string m_sMonitorKey = "";
        private clsSubtractCondition1Info m_cAutoSubtract1Cond = null;
        private clsSubtractCondition3Info m_cAutoSubtract3Cond = null;

        private List<string> m_arrAutoSendFile = new List<string>();
        private List<string> m_arrAutoAveFile = new List<string>();
        private List<string> m_arrAutoSubFile = new List<string>();
        private List<string> m_arrAutoSubSampleErr = new List<string>();

        private bool m_bAutoPanelMove = false;
        private Point m_pAutoPanelPos = new Point();

        // RemoteTrace
        private clsRemoteTraceFunc m_cRemote = null;
        private clsRemoteServer _cServer = null;
        private bool _bTrace = false;

        private clsSystemInfoFunc _cSys = null;
        private int _iTotalLogicalProcessor = 0;

        /// <summary>
        /// Process id of the config-setting tool; -1 is the starting value when no process id has
        /// been stored.
        /// </summary>
        private int m_iConfigSettingPid = -1;
        private int m_iPointPickViewerPid = -1;
        /// <summary>
        /// One menu entry per configured custom function, built by InitControlMenu; it stays null
        /// when no custom function is configured.
        /// </summary>
        private ToolStripMenuItem[] toolsMenuItem = null;
        /// <summary>
        /// Parallel to toolsMenuItem, one slot per custom function, each set to -1 when the menu is
        /// built.
        /// </summary>
        private int[] m_arrToolMenuItemPid = null;

        private double m_dAvePixPitch = 0;

        private string m_sStatusMsg = "";


        // INFOMATION
        private int m_iBefIndexDatagridview = -1;

        private bool m_bAutoStartNg = false;

        private emInformationMode m_emInformation = emInformationMode.None;
        private emInformationMode m_emNoShowInfo = emInformationMode.None;

        private string[] m_sDetcImgExtension = null;
        private string[] _arrDetcTargetFile = null;
        private string _sDetcBefInputPath = "";
        private string _sDetcOutputPath = "";
        private emDetcOutputType _emDetcOutputType = emDetcOutputType.None;
        private string _sDetcOutputImageExtention = "";
        /// <summary>
        /// Only "tif" is listed as an output image extension for the detector tab.
        /// </summary>
        private readonly string[] DETECTOR_OUTPUT_IMAGE_EXTENSION = { "tif" };

        private List<string> _arrProcessedPlot = new List<string>();


        // Linkageフラグ
        private bool m_bLinkage = false;


        // 引数
        private string[] m_arrArgs = null;


        // linkage timeout
        private bool m_bLinkageTimeoutEnabled = true;
        private bool m_bLinkageIntervalEnabled = true;
        private emLinkageStatus m_emLinkageStatus = emLinkageStatus.None;


        // subtract dark
        private List<string> m_arrDarkFile = new List<string>();
        /// <summary>
        /// Starts at -1, a value a real dark-count average is not expected to take before dark
        /// files are processed.
        /// </summary>
        private double m_dDarkCountAverage = -1;
        /// <summary>
        /// The two choices for the dark subtraction combo box, in display order.
        /// </summary>
        private readonly string[] CMBITEM_SUBDARK = { "None", "I(Dark)" };

        private clsCategoryDataInfo m_cAutorunBaseSample = null;

        public Color COLOR_DGV_COUNTER_NON = Color.FromArgb(255, 119, 102);
        public Color COLOR_SETTING_STRING = Color.DarkViolet;
        public Color COLOR_BACKGROUND = Color.MistyRose;
        public Color COLOR_INFO_BACK = Color.LavenderBlush;
        public Color COLOR_IMG_BACK = Color.FromArgb(175, 156, 156);
        public Color COLOR_INDIV_ICON = Color.Orange;
        public Color COLOR_AVEALL_ICON = Color.Green;

        private clsCategoryDataAll m_cCategoryData = new clsCategoryDataAll();
        private List<clsCategoryDataInfo> m_arrCategorySample = null;
        private List<string> m_arrCounterFile = new List<string>();

        public bool CommonInterrupted { get; private set; } = false;
        public string NoLoopCounterFileName { get; private set; } = "";

        private string _sDefAveDarkCounterNo = "";
        private string _sDefAveDarkCounterFile = "";
        private List<stErrItem> _arrErrItems = null;
        /// <summary>
        /// Lock object for code in this class that must not run concurrently.
        /// </summary>
        private object _syncLock = new object();

        public DataGridView DG_EDIT = null;

        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        private stBeforeCmbValue m_stBeforeCmbValueArr = new stBeforeCmbValue();
        private stSetDetector m_stCalibrationDetector = new stSetDetector();
        /// <summary>
        /// Display captions matched to tabMain pages by position; SetTabPage reads entry i for page
        /// i, so the tab control's page order must match these seven entries and must not have more
        /// pages.
        /// </summary>
        private stTabPageItem[] m_stTabPageInfo =
        {
            new stTabPageItem("tbpDetector", "Detector"),
            new stTabPageItem("tbpMask", "Mask"),
            new stTabPageItem("tbpCalibration", "Cal"),
            new stTabPageItem("tbpAveraging", "Ave"),
            new stTabPageItem("tbpSubtract1", "Sub_1"),
            new stTabPageItem("tbpSubtract2", "Sub_2"),
            new stTabPageItem("tbpSubtract3", "Sub_3")
        };
        private bool _bLoadConf = false;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// bInvisible doubles as the linkage flag: true means linkage mode, where Init is skipped
        /// and CLS_SETUP and CLS_LOG are not created here, so they remain null after construction.
        /// </summary>
        public fmMain(bool bInvisible, string[] args) : base(bInvisible)
        {
            InitializeComponent();

            // Adds a default trace listener so Trace output from this process goes to the debugger
            // output.
            Trace.Listeners.Add(new DefaultTraceListener());

            // Both user controls receive this form so they can call back into it; they are added
            // to Controls before their properties are set.
            this.uclPict = new uclPictBox(this);
            this.uclPlt = new uclPlot(this);

            this.Controls.Add(this.uclPict);
            this.Controls.Add(this.uclPlt);

            // 
            // uclPict
            // 
            this.uclPict.BackColor = this.COLOR_BACKGROUND;
            // The constructor's position and size are provisional; Init later overrides height,
            // width, left and top for both controls.
            this.uclPict.Location = new System.Drawing.Point(UCL_LEFT, UCL_TOP);
            this.uclPict.Name = "uclPict";
            this.uclPict.RangeRingFlg = false;
            this.uclPict.Size = new System.Drawing.Size(650, 660);
            this.uclPict.SurveyCircleFlg = false;
            // 
            // uclPlt
            // 
            this.uclPlt.BackColor = this.COLOR_BACKGROUND;
            // The plot control starts just below the picture area, at UCL_TOP + UCL_HEIGHT - 2,
            // until Init moves it onto the same spot as the picture control.
            this.uclPlt.Location = new System.Drawing.Point(10, UCL_TOP + UCL_HEIGHT - 2);
            this.uclPlt.Name = "uclPlt";
            this.uclPlt.Size = new System.Drawing.Size(UCL_WIDTH, 660);

            // Makes relative paths resolve against the executable's folder instead of wherever the
            // process was launched from.
            Environment.CurrentDirectory = Application.StartupPath;
            // sPath goes through clsCommonUtil.chkPathEnd and then has every forward slash turned
            // into a backslash, so the start-info process gets a Windows-style path.
            string sPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
            sPath = sPath.Replace("/", @"\");

            // The linkage flag must be set before Init, because Init passes it to the clsLog
            // constructor.
            m_bLinkage = bInvisible;
            m_arrArgs = args;

            // Linkage mode does nothing in this branch; only GUI mode initialises the controls.
            if (m_bLinkage == true)
            {
                // LINKAGE実行

            }
            else
            {
                // GUI実行

                Init();

                // Buttons are put into their locked state straight after Init, before the form is
                // shown.
                LockBtn(false, false, false);
            }

            // Shown in both modes, so the Shown handler wired in InitEvent fires for GUI mode
            // after all controls are set.
            Show();

            // The start-info process runs only in GUI mode and only after Show, so the window is
            // already visible when BeginProcess starts.
            if (m_bLinkage == false)
            {
                {
                    // スタートアップ情報を取得する
                    _cStartInfo = new clsStartInfoFunc(this, CLS_LOG, sPath, VERSION, m_bLinkage);
                    // The instance is kept in _cStartInfo so it stays referenced after the
                    // constructor returns.
                    _cStartInfo.BeginProcess();
                }
            }
        }
        /// <summary>
        /// Null in linkage mode, since it is only created in the GUI branch of the constructor.
        /// </summary>
        private clsStartInfoFunc _cStartInfo = null;

        /// <summary>
        /// Reads all config files from sPath in a fixed order: spelling fix, system, facility,
        /// detector, calibrant, then user config last. CLS_SETUP must already exist, and _cSys must
        /// be set when MaxParallelism is -1. A failed system load only shows a message; later
        /// failures are logged as errors, and processing continues in every case.
        /// </summary>
        private void InitSetting(string sPath)
        {
            string sInPath = "";
            string sMsg = "";
            string sStr = "";

            // Creates a new logger, replacing any logger Init made, so the log path set below
            // applies to this one.
            CLS_LOG = new clsLog(m_bLinkage);

            // fixSpell runs before loadSystem so the system file is loaded after any spelling
            // correction.
            if (!CLS_SETUP.CLS_CONF_PRC.fixSpell(sPath))
            {
                // コンフィグ重複していなので処理継続
                sMsg = CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                clsCommonUtil.showMsg(sMsg);
            }

            // SYSTEM_INFO is read from here on, so loadSystem has to come first; on failure the
            // message carries a "[SYSTEM] " prefix and values already in SYSTEM_INFO are used.
            if (!CLS_SETUP.CLS_CONF_PRC.loadSystem(sPath))
            {
                sMsg = "[SYSTEM] " + CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                clsCommonUtil.showMsg(sMsg);
            }

            // Called after the system file is loaded, so it can use the loaded system values.
            SetLinkageFlg();

            // Debug mode is on only when the Debug setting parses as an integer greater than 0:
            // "1" turns it on, while "0", "-3" or "abc" leave it off.
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.Debug.Length > 0)
            {
                int iActionFlg = -1;

                // On a failed parse, iActionFlg is 0 and m_bDebug keeps its current value.
                if (Int32.TryParse(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.Debug, out iActionFlg))
                {
                    if (iActionFlg > 0)
                    {
                        m_bDebug = true;
                    }
                }
            }
            else
            {
                // defalut
                m_bDebug = false;
            }

            // logging
            // ***** LINKAGE実行時は、Tempフォルダにログ出力を行わない *****

            if (m_bLinkage == true)
            {
                // In linkage mode logging always goes to the temporary start location, so LOGMODE
                // is set without checking a path.
                CLS_LOG.SetTempStart();

                LOGMODE = true;
            }
            else
            {
                // An empty SysLogPath leaves sInPath empty, which turns logging off in GUI mode.
                if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogPath.Length > 0)
                {
                    sInPath = clsCommonUtil.chkPathEnd(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogPath);
                }

                if (sInPath.Length > 0)
                {
                    // The process id is passed with the path; if SetPath fails, the error is shown
                    // and LOGMODE stays false.
                    if (CLS_LOG.SetPath(sInPath, m_iPid) == true)
                    {
                        LOGMODE = true;
                    }
                    else
                    {
                        clsCommonUtil.showMsg(CLS_LOG.ErrMsg);
                    }
                }
            }

            // The version, linkage/debug tags, OS version string and platform are written as the
            // first log lines, only when logging is active.
            if (LOGMODE == true)
            {
                sStr = "Version: " + VERSION;

                if (m_bLinkage == true)
                {
                    sStr = sStr + " LINKAGE";
                }

                if (m_bDebug == true)
                {
                    sStr = sStr + " DEBUG mode";
                }

                CLS_LOG.HandleMessage(sStr, false, true, m_bDebug);

                OperatingSystem cIist = Environment.OSVersion;

                sStr = String.Format("OS: {0}", cIist.VersionString);
                CLS_LOG.HandleMessage(sStr, false, true, m_bDebug);
                sStr = String.Format("Platform: {0}", cIist.Platform);
                CLS_LOG.HandleMessage(sStr, false, true, m_bDebug);

                // Old-log cleanup runs only in GUI mode and only after logging has been set up,
                // since it uses CLS_LOG.
                if (m_bLinkage == false)
                {
                    // 不要ログの削除　
                    DeleteLogFile();
                }
            }

            // MaxParalel
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == -1)
            {
                // A MaxParallelism of -1 means "not yet chosen"; it is replaced once, then saved,
                // so later runs skip this branch.
                int iLogicalProcessor = _cSys.TotalLogicalProcessor;

                // Integer division rounds down: 8 logical processors give 4 threads and 7 give 3.
                int iSetTh = iLogicalProcessor / 2;

                string sStrMsg = String.Format("The number of threads for parallel processing is set to 1/{0} the number of logical processors in this PC.\r\n\r\n", 2);
                sStrMsg += String.Format(" Number of threads for parallel processing: {0}\r\n", iSetTh);
                sStrMsg += String.Format(" [Logical processors: {0}]\r\n\r\n", iLogicalProcessor);
                sStrMsg += "(*) To change the settings, open [Options] - [Config setting].";

                clsCommonUtil.showMsg(sStrMsg);

                // The in-memory value is set before saveSystem so the saved file holds the
                // computed thread count.
                CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism = iSetTh;

                // Writes the system file back to sPath right away, so the notice about the thread
                // count is shown only on the first run.
                CLS_SETUP.CLS_CONF_PRC.saveSystem(sPath);
            }

            // Facility, detector and calibrant load failures are logged with the error flag but do
            // not stop the remaining loads.
            if (!CLS_SETUP.CLS_CONF_PRC.loadFacility(sPath))
            {
                sMsg = "Err FACILITY ConfigFile load: " + CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
            }

            if (!CLS_SETUP.CLS_CONF_PRC.loadDetector(sPath))
            {
                sMsg = "Err DETECTOR ConfigFile load: " + CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
            }

            if (!CLS_SETUP.CLS_CONF_PRC.loadCalibrant(sPath))
            {
                sMsg = "Err CALIBRANT ConfigFile load: " + CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
            }

            // CONFIG　ファイルを最後に読む

            if (m_bLinkage == true)
            {
                // linkage実行時にはconfigファイル読み込みを行わない
            }
            else
            {
                // The user config is skipped in linkage mode and read last in GUI mode, after the
                // other configs it builds on.
                if (!CLS_SETUP.CLS_CONF_PRC.loadConfig(sPath))
                {
                    sMsg = "Err UserConfigFile load: " + CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                    CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
                }
            }
        }

        /// <summary>
        /// Removes leftover log files first, then, when SysLogDelFlg is above 0, logs older than
        /// SysLogDelDays. Each failure shows a message and does not stop the other step. It relies
        /// on CLS_LOG and CLS_SETUP being set.
        /// </summary>
        private void DeleteLogFile()
        {
            string sMsg;

            // ごみログの削除　
            if (CLS_LOG.DeleteDebrisLog() == false)
            {
                sMsg = "DeleteDebrisLog Err: " + CLS_LOG.ErrMsg;
                clsCommonUtil.showMsg(sMsg);
            }

            // 古いログの削除
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogDelFlg > 0)
            {
                // With SysLogDelFlg at 0 or below, old logs are kept whatever SysLogDelDays holds.
                if (CLS_LOG.DeleteLogFile(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.SysLogDelDays) == false)
                {
                    sMsg = "DeleteLogFile Err: " + CLS_LOG.ErrMsg;
                    clsCommonUtil.showMsg(sMsg);
                }
            }
        }

        /// <summary>
        /// Makes a faded copy of the background resource for pbxBack. It is drawn through a color
        /// matrix onto a new bitmap of the same size, so only the alpha channel changes.
        /// </summary>
        private void LoadBackImage()
        {
            Bitmap bmpBack = new Bitmap(Resources.Flounder_back.Width, Resources.Flounder_back.Height);
            Graphics g = Graphics.FromImage(bmpBack);

            ColorMatrix cxMat = new ColorMatrix();
            cxMat.Matrix00 = 1;
            cxMat.Matrix11 = 1;
            cxMat.Matrix22 = 1;
            // The diagonal keeps red, green and blue at 1 and scales alpha by 0.20: a fully opaque
            // pixel (255) comes out at about 51.
            cxMat.Matrix33 = (float)0.20;
            cxMat.Matrix44 = 1;

            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(cxMat);

            g.DrawImage(Resources.Flounder_back
                , new Rectangle(0, 0, Resources.Flounder_back.Width, Resources.Flounder_back.Height)
                , 0, 0, Resources.Flounder_back.Width, Resources.Flounder_back.Height
                , GraphicsUnit.Pixel
                , ia);

            // The Graphics object is disposed once drawing ends; the bitmap itself is kept because
            // pbxBack displays it.
            g.Dispose();

            this.pbxBack.Image = bmpBack;
        }

        /// <summary>
        /// Prepares the GUI: it creates CLS_SETUP and CLS_LOG first, because uclPlt.Init and
        /// InitEvent use CLS_SETUP. It then sizes and places the controls and runs each tab's
        /// initialiser. InitEvent is called last, so the handlers it wires are not attached while
        /// the initialisers set control values.
        /// </summary>
        private void Init()
        {
            // CLS_SETUP must exist before uclPlt.Init, which receives it, and before InitEvent,
            // which reads its CustomFunc list.
            CLS_SETUP = new clsSetup();

            // The logger gets the linkage flag, which the constructor set before calling Init.
            CLS_LOG = new clsLog(m_bLinkage);

            // Form
            //
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

            this.Text = "FLOUNDER " + VERSION;
            this.Width = FORM_WIDTH;
            this.Height = FORM_HEIGHT;

            // The maximise box is turned off because the layout uses fixed form and control sizes.
            this.MaximizeBox = false;


            // tabControl
            //
            tabMain.Width = UCL_LEFT - 1 - 56;
            // The tab height is set from UCL_LEFT, the same constant that sets its width (UCL_LEFT
            // - 57).
            tabMain.Height = UCL_LEFT;

            // The picture and plot controls are both placed at this left edge and UCL_TOP, so they
            // overlap and only one should be visible at a time.
            int iUclLeft = 630;

            // Zオーダーの設定
            SetControl_ZOrder();

            // tabIndex
            SetTabIndex();


            // image
            this.uclPict.Height = UCL_HEIGHT;
            this.uclPict.Width = UCL_WIDTH;
            this.uclPict.Left = iUclLeft;
            this.uclPict.Top = UCL_TOP;
            this.uclPict.Debug = m_bDebug;
            // Debug is set before Init so the picture control's own init can use the current debug
            // flag.
            this.uclPict.Init();

            // The plot control gets the setup object and debug flag in its Init call, before its
            // size and position are set.
            this.uclPlt.Init(CLS_SETUP, m_bDebug);
            this.uclPlt.Height = UCL_HEIGHT;
            this.uclPlt.Width = UCL_WIDTH;
            this.uclPlt.Left = iUclLeft;
            this.uclPlt.Top = UCL_TOP;

            // Anchoring to right and top keeps both display controls pinned to the right edge when
            // the form is resized.
            uclPict.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
            uclPlt.Anchor = (AnchorStyles.Right | AnchorStyles.Top);


            // 
            // pbxBack
            // 
            pbxBack.Width = 350;
            pbxBack.Height = 350;
            // pbxBack sits 30 pixels in from the right edge; with a form width of 1400 its left
            // edge would be 1400 - 380 = 1020.
            pbxBack.Left = FORM_WIDTH - (pbxBack.Width + 30);
            // The top subtracts the status strip, menu strip and POINTPICKVIEWER_INTERVAL heights,
            // so the image ends above the status bar.
            pbxBack.Top = FORM_HEIGHT - (pbxBack.Height + sttStatus.Height + menuStrip1.Height + POINTPICKVIEWER_INTERVAL);
            pbxBack.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);

            LoadBackImage();

            // pnlInformation
            pnlInformation.Left = (FORM_WIDTH - pnlInformation.Width) / 2;
            // The information panel is centred in both directions, and its close button is centred
            // horizontally within the panel.
            pnlInformation.Top = (FORM_HEIGHT - pnlInformation.Height) / 2;
            btnInfoClose.Left = (pnlInformation.Width - btnInfoClose.Width) / 2;
            lblInfoTitle.Text = DEF_STR;
            lblInfoFileNum.Text = DEF_STR;

            dgvInfoItem.ScrollBars = ScrollBars.Both;

            m_emNoShowInfo = emInformationMode.None;
            m_emInformation = emInformationMode.None;

            pnlInformation_SetVisible(false);

            // pnlAuto
            pnlAuto.BackColor = Color.Tomato;
            lblAutoTitle.ForeColor = Color.White;
            lblAutoStatus.ForeColor = Color.White;
            pnlAuto.Left = (FORM_WIDTH - pnlAuto.Width) / 2;
            // The auto panel is centred horizontally but placed near the top: with 600 pixels of
            // spare height it starts 600 / 15 = 40 pixels down.
            pnlAuto.Top = (FORM_HEIGHT - pnlAuto.Height) / 15;
            pnlAuto.Visible = false;
            pnlAuto.Enabled = false;

            // label
            //
            SetAutoTitle("[Autorun-mode]");
            SetStatuslbl("");
            SetTotalMem(DEF_STR);

            // progressbar
            //
            tsProgress_Visible(false);

            // tooltip
            //
            ttpBtn.InitialDelay = 1000;
            ttpBtn.ReshowDelay = 1000;
            ttpBtn.AutoPopDelay = 10000;
            ttpBtn.ShowAlways = true;

            ttpCounterFile.InitialDelay = 500;
            ttpCounterFile.ReshowDelay = 1000;
            ttpCounterFile.AutoPopDelay = 30000;
            ttpCounterFile.ShowAlways = true;

            // texeBox

            FacilityName = "";
            Col0Name = "";
            Col1Name = "";
            ConversionFactorType = 0;
            ConversionFactor = 1.0;

            // tabPage
            SetTabPage();

            // tab_Detector
            InitDetector();

            // tab_Mask
            InitMask();

            // tab_Calibration
            InitCalibration();

            // tab_Averaging
            InitAveraging();

            // tab_Subtraction
            InitSubtraction_1();
            InitSubtraction_2();
            InitSubtraction_3();

            // timer
            tmMemory.Interval = TOTALMEMORY_UPDATE;
            // The memory timer starts here, before its Tick handler is wired in InitEvent; the
            // first tick comes only after TOTALMEMORY_UPDATE elapses.
            tmMemory.Enabled = true;

            // event
            //
            uclPict.Visible = false;
            // Both display controls start hidden and disabled, and later code shows whichever one
            // applies.
            uclPict.Enabled = false;
            uclPlt.Visible = false;
            uclPlt.Enabled = false;

            // Clears the calibration detector to empty strings and zero sizes, so no detector
            // counts as selected at start.
            m_stCalibrationDetector.sId = "";
            m_stCalibrationDetector.sModel = "";
            m_stCalibrationDetector.sImgExtension = "";
            m_stCalibrationDetector.lWidth = 0;
            m_stCalibrationDetector.lHeight = 0;
            m_stCalibrationDetector.dPxWidth = 0.0;
            m_stCalibrationDetector.dPxHeight = 0.0;

            // Wired after every tab initialiser has run, so their settings of combo boxes and text
            // boxes do not trigger the handlers added here.
            InitEvent();
        }

        /// <summary>
        /// Adds one Tools menu entry per configured custom function, after a separator, and marks
        /// each entry's process slot -1. With no custom functions it returns at once and leaves
        /// both arrays null. Layout is suspended while items are added and then resumed, so the
        /// menu lays out once.
        /// </summary>
        private void InitControlMenu()
        {
            // An empty CustomFunc list ends here, before any layout is suspended, so no resume is
            // needed.
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count <= 0)
            {
                return;
            }

            this.SuspendLayout();
            this.menuStrip1.SuspendLayout();

            // Both arrays take the same length as CustomFunc, so index i in each refers to the
            // same function.
            toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem[CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count];
            m_arrToolMenuItemPid = new int[CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count];

            for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count; i++)
            {
                this.toolsMenuItem[i] = new System.Windows.Forms.ToolStripMenuItem();
                this.toolsMenuItem[i].Name = "toolsMenuItem" + i.ToString();
                this.toolsMenuItem[i].Size = new System.Drawing.Size(159, 22);
                this.toolsMenuItem[i].Text = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[i].Menu;
                this.toolsMenuItem[i].Click += new System.EventHandler(this.toolsMenuItem_Click);

                // Each entry starts with -1 in its process slot.
                m_arrToolMenuItemPid[i] = -1;
            }

            // The separator goes in before the custom items, so they appear as a group below the
            // built-in Tools entries.
            this.toolsToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            this.toolsToolStripMenuItem.DropDownItems.AddRange(this.toolsMenuItem);

            // Layout is resumed in the reverse order of suspension, menu strip first and then the
            // form.
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Sets each tab page's caption from m_stTabPageInfo by index, so page i gets entry i's
        /// display text: the third page reads "Cal".
        /// </summary>
        private void SetTabPage()
        {
            for (int i = 0; i < tabMain.TabCount; i++)
            {
                // Indexing by tab position means a tab control with more than seven pages would
                // run past the end of m_stTabPageInfo.
                tabMain.TabPages[i].Text = m_stTabPageInfo[i].sDisplay;
            }
        }

        /// <summary>
        /// Attaches the form-level menu, tab, timer, panel and form-lifecycle handlers, then calls
        /// the detector, mask, calibration and averaging event wirers. It depends on CLS_SETUP and,
        /// when custom functions exist, on toolsMenuItem already holding that many items.
        /// </summary>
        private void InitEvent()
        {
            closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);

            toolsToolStripMenuItem.Click += new System.EventHandler(this.toolsToolStripMenuItem_Click);
            this.pointPickViewerToolStripMenuItem.Click += new System.EventHandler(this.pointPickViewerToolStripMenuItem_Click);

            // This loop indexes toolsMenuItem with the current CustomFunc count, so the array must
            // have been built from the same count.
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count > 0)
            {
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc.Count; i++)
                {
                    this.toolsMenuItem[i].Click += new System.EventHandler(this.toolsMenuItem_Click);
                }
            }

            optionToolStripMenuItem.Click += new System.EventHandler(this.optionToolStripMenuItem_Click);
            configSettingToolStripMenuItem.Click += new System.EventHandler(this.configSettingToolStripMenuItem_Click);
            configCustomToolStripMenuItem.Click += new System.EventHandler(this.configCustomToolStripMenuItem_Click);

            aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);

            this.AnalysisToolToolStripMenuItem.Click += new System.EventHandler(this.AnalysisToolToolStripMenuItem_Click);

            tabMain.SelectedIndexChanged += new EventHandler(tabMain_SelectedIndexChanged);
            // Selecting can cancel a tab change before SelectedIndexChanged would fire for it.
            tabMain.Selecting += new TabControlCancelEventHandler(tabMain_Selecting);

            tmMemory.Tick += new System.EventHandler(this.tmMemory_Tick);

            tmAutoShow.Tick += new System.EventHandler(this.tmAutoShow_Tick);
            tmAuto.Tick += new System.EventHandler(this.tmAuto_Tick);
            tmLinkageTimeout.Tick += new System.EventHandler(this.tmLinkageTimeout_Tick);

            btnInfoClose.Click += new System.EventHandler(this.btnInfoClose_Click);
            // Both closing (cancellable) and closed handlers are attached, so shutdown can be
            // stopped or cleaned up at separate stages.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmMain_FormClosed);
            this.Shown += new System.EventHandler(this.fmMain_Shown);

            dgvInfoItem.CellValueChanged += new DataGridViewCellEventHandler(this.dgvInfoItem_CellValueChanged);

            pnlAuto.MouseDown += new MouseEventHandler(pnlAuto_MouseDown);
            pnlAuto.MouseMove += new MouseEventHandler(pnlAuto_MouseMove);
            pnlAuto.MouseUp += new MouseEventHandler(pnlAuto_MouseUp);

            // The tab event wirers run after the form-level ones; no subtraction wirer is called
            // here.
            InitEventDetector();

            InitEventMask();

            InitEventCalibration();

            InitEventAveraging();
            
        }

        #region - DETECTOR -
        /// <summary>
        /// Wires the detector tab's buttons, combo boxes, numeric and path boxes, then shows a
        /// target count of 0. The input box takes dropped directories through txtDir_DragDrop,
        /// while the output box uses txtFile_DragDrop.
        /// </summary>
        private void InitEventDetector()
        {
            btnDetcSet.Click += new System.EventHandler(this.btnDetcSet_Click);
            btnDetcInputBrowse.Click += new System.EventHandler(this.btnPathBrowse_Click);
            btnDetcOutputBrowse.Click += new System.EventHandler(this.btnDetcOutputBrowse_Click);
            cmbDetcFileType.SelectedIndexChanged += new System.EventHandler(cmbDetcFileType_SelectedIndexChanged);
            cmbDetcName.SelectedIndexChanged += new System.EventHandler(cmbDetcName_SelectedIndexChanged);
            cmbDetcModel.SelectedIndexChanged += new System.EventHandler(cmbDetcModel_SelectedIndexChanged);
            cmbDetcOutputFileType.SelectedIndexChanged += new System.EventHandler(cmbDetcOutputFileType_SelectedIndexChanged);

            ntbDetcWidth.Enter += new System.EventHandler(this.ControlEnter);
            // The numeric width and height boxes share ControlEnter with the text boxes but use
            // NudLeave rather than ControlLeave when focus leaves.
            ntbDetcWidth.Leave += new System.EventHandler(this.NudLeave);
            ntbDetcHeight.Enter += new System.EventHandler(this.ControlEnter);
            ntbDetcHeight.Leave += new System.EventHandler(this.NudLeave);

            txtDetcInput.Enter += new System.EventHandler(this.ControlEnter);
            txtDetcInput.Leave += new System.EventHandler(this.ControlLeave);
            // Text changes in the input path are handled on every edit, not only when focus
            // leaves.
            txtDetcInput.TextChanged += new System.EventHandler(txtDetcInput_TextChanged);

            txtDetcInput.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            // DragEnter uses the shared clsGuiUtil handler, while the drop itself is handled by
            // this form.
            txtDetcInput.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtDir_DragDrop);

            txtDetcOutput.Enter += new System.EventHandler(this.ControlEnter);
            txtDetcOutput.Leave += new System.EventHandler(this.ControlLeave);
            txtDetcOutput.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            // The output path box takes dropped items through the file drop handler, unlike the
            // input box.
            txtDetcOutput.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtFile_DragDrop);

            // The detector target count label starts at 0; the false argument is passed as the
            // third parameter of lblFileNum_SetText.
            lblFileNum_SetText(lblDetcTargetNum, 0, false);
            this.btnDetcOutput.Click += new System.EventHandler(this.btnDetcOutput_Click);
        }

        #endregion - DETECTOR -
    }
}
