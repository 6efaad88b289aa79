/*
 * Collects the inputs for a subtraction run (output folder, facility, counter columns,
 * Air/Cell/Background category files and sample .dat files) and builds per-category average
 * channel data from them. Init must be called first. It stores the main form, setup, log, plot
 * control, shared category data and counter file list, and almost every other member dereferences
 * these references. Init resets every input control, configures the category grid, wires all event
 * handlers through InitEvent and draws the two legend swatches. funcCategoryAverageData runs
 * inside a BackgroundWorker. It names each category's unit, loads average channel data from the
 * category and sample .dat files, writes the results back into the shared CategoryData object and
 * reports progress along the way. Sample entries in m_arrCategorySample are matched to
 * m_cSubtraction.Samples purely by list position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder {
    public partial class uclSub3Control : UserControl {

        #region Constant

        /// <summary>
        /// Placeholder text shown in a combo box that has no selection; Init and SetFacility write
        /// it right after clearing the items, so an empty combo never shows blank.
        /// </summary>
        private const string  DEF_STR = "---";
        private const string  EXTENSION_DAT = ".dat";
        /// <summary>
        /// Number of category rows in the result grid; it fixes the length of
        /// m_arrDgvRowResultVisible at four entries.
        /// </summary>
        private const int     CATEGORY_COUNT = 4;

        #endregion

        #region ToolTip

        /// <summary>
        /// Tooltip for ordinary buttons; Init sets its timing and attaches the "Browse" hint to
        /// btnOutputBrowse.
        /// </summary>
        private ToolTip ttpBtn;
        /// <summary>
        /// Tooltip for the counter-file area; Init gives it a shorter initial delay and a longer
        /// display time than ttpBtn.
        /// </summary>
        private ToolTip ttpCounterFile;

        #endregion

        #region Control

        private GroupBox grpBase;
        private Label label54;
        private Panel pnlOutput;
        private Button btnOutputBrowse;
        private TextBox txtOutput;
        private GroupBox grpSample;
        private Button btnSampleBrowse;
        private DataGridView dgvSample;
        private Button btnSampleClear;
        private Button btnSampleDel;
        private GroupBox grpCounter;
        private ComboBox cmbColI1;
        private Label label70;
        private ComboBox cmbColI0;
        private Label label71;
        private Label lblCounterFileNum;
        private Button btnCounterFile;
        private Label label68;
        private ComboBox cmbFacility;
        private Button btnSubtract;
        private ComboBox cmbSampleCounter;
        private Label label1;
        private Panel pnlCategory;
        private Button btnCategoryDelete;
        private Button btnCategoryClear;
        private DataGridView dgvCategory;
        private Label lblFileNum;
        private ListBox lstImageFile;
        private Label lblFileHeader;
        private GroupBox grpFile;
        private Button btnBackgroundClear;
        private Button btnBackgroundBrowse;
        private DataGridView dgvBackground;
        private Button btnCellFileClear;
        private Button btnCellFileBrowse;
        private DataGridView dgvCellFile;
        private Label lblSampleNum;
        private Label label3;
        private Label label2;
        private PictureBox pbxAllAve;
        private PictureBox pbxIndiv;
        private DataGridViewTextBoxColumn clBkId;
        private DataGridViewImageColumn clBkUnit;
        private DataGridViewTextBoxColumn clBkFile;
        private DataGridViewTextBoxColumn clBkConc;
        private DataGridViewTextBoxColumn clBkMulti;
        private DataGridViewTextBoxColumn clCellId;
        private DataGridViewImageColumn clCellUnit;
        private DataGridViewTextBoxColumn clCellFile;
        private DataGridViewTextBoxColumn clCellConc;
        private DataGridViewTextBoxColumn clCellMulti;
        private DataGridViewTextBoxColumn dgAbsColCategory;
        private DataGridViewButtonColumn dgAbsColSetBtn;
        private DataGridViewTextBoxColumn dgAbsFileNum;
        private DataGridViewComboBoxColumn dgAbsColCounter;
        private DataGridViewTextBoxColumn dgAbsColI0;
        private DataGridViewTextBoxColumn dgAbsColI1;
        private DataGridViewTextBoxColumn dgAbsColAveValue;
        private DataGridViewTextBoxColumn dgAbsColTransmittance;
        private Button btnAirFileClear;
        private Button btnAirFileBrowse;
        private DataGridView dgvAirFile;
        private DataGridViewTextBoxColumn clAirId;
        private DataGridViewImageColumn clAirUnit;
        private DataGridViewTextBoxColumn clAirFile;
        private DataGridViewTextBoxColumn clAirConc;
        private DataGridViewTextBoxColumn clAirMulti;
        private DataGridViewTextBoxColumn clId;
        private DataGridViewImageColumn clUnit;
        private DataGridViewTextBoxColumn clFile;
        private DataGridViewTextBoxColumn clConc;
        private DataGridViewTextBoxColumn clMulti;
        private DataGridViewTextBoxColumn clAverage;
        private DataGridViewTextBoxColumn cmTrancmittance;

        /// <summary>
        /// Designer container for components; it stays null until InitializeComponent assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region グローバル変数
        /// <summary>
        /// Set by Init from the Form argument; SetFacility marshals through it and Init reads
        /// colours from it, so calling those before Init throws a NullReferenceException.
        /// </summary>
        fmMain FORM_MAIN = null;  //メインフォーム

        clsSetup CLS_SETUP = null; //セットアップ クラス
        clsLog   CLS_LOG   = null;  //ログ クラス
        uclPlot UCL_PLOT   = null;  //プロットユーザーコントロール

        /// <summary>
        /// Holds the same object the caller passed to Init, not a copy, so every
        /// SetCategoryDataInfo call made here changes the caller's data directly.
        /// </summary>
        clsCategoryDataAll CategoryData = null; //カテゴリーのデータ格納クラス

        //各サンプルファイル毎に、カテゴリーデータ情報を生成
        List<clsCategoryDataInfo> m_arrCategorySample = null;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        /// <summary>
        /// エラートレース
        /// </summary>
        public string ErrTrace { get; private set; } = "";
        //カウンタファイル
        List<string> CounterFiles = null;
        string m_sBeforeEnter = "";
        double m_dBeforeEnter = 0;
        int m_iBeforeEnterIndex = -1;

        //カテゴリーデータ取得 条件
        clsSubtractCondition3Info m_cSubtraction = new clsSubtractCondition3Info();   //動作条件保持

        //ラベルで指定してDatサンプルファイルを解除できるようにするための変数
        List<string> m_arrSubtractSampeErr = new List<string>();
        int m_iSubSampleBefIndex = -1;
        /// <summary>
        /// Sample list with no duplicate File values; SetSubSampleData only appends a sample whose
        /// File is not already present.
        /// </summary>
        List<clsSubtractSample> m_arrSubSample = new List<clsSubtractSample>();

        //dgvRow Enableフラグ
        bool[] m_arrDgvRowEnable = { true, true, true, true };

        //CategoryのResultに対応する行
        bool[] m_arrDgvRowResultVisible = new bool[CATEGORY_COUNT] { false, false, false, false };

        /// <summary>
        /// Replaced as a whole by SetDetectorInfo; the default value stands until that is called.
        /// </summary>
        stSetDetector m_stCalibrationDetector = new stSetDetector();
        /// <summary>
        /// Copied from the bDebug argument of Init.
        /// </summary>
        bool m_bDebug=false;

        /// <summary>
        /// Starts as EXP_TIME.
        /// </summary>
        clsImgAggrPrj.emAbsBaseType m_emConversionFactorType = clsImgAggrPrj.emAbsBaseType.EXP_TIME;
        #endregion

        #region アクティブなDataGridView(マウスが重なっているDataGridView)
        /// <summary>
        /// アクティブなDataGridView(マウスが重なっているDataGridView)
        /// </summary>
        public DataGridView m_dgvActive = null;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public uclSub3Control() {
            // Must come first, because the Disposed handler and Init both use child controls that
            // InitializeComponent creates.
            InitializeComponent();
            // Hooks Disposed so the grids and bitmaps are released as soon as the control is
            // disposed, instead of waiting for the finalizer.
            Disposed += uclSub3Control_Disposed;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~uclSub3Control() {
            // The finalizer only drops references to the shared objects. It disposes nothing, so
            // those objects stay alive as long as their other holders keep them.
            if (FORM_MAIN != null) FORM_MAIN = null;
            if (CLS_SETUP != null) CLS_SETUP = null;
            if (CLS_LOG   != null) CLS_LOG   = null;
            if (UCL_PLOT  != null) UCL_PLOT  = null;
            if (CategoryData != null) CategoryData = null;
            if (CounterFiles!=null) CounterFiles = null;
        }

        /// <summary>
        /// 破棄時にコントロールと画像を解放する（UIスレッドで実行）
        /// </summary>
        private void uclSub3Control_Disposed(object sender, EventArgs e) {
            // Each grid is disposed and its field set to null. Any handler that runs after
            // disposal and touches one of these fields will hit a null reference.
            dgvBackground.Dispose();
            dgvBackground = null;

            dgvCategory.Dispose();
            dgvCategory = null;

            dgvAirFile.Dispose();
            dgvAirFile = null;
            dgvCellFile.Dispose();
            dgvCellFile = null;

            dgvSample.Dispose();
            dgvSample = null;

            // These bitmaps are created in Init. The null check covers a control that is disposed
            // without Init ever having run.
            if (pbxIndiv.Image != null) {
                pbxIndiv.Image.Dispose();
                pbxIndiv.Image = null;
            }
            if (pbxAllAve.Image != null) {
                pbxAllAve.Image.Dispose();
                pbxAllAve.Image = null;
            }
        }
        #endregion

        #region 初期化
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="frm">メインフォーム</param>
        /// <param name="uclPlt">プロット表示用のユーザーコントロール</param>
        /// <param name="cSet">設定クラス</param>
        /// <param name="cLog">ログクラス</param>
        /// <param name="bDebug">デバッグフラグ</param>
        /// <param name="retCatAll">カテゴリーのデータ格納クラス</param>
        /// <param name="retCounterFile">カウンタファイル</param>
        public void Init(Form frm, uclPlot uclPlt, clsSetup cSet, clsLog cLog, bool bDebug, ref clsCategoryDataAll retCatAll, ref List<string> retCounterFile) {

            // Direct cast, so passing any Form that is not an fmMain throws InvalidCastException
            // here.
            FORM_MAIN = (fmMain)frm;
            CLS_SETUP = cSet;
            CLS_LOG   = cLog;
            UCL_PLOT = uclPlt;
            // Only the references are stored. Although the parameters are ref, nothing is assigned
            // back, so the caller keeps the same objects and sees every later mutation.
            CategoryData = retCatAll;
            CounterFiles = retCounterFile;
            m_bDebug = bDebug;

            // Fixed widths for the control and its base group box.
            Width = 575;
            grpBase.Width = 548;
            //--------------------
            // ディレクトリ
            //--------------------
            txtOutput.Text = "";

            //--------------------
            // Sample
            //--------------------
            cmbFacility.Items.Clear();
            // DEF_STR is written after Clear, so the combo shows the placeholder rather than stale
            // text.
            cmbFacility.Text = DEF_STR;

            cmbSelectIndex(cmbFacility, -1);

            //--------------------
            //  カラム選択
            //-------------------- 
            cmbColI0.Items.Clear();
            cmbColI0.Text = DEF_STR;
            cmbSelectIndex(cmbColI0, -1);

            cmbColI1.Items.Clear();
            cmbColI1.Text = DEF_STR;
            cmbSelectIndex(cmbColI1, -1);

            //--------------------
            //  カウンタファイル
            //--------------------
            cmbSampleCounter.Items.Clear();
            cmbSampleCounter.Text = DEF_STR;
            cmbSelectIndex(cmbSampleCounter, -1);

            // Counter file count starts at zero.
            lblFileNum_SetText(lblCounterFileNum, 0, true);

            //--------------------
            // File表示群
            //--------------------
            DgvClear(dgvBackground);    //BKG行表示
            DgvClear(dgvSample);        //Sample行表示
            lblFileNum_SetText(lblSampleNum, dgvSample, 0, true);   //Sampleサンプル数

            //--------------------
            // サンプルファイル群
            //--------------------
            m_arrSubSample.Clear();

            //--------------------
            // サンプルファイル群
            //--------------------
            m_cSubtraction = new clsSubtractCondition3Info();

            //--------------------
            //  Result
            //--------------------
            dgvCategory_Init();

            //カラムを自動生成しない
            dgvCategory.AutoGenerateColumns = false;
            //ユーザーがカラムサイズを変更することを許可しない
            dgvCategory.Columns[1].Resizable = DataGridViewTriState.False;
            //リードオンリーにする
            dgvCategory.Columns[1].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可しない
            dgvCategory.Columns[0].Resizable = DataGridViewTriState.False;
            //リードオンリーにする
            dgvCategory.Columns[0].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可しない
            dgvCategory.Columns[2].Resizable = DataGridViewTriState.False;
            //リードオンリーにする
            dgvCategory.Columns[2].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可する
            dgvCategory.Columns[4].Resizable = DataGridViewTriState.True;
            //リードオンリーにする
            dgvCategory.Columns[4].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可する
            dgvCategory.Columns[5].Resizable = DataGridViewTriState.True;
            //リードオンリーにする
            dgvCategory.Columns[5].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可する
            dgvCategory.Columns[6].Resizable = DataGridViewTriState.True;
            //リードオンリーにする
            dgvCategory.Columns[6].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可する
            dgvCategory.Columns[7].Resizable = DataGridViewTriState.True;
            //リードオンリーにする
            dgvCategory.Columns[7].ReadOnly = true;

            //ユーザーがカラムサイズを変更することを許可しない
            dgvCategory.Columns[3].Resizable = DataGridViewTriState.False;
            //編集可能にする
            dgvCategory.Columns[3].ReadOnly = false;
            //Cellの初期値設定
            dgvCategory_SetAll(true);
            // Clears the selection after the cells are filled, so no category row appears selected
            // on first display.
            clsGuiUtil.dgv_ClearSelection(dgvCategory);

            // CounterFiles must be non-null here; ToArray on a null list throws, so the caller
            // must pass a real list to Init.
            string[] arrCounterItem = clsGuiUtil.getCounterCmbItemArr(CounterFiles.ToArray());
            // Column 3 is the only category column left editable by the settings above. It
            // receives the counter-file choices, a width of 75 and the colour meaning "no
            // counter".
            clsGuiUtil.dgv_setCmbItem(dgvCategory, arrCounterItem, 3, "CounterFile", 75, FORM_MAIN.COLOR_DGV_COUNTER_NON);

            //--------------------
            //  サンプルファイルリスト
            //--------------------
            lstImageFile.Items.Clear();
            // The image file list starts empty with a count of zero.
            lblFileNum_SetText(lblFileNum, 0, true);

            //--------------------
            //  文字色
            //--------------------
            InitStringColor();

            //--------------------
            //  ツールチップ
            //--------------------
            ttpCounterFile.InitialDelay = 500;  //ボタンにカーソルを合わせて、メッセージが表示れるまでの時間（ミリ秒）
            ttpCounterFile.ReshowDelay = 1000;  //マウスを移動して別のボタンにカーソルがあたるまでの時間（ミリ秒）
            ttpCounterFile.AutoPopDelay = 30000; //ヒントが表示されている時間（ミリ秒）
            // ShowAlways lets the tip appear even while the owning form is not the active window.
            ttpCounterFile.ShowAlways = true;

            ttpBtn.InitialDelay = 1000;  //ボタンにカーソルを合わせて、メッセージが表示れるまでの時間（ミリ秒）
            ttpBtn.ReshowDelay = 1000;  //マウスを移動して別のボタンにカーソルがあたるまでの時間（ミリ秒）
            ttpBtn.AutoPopDelay = 10000; //ヒントが表示されている時間（ミリ秒）
                                         // Err画面などもあるため10秒に延長
            ttpBtn.ShowAlways = true;

            // btnOutputBrowse is the only button given a tooltip in this method.
            ttpBtn.SetToolTip(this.btnOutputBrowse, "Browse");
            //--------------------
            //  ZOrder
            //--------------------
            SetCtrlZOrder();
            // ------------------------ //
            // タブオーダー設定（数字が小さい順に遷移する想定です。）
            // ------------------------ //
            SetTabIndex();
            //--------------------
            //  イベント設定
            //--------------------
            InitEvent();

            // Each legend picture gets a bitmap matching its own size, with a 14x14 square filled
            // at (1,1) in the main form's colour. The Disposed handler frees this bitmap.
            pbxIndiv.Image = new Bitmap(pbxIndiv.Width, pbxIndiv.Height);
            using (Graphics bg = Graphics.FromImage(pbxIndiv.Image)) {
                bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                bg.FillRectangle(new SolidBrush(FORM_MAIN.COLOR_INDIV_ICON), 1, 1, 14, 14);
            }
            // Same swatch drawing as above, in the all-average colour.
            pbxAllAve.Image = new Bitmap(pbxAllAve.Width, pbxAllAve.Height);
            using (Graphics bg = Graphics.FromImage(pbxAllAve.Image)) {
                bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                bg.FillRectangle(new SolidBrush(FORM_MAIN.COLOR_AVEALL_ICON), 1, 1, 14, 14);
            }
            //EtoH,HtoEはサブスト３では使用しない
            btnCategoryDelete.Enabled = false;
            // The delete button is both disabled and hidden, so neither a click nor the Tab key
            // reaches it.
            btnCategoryDelete.Visible = false;
            //サンプルはF2編集のみ
            dgvSample.EditMode = DataGridViewEditMode.EditOnF2;
        }
        #endregion

        #region グローバル変数へのセット・取得

        /// <summary>
        /// FacilityコンボボックスへのFacility情報の設定
        /// </summary>
        public void SetFacility() {

            // Update batching wraps the whole refill, so the combo is not repainted for each added
            // facility name.
            clsGuiUtil.BeginUpdate(cmbFacility);
            //--------------------
            // ディレクトリ＆サンプルファイル等
            //--------------------
            if (FORM_MAIN.InvokeRequired) {
                FORM_MAIN.Invoke(new MethodInvoker(() =>
                    cmbFacility.Items.Clear()
                ));
                FORM_MAIN.Invoke(new MethodInvoker(() =>
                    cmbFacility.Text = DEF_STR
                ));
                // The lambda captures the loop variable i. Invoke is synchronous, so each lambda
                // runs and reads Facility[i] before i is incremented. With three facilities, the
                // calls read indexes 0, 1 and 2 in order.
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.Count; i++) {
                    FORM_MAIN.Invoke(new MethodInvoker(() =>
                        cmbFacility.Items.Add(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].Name)
                    ));
                }

            } else {
                // On the UI thread the same clear, placeholder and fill steps run directly.
                cmbFacility.Items.Clear();
                cmbFacility.Text = DEF_STR;
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.Count; i++) {
                    cmbFacility.Items.Add(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].Name);
                }
            }
            clsGuiUtil.EndUpdate(cmbFacility);
        }
        #endregion

        #region CliOption.datより、ユーザーコントロールの設定を読み直す

        /// <summary>
        /// ユーザーコントロールの設定を読み直す
        /// </summary>
        public void Load() {
            // SetConditionToConfig runs before SetControlToCondition, and both run on every call.
            SetConditionToConfig();
            SetControlToCondition();
        }
        #endregion

        #region 文字色設定

        private void InitStringColor() {

            // Colours the counter file count label with the main form's setting-string colour.
            lblCounterFileNum.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
        }
        #endregion

        #region Control Zオーダー＆タブインデックス

        /// <summary>
        /// Zオーダー
        /// </summary>
        private void SetCtrlZOrder() {
            // Each BringToFront moves that control above its siblings, so the last call wins.
            // grpSample ends up on top of the others, and grpCounter lies beneath the other four.
            grpCounter.BringToFront();
            pnlOutput.BringToFront();
            grpFile.BringToFront();
            pnlCategory.BringToFront();
            grpSample.BringToFront();
        }

        /// <summary>
        /// Tabオーダー
        /// </summary>
        private void SetTabIndex() {
            //======================
            //  1階層目
            //======================
            int iTabIndex = 0;
            // TabIndex is relative within a parent container, so the counter restarts at 0 for
            // each group. Within a group, Tab follows the order of these assignments.
            grpBase.TabIndex = iTabIndex++;
            btnSubtract.TabIndex = iTabIndex++;
            //======================
            //  2階層目
            //======================
            iTabIndex = 0;
            pnlOutput.TabIndex = iTabIndex++;
            grpCounter.TabIndex = iTabIndex++;
            pnlCategory.TabIndex = iTabIndex++;
            grpFile.TabIndex = iTabIndex++;
            grpSample.TabIndex = iTabIndex++;
            //======================
            //  3階層目
            //======================
            //フォルダ
            iTabIndex = 0;
            txtOutput.TabIndex = iTabIndex++;
            btnOutputBrowse.TabIndex = iTabIndex++;

            //カウンタ
            iTabIndex = 0;
            cmbFacility.TabIndex = iTabIndex++;
            btnCounterFile.TabIndex = iTabIndex++;
            cmbColI0.TabIndex = iTabIndex++;
            cmbColI1.TabIndex = iTabIndex++;

            //Category
            iTabIndex = 0;
            dgvCategory.TabIndex = iTabIndex++;
            btnCategoryClear.TabIndex = iTabIndex++;
            // The hidden delete button still gets an index, but invisible or disabled controls are
            // skipped when tabbing.
            btnCategoryDelete.TabIndex = iTabIndex++;
            //File
            iTabIndex = 0;
            dgvAirFile.TabIndex = iTabIndex++;
            btnAirFileBrowse.TabIndex = iTabIndex++;
            btnAirFileClear.TabIndex = iTabIndex++;
            dgvCellFile.TabIndex = iTabIndex++;
            btnCellFileBrowse.TabIndex = iTabIndex++;
            btnCellFileClear.TabIndex = iTabIndex++;
            dgvBackground.TabIndex = iTabIndex++;
            btnBackgroundBrowse.TabIndex = iTabIndex++;
            btnBackgroundClear.TabIndex = iTabIndex++;
            //Sample
            iTabIndex = 0;
            cmbSampleCounter.TabIndex = iTabIndex++;
            dgvSample.TabIndex = iTabIndex++;
            btnSampleBrowse.TabIndex = iTabIndex++;
            btnSampleClear.TabIndex = iTabIndex++;
            btnSampleDel.TabIndex = iTabIndex++;

        }
        #endregion

        #region イベント設定

        /// <summary>
        /// 初期化
        /// </summary>
        private void InitEvent() {

            // All three category grids share the same browse and clear handlers, which must tell
            // the grids apart from the event sender.
            btnOutputBrowse.Click += new EventHandler(btnFolderBrowse_Click);
            btnAirFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);
            btnAirFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnCellFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);
            btnCellFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnBackgroundBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);
            btnBackgroundClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnSampleBrowse.Click += new EventHandler(btnSampleBrowse_Click);
            btnSampleClear.Click += new EventHandler(btnSampleClear_Click);
            btnSampleDel.Click += new EventHandler(btnSampleDel_Click);

            btnSubtract.Click += new EventHandler(btnSubtract_Click);
            btnCounterFile.Click += new EventHandler(btnCounterFile_Click);
            btnCategoryClear.Click += new EventHandler(btnCategoryClear_Click);


            // Focus events and drag-and-drop on the output folder box all go through shared
            // handlers.
            txtOutput.Enter += new EventHandler(ControlEnter);
            txtOutput.Leave += new EventHandler(ControlLeave);
            txtOutput.DragEnter += new DragEventHandler(clsImgAggrPrj.clsGuiUtil.control_DragEnter);
            txtOutput.DragDrop += new DragEventHandler(txtDir_DragDrop);
            cmbFacility.SelectedIndexChanged += cmbFacility_SelectedIndexChanged;
            // Both counter column combos share one change handler.
            cmbColI0.SelectedIndexChanged += cmbCol_SelectedIndexChanged;
            cmbColI1.SelectedIndexChanged += cmbCol_SelectedIndexChanged;

            //Air
            dgvAirFile.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgvFile_CellBeginEdit);                              //Cell編集前処理
            dgvAirFile.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);                                        //Cell編集後処理
            dgvAirFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);                        //Cell内容の書式設定（表示用文字列を設定）
            dgvAirFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);                                 //Cell変更時処理
            dgvAirFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);   //Cell変更中処理
            // Air, Cell and Background share the category drag-drop, key and value-changed
            // handlers.
            dgvAirFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvAirFile.DragEnter += new DragEventHandler(clsImgAggrPrj.clsGuiUtil.dgv_DragEnter);
            dgvAirFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvCategoryFile_PreviewKeyDown);
            dgvAirFile.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);
            //Cell
            dgvCellFile.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgvFile_CellBeginEdit);                              //Cell編集前処理
            dgvCellFile.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);                                        //Cell編集後処理
            dgvCellFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);                        //Cell内容の書式設定（表示用文字列を設定）
            dgvCellFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);                                 //Cell変更時処理
            dgvCellFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);   //Cell変更中処理
            dgvCellFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvCellFile.DragEnter += new DragEventHandler(clsImgAggrPrj.clsGuiUtil.dgv_DragEnter);
            dgvCellFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvCategoryFile_PreviewKeyDown);
            dgvCellFile.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);
            //Background
            dgvBackground.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgvFile_CellBeginEdit);                              //Cell編集前処理
            dgvBackground.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);                                        //Cell編集後処理
            dgvBackground.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);                        //Cell内容の書式設定（表示用文字列を設定）
            dgvBackground.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);                                 //Cell変更時処理
            dgvBackground.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);
            dgvBackground.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);   //Cell変更中処理
            dgvBackground.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvBackground.DragEnter += new DragEventHandler(clsImgAggrPrj.clsGuiUtil.dgv_DragEnter);
            dgvBackground.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvCategoryFile_PreviewKeyDown);
            //Sample
            dgvSample.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgvFile_CellBeginEdit);                              //Cell編集前処理
            dgvSample.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);                                        //Cell編集後処理
            dgvSample.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);                        //Cell内容の書式設定（表示用文字列を設定）
            dgvSample.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);                                 //Cell変更時処理
            dgvSample.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);   //Cell変更中処理
            // The sample grid has its own DragDrop, Leave and PreviewKeyDown handlers and no
            // CellValueChanged handler, unlike the three category grids.
            dgvSample.DragDrop += new DragEventHandler(dgvSample_DragDrop);
            dgvSample.DragEnter += new DragEventHandler(clsImgAggrPrj.clsGuiUtil.dgv_DragEnter);
            dgvSample.Leave += new EventHandler(dgvSample_Leave);
            dgvSample.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvSample_PreviewKeyDown);

            // These subscriptions use +=, and InitEvent runs once per Init call, so each extra
            // Init adds another copy of every handler.
            dgvCategory.CellContentClick += new DataGridViewCellEventHandler(dgvCategory_CellContentClick);
            dgvCategory.CurrentCellChanged += new EventHandler(dgvCategory_CurrentCellChanged);
            dgvCategory.Leave += new EventHandler(DgvLeave);
            dgvCategory.CellValueChanged += new DataGridViewCellEventHandler(dgvCategory_CellValueChanged);
        }
        #endregion

        #region Dat選択

        /// <summary>
        /// Datファイル選択ダイアログを開く
        /// </summary>
        private bool GetDatFileToDialogBox(string sPath, bool bMulti, ref string[] retFiles, ref string retErr) {
            // The filter uses the dialog format "description|pattern" and limits the choice to
            // *.dat files.
            bool ret = false;

            string strFileter = "dat file(*.dat)|*.dat";
            // retFiles is reset first, so the multi-select path receives whatever array
            // selectFileMulti produces.
            retFiles = null;
            if (bMulti) {
                //複数ファイルの場合
                ret = clsGuiUtil.selectFileMulti(strFileter, sPath, ref retFiles, ref retErr);
            } else {
                // In single mode a one-element array is allocated so selectFileOne can write the
                // path into element 0 by ref. Callers therefore always get an array in either
                // mode.
                retFiles = new string[1];
                ret = clsGuiUtil.selectFileOne(strFileter, sPath, ref retFiles[0], ref retErr);
            }
            return ret;
        }
        #endregion

        #region Category Sampleデータ取得

        /// <summary>
        /// Returns the sample category entry found by IndexOfSampleToUnit, or null when nothing
        /// matches.
        /// </summary>
        clsCategoryDataInfo GetCategorySampleToUnit(string sUnit) {
            clsCategoryDataInfo ret = null;
            int idx = IndexOfSampleToUnit(sUnit);
            if (idx >= 0) {
                ret = m_arrCategorySample[idx];
            }

            return ret;
        }
        #endregion
        #region Category Sampleデータ検索

        /// <summary>
        /// Checks each entry's UnitName first and then the names of its files without extension,
        /// using case-sensitive equality. A UnitName match ends the scan. A file-name match only
        /// leaves the inner loop, so a later entry that also matches replaces the result. Example:
        /// "run1" matches an entry whose Files contains "...\run1.dat". Returns -1 when the list is
        /// null or nothing matches. sUnit must be non-null.
        /// </summary>
        int IndexOfSampleToUnit(string sUnit) {
            int iRet = -1;

            if (m_arrCategorySample != null) {
                for (int i = 0; i < m_arrCategorySample.Count; i++) {
                    if (sUnit.Equals(m_arrCategorySample[i].UnitName)) {
                        iRet = i;
                        break;
                    } else {
                        for (int f = 0; f < m_arrCategorySample[i].FileCount; f++) {
                            if (sUnit.Equals(clsCommonUtil.getFileNameWithoutExtension(m_arrCategorySample[i].Files[f]))) {
                                iRet = i;
                                break;
                            }
                        }
                    }
                }
            }
            return iRet;
        }

        #endregion

        #region SubSampleData設定

        /// <summary>
        /// iCnt counts entries before the first one with the same File. With three entries and no
        /// match iCnt reaches 3, which equals Count, so the sample is added. A match at index 1
        /// stops iCnt at 1 and the new sample is dropped, keeping the existing entry. cSmp.File
        /// must be non-null.
        /// </summary>
        void SetSubSampleData(clsSubtractSample cSmp) {

            //既に含まれているかどうか確認
            int iCnt = 0;
            for (int i = 0; i < m_arrSubSample.Count; i++) {
                if (cSmp.File.Equals(m_arrSubSample[i].File)) {
                    break;
                }
                iCnt++;
            }
            if (iCnt >= m_arrSubSample.Count) {
                m_arrSubSample.Add(cSmp);
            }
        }
        #endregion

        #region サンプルファイルの分光バランス設定

        /// <summary>
        /// Replaces the stored detector setting with the given value.
        /// </summary>
        public void SetDetectorInfo(stSetDetector stDetecInfo) {
            m_stCalibrationDetector = stDetecInfo;
        }
        #endregion

        #region カテゴリ平均データ取得

        /// <summary>
        /// Body of a BackgroundWorker job. The sender must be that worker, because it is cast
        /// directly and used for cancellation checks and progress. Returns false as soon as a
        /// cancel is seen and true after all categories and samples are processed. A null cCount0
        /// or cCount1 leaves that counter's id and name empty.
        /// </summary>
        private bool funcCategoryAverageData(object sender, DoWorkEventArgs e,
            bool bCell, string[] arrCounterFile, clsImgAggrPrj.clsFacility cFacility, clsImgAggrPrj.clsCounterFile cCount0, clsImgAggrPrj.clsCounterFile cCount1) {
            bool bRet = false;
            string max_cap_novis = "";
            BackgroundWorker bgWork = (BackgroundWorker)sender;
            // Cancellation is checked on entry, again before category processing, and before each
            // sample.
            if (!clsImgAggrPrj.clsGuiUtil.checkRunProcCancel(bgWork, e)) {
                return bRet;
            }
            //==今回サンプルファイル読込み==
            //--------------------
            // カテゴリデータ抽出条件
            //--------------------
            string sCount0Id = "";
            string sCount1Id = "";
            //===Facility===
            string sCount0Name = "";
            string sCount1Name = "";
            // Facility data in CategoryData is overwritten only when its own check fails;
            // otherwise the existing facility stays.
            if (!CategoryData.CheckFacility()) {
                //Facility情報書き換え
                CategoryData.SetFacility(cFacility);
            }

            // Counter file info is stored before any category is read back, so the category reads
            // below see this run's counter files.
            CategoryData.SetCounterFileInfo(arrCounterFile);
            if (cCount0 != null) {
                sCount0Id = cCount0.Id;
                sCount0Name = cCount0.Name;
            }
            if (cCount1 != null) {
                sCount1Id = cCount1.Id;
                sCount1Name = cCount1.Name;
            }

            if (!clsImgAggrPrj.clsGuiUtil.checkRunProcCancel(bgWork, e)) {
                return bRet;
            }
            //プログレスバー
            max_cap_novis = "<cap>Category Processing...\t<novis>";
            // The progress text is a tab-separated list of tags. This first report has no <max>
            // and uses <novis>, while the later reports switch to <vis>.
            bgWork.ReportProgress(0, max_cap_novis);
            //--------------------
            // 各カテゴリ毎のデータ取得(96Downのみ)
            //--------------------
            //***Counter***
            int m_iTargetCount0 = CategoryData.GetIndexToFacilityColName(sCount0Name);
            int m_iTargetCount1 = CategoryData.GetIndexToFacilityColName(sCount1Name);

            //***Dark***
            clsCategoryDataInfo category = CategoryData.GetCategoryDataInfo(emFileCategory.Dark);
            // Dark only gets its unit name; no channel average is loaded for it.
            if (category.CounterFile.Length > 0) {
                category.UnitName = "DarkAve";

                CategoryData.SetCategoryDataInfo(emFileCategory.Dark, category, 0);
            }

            //***Air***
            category = CategoryData.GetCategoryDataInfo(emFileCategory.Air);
            // When Air has counter files, its unit name is set and the .dat file from the
            // subtraction condition is read. SetAverageChInfo gets the argument-1 read, and only
            // when that read returned data with at least one channel.
            if (category.CounterFile.Length > 0) {
                category.UnitName = "AirAve";

                clsCounterCh cAirCount0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Air.File, 1);
                clsCounterCh cAirCount1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Air.File, 2);

                if (cAirCount0 != null) {
                    if (cAirCount0.ChCount > 0) {
                        clsImgAggrPrj.stChCount[] arrAveCh = cAirCount0.GetChAll();
                        category.SetAverageChInfo(arrAveCh);
                    }
                }
                CategoryData.SetCategoryDataInfo(emFileCategory.Air, category, 0);
            } else {
                if (category.ChAve != null) {
                    category.UnitName = "AirAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Air, category, 0);
                }
            }
            //***Cell***
            category = CategoryData.GetCategoryDataInfo(emFileCategory.Cell);
            // Cell follows the same steps as Air, using the Cell .dat file and the unit name
            // "CellAve".
            if (category.CounterFile.Length > 0) {
                category.UnitName = "CellAve";
                clsCounterCh cCellCount0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Cell.File, 1);
                clsCounterCh cCellCount1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Cell.File, 2);
                if (cCellCount0 != null) {
                    if (cCellCount0.ChCount > 0) {
                        clsImgAggrPrj.stChCount[] arrAveCh = cCellCount0.GetChAll();
                        category.SetAverageChInfo(arrAveCh);
                    }
                }
                CategoryData.SetCategoryDataInfo(emFileCategory.Cell, category, 0);
            } else {
                if (category.ChAve != null) {
                    category.UnitName = "CellAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Cell, category, 0);
                }
            }
            //***Background***
            category = CategoryData.GetCategoryDataInfo(emFileCategory.Background);
            // Background follows the same steps, using the Background .dat file and the unit name
            // "BackAve".
            if (category.CounterFile.Length > 0) {
                category.UnitName = "BackAve";
                clsCounterCh cBackCount0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Background.File, 1);
                clsCounterCh cBackCount1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Background.File, 2);
                if (cBackCount0 != null) {
                    if (cBackCount0.ChCount > 0) {
                        clsImgAggrPrj.stChCount[] arrAveCh = cBackCount0.GetChAll();
                        category.SetAverageChInfo(arrAveCh);
                    }
                }
                CategoryData.SetCategoryDataInfo(emFileCategory.Background, category, 0);
            } else {
                if (category.ChAve != null) {
                    category.UnitName = "BackAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Background, category, 0);
                }
            }
            // The progress maximum is the number of sample categories. The loop then reports
            // values from 1 up to that count.
            max_cap_novis = "<max>" + m_arrCategorySample.Count.ToString() + "\t<cap>Category Processing...\t<vis>";
            bgWork.ReportProgress(0, max_cap_novis);

            // m_cSubtraction.Samples must hold at least as many entries as m_arrCategorySample,
            // because both are indexed by iIdx.
            for (int iIdx = 0; iIdx < m_arrCategorySample.Count; iIdx++) {
                if (!clsImgAggrPrj.clsGuiUtil.checkRunProcCancel(bgWork, e)) {
                    return bRet;
                }
                // category is the list element itself, so changing its UnitName or averages also
                // changes the entry in m_arrCategorySample.
                category = m_arrCategorySample[iIdx];
                // The unit comes from the output file name of the sample at the same index. For
                // "...\run1_sub.dat" this gives "run1_sub", which becomes "run1" below. Replace
                // removes every "_sub", so "a_sub_b_sub" becomes "a_b".
                string sUnit = clsCommonUtil.getFileNameWithoutExtension(m_cSubtraction.Samples[iIdx].Output);
                if (category.CounterFile.Length > 0) {
                    category.UnitName = sUnit.Replace("_sub", "");
                    clsCounterCh cSampleCount0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Samples[iIdx].File, 1);
                    clsCounterCh cSampleCount1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Samples[iIdx].File, 2);

                    if (cSampleCount0 != null) {
                        if (cSampleCount0.ChCount > 0) {
                            clsImgAggrPrj.stChCount[] arrAveCh = cSampleCount0.GetChAll();
                            category.SetAverageChInfo(arrAveCh);
                        }
                    }
                    // The sample's list position is passed on, so CategoryData stores it in the
                    // same slot order.
                    CategoryData.SetCategoryDataInfo(emFileCategory.Sample, category, iIdx);
                } else {
                    if (category.ChAve != null) {
                        category.UnitName = sUnit.Replace("_sub", "");
                        CategoryData.SetCategoryDataInfo(emFileCategory.Sample, category, iIdx);
                    }
                }
                max_cap_novis = "<cap>Category Processing...\t<vis>";
                // The progress value is iIdx + 1, so it equals the sample count after the last
                // sample.
                bgWork.ReportProgress(iIdx + 1, max_cap_novis);
            }
            max_cap_novis = "<cap>Category Process Done !\t<vis>";
            // The final report repeats the full count and changes the caption to the done message.
            bgWork.ReportProgress(m_arrCategorySample.Count, max_cap_novis);

            bRet = true;
            return bRet;
        }
        #endregion
    }
}
