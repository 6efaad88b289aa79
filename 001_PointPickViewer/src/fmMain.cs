/*
 * Builds and shows the viewer's main window from its constructor. Key=value command-line arguments
 * are parsed first into member flags. A remote server may then be started for an external launch,
 * and PYTHONNET_PYDLL and PATH are prepared for the embedded Python runtime. Init then builds the
 * colour table, loads the system configuration, and configures controls, menus, tab order,
 * z-order, events and the chart before showing the form. Values such as m_bExternal, m_bDebug,
 * m_iPid and the server are shared state read by these later steps, so they are set first. Custom
 * menus from the configuration are kept in two parallel arrays for click handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Text.RegularExpressions;
using System.Linq;
using RemoteTrance;
using clsImgAggrPrj;

namespace PointPickViewer
{
	/// <summary>
	/// メイン画面
	/// </summary>
	public partial class fmMain : Form
	{
		/// <summary>プロジェクト名</summary>
		private const string APP_NAME = "PointPickViewer";

		/// <summary>VERSION</summary>
		private const string APP_VERSION = "1.1.2";

		/// <summary>空文字列</summary>
		private const string DEF_STR = "---";

		/// <summary>フォーム幅</summary>
		private const int FORM_WIDTH = 1000;

		/// <summary>フォーム高さ</summary>
		private const int FORM_HEIGHT = 720;

		/// <summary>表示完了通知用インターバル（ms）</summary>
		private const int TIME_DRAW_INTERVAL = 1000;

		/// <summary>タイマー用更新間隔 </summary>
		private const int TIM_TOTALMEMORY_UPDATE = 3 * 1000;

		/// <summary>カラーテーブルの数 </summary>
		private const int NUM_CHT_MAIN_STEP = 10;

		/// <summary>チャートメインエリア間隔 </summary>
		private const int CHART_MAIN_GAPDEPTH = 700;

		/// <summary>チャートメインエリア深さ</summary>
		private const int CHART_MAIN_DEPTH = 300;

		/// <summary>チャート初期値：角度</summary>
		private const int CHAR_DEF_INCLINATION = 8;

		/// <summary>チャート初期値：回転</summary>
		private const int CHAR_DEF_ROTATION = 9;

		/// <summary>Pythonインポート名</summary>
		private const string STR_IMPORT_PYTHON = "PointPickViewerPlot";
		/// <summary>
		/// Window title handed to clsPythonFunc in Init together with the import name above.
		/// </summary>
		private const string STR_PLOT_WINDOW_TITLE = "3D plot";

		/// <summary>
		/// Name of the environment variable that the constructor rewrites so the Python DLL is
		/// listed first.
		/// </summary>
		private const string STR_ENV_VAR_PYTHONNET_PYDLL = "PYTHONNET_PYDLL";
		private const string STR_ENV_PATH = "PATH";
		/// <summary>
		/// DLL name used for PYTHONNET_PYDLL on every platform except Unix.
		/// </summary>
		private const string STR_PYTHON_DLL = "python39.dll";
		private const int PLOT_THINOUT_RATE = 5;
		private const double ATENTION_ERROR_RATE = 0.8;

		///	<summary>クラス： クラス情報</summary>
		clsImgAggrPrj.clsColorFunc CLS_COLORTABLE = new clsImgAggrPrj.clsColorFunc();
		/// <summary>
		/// Created lazily by the first MonitorPath=, Extension= or Prefix= argument, so those keys
		/// may come in any order; it stays null when none is given, and SetLogStartMode checks for
		/// that.
		/// </summary>
		private clsMonitorDirectryFunc CLS_MONITOR;

		/// <summary>int：チャート表示データのインデックス</summary>
		private int m_iShowMainChIndex = -1;

		/// <summary>int：最大値 </summary>
		private int m_iMainPlotMax = 100000;
		/// <summary>RangeD：X軸レンジ リセット値</summary>
		private clsDblRange m_cXRangeReset = new clsDblRange(double.NaN, double.NaN);
		/// <summary>RangeD：メインデータレンジ</summary>
		private clsDblRange m_cMainXRange = new clsDblRange(double.NaN, double.NaN);
		/// <summary>RangeD：メインデータレンジ</summary>
		private clsDblRange m_cMainYRange = new clsDblRange(double.NaN, double.NaN);
		/// <summary>RangeD：メインデータレンジ</summary>
		private clsDblRange m_cMainColorRange = new clsDblRange(double.NaN, double.NaN);

		/// <summary>string：アプリケーションタイトル</summary>
		private string m_sAppTitle = "";
		/// <summary>出力種別</summary>
		private emOutputType m_emOutputType = emOutputType.None;
		/// <summary>最終出力情報</summary>
		private stFileInfo m_stLastOutput = new stFileInfo("", "");
		/// <summary>string：ステータスメッセージ</summary>
		private string m_sStatusMsg = "";
		/// <summary>string：プロセス名</summary>
		private string m_sProcessName = "";
		/// <summary>string：マーシャル名</summary>
		private string m_sProcessMarshal = "";
		/// <summary>int：表示間隔</summary>
		private int m_iDrawInterval = 10;
		/// <summary>int：選択インデックス</summary>
		private int m_iSelectIndex = -1;
		/// <summary>int：前回選択インデックス</summary>
		private int m_iSelectBefIndex = -1;
		/// <summary>プロットデータ</summary>
		private clsPlotPointData m_cPointData = new clsPlotPointData();

		/// <summary>bool：デバッグフラグ</summary>
		private bool m_bDebug = false;
		/// <summary>bool：外部起動フラグ </summary>
		private bool m_bExternal = false;
		/// <summary>bool：ログ表示フラグ </summary>
		private bool m_bLogShow = false;

		/// <summary>int：親プロセスID </summary>
		private int m_iParentPid = 0;
		/// <summary>int：プロセスID </summary>
		private int m_iPid = 0;

		/// <summary>bool：フォルダー監視有り </summary>
		private bool m_bOnMonitor = false;

		/// <summary>int：表示レンジ（タイトル）</summary>
		private stIntRange m_stShowMainRange = new stIntRange(0, 0);
		/// <summary>int：制限レンジ</summary>
		private stIntRange m_stMainLimitRangeIndex = new stIntRange(0, 0);
		/// <summary>bool：X軸対数表示</summary>
		private bool m_bLogX = false;
		/// <summary>bool：Y軸対数表示 </summary>
		private bool m_bLogY = false;

		/// <summary>Point：マウスカーソル開始位置</summary>
		private Point m_posMouseCapture = new Point(0, 0);
		/// <summary>bool：マウス有無</summary>
		private bool m_bMouseOn = false;
		/// <summary>角度</summary>
		private int m_iOnInclination;
		/// <summary>回転</summary>
		private int m_iOnRotation;

		/// <summary>点</summary>
		private double m_dPoint;
		/// <summary>波長</summary>
		private double m_dEntryPoint;
		/// <summary>string：位置情報 </summary>
		private Point m_pLocation = new Point(0, 0);

		/// <summary>文字色</summary>
		private readonly Color COLOR_SETTING_STRING = Color.MediumBlue;
		/// <summary>
		/// Colours for label text: hover colour and the default system window text colour.
		/// </summary>
		private readonly Color COLOR_HOVER_STRING = Color.Tomato;
		private readonly Color COLOR_DEF_STRING = SystemColors.WindowText;
		private bool m_bMonitorStop = false;

		/// <summary>ThreadClass：スレッドクラス</summary>
		private clsThreadFunc _cThread;

		/// <summary>メイン画面の色指標の相対評価における標準偏差</summary>
		private double m_dMainPlotColorStdDiv;

		/// <summary>メイン画面の表示グラフ制御用</summary>
		private emGraphSwitch m_emGraphSwitch;

		/// <summary>透過率を表示するか</summary>
		private bool m_bTransmittanceEnable = false;

		/// <summary>リモートサーバー </summary>
		private clsRemoteServer CLS_SERVER = null;

		/// <summary>　画面更新回数 </summary>
		private int m_iDrawCount = 0;

		/// <summary>bool：プロット選択有無 </summary>
		private bool m_bSelectPlotOn = false;
		/// <summary>bool：リスト選択有無 </summary>
		private bool m_bRowEnter = false;
		/// <summary>角度</summary>
		private int m_iStepInclination;
		/// <summary>回転</summary>
		private int m_iStepRotation;

		/// <summary>マウスオーバー回数</summary>
		private int m_iSlopeOnCount = 0;

		/// <summary>bool： メインプロットのマウスオーン有無</summary>
		private bool m_bSlopeOn = false;

		/// <summary>bool：実行状況フラグ</summary>
		private bool m_bPrcAction = false;
		/// <summary>bool：実行状況フラグ</summary>
		private bool m_bAction = false;
		/// <summary>bool：トレース有り</summary>
		private bool m_bTrace = false;

		/// <summary>実行状態</summary>
		private bool m_bMonitor = false;

		/// <summary>メイン画面の描画領域左下の位置</summary>
		PointF POINTPICK_PLT_AREA_PX_ST;

		/// <summary>メイン画面の描画領域右上の位置</summary>
		PointF POINTPICK_PLT_AREA_PX_LT;

		/// <summary>読み込んだプロジェクト情報reset</summary>
		clsImgAggrPrj.clsConfigProcess CLS_CONFPRC = null;
		/// <summary>メニュー</summary>
		private ToolStripMenuItem[] MenuItem;
		/// <summary>メニューアイテム</summary>
		private clsProcessStartInfo[] m_arrMenuItem;

		/// <summary>bool：ログ再表示抑止フラグ</summary>
		bool _bNoShowAtention = false;

		/// <summary>bool: Python表示中か</summary>
		bool _bPythonShow = false;

		/// <summary>
		/// Script実行クラス
		/// </summary>
		clsPythonFunc _cPython;

		/// <summary>
		/// Startup folder with its trailing separator normalized by chkPathEnd; Init passes it to
		/// loadSystem.
		/// </summary>
		private string _sCurrentPath = "";
		/// <summary>Environmentの元の値を退避</summary>
		private string _sBeforeEnvironmentalVariables = "";
		/// <summary>Environmentの元の値を退避(Path)</summary>
		private string _sBeforePath = "";

		// コントロール
		private Timer tmDraw;
		private StatusStrip sttStatus;
		private ToolStripStatusLabel tsStatus;
		private ToolStripProgressBar tsProgress;
		private ToolStripStatusLabel tsMem;
		private Timer tmMemory;
		private Timer tmMonitor;
		private MenuStrip menuSt;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem outputToolStripMenuItem;
		private ToolStripMenuItem closeToolStripMenuItem;
		private Panel pnlBack;
		private GroupBox grpDebug;
		private DataGridView dgvColorTable;
		private DataGridViewImageColumn clClr;
		private DataGridViewTextBoxColumn clR;
		private DataGridViewTextBoxColumn clG;
		private DataGridViewTextBoxColumn clB;
		private TextBox txtDebug;
		private Label label4;
		private NumericUpDown ntbDebugPoint;
		private Label label3;
		private Label lblDebugFileNum;
		private DataGridView dgvDebugSendData;
		private DataGridViewTextBoxColumn clDbNo;
		private DataGridViewTextBoxColumn clDbFile;
		private Label label2;
		private Button btnDebugSend;
		private ComboBox cmbDebugCommand;
		private Panel pnlChart;
		private Chart chtPointPick;
		private Button btnLog;
		private Panel pnlInfo;
		private Label lblH_Pid;
		private Label lblPid;
		private Label lblH_DrawCount;
		private Label lblDrawCount;
		private Label lblH_ProcessUri;
		private Label lblProcessUri;
		private Label lblOutputType;
		private Label lblH_OutputType;
		private Label lblFileNum;
		private Button btnLogClear;
		private Label label1;
		private TextBox txtLog;
		private GroupBox grpDetail;
		private Label lblFileId;
		private Label lblFile;
		private Label lblH_I;
		private Label lblI;
		private Label lblH_Q;
		private Label lblQ;
		private Panel pnlAction;
		private Label lblActionMessage;
		private DataGridView dgvFileList;
		private Panel pnlAtention;
		private Button btnAtentionClose;
		private Label lblAtention;
		private DataGridView dgvAtentionItem;
		private DataGridViewTextBoxColumn dgInfoFile;
		private Label lblH_Transmittance;
		private Label lblTransmittance;
		private CheckBox ckbNoShow;
		private DataGridViewTextBoxColumn clNo;
		private DataGridViewTextBoxColumn clFile;
		private Button btnAllPlot;
		private ToolStripStatusLabel tsDebug;
		private Panel pnlPointPickSetting;
		private Button btnOutput;
		private GroupBox grpPointPickSetting;
		private Label label14;
		private Panel pnlDisplayRange;
		private Label label13;
		private NumericUpDown nudDisplayLast;
		private NumericUpDown nudDisplayStart;
		private RadioButton rdbDisplayRange;
		private RadioButton rdbDisplayAll;
		private Button btnSetCondition;
		private NumericUpDown ntbPoint;
		private Label label9;
		private NumericUpDown nudPlotMax;
		private Label label12;
		private Label lblDisplayRange;
		private Panel pnlGraphSwitch;
		private CheckBox ckbSwitchTransmittance;
		private CheckBox ckbSwitchPointPick;
		private Label lblPoint;
		private Label lblH_Point;
		private Label lblPlotMax;
		private Label label11;
		private Label lblTitle;
		private Label lblDisplayPlot;
		private ToolStripMenuItem aboutToolStripMenuItem;

		/// <summary>
		/// 透過率表示の制御用
		/// </summary>
		private enum emGraphSwitch
		{
			/// <summary>
			/// 色指標の表示のみ
			/// </summary>
			PointPick = 0x01,

			/// <summary>
			/// 透過率の表示のみ
			/// </summary>
			Transmittance = 0x02,

			/// <summary>
			/// 色指標＋透過率の表示
			/// </summary>
			Both = PointPick | Transmittance,

			/// <summary>
			/// 色指標の表示 (PointPick)
			/// </summary>
			POINTPICK_ONLY = PointPick,

			/// <summary>
			/// 透過率の表示 (Transmittance)
			/// </summary>
			BIO_INFO = Transmittance
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="args">起動時引数リスト</param>
		public fmMain(string[] args)
		{
			// Designer controls must exist before Init configures them and before CreateHandle is
			// called for an external launch.
			InitializeComponent();
			// Without arguments the field defaults stay in force: not external, no debug, draw
			// interval 10, no parent PID.
			if (args.Length > 0) { //引数あり
				SetStartingMode(args);
			}
			// The server is started only when both Process= and Marshal= were given non-empty. It
			// is started before Init, so SetControl can already read its ProcessUri.
			if (m_bExternal) { // CH
				if (m_sProcessName.Length > 0 && m_sProcessMarshal.Length > 0) {
					StartServer(m_sProcessName, m_sProcessMarshal);
				}
				// The point from Location= is used as the form location in screen
				// coordinates. It is (0,0) if Location= was not given. The handle is made
				// here, so a command that reaches the server before the form is shown can be
				// invoked on it.
				Point loc = m_pLocation;
				Location = loc;
				CreateHandle();
			} else {
				// A normal launch centres the form on screen instead of using the Location= point.
				StartPosition = FormStartPosition.CenterScreen;
			}

			// The Process object is disposed right after its Id is read; the PID is stored before
			// Init because clsPythonFunc and the debug title both use it.
			Process pc = Process.GetCurrentProcess();
			if (pc != null) {
				m_iPid = pc.Id;
				pc.Dispose();
				pc = null;
			}

			//PYTHONNET_PYDLLの追加
			try {
				//設定のパス外置き対応　START
				string sPythonnetPydll = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
				// python39.dll is placed first in PYTHONNET_PYDLL, and any earlier value is kept
				// after a ';' unless it is already exactly that name. For example, an existing
				// "other.dll" becomes "python39.dll;other.dll". The earlier value is kept in
				// _sBeforeEnvironmentalVariables. Under Mono (Unix) it is the full path of this
				// machine's libpython3 (/usr/lib/<arch>/libpython3.x.so.1.0).
				string sDllPath = Environment.OSVersion.Platform != PlatformID.Unix ? STR_PYTHON_DLL
					: Directory.GetDirectories("/usr/lib").Append("/usr/lib").SelectMany(d => Directory.GetFiles(d, "libpython3*.so.1.0")).FirstOrDefault() ?? "";
				// The environment is prepared before Init, so these variables are already in place
				// when Init creates clsPythonFunc.
				_sBeforeEnvironmentalVariables = "";
				if (sPythonnetPydll != null && sPythonnetPydll.ToString().Length > 0) {
					_sBeforeEnvironmentalVariables = sPythonnetPydll.ToString();
					if (_sBeforeEnvironmentalVariables.Equals(sDllPath) == false) {
						sDllPath = sDllPath + ';' + _sBeforeEnvironmentalVariables;
					}
				}
				System.Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, sDllPath);
				sPythonnetPydll = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
				//設定のパス外置き対応　END
				sPythonnetPydll = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);

				//Pathの追加
				string sPath = System.IO.Path.Combine(Application.StartupPath, @"emb-python");
				_sBeforePath = "";
				if (sPythonnetPydll != null && sPythonnetPydll.ToString().Length > 0) {
					// 退避
					string sValue = sPythonnetPydll.ToString();
					_sBeforePath = sValue;
				}
				string sEnv = System.Environment.ExpandEnvironmentVariables(sPath);
				AddEnvPath(sEnv);
				sPythonnetPydll = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);
			} catch (Exception ex) {
				// Any failure while preparing the environment is only reported. The constructor
				// still calls Init, so variables set before the failure stay in effect.
				clsCommonUtil.showMsg(string.Format("ERR: Env [{0}]", ex.Message));

				// 続行
			}

			Init();
		}

		/// <summary>
		/// 環境変数Pathに追加
		/// </summary>
		/// <param name="paths"></param>
		private void AddEnvPath(params string[] paths)
		{
			// PATH is split on the platform separator, and each non-empty argument not already
			// present is inserted at index 0. For example, PATH "C:\a;C:\b" plus "X" becomes
			// "X;C:\a;C:\b". With several arguments, the last new one ends up first. The change
			// applies to this process only.
			var _envPaths = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator).ToList();
			foreach (var path in paths) {
				if (path.Length > 0) {
					if (!_envPaths.Contains(path)) _envPaths.Insert(0, path);
				}
			}
			// Pathを更新
			Environment.SetEnvironmentVariable("PATH", string.Join(Path.PathSeparator.ToString(), _envPaths), EnvironmentVariableTarget.Process);
		}

		/// <summary>
		/// サーバー起動
		/// </summary>
		private void StartServer(string sProcess, string sMarshal)
		{
			// Only one server is created per form; a second call returns at once.
			if (CLS_SERVER != null)
				return;

			CLS_SERVER = new clsRemoteServer(sProcess, sMarshal);
			// Removing the handler before adding it ensures clsFileInfo_OnTrance is attached
			// exactly once.
			CLS_SERVER.FileInfo.OnTrance -= new RemoteTranceObject.clsFileInfo.CallEventHandler(
					clsFileInfo_OnTrance);
			CLS_SERVER.FileInfo.OnTrance += new RemoteTranceObject.clsFileInfo.CallEventHandler(
					clsFileInfo_OnTrance);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			if (m_bDebug) {
				tsDebug_SetText("--> Init()");
			}

			//Color表を作って返す
			clsColorInfo cstHigh = new clsColorInfo(255, 255, 255, 0);
			clsColorInfo cedHigh = new clsColorInfo(255, 255, 0, 25);
			clsColorInfo cedMeanB = new clsColorInfo(255, 100, 100, 100);
			CLS_COLORTABLE.createColorTable(20,
			                                15,
			                                cstHigh,
			                                cedHigh,
			                                cedMeanB,
			                                null,
			                                emColorTableMode.GC_CUSTOM_16_2,
			                                false,
			                                false);

			//アプリのメンバ変数の初期化
			Environment.CurrentDirectory = Application.StartupPath;
			// The working directory is moved to the startup folder, so relative paths resolve
			// against it.
			_sCurrentPath = clsCommonUtil.chkPathEnd(Application.StartupPath);

			CLS_CONFPRC = new clsConfigProcess();
			// When the system configuration fails to load, CLS_CONFPRC is set back to null.
			// InitControlMenu then adds no custom menus, and MenuItem and m_arrMenuItem stay null.
			if (CLS_CONFPRC.loadSystem(_sCurrentPath) == false) {
				CLS_CONFPRC = null;
			}

			_bNoShowAtention = false;

			// The PID and debug flag are final here, because the constructor and SetStartingMode
			// have already run.
			_cPython = new clsPythonFunc(this, m_iPid, STR_IMPORT_PYTHON, STR_PLOT_WINDOW_TITLE, m_bDebug);
			_cThread = new clsThreadFunc(this, m_bDebug);

			//コントロールの初期化
			SetControl();

			//TabIndex の整理
			SetTabIndex();

			//Ctrlの重なり順
			SetCtrlZOrder();

			//Eventの設定
			SetEvent();

			//Chart
			InitChartPointPick();

			//ログ表示内容出力
			SetLogStartMode();

			//実行状態の表示
			pnlAction_SetVisible(false);

			//ご利用にあたって... の表示
			pnlAtention_SetVisible(false);

			//自画面表示
			ShowInTaskbar = true;
			// Show is called from the constructor chain, so the form is visible before fmMain
			// returns; Activate then brings it to the front.
			Show();

			//最前面にして操作出来るようにする
			Activate();
		}

		/// <summary>
		/// 起動時設定
		/// </summary>
		/// <param name="args"></param>
		private void SetStartingMode(string[] args)
		{
			// Each argument is tested against the keys in turn, and the first match is handled
			// before moving on. Unknown arguments are ignored, and a repeated key overwrites the
			// earlier value. The value is the argument with the key text removed and trimmed.
			string sTemp = "";
			// Only these two flags are reset before parsing; the other fields keep their initial
			// values unless their key appears.
			m_bDebug = false;
			m_bExternal = false;
			foreach (string sArgs in args) {
				//条件 外部起動true
				if (Regex.IsMatch(sArgs, @"^External=")) {
					sTemp = sArgs.Replace(@"External=", "").Trim();
					// Lower-casing makes External=TRUE and External=True count as true; any other
					// value leaves the flag false.
					sTemp = sTemp.ToLower();
					if (sTemp.Equals("true")) {
						m_bExternal = true;
					}
					continue;
				}
				//キー プロセス
				if (Regex.IsMatch(sArgs, @"^Process=")) {
					sTemp = sArgs.Replace(@"Process=", "").Trim();
					m_sProcessName = sTemp;
					continue;
				}
				//キー マーシャル
				if (Regex.IsMatch(sArgs, @"^Marshal=")) {
					sTemp = sArgs.Replace(@"Marshal=", "").Trim();
					m_sProcessMarshal = sTemp;
					continue;
				}
				//キー 場所
				if (Regex.IsMatch(sArgs, @"^Location=")) {
					sTemp = sArgs.Replace(@"Location=", "").Trim();
					m_pLocation = GetLocation(sTemp);
					continue;
				}
				// 表示間隔
				if (Regex.IsMatch(sArgs, @"^Interval=")) {
					sTemp = sArgs.Replace(@"Interval=", "").Trim();
					// A non-numeric Interval= value is stored as -1. For example, Interval=abc
					// gives -1, while Interval=50 gives 50.
					if (int.TryParse(sTemp, out m_iDrawInterval) == false) {
						m_iDrawInterval = -1;
					}
					continue;
				}
				//ファイル監視パス
				if (Regex.IsMatch(sArgs, @"^MonitorPath=")) {
					sTemp = sArgs.Replace(@"MonitorPath=", "").Trim();
					if (CLS_MONITOR == null) {
						CLS_MONITOR = new clsMonitorDirectryFunc();
					}
					CLS_MONITOR.MonitorPath = sTemp;
					// Only MonitorPath= turns folder monitoring on; Extension= and Prefix= alone
					// just create the monitor object.
					m_bOnMonitor = true;
					continue;
				}
				//ファイル拡張子
				if (Regex.IsMatch(sArgs, @"^Extension=")) {
					sTemp = sArgs.Replace(@"Extension=", "").Trim();
					// Values are split on commas, so Extension=csv,txt gives two entries.
					string[] sEtensions = sTemp.Split(',');
					if (CLS_MONITOR == null) {
						CLS_MONITOR = new clsMonitorDirectryFunc();
					}
					CLS_MONITOR.SetFileExtension(sEtensions);
					continue;
				}
				//ファイルプレフィックス
				if (Regex.IsMatch(sArgs, @"^Prefix=")) {
					sTemp = sArgs.Replace(@"Prefix=", "").Trim();
					string[] sPrefiies = sTemp.Split(',');
					if (CLS_MONITOR == null) {
						CLS_MONITOR = new clsMonitorDirectryFunc();
					}
					CLS_MONITOR.SetFilePrefix(sPrefiies);
					continue;
				}
				//デバッグ
				if (Regex.IsMatch(sArgs, @"^Debug=")) {
					sTemp = sArgs.Replace(@"Debug=", "").Trim();
					int numeric = 0;
					// Debug is enabled only for an integer above zero. Debug=1 enables it, while
					// Debug=0 or Debug=yes leaves it off.
					if (int.TryParse(sTemp, out numeric) && numeric > 0) {
						m_bDebug = true;
					}
					continue;
				}
				//ParentPID
				if (Regex.IsMatch(sArgs, @"^ParentPID=")) {
					sTemp = sArgs.Replace(@"ParentPID=", "").Trim();
					// A missing or invalid parent PID is stored as 0, which SetLogStartMode prints
					// as "None.".
					if (int.TryParse(sTemp, out m_iParentPid) == false) {
						m_iParentPid = 0;
					}
					continue;
				}
			}
		}

		/// <summary>
		/// ログ表示内容
		/// </summary>
		private void SetLogStartMode()
		{
			//Debug表示
			string sMonitorPath = "";
			//args フォルダ監視
			string sPrefix = "";
			string sExtension = "";

			// The monitor's extension and prefix arrays are joined with commas, so two extensions
			// csv and txt print as "csv,txt". Without a monitor, all three values print empty.
			if (CLS_MONITOR != null) {
				sMonitorPath = CLS_MONITOR.MonitorPath;
				if (CLS_MONITOR.Extension.Length > 0) {
					foreach (string sItem in CLS_MONITOR.Extension) {
						if (sExtension.Length > 0) {
							sExtension += ",";
						}
						sExtension += sItem;
					}
				}
				if (CLS_MONITOR.Prefix.Length > 0) {
					foreach (string sItem in CLS_MONITOR.Prefix) {
						if (sPrefix.Length > 0) {
							sPrefix += ",";
						}
						sPrefix += sItem;
					}
				}
			}
			string sPPid = "None.";
			if (m_iParentPid > 0) {
				sPPid = m_iParentPid.ToString();
			}
			// One multi-line start record showing every parsed argument is written to the log text
			// box.
			string sTraceLine = "Start --> \r\n";
			sTraceLine += " -External=" + m_bExternal.ToString() + ", ";
			sTraceLine += "Location=" + m_pLocation.ToString() + "\r\n";
			sTraceLine += " -ParentPID=" + sPPid + "\r\n";
			sTraceLine += " -Process=" + m_sProcessName + ", ";
			sTraceLine += "Marshal=" + m_sProcessMarshal + "\r\n";
			sTraceLine += " -MonitorPath=" + sMonitorPath + "\r\n";
			sTraceLine += " -Extension=" + sExtension + ", ";
			sTraceLine += "Prefix=" + sPrefix + "\r\n";
			sTraceLine += " -Intarval=" + m_iDrawInterval.ToString() + ", ";
			sTraceLine += "Debug=" + m_bDebug.ToString() + "\r\n";

			txtLog_SetLog(sTraceLine);
		}

		/// <summary>
		/// 表示切替
		/// </summary>
		private void SetControlDebug()
		{
			// The changes below are bracketed by BeginUpdate and EndUpdate, so the form is updated
			// as one batch.
			clsGuiUtil.BeginUpdate(this);
			{
				SetTitleStatus();
				FormBorderStyle = FormBorderStyle.Sizable;
				grpDebug.Enabled = true;
				dgvDebugSendData.AllowDrop = true;
				dgvDebugSendData.Enabled = true;

				lblH_ProcessUri.Visible = true;
				lblProcessUri.Visible = true;
				tsMem.Visible = true;
				// The monitor timer runs only in debug mode; SetControl sets it the same way from
				// m_bDebug.
				tmMonitor.Enabled = true;
			}
			clsGuiUtil.EndUpdate(this);
		}

		/// <summary>
		/// ステータスバーにタイトル表示
		/// デバッグ時はPid表示
		/// </summary>
		/// <param name="sStatus"></param>
		private void SetTitleStatus(string sStatus = "")
		{
			// Example: a status of "Busy" with debug on and PID 1234 gives "PointPickViewer 1.1.2
			// [Busy] - DEBUG [PID: 1234]". Refresh repaints the form immediately.
			string sTile = m_sAppTitle;
			if (sStatus.Length > 0) {
				sTile += " [" + sStatus + "]";
			}
			if (m_bDebug) {
				sTile += string.Format(" - DEBUG [PID: {0}]", m_iPid);
			}
			Text = sTile;
			Refresh();
		}


		/// <summary>
		/// コントロール初期化
		/// </summary>
		private void SetControl()
		{
			if (m_bDebug) {
				tsDebug_SetText("--> SetControl()");
			}

			//アプリケーション名の取得
			m_sAppTitle = APP_NAME + " " + APP_VERSION;
			// The title can be set only after m_sAppTitle is built on the line above.
			SetTitleStatus();
			InitStringColor();
			InitControlMenu();

			// The flag is set before form_ShowLog, so that call works with the log-shown state.
			m_bLogShow = true;
			form_ShowLog();

			//フォーム（ウインドウ）の表示
			FormBorderStyle = FormBorderStyle.FixedSingle;
			if (m_bDebug) {
				FormBorderStyle = FormBorderStyle.Sizable;
			}
			//位置調整
			pnlAction.Left = (Width - pnlAction.Width) / 2;
			pnlAction.Top = pnlChart.Top + ((pnlChart.Height - pnlAction.Height) / 2);
			lblActionMessage.Top = (pnlAction.Height - lblActionMessage.Height) / 2;

			// The attention panel sits 30 px from the right edge and 150 px above the bottom edge,
			// with its close button centred 5 px above its bottom.
			pnlAtention.Left = Width - 30 - pnlAtention.Width;
			pnlAtention.Top = Height - 150 - pnlAtention.Height;
			btnAtentionClose.Left = (pnlAtention.Width - btnAtentionClose.Width) / 2;
			btnAtentionClose.Top = pnlAtention.Height - 5 - btnAtentionClose.Height;

			//位置調整
			lblOutputType.Left = lblH_OutputType.Left + lblH_OutputType.Width + 2;
			lblPoint.Left = lblH_Point.Left + lblH_Point.Width + 2;
			SetPickInfo(emOutputType.None, 0, true);

			dgvFileList.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			//点
			ntbPoint.DecimalPlaces = 7;
			ntbPoint.Maximum = decimal.MaxValue;
			ntbPoint.Minimum = 0;
			ntbPoint.Increment = 0.01M;
			ntbPoint.Value = 0;

			ntbDebugPoint.DecimalPlaces = 7;
			ntbDebugPoint.Maximum = decimal.MaxValue;
			ntbDebugPoint.Minimum = 0;
			ntbDebugPoint.Value = 0;

			nudPlotMax.DecimalPlaces = 0;
			nudPlotMax.Maximum = decimal.MaxValue;
			nudPlotMax.Minimum = 0;
			nudPlotMax.Increment = 1;

			nudDisplayStart.DecimalPlaces = 0;
			nudDisplayStart.Maximum = decimal.MaxValue;
			nudDisplayStart.Minimum = 0;
			nudDisplayStart.Increment = 1;
			nudDisplayStart.Value = 0;

			nudDisplayLast.DecimalPlaces = 0;
			nudDisplayLast.Maximum = decimal.MaxValue;
			nudDisplayLast.Minimum = 0;
			nudDisplayLast.Increment = 1;
			nudDisplayLast.Value = 0;

			rdbDisplayAll.Checked = true;
			rdbDisplayRange.Checked = false;
			pnlDisplayRange.Enabled = rdbDisplayRange.Checked;



			// The action panel is shown here, but Init hides it again after SetControl returns.
			pnlAction_SetVisible(true);
			dgvFileList.AllowDrop = true;
			dgvFileList.Enabled = true;

			// The URI falls back to DEF_STR when no server exists. The marshal name is appended
			// whenever a process name was parsed, so Process=p with Marshal=m and no server shows
			// "---/m".
			string sProcessUri = DEF_STR;
			if ((CLS_SERVER != null) && (CLS_SERVER.ProcessUri.Length > 0)) {
				sProcessUri = CLS_SERVER.ProcessUri;
			}
			//動的リンクオブジェクトマーシャルの作成
			if (m_sProcessName.Length > 0) {
				sProcessUri = sProcessUri + "/" + m_sProcessMarshal;
			}
			lblProcessUri.Text = sProcessUri;
			lblH_ProcessUri.Visible = m_bDebug;
			lblProcessUri.Visible = m_bDebug;

			lblDisplayRange_SetText(m_stMainLimitRangeIndex);

			tsMem.Visible = m_bDebug;
			grpDebug.Enabled = m_bDebug;
			clsGuiUtil.dgv_Clear(dgvDebugSendData);
			clsGuiUtil.lblFileNum_SetText(lblDebugFileNum, 0);
			// The PID is read again from a fresh Process object, which is closed and disposed
			// right away.
			Process process = Process.GetCurrentProcess();
			string sPid = process.Id.ToString();
			process.Close();
			process.Dispose();
			lblPid.Text = sPid;

			//コマンドの初期値
			ckbNoShow.Checked = false;
			cmbDebugCommand_SetItem(); //データ部の登録

			// With no command selected, the combo box shows the DEF_STR placeholder.
			cmbDebugCommand.SelectedIndex = -1;
			cmbDebugCommand.Text = DEF_STR;

			lblDrawCount_Set(0);
			SetStatuslbl();
			SetTotalMem(DEF_STR);

			tsProgress_Visible(false);
			tsDebug_SetText("");

			clsGuiUtil.dgv_Clear(dgvDebugSendData);

			lblDisplayPlot_SetVisible(false);

			// A limit range of (0,0) means "display all". Since the field starts at (0,0), the All
			// option is checked unless the range was changed earlier.
			bool bRangeIndexZero = true;
			if ((m_stMainLimitRangeIndex.Min != 0) || (m_stMainLimitRangeIndex.Max != 0)) {
				bRangeIndexZero = false;
			}
			rdbDisplayAll.Checked = bRangeIndexZero;
			rdbDisplayRange.Checked = !bRangeIndexZero;
			pnlDisplayRange.Enabled = rdbDisplayRange.Checked;

			//タイマー停止
			tmDraw.Interval = TIME_DRAW_INTERVAL;
			tmDraw.Enabled = false;
			tmMemory.Interval = TIM_TOTALMEMORY_UPDATE;
			tmMemory.Enabled = true;

			tmMonitor.Interval = TIME_DRAW_INTERVAL;
			tmMonitor.Enabled = m_bDebug;

			//リストの件数表示
			clsGuiUtil.lblFileNum_SetText(lblFileNum, dgvFileList, 0);

			//洗浄後点
			lblH_Q_SetText(emOutputType.None);

			//選択枠消去
			SetDetailInfo(-1);

			// 表示リミット
			SetShowRangeIndex(0);
			SetMainInfo();

			txtLog.Text = "";
			txtDebug.Text = "";
			dgvColorTable_SetAll();

			// Both checkboxes are checked, which matches emGraphSwitch.Both (PointPick |
			// Transmittance = 0x03).
			ckbSwitchPointPick.Checked = true;
			ckbSwitchTransmittance.Checked = true;
			m_emGraphSwitch = emGraphSwitch.Both;
		}

		/// <summary>
		/// 拡張メニュー作成
		/// </summary>
		private void InitControlMenu()
		{
			// Custom menus are built only when a configuration was loaded and it defines at least
			// one menu.
			if ((CLS_CONFPRC != null) && (CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count > 0)) {

				//メニューの再表示
				SuspendLayout();

				List<ToolStripMenuItem> lstMenu = new List<ToolStripMenuItem>();
				List<ToolStripMenuItem> lstMenuItem = new List<ToolStripMenuItem>();
				List<clsProcessStartInfo> lstItemInfo = new List<clsProcessStartInfo>();

				//登録済みメニューバー追加
				lstMenu.Add(fileToolStripMenuItem);

				//独自メニューバー追加
				for (int i = 0; i < CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count; i++) {
					//メニューバー
					ToolStripMenuItem toolMenuItem = new ToolStripMenuItem();
					toolMenuItem.Text = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName;
					toolMenuItem.ToolTipText = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName;
					//サブメニュー
					//プルダウン
					ToolStripMenuItem[] toolSubMenu =
						new ToolStripMenuItem[CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc.Count];
					for (int n = 0; n < CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc.Count; n++) {
						toolSubMenu[n] = new ToolStripMenuItem();
						// Sub-item names join the menu name with a two-digit, one-based index. For
						// example, the first item under "Tools" is named "Tools01".
						toolSubMenu[n].Name = string.Format("{0}{1:00}", CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName, n + 1);
						toolSubMenu[n].Size = new Size(159, 22);
						toolSubMenu[n].Text = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[n].Menu;
						clsProcessStartInfo info = new clsProcessStartInfo(toolSubMenu[n].Name, CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[n].Exe,
							CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[n].Args, -1);
						// The item and its launch info are appended together, so MenuItem[k] and
						// m_arrMenuItem[k] refer to the same entry across all custom menus.
						lstMenuItem.Add(toolSubMenu[n]);
						lstItemInfo.Add(info);
					}
					toolMenuItem.DropDownItems.AddRange(toolSubMenu);
					lstMenu.Add(toolMenuItem);
				}
				//メニューバーへ登録する
				menuSt.Items.AddRange(lstMenu.ToArray());

				// Layout is suspended during the additions and resumed once, so the menu bar is
				// laid out a single time.
				ResumeLayout(false);
				PerformLayout();

				//クリックされる対象を登録しておく
				MenuItem = lstMenuItem.ToArray();
				m_arrMenuItem = lstItemInfo.ToArray();
			}
		}

		/// <summary>
		/// Tabインデックス設定
		/// </summary>
		private void SetTabIndex()
		{
			if (m_bDebug) {
				tsDebug_SetText("--> SetTabIndex()");
			}
			// Tab order counts per parent container, so the counter restarts at 0 for each group
			// of sibling controls.
			int num = 0;

			btnLog.TabIndex = num++;
			pnlChart.TabIndex = num++;
			dgvFileList.TabIndex = num++;
			btnLogClear.TabIndex = num++;

			num = 0;
			pnlPointPickSetting.TabIndex = num++;
			chtPointPick.TabIndex = num++;

			num = 0;
			grpPointPickSetting.TabIndex = num++;
			btnOutput.TabIndex = num++;
			btnAllPlot.TabIndex = num++;
			pnlGraphSwitch.TabIndex = num++;

			num = 0;
			nudPlotMax.TabIndex = num++;
			ntbPoint.TabIndex = num++;

			// The counter is not reset here, so the display-range controls follow the two numeric
			// inputs with indices 2 to 5.
			rdbDisplayAll.TabIndex = num++;
			rdbDisplayRange.TabIndex = num++;
			pnlDisplayRange.TabIndex = num++;
			btnSetCondition.TabIndex = num++;

			num = 0;
			ckbSwitchPointPick.TabIndex = num++;
			ckbSwitchTransmittance.TabIndex = num++;
		}

		/// <summary>
		/// 外部起動時の開始位置取得
		/// </summary>
		/// <param name="sLocation">座標(X,Y)</param>
		/// <returns></returns>
		private Point GetLocation(string sLocation)
		{
			// Split always returns at least one element, so index 0 is always valid. "100,200"
			// gives (100,200), "50" gives (50,0), and "abc" gives (0,0).
			string[] arrLocation = sLocation.Split(',');
			int num1 = 0;
			int num2 = 0;
			int loc = 0;
			if (int.TryParse(arrLocation[0], out loc)) {
				num1 = loc;
			}
			if (arrLocation.Length > 1 && int.TryParse(arrLocation[1], out loc)) {
				num2 = loc;
			}
			Point pLocation = new Point(num1, num2);
			return pLocation;
		}

		/// <summary>
		/// CtrlのZOrder
		/// 呼出順番変更可能性有り
		/// </summary>
		private void SetCtrlZOrder()
		{
			if (m_bDebug) {
				tsDebug_SetText("--> SetCtrlZOrder()");
			}
			// The action panel is raised last, so it covers the attention panel wherever the two
			// overlap.
			pnlAtention.BringToFront();
			pnlAction.BringToFront();
		}
	}
}
