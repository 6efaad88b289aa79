/*
 * Implements the second subtraction tab as a WinForms user control. The user picks a facility and
 * I0/I1 counter columns, image files for five categories (Dark, Air, Cell, Background, Sample), a
 * proportional constant or a correction factor, and an output folder; averaging and subtraction
 * then run through BackgroundWorker DoWork handlers. Init must run first: it stores the main form,
 * setup, log, plot, shared category data and counter file list, configures the controls and
 * attaches all event handlers last. Load then pushes the values held in m_cSubtraction back into
 * the controls. Rows 0 to 4 of dgvCategory and the m_arrDgvRowEnable slots follow the same Dark,
 * Air, Cell, Background, Sample order, converted by GetFileCategoryToDgvRow and GetIndexToDgvRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace Flounder {
    public partial class uclSub2Control : System.Windows.Forms.UserControl {

        //定数
        private const string DEF_STR = "---";
        /// <summary>
        /// Default for ntbPsv: Init writes it as the decimal 0.734 and shows three decimals, and a
        /// later Load overwrites it with the stored Psv value.
        /// </summary>
        private const double SUBTRACT_PSV_DEF = 0.734; //規定値 0.734
        private const string EXTENSION_DAT = ".dat";

        //カテゴリ数(ダーク , エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG) , サンプル(SAMPLE))
        private const int CATEGORY_COUNT = 5;

        //コントロール
        private System.Windows.Forms.Button btnSubtract;
        private System.Windows.Forms.GroupBox grpBase;
        private System.Windows.Forms.Panel pnlPsvFactor;
        private System.Windows.Forms.PictureBox pbxPhi;
        private System.Windows.Forms.Panel pnlUsePsv;
        private System.Windows.Forms.Label lblPhi;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.Label lblConc;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown ntbPsv;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown ntbFactor;
        private System.Windows.Forms.RadioButton rdbUseFactor;
        private System.Windows.Forms.RadioButton rdbUsePsv;
        private System.Windows.Forms.GroupBox grpFile;
        private System.Windows.Forms.Button btnSampleFileClear;
        private System.Windows.Forms.Button btnSampleFileBrowse;
        private System.Windows.Forms.DataGridView dgvSampleFile;
        private System.Windows.Forms.Button btnBackgroundFileClear;
        private System.Windows.Forms.Button btnBackgroundFileBrowse;
        private System.Windows.Forms.DataGridView dgvBackgroundFile;
        private System.Windows.Forms.Button btnCellFileClear;
        private System.Windows.Forms.Button btnCellFileBrowse;
        private System.Windows.Forms.DataGridView dgvCellFile;
        private System.Windows.Forms.Panel pnlCategoryFile;
        private System.Windows.Forms.Button btnAverage;
        private System.Windows.Forms.Button btnCategoryDelete;
        private System.Windows.Forms.Button btnCategoryClear;
        private System.Windows.Forms.DataGridView dgvCategory;
        private System.Windows.Forms.Label lblImageFileNum;
        private System.Windows.Forms.ListBox lstImageFile;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Panel pnlOutput;
        private System.Windows.Forms.Button btnOutputBrowse;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.ToolTip ttpCounterFile;
        private System.Windows.Forms.GroupBox grpCounter;
        private System.Windows.Forms.Label lblCounterFileNum;
        private System.Windows.Forms.Button btnCounterFile;
        private System.Windows.Forms.ComboBox cmbColI1;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.ComboBox cmbColI0;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.ComboBox cmbFacility;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pbxAllAve;
        private System.Windows.Forms.PictureBox pbxIndiv;
        /// <summary>
        /// Each image file grid carries its own five-column set of Id, Unit (an image column),
        /// File, Conc and Multi; the unprefixed set and the Bk and Cell sets follow here, and the
        /// Air set is declared further down.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn clId;
        private System.Windows.Forms.DataGridViewImageColumn clUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn clFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clConc;
        private System.Windows.Forms.DataGridViewTextBoxColumn clMulti;
        private System.Windows.Forms.DataGridViewTextBoxColumn clBkId;
        private System.Windows.Forms.DataGridViewImageColumn clBkUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn clBkFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clBkConc;
        private System.Windows.Forms.DataGridViewTextBoxColumn clBkMulti;
        private System.Windows.Forms.DataGridViewTextBoxColumn clCellId;
        private System.Windows.Forms.DataGridViewImageColumn clCellUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn clCellFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clCellConc;
        private System.Windows.Forms.DataGridViewTextBoxColumn clCellMulti;
        /// <summary>
        /// Init addresses dgvCategory columns only by index 0 to 7, and column 3 is the only one
        /// left editable; it receives the counter file combo items.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColCategory;
        private System.Windows.Forms.DataGridViewButtonColumn dgSub2ColFileBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColFile;
        private System.Windows.Forms.DataGridViewComboBoxColumn dgSub2ColCounter;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColAveI0;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColAveI1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColAveI;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSub2ColTransmittance;
        private System.Windows.Forms.Button btnAirFileClear;
        private System.Windows.Forms.Button btnAirFileBrowse;
        private System.Windows.Forms.DataGridView dgvAirFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clAirId;
        private System.Windows.Forms.DataGridViewImageColumn clAirUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn clAirFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clAirConc;
        private System.Windows.Forms.DataGridViewTextBoxColumn clAirMulti;

        /// <summary>
        /// Set in Init by casting the Form argument, so passing anything that is not an fmMain
        /// throws InvalidCastException there; later code reads its colors, calls Invoke on it and
        /// forwards category data through it.
        /// </summary>
        private fmMain FORM_MAIN = null;
        /// <summary>
        /// Holds the object the caller passed as retCatAll. Every category except Sample is looked
        /// up through it, and counter file details are resolved through it as well.
        /// </summary>
        private clsCategoryDataAll CategoryData = null;
        /// <summary>
        /// List&lt;String&gt; is a reference type, so this is the caller's list itself. Items the
        /// caller adds later show up in the count label and tooltips that
        /// SetControlToCounterFileData refreshes.
        /// </summary>
        private List<String> CounterFiles = null;

        //設定値
        private clsSetup CLS_SETUP = null;

        //ログ
        private clsLog CLS_LOG = null;

        //その他
        private uclPlot UCL_PLOT = null;

        //入力前のテキストボックスの値を保持
        private String m_sBeforeEnter = "";
        private double m_dBeforeEnter = 0.0;
        private int m_iBeforeEnterIndex = -1;

        //各箇所を使用可能とするか判断
        private bool[] m_arrDgvRowEnable = {
            true   //index=0 画像(エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG))のファイル名
            , true   //index=1 画像(エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG))のファイル名
            , true   //index=2 画像(エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG))のファイル名
            , true   //index=3 画像(エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG))のファイル名
            , true    //index=4 サンプル画像のファイル名
        };

        //結果グラフをクリア表示するか判断
        private bool[] m_arrDgvRowResultVisible = new bool[CATEGORY_COUNT];

        //データ格納フィールド
        private clsSubtractCondition2Info m_cSubtraction = new clsSubtractCondition2Info();

        //============================================
        // サンプルを減算する際に欠陥のあったカテゴリの情報
        // (サンプル以外)が入る。カテゴリは重複しない。
        // ⇒ 出力先入力時には、空白になる。
        private List<string> m_arrSubtractSampeErr = new List<string>();
        //============================================

        private stAverageInfo m_stCategoryAverage = new stAverageInfo();

        private stSetDetector m_stCalibrationDetector = new stSetDetector();

        //動作確認用(Trueで動く)
        private bool m_bDebug = false;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// エラー内容と例外トレース
        /// </summary>
        public string ErrTrace { get; private set; } = "";

        // 補正係数の種類
        private clsImgAggrPrj.emAbsBaseType m_emConversionFactorType = clsImgAggrPrj.emAbsBaseType.none;

        /// <summary>
        /// サンプル処理情報
        /// </summary>
        private clsCategoryDataInfo m_cCategorySample = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public uclSub2Control() {
            // Creates the designer controls. Every field used by Init and by the Disposed handler
            // is assigned here, so nothing else may run before this call.
            InitializeComponent();
            // Hooks disposal so the grids and the bitmaps created in Init are released when the
            // owning form disposes this control.
            this.Disposed += uclSub2Control_Disposed;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~uclSub2Control() {
            // Runs on the finalizer thread, not the UI thread. It drops the shared references;
            // the grids and the picture box bitmaps are released when the control is disposed.
            FORM_MAIN = null;
            // Only references are cleared here; the finalizer disposes nothing, because the
            // controls may already have been finalized in any order.
            CategoryData = null;
            CounterFiles = null;
            CLS_SETUP = null;
            CLS_LOG = null;
            UCL_PLOT = null;
        }

        /// <summary>
        /// 破棄時の解放
        /// </summary>
        private void uclSub2Control_Disposed(object sender, EventArgs e) {
            // Runs on the UI thread when the control is disposed, so nothing may touch these
            // controls after disposal starts.
            // The Phi picture box image is disposed before the reference is cleared so its GDI
            // handle is released here rather than waiting for another collection.
            if (pbxPhi.Image != null) {
                pbxPhi.Image.Dispose();
                pbxPhi.Image = null;
            }

            // Each grid is disposed explicitly and its field is then set to null. Any grid handler
            // that still fires afterwards therefore fails with NullReferenceException rather than
            // ObjectDisposedException.
            dgvBackgroundFile.Dispose();
            dgvBackgroundFile = null;
            dgvCategory.Dispose();
            dgvCategory = null;
            dgvAirFile.Dispose();
            dgvAirFile = null;
            dgvCellFile.Dispose();
            dgvCellFile = null;
            dgvSampleFile.Dispose();
            dgvSampleFile = null;

            // These two images are Bitmaps that Init creates, so this control owns them; the
            // Graphics objects used to draw them were already released by their using blocks.
            if (pbxIndiv.Image != null) {
                pbxIndiv.Image.Dispose();
                pbxIndiv.Image = null;
            }
            if (pbxAllAve.Image != null) {
                pbxAllAve.Image.Dispose();
                pbxAllAve.Image = null;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="frm">親フォーム</param>
        /// <param name="uclPlt">グラフ描写紬</param>
        /// <param name="cSet">設定値クラス</param>
        /// <param name="cLog">LOG管理クラス</param>
        /// <param name="bDebug">デバックモードフラグ</param>
        public void Init(Form frm, uclPlot uclPlt, clsSetup cSet, clsLog cLog, bool bDebug,
            ref clsCategoryDataAll retCatAll, ref List<String> retCounterFiles) {

            //
            //フィールド
            //
            FORM_MAIN = (fmMain)frm;
            // CLS_SETUP must be assigned before SetFacilityCmbBox below, and FORM_MAIN before
            // InitStringColor and the icon drawing, which read its colors.
            CLS_SETUP = cSet;
            CLS_LOG = cLog;
            UCL_PLOT = uclPlt;
            // Init never reassigns retCatAll or retCounterFiles. The ref modifier therefore leaves
            // the caller's variables unchanged, and these fields end up pointing at the same
            // objects the caller holds.
            CategoryData = retCatAll;
            CounterFiles = retCounterFiles;
            m_bDebug = bDebug;

            //
            //コントロール
            //
            this.Width = 575;
            // Fixed widths: the control is 575 pixels wide and the base group box is 548 pixels
            // inside it.
            grpBase.Width = 548;

            //施設名
            cmbFacility.Items.Clear();
            // Items are cleared before SelectedIndex is set to -1, so the index is always valid.
            // InitEvent runs at the end of Init, so these resets take place before any
            // SelectedIndexChanged handler is attached.
            cmbFacility.Text = DEF_STR;
            cmbFacility.SelectedIndex = -1;
            cmbColI0.Items.Clear();
            cmbColI0.Text = DEF_STR;
            cmbColI0.SelectedIndex = -1;
            cmbColI1.Items.Clear();
            cmbColI1.Text = DEF_STR;
            cmbColI1.SelectedIndex = -1;
            //施設情報
            CLS_SETUP.SetFacilityCmbBox(cmbFacility);



            //リストボックタイトルラベル
            lblFileNum_SetText(lblImageFileNum, lstImageFile.Left + lstImageFile.Width, 0, true);

            //カウンタファイル名
            lblFileNum_SetText(lblCounterFileNum, 0, true);

            //出力先ディレクトリ
            txtOutput.Text = "";

            //比例定数
            ntbPsv.Maximum = decimal.MaxValue;
            // A NumericUpDown clamps Value to Minimum..Maximum. Spanning the full decimal range
            // removes that clamp in practice. Increment 0.1 makes one arrow press move 0.734 to
            // 0.834.
            ntbPsv.Minimum = -ntbPsv.Maximum;
            ntbPsv.DecimalPlaces = 3;
            ntbPsv.Increment = 0.1m;
            ntbPsv.Value = (decimal)SUBTRACT_PSV_DEF;

            //補正係数
            ntbFactor.Maximum = decimal.MaxValue;
            // Same unbounded range and step as ntbPsv; the factor starts at 0.000.
            ntbFactor.Minimum = -ntbFactor.Maximum;
            ntbFactor.DecimalPlaces = 3;
            ntbFactor.Increment = 0.1m;
            ntbFactor.Value = 0.0m;

            //コントロール比例定数,補正係数 ラベル
            lbl_SetTextDouble(lblConc, 0.0, "", true);
            // Both labels start at 0.0 with an empty suffix; the last argument is true here just
            // as in the first call.
            lbl_SetTextDouble(lblPhi, 0.0, "", true);

            //比例定数,補正係数
            pnlUsePsv.Enabled = false;
            // The two explicit false assignments are overwritten two lines below. With rdbUsePsv
            // checked, pnlUsePsv ends up enabled and ntbFactor disabled. The CheckedChanged
            // handlers are not attached yet, so setting Checked here raises nothing of this
            // control's own.
            ntbFactor.Enabled = false;
            rdbUsePsv.Checked = true;
            rdbUseFactor.Checked = false;
            pnlUsePsv.Enabled = rdbUsePsv.Checked;
            ntbFactor.Enabled = rdbUseFactor.Checked;

            //dgvCategory 初期化
            dgvCategory_Init();
            // AutoGenerateColumns only affects DataSource binding. Turning it off keeps binding
            // from adding columns beyond the indexed ones configured below.
            dgvCategory.AutoGenerateColumns = false;

            //列削除不可
            dgvCategory.Columns[1].Resizable = DataGridViewTriState.False;
            dgvCategory.Columns[1].ReadOnly = true;
            dgvCategory.Columns[0].Resizable = DataGridViewTriState.False;
            dgvCategory.Columns[0].ReadOnly = true;

            //サイズ固定
            dgvCategory.Columns[2].Resizable = DataGridViewTriState.False;
            dgvCategory.Columns[2].ReadOnly = true;
            //列削除不可
            dgvCategory.Columns[4].Resizable = DataGridViewTriState.True;
            dgvCategory.Columns[4].ReadOnly = true;
            dgvCategory.Columns[5].Resizable = DataGridViewTriState.True;
            dgvCategory.Columns[5].ReadOnly = true;
            dgvCategory.Columns[6].Resizable = DataGridViewTriState.True;
            dgvCategory.Columns[6].ReadOnly = true;
            dgvCategory.Columns[7].Resizable = DataGridViewTriState.True;
            dgvCategory.Columns[7].ReadOnly = true;

            //サイズ調整
            dgvCategory.Columns[3].Resizable = DataGridViewTriState.False;
            // Column 3 is the only editable column. It is the same index later passed to
            // dgv_setCmbItem, which places the counter file choices there.
            dgvCategory.Columns[3].ReadOnly = false;

            // The grid is filled first and its selection cleared afterwards, so no row starts out
            // highlighted.
            dgvCategory_SetAll(true);
            //選択解除
            DgvClearSelection(dgvCategory);

            //カウンタファイル
            String[] arrCounterFilesCmbItem = clsGuiUtil.getCounterCmbItemArr(CounterFiles.ToArray());
            // The combo items are built from a snapshot of CounterFiles taken by ToArray. Files
            // added to the list later do not appear here until the items are set again.
            clsGuiUtil.dgv_setCmbItem(dgvCategory, arrCounterFilesCmbItem, 3, "CounterFile", 75, FORM_MAIN.COLOR_DGV_COUNTER_NON);

            //データ削除
            lstImageFile.Items.Clear();
            // Shows a count of zero right after the list box is emptied, positioned from the list
            // box's right edge.
            lblFileNum_SetText(lblImageFileNum, lstImageFile.Left + lstImageFile.Width, 0, true);

            //色設定
            InitStringColor();

            //ToolTip
            ttpCounterFile.InitialDelay = 500;
            // ToolTip delays are in milliseconds: 0.5 s before the first show and 1 s before a
            // reshow. ShowAlways keeps the tips working while the form is inactive.
            ttpCounterFile.ReshowDelay = 1000;
            ttpCounterFile.AutoPopDelay = 30 * 1000; //30 秒
            ttpCounterFile.ShowAlways = true;
            ttpBtn.InitialDelay = 1000;
            ttpBtn.ReshowDelay = 1000;
            ttpBtn.AutoPopDelay = 10 * 1000; //10 秒
            ttpBtn.ShowAlways = true;

            //Browseボタン
            ttpBtn.SetToolTip(btnOutputBrowse, "Browse");
            //Phiボタン
            ttpBtn.SetToolTip(pbxPhi, "Phi:");

            //重ね順変更
            SetCtrlZOrder();

            //TabIndex変更
            SetTabIndex();

            //TextBox,ComboBox関連のイベントモジュールハンドル
            InitEvent();

            //平均ボタン
            btnAverage.Visible = false;
            btnAverage.Enabled = false; //平均ボタンを押下した時の記述が確認できていないので、ロック

            //連番アイコン
            pbxIndiv.Image = new Bitmap(pbxIndiv.Width, pbxIndiv.Height);
            // The bitmap is sized to the picture box. The 14-by-14 fill starts at (1,1), so a
            // 16-by-16 box keeps a one-pixel unfilled border on every side. The Graphics is
            // disposed at the end of the block, while the bitmap stays as the Image until
            // uclSub2Control_Disposed.
            using (Graphics gclPlot = Graphics.FromImage(pbxIndiv.Image)) {
                gclPlot.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gclPlot.FillRectangle(
                       new SolidBrush(FORM_MAIN.COLOR_INDIV_ICON),
                       1,
                       1,
                       14,
                       14
                   );
            }
            //一括アイコン
            pbxAllAve.Image = new Bitmap(pbxAllAve.Width, pbxAllAve.Height);
            // Same drawing as the previous icon, using the all-average color.
            using (Graphics gclPlotAve = Graphics.FromImage(pbxAllAve.Image)) {
                gclPlotAve.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gclPlotAve.FillRectangle(
                       new SolidBrush(FORM_MAIN.COLOR_AVEALL_ICON),
                       1,
                       1,
                       14,
                       14
                   );
            }

            // The delete button is both disabled and hidden, so the user can neither see nor click
            // it.
            btnCategoryDelete.Enabled = false;
            btnCategoryDelete.Visible = false;
        }

        /// <summary>
        /// Reads FORM_MAIN, so it is only valid once Init has assigned it.
        /// </summary>
        private void InitStringColor() {
            //ファイル情報該当数
            lblCounterFileNum.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            //比例定数,料補正係数
            lblConc.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblPhi.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
        }

        /// <summary>
        /// Pnl,Grpコントロールの重ね順を変更
        /// </summary>
        private void SetCtrlZOrder() {
            // Each BringToFront moves the control to the top of its parent's z-order. After this
            // sequence the stacking from top to bottom is pnlCategoryFile, grpFile, pnlOutput,
            // grpCounter.
            grpCounter.BringToFront();
            pnlOutput.BringToFront();
            grpFile.BringToFront();
            pnlCategoryFile.BringToFront();
        }

        /// <summary>
        /// TabIndex変更
        /// </summary>
        private void SetTabIndex() {
            // TabIndex is relative to each control's parent, so the counter restarts at 0 for each
            // container. Here grpBase gets 0 and btnSubtract gets 1.
            int index = 0;

            //
            //フォーム
            //
            this.grpBase.TabIndex = index++;
            this.btnSubtract.TabIndex = index++;

            //
            //グループボックス
            //
            index = 0;
            this.pnlOutput.TabIndex = index++;
            this.grpCounter.TabIndex = index++;
            this.pnlCategoryFile.TabIndex = index++;
            this.grpFile.TabIndex = index++;
            this.pnlPsvFactor.TabIndex = index++;

            //
            //パネル
            //
            //
            //Group画像ファイルパス
            //
            index = 0;
            this.txtOutput.TabIndex = index++;
            this.btnOutputBrowse.TabIndex = index++;

            //
            //グループ
            //
            //
            //Group一覧[counter]
            //
            index = 0;
            this.cmbFacility.TabIndex = index++;
            this.btnCounterFile.TabIndex = index++;
            this.cmbColI0.TabIndex = index++;
            this.cmbColI1.TabIndex = index++;

            //
            //Group一覧[画像ファイル]
            //
            index = 0;
            this.dgvAirFile.TabIndex = index++;
            this.btnAirFileBrowse.TabIndex = index++;
            this.btnAirFileClear.TabIndex = index++;
            this.dgvCellFile.TabIndex = index++;
            this.btnCellFileBrowse.TabIndex = index++;
            this.btnCellFileClear.TabIndex = index++;
            this.dgvBackgroundFile.TabIndex = index++;
            this.btnBackgroundFileBrowse.TabIndex = index++;
            this.btnBackgroundFileClear.TabIndex = index++;

            //
            //パネル
            //
            //
            //一覧 ボタン・ファイルリスト
            //
            index = 0;
            this.dgvCategory.TabIndex = index++;
            this.lstImageFile.TabIndex = index++;
            this.btnCategoryClear.TabIndex = index++;
            this.btnCategoryDelete.TabIndex = index++;
            this.btnAverage.TabIndex = index++;
            //
            //パネル
            //
            //比例定数
            //
            index = 0;
            // The counter is not reset before the factor controls. rdbUsePsv gets 0, pnlUsePsv 1,
            // rdbUseFactor 2 and ntbFactor 3.
            this.rdbUsePsv.TabIndex = index++;
            this.pnlUsePsv.TabIndex = index++;
            //
            //パネル
            //
            //補正係数
            //
            this.rdbUseFactor.TabIndex = index++;
            this.ntbFactor.TabIndex = index++;

            //
            //グループボックス
            //
            //
            //Panel減算
            //
            index = 0;
            // ntbPsv starts again at 0 because its index is counted inside its own panel.
            this.ntbPsv.TabIndex = index++;
        }

        /// <summary>
        /// TextBox,ComboBox関連のイベントモジュールハンドル
        /// </summary>
        private void InitEvent() {

            //btnClear_Click,btnClear_EnabledChanged
            btnAirFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            // The four Browse buttons share one handler and the four Clear buttons share another,
            // so those handlers must tell the category apart from the sender.
            btnAirFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);

            btnCellFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnCellFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);

            btnBackgroundFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnBackgroundFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);

            btnSampleFileClear.Click += new EventHandler(btnCategoryFileClear_Click);
            btnSampleFileBrowse.Click += new EventHandler(btnCategoryFileBrowse_Click);

            btnCounterFile.Click += new EventHandler(btnCounterFile_Click);

            //ｸﾘｱボタンを押した時,clsClear
            btnCategoryClear.Click += new EventHandler(btnCategoryClear_Click);
            //参照ボタンを押した時
            btnOutputBrowse.Click += new EventHandler(btnOutputFileBrowse_Click);

            //除外ボタンを押した時
            btnSubtract.Click += btnSubtract_Click;

            //平均ボタンを押した時
            btnAverage.Click += new EventHandler(btnAverage_Click);




            //比例定数
            ntbPsv.Leave += new EventHandler(ntbPsv_Leave);
            // ntbPsv has its own Enter and Leave handlers, while ntbFactor and txtOutput share
            // ControlEnter with different Leave handlers.
            ntbPsv.Enter += new EventHandler(ntbCheckValue_Enter);

            //補正係数
            ntbFactor.Enter += new EventHandler(ControlEnter);
            ntbFactor.Leave += new EventHandler(NudLeave);

            //コンボボックス値描画
            cmbFacility.SelectedIndexChanged += new EventHandler(cmbFacility_SelectedIndexChanged);
            // I0 and I1 share one handler, which must use the sender to tell which column changed.
            cmbColI0.SelectedIndexChanged += new EventHandler(cmbCol_SelectedIndexChanged);
            cmbColI1.SelectedIndexChanged += new EventHandler(cmbCol_SelectedIndexChanged);

            //WCEでは、比例定数、補正係数で使用していました。
            rdbUseFactor.CheckedChanged += new EventHandler(rdbPsvFactor_CheckedChange);
            // Both radio buttons use the same handler. When the choice flips, one button unchecks
            // and the other checks, so the handler runs twice for one user change.
            rdbUsePsv.CheckedChanged += new EventHandler(rdbPsvFactor_CheckedChange);


            //カテゴリファイル
            dgvSampleFile.CellEnter += new DataGridViewCellEventHandler(dgvSampleFile_CellEnter);
            // The Sample grid differs from the other three: it has a CellEnter handler and its own
            // CellValueChanged handler, because Sample data is held in m_cCategorySample instead
            // of CategoryData.
            dgvSampleFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);
            dgvSampleFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            dgvSampleFile.CellValueChanged += new DataGridViewCellEventHandler(dgvSampleFile_CellValueChanged);
            dgvSampleFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);
            dgvSampleFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            // The drag-enter check comes from a shared utility, while the drop itself is handled
            // by this control's own handler.
            dgvSampleFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgvSampleFile.Leave += new EventHandler(DgvLeave);

            //カテゴリファイル(BKG(前磁界))
            dgvBackgroundFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);
            // Background, Cell and Air grids get an identical set of handlers, including one
            // shared CellValueChanged handler.
            dgvBackgroundFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            dgvBackgroundFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);
            dgvBackgroundFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvBackgroundFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgvBackgroundFile.Leave += new EventHandler(DgvLeave);
            dgvBackgroundFile.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);

            //カテゴリファイル(CELL)
            dgvCellFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);
            dgvCellFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            dgvCellFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);
            dgvCellFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvCellFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgvCellFile.Leave += new EventHandler(DgvLeave);
            dgvCellFile.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);

            //カテゴリファイル(AIR)
            dgvAirFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvEdit_CellFormatting);
            dgvAirFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            dgvAirFile.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvFile_EditingControlShowing);
            dgvAirFile.DragDrop += new DragEventHandler(dgvCategoryFile_DragDrop);
            dgvAirFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgvAirFile.Leave += new EventHandler(DgvLeave);
            dgvAirFile.CellValueChanged += new DataGridViewCellEventHandler(dgvCategoryFile_CellValueChanged);


            //カテゴリ一覧
            dgvCategory.CellContentClick += new DataGridViewCellEventHandler(dgvCategory_CellContentClick);
            // Fires whenever the current cell moves, including moves caused by code as well as by
            // user clicks.
            dgvCategory.CurrentCellChanged += new EventHandler(dgvCategory_CurrentCellChanged);

            // All five grids share DgvLeave for the moment they lose focus.
            dgvCategory.Leave += new EventHandler(DgvLeave);
            dgvCategory.CellValueChanged += new DataGridViewCellEventHandler(dgvCategory_CellValueChanged);

            //画像保存ファイルパス
            this.txtOutput.Enter += new EventHandler(ControlEnter);
            this.txtOutput.Leave += new EventHandler(ControlLeave);
            // The output text box accepts dropped items: the shared handler screens the drag, and
            // txtDir_DragDrop takes the drop.
            this.txtOutput.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            this.txtOutput.DragDrop += new DragEventHandler(txtDir_DragDrop);
        }

        /// <summary>
        /// 施設名を更新
        /// </summary>
        public void SetFacility() {

            clsGuiUtil.BeginUpdate(cmbFacility);
            // InvokeRequired is true when the caller is not on the thread that created the form.
            // Each Items operation is then marshalled separately to that thread.
            if (FORM_MAIN.InvokeRequired) {
                FORM_MAIN.Invoke((MethodInvoker)(() => cmbFacility.Items.Clear())); //コントロールを作成したスレッド以外からコントロールを操作する場合にはInvokeを使用
                FORM_MAIN.Invoke((MethodInvoker)(() => cmbFacility.Text = DEF_STR));
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.Count; i++) {
                    // Invoke blocks until the lambda has run, so the shared loop variable i still
                    // holds the current index when the lambda reads it. The facility list itself
                    // is read on the calling thread.
                    FORM_MAIN.Invoke((MethodInvoker)(() => cmbFacility.Items.Add(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].Name)));
                }
            } else {
                // On the UI thread the same steps run directly, inside the BeginUpdate/EndUpdate
                // pair that suppresses redraws while items are replaced.
                cmbFacility.Items.Clear();
                cmbFacility.Text = DEF_STR;
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.Count; i++) {
                    cmbFacility.Items.Add(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].Name);
                }
            }
            clsGuiUtil.EndUpdate(cmbFacility);
        }

        /// <summary>
        /// リロード
        /// </summary>
        public void Load() {

            //共通条件設定からデータ取得
            SetConditionToConfig();

            //データからコントロールに設定
            SetControlToCondition();
        }

        /// <summary>
        /// データからコントロールに設定
        /// </summary>
        private void SetControlToCondition() {

            // -1 means no match was found. Assigning it clears the selection: a stored facility
            // name that is no longer in the list leaves the combo unselected. A null Facility
            // leaves the combo untouched.
            int index = -1;

            //施設名
            if (m_cSubtraction.Facility != null) {
                for (int i = 0; i < cmbFacility.Items.Count; i++) {
                    // string.Equals is an ordinal, case-sensitive comparison, so the names must
                    // match exactly.
                    if (m_cSubtraction.Facility.Name.Equals(cmbFacility.Items[i].ToString())) {
                        index = i;
                        break;
                    }
                }
                // InitEvent has already attached cmbFacility_SelectedIndexChanged, so that handler
                // runs here, before the I0 and I1 combos are searched.
                cmbFacility.SelectedIndex = index;
            }
            //マルチカラム(I0)
            index = -1;
            if (m_cSubtraction.ColCounter0 != null) {
                for (int i = 0; i < cmbColI0.Items.Count; i++) {
                    // The same exact-name search as for the facility, applied to the I0 column
                    // items.
                    if (m_cSubtraction.ColCounter0.Name.Equals(cmbColI0.Items[i].ToString())) {
                        index = i;
                        break;
                    }
                }
                cmbColI0.SelectedIndex = index;
            }
            //マルチカラム(I1)
            index = -1;
            if (m_cSubtraction.ColCounter1 != null) {
                for (int i = 0; i < cmbColI1.Items.Count; i++) {
                    // The same exact-name search again, for the I1 column items.
                    if (m_cSubtraction.ColCounter1.Name.Equals(cmbColI1.Items[i].ToString())) {
                        index = i;
                        break;
                    }
                }
                cmbColI1.SelectedIndex = index;
            }

            //フォルダ名,Io,I1,Multiデータ
            SetControlToCounterFileData();


            //比例定数、補正係数の使用可否
            rdbUsePsv.Checked = m_cSubtraction.PsvFlg;
            // The two radio buttons are set as opposites. PsvFlg true checks rdbUsePsv and
            // unchecks rdbUseFactor, raising rdbPsvFactor_CheckedChange for each button whose
            // state changes.
            rdbUseFactor.Checked = !m_cSubtraction.PsvFlg;

            //比例定数
            ntbPsv.Value = (decimal)(m_cSubtraction.Psv);

            //補正係数
            ntbFactor.Value = (decimal)(m_cSubtraction.Phi);

            //出力先
            txtOutput.Text = m_cSubtraction.Output;

            //画像(エアー(AIR) , キャッシュ(Cell) , バックグラウンド(前磁界,BKG))
            string strErrMsg = "";
            // These locals are reused for all three categories and are reset before each call,
            // because CheckCategoryDataEnableRow writes to them through ref.
            bool bRet = true;
            clsCategoryDataInfo cCatDatInf = null;

            //エアー(AIR)
            if (m_cSubtraction.Air != null) {
                // A category with an empty file name is skipped entirely, so its m_arrDgvRowEnable
                // slot keeps whatever value it had before.
                if (m_cSubtraction.Air.File.Length > 0) {
                    dgvCategoryFile_Set(dgvAirFile, emFileCategory.Air, m_cSubtraction);

                    strErrMsg = "";
                    cCatDatInf = null;
                    bRet = CheckCategoryDataEnableRow(m_cSubtraction.Air.File, emFileCategory.Air, ref cCatDatInf, ref strErrMsg);
                    // Slot 1 is the Air row, matching GetIndexToDgvRow(emFileCategory.Air). The
                    // error text collected in strErrMsg is not shown here.
                    m_arrDgvRowEnable[1] = bRet;

                    if (cCatDatInf != null) {
                        //初期化前の値が残っているので、再度、再描画する
                        if (!(GetCategoryDataInfo(cCatDatInf.Category).Equals(cCatDatInf))) {
                            FORM_MAIN.SendCategoryDataToOtherControl(cCatDatInf, emTabMainIndex.Subtract_2);
                        }
                    }
                }
            }

            //キャッシュ(Cell)
            if (m_cSubtraction.Cell != null) {
                if (m_cSubtraction.Cell.File.Length > 0) {
                    dgvCategoryFile_Set(dgvCellFile, emFileCategory.Cell, m_cSubtraction);

                    strErrMsg = "";
                    cCatDatInf = null;
                    bRet = CheckCategoryDataEnableRow(m_cSubtraction.Cell.File, emFileCategory.Cell, ref cCatDatInf, ref strErrMsg);
                    // Slot 2 is the Cell row, following the same check-and-forward steps as Air.
                    m_arrDgvRowEnable[2] = bRet;

                    if (cCatDatInf != null) {
                        //初期化前の値が残っているので、再度、再描画する
                        if (!(GetCategoryDataInfo(cCatDatInf.Category).Equals(cCatDatInf))) {
                            FORM_MAIN.SendCategoryDataToOtherControl(cCatDatInf, emTabMainIndex.Subtract_2);
                        }
                    }
                }
            }

            //バックグラウンド(前磁界,BKG)
            if (m_cSubtraction.Background != null) {
                if (m_cSubtraction.Background.File.Length > 0) {
                    dgvCategoryFile_Set(dgvBackgroundFile, emFileCategory.Background, m_cSubtraction);

                    strErrMsg = "";
                    cCatDatInf = null;
                    bRet = CheckCategoryDataEnableRow(m_cSubtraction.Background.File, emFileCategory.Background, ref cCatDatInf, ref strErrMsg);
                    // Slot 3 is the Background row. Dark (slot 0) and Sample (slot 4) are not
                    // touched by this method.
                    m_arrDgvRowEnable[3] = bRet;

                    if (cCatDatInf != null) {
                        //初期化前の値が残っているので、再度、再描画する
                        if (!(GetCategoryDataInfo(cCatDatInf.Category).Equals(cCatDatInf))) {
                            FORM_MAIN.SendCategoryDataToOtherControl(cCatDatInf, emTabMainIndex.Subtract_2);
                        }
                    }
                }
            }


            // Runs after all three rows are checked, so the grid redraw and the enabled states
            // reflect the final slot values.
            dgvCategory_SetAll(true);
            dgvCategory_SetEnable();

        }


        /// <summary>
        /// カテゴリー、使用フラグ、フォルダ名がDataGridViewに設定された状態になるので、
        /// それ以外の値を、該当行に入力する。また、描画する。
        /// </summary>
        private void SetControlToCounterFileData() {

            // Redrawing of dgvCategory is suspended until EndUpdate below, so the per-row cell
            // writes appear all at once.
            clsGuiUtil.BeginUpdate(dgvCategory);

            //フォルダ名,Io,I1,Multiデータ
            dgvCategory_CounterFileSet();

            //ファイル情報番号,選択可否
            string strCounterFileNo = "";
            string[] arrCounterFilesCmbItem = new string[dgvCategory.Rows.Count];

            for (int i = 0; i < dgvCategory.Rows.Count; i++) {

                strCounterFileNo = "";
                // Row i maps to a category through GetFileCategoryToDgvRow. Row 4 returns
                // m_cCategorySample, and every other row comes from CategoryData.
                clsCategoryDataInfo cCatDatInf = GetCategoryDataToDgvRow(i);

                if (cCatDatInf.CounterFile != null) {
                    if (cCatDatInf.CounterFile.Length > 0) {
                        clsCounterFileInfo cCntFilInf = CategoryData.GetCounterFileInfo(cCatDatInf.CounterFile, emCounterFileSearch.Both);
                        if (cCntFilInf != null) {
                            // The counter file number is shown as two digits: No 3 becomes "03",
                            // and No 12 stays "12".
                            strCounterFileNo = String.Format("{0:00}", cCntFilInf.No);
                            if (CheckCounterFileNo(strCounterFileNo)) {
                                //ファイルが格納されている場合,選択可否をFalse
                                if (cCatDatInf.FileLoad) { //ローカルファイル条件設定情報
                                    m_arrDgvRowEnable[i] = false;
                                }
                            }
                        }
                    }
                }

                //ファイル情報番号
                dgvCategory.Rows[i].Cells[3].Value = strCounterFileNo;
            }
            lblFileNum_SetText(lblCounterFileNum, CounterFiles.Count, false);

            // The tooltips are rebuilt after EndUpdate, once the grid has been redrawn.
            clsGuiUtil.EndUpdate(dgvCategory);

            //カウンタファイルのツールチップ設定
            SetCounterFileInTtp();
        }

        private clsCategoryDataInfo GetCategoryDataInfo(emFileCategory emCat) {

            clsCategoryDataInfo cCatDatInf = null;
            // Sample data is held locally in m_cCategorySample; every other category is looked up
            // in the shared CategoryData.
            if (emCat.Equals(emFileCategory.Sample)) {
                cCatDatInf = m_cCategorySample;
            } else {
                cCatDatInf = CategoryData.GetCategoryDataInfo(emCat);
            }
            return cCatDatInf;
        }

        /// <summary>
        /// DgvRow順に該当するfileCategoryを返却する
        /// </summary>
        /// <param name="iIndex">DataGridViewKisyaku行</param>
        /// <returns>emFileCategory</returns>
        private emFileCategory GetFileCategoryToDgvRow(int iIndex) {

            emFileCategory emCat = emFileCategory.None;
            // The inverse of GetIndexToDgvRow for rows 0 to 4. Any other index returns
            // emFileCategory.None.
            switch (iIndex) {
                case 0:
                    emCat = emFileCategory.Dark;
                    break;
                case 1:
                    emCat = emFileCategory.Air;
                    break;
                case 2:
                    emCat = emFileCategory.Cell;
                    break;
                case 3:
                    emCat = emFileCategory.Background;
                    break;
                case 4:
                    emCat = emFileCategory.Sample;
                    break;
            }
            return emCat;
        }

        /// <summary>
        /// カテゴリに対応するDgvのindexを返却する
        /// </summary>
        /// <param name="emCat"></param>
        /// <returns></returns>
        private int GetIndexToDgvRow(emFileCategory emCat) {
            int iIndex = -1;
            // Any category outside the five listed, such as None, yields -1, so callers must not
            // use the result as a row index without checking it.
            switch (emCat) {
                case emFileCategory.Dark:
                    iIndex = 0;
                    break;
                case emFileCategory.Air:
                    iIndex = 1;
                    break;
                case emFileCategory.Cell:
                    iIndex = 2;
                    break;
                case emFileCategory.Background:
                    iIndex = 3;
                    break;
                case emFileCategory.Sample:
                    iIndex = 4;
                    break;
            }
            return iIndex;
        }

        /// <summary>
        /// DgvRowに相当する処理情報を返却
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        private clsCategoryDataInfo GetCategoryDataToDgvRow(int iIndex) {

            clsCategoryDataInfo cCatDatInf = null;
            emFileCategory emCat = emFileCategory.None;
            // Combines the two lookups: for example row 2 maps to Cell and then to CategoryData's
            // Cell entry.
            emCat = GetFileCategoryToDgvRow(iIndex);
            cCatDatInf = GetCategoryDataInfo(emCat);
            return cCatDatInf;
        }

        /// <summary>
        /// 平均処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwAverage_DoWork(object sender, DoWorkEventArgs e) {
            var worker = (BackgroundWorker)sender;
            // DoWork runs on a thread-pool thread, and the same sender and e are passed on so the
            // called method can report progress or set e.Result.
            funcAverage(sender, e);
        }

        /// <summary>
        /// 減算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwSubtraction_DoWork(object sender, DoWorkEventArgs e) {
            var worker = (BackgroundWorker)sender;
            // Same pattern as the averaging worker, handing the work to funcSubtract on the
            // background thread.
            funcSubtract(sender, e);
        }
    }
}
