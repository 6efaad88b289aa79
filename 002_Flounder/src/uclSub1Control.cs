/*
 * Lets the user pick one background .dat file, a list of sample .dat files, an output folder and a
 * conversion factor, then hands them to the main form's prcSubtract1 to run the subtraction. The
 * working state lives in m_cBackground and m_arrSubSample. Both grids are redrawn from those
 * fields, and after each browse, drop, edit, delete or clear SetConfigToCondition copies them into
 * the shared config. Init must run first to store the main form, setup, log and plot references
 * and to attach the event handlers; Load then reads the config back into the fields and controls.
 * On Subtract, the entries are checked, copied into a new condition object with a full output path
 * for each sample, logged, and run while the main form's buttons are locked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Sub_1 タブ: Background 1 つと Sample 複数の .dat から I = (S*mS - B*mB)/CF を出力する。
    /// 減算そのものは Autorun と同じ fmMain.prcSubtract1 (funcAutoSubtract1) で行う。
    /// </summary>
    public partial class uclSub1Control : UserControl
    {
        #region Constant

        /// <summary>
        /// Placeholder shown in the sample count label when the list is empty, and in the
        /// background row's Conc cell, since the background has no concentration.
        /// </summary>
        private const string DEF_STR = "---";
        /// <summary>
        /// Extension that every background and sample path must end with to pass CheckDatFileEntry.
        /// </summary>
        private const string EXTENSION_DAT = ".dat";

        #endregion

        #region ToolTip

        private ToolTip ttpBtn;

        #endregion

        #region Control

        private GroupBox grpBase;
        private Label label54;
        private Panel pnlOutput;
        private Button btnOutputBrowse;
        private TextBox txtOutput;
        private GroupBox grpFile;
        private Button btnBackgroundClear;
        private Button btnBackgroundBrowse;
        private DataGridView dgSubBkFile;
        private DataGridViewTextBoxColumn clBkId;
        private DataGridViewImageColumn clBkUnit;
        private DataGridViewTextBoxColumn clBkFile;
        private DataGridViewTextBoxColumn clBkConc;
        private DataGridViewTextBoxColumn clBkMulti;
        private GroupBox grpSample;
        private Label lblSampleNum;
        private Button btnSampleBrowse;
        private DataGridView dgSmplFile;
        private DataGridViewTextBoxColumn clId;
        private DataGridViewImageColumn clUnit;
        private DataGridViewTextBoxColumn clFile;
        private DataGridViewTextBoxColumn clConc;
        private DataGridViewTextBoxColumn clMulti;
        private Button btnSampleClear;
        private Button btnSampleDel;
        private Label lblCalFactor;
        private NumericUpDown ntbSub1CalFactor;
        private Button btnSubtract;

        #endregion

        #region グローバル変数
        /// <summary>
        /// Set by Init and null before it. Used for status text, button locking, unit icons,
        /// drop-path parsing and the subtraction run itself.
        /// </summary>
        fmMain FORM_MAIN = null;  //メインフォーム

        /// <summary>
        /// Source of the config object (CLS_CONF_PRC.CONFIG_INFO), the AUTORUN_ON flag and the
        /// extension given to subtract output files.
        /// </summary>
        clsSetup CLS_SETUP = null; //セットアップ クラス
        clsLog   CLS_LOG   = null;  //ログ クラス
        uclPlot UCL_PLOT   = null;  //プロットユーザーコントロール

        //減算条件 (Subtract ボタンで画面から作る)
        clsSubtractCondition1Info m_cSubtraction = new clsSubtractCondition1Info();

        //画面の Background / Sample (Config Sub1Background / Sub1Samples と対)
        clsSubtractFile m_cBackground = new clsSubtractFile();
        /// <summary>
        /// Row i of dgSmplFile mirrors element i of this list. dgSmplFile_SetAll resets each Id to
        /// its row index, and the delete and cell-edit handlers index this list by grid row, so the
        /// two must stay in the same order.
        /// </summary>
        List<clsSubtractSample> m_arrSubSample = new List<clsSubtractSample>();

        //データ数違いで減算しなかった Sample
        List<string> m_arrSubtractSampeErr = new List<string>();

        bool m_bDebug = false;

        /// <summary>
        /// Loaded from the config as an int and written back the same way, and passed unchanged
        /// into the subtraction condition; no control in this class changes it.
        /// </summary>
        clsImgAggrPrj.emAbsBaseType m_emConversionFactorType = clsImgAggrPrj.emAbsBaseType.Verification;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public uclSub1Control()
        {
            InitializeComponent();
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
        public void Init(fmMain frm, uclPlot uclPlt, clsSetup cSet, clsLog cLog, bool bDebug)
        {
            // The references are kept for the control's lifetime. Init clears the fields and grids
            // but does not read the config; Load does that.
            FORM_MAIN = frm;
            CLS_SETUP = cSet;
            CLS_LOG   = cLog;
            UCL_PLOT  = uclPlt;
            m_bDebug  = bDebug;

            // A fixed runtime width that overrides the designer size.
            Width = 575;
            grpBase.Width = 548;

            txtOutput.Text = "";
            m_cBackground = new clsSubtractFile();
            m_arrSubSample.Clear();
            // With a fresh clsSubtractFile the background File is empty, so dgSubBkFile_Set leaves
            // the background grid with no rows.
            dgSubBkFile_Set();
            dgSmplFile_SetAll();
            lblSampleNum.Text = DEF_STR;
            // The conversion factor starts at 1 until Load copies the configured value.
            ntbSub1CalFactor.Value = 1;

            // Delays are in milliseconds: one second before the tip shows, and it hides after ten
            // seconds.
            ttpBtn.InitialDelay = 1000;
            ttpBtn.ReshowDelay = 1000;
            ttpBtn.AutoPopDelay = 10000;
            ttpBtn.ShowAlways = true;
            ttpBtn.SetToolTip(this.btnOutputBrowse, "Browse");

            //Sample は F2 編集のみ
            dgSmplFile.EditMode = DataGridViewEditMode.EditOnF2;

            SetTabIndex();
            // Handlers are attached with +=, so each call to Init adds another subscription and
            // each click would then run its handler again; Init is meant to be called once.
            InitEvent();
        }

        /// <summary>
        /// Tabオーダー
        /// </summary>
        private void SetTabIndex()
        {
            // The counter restarts at 0 for each container, because TabIndex only orders controls
            // that share a parent. grpBase and btnSubtract are ordered on the control itself, the
            // next block inside grpBase, and so on.
            int iTabIndex = 0;
            grpBase.TabIndex = iTabIndex++;
            btnSubtract.TabIndex = iTabIndex++;

            iTabIndex = 0;
            pnlOutput.TabIndex = iTabIndex++;
            grpFile.TabIndex = iTabIndex++;
            grpSample.TabIndex = iTabIndex++;
            ntbSub1CalFactor.TabIndex = iTabIndex++;

            iTabIndex = 0;
            txtOutput.TabIndex = iTabIndex++;
            btnOutputBrowse.TabIndex = iTabIndex++;

            iTabIndex = 0;
            dgSubBkFile.TabIndex = iTabIndex++;
            btnBackgroundBrowse.TabIndex = iTabIndex++;
            btnBackgroundClear.TabIndex = iTabIndex++;

            iTabIndex = 0;
            dgSmplFile.TabIndex = iTabIndex++;
            btnSampleBrowse.TabIndex = iTabIndex++;
            btnSampleClear.TabIndex = iTabIndex++;
            btnSampleDel.TabIndex = iTabIndex++;
        }

        /// <summary>
        /// イベント設定
        /// </summary>
        private void InitEvent()
        {
            // The browse, clear and delete handlers each update the fields, redraw the grid and
            // then save to the config.
            btnOutputBrowse.Click += new EventHandler(btnFolderBrowse_Click);
            btnBackgroundBrowse.Click += new EventHandler(btnBackgroundBrowse_Click);
            btnBackgroundClear.Click += new EventHandler(btnBackgroundClear_Click);
            btnSampleBrowse.Click += new EventHandler(btnSampleBrowse_Click);
            btnSampleClear.Click += new EventHandler(btnSampleClear_Click);
            btnSampleDel.Click += new EventHandler(btnSampleDel_Click);
            btnSubtract.Click += new EventHandler(btnSubtract_Click);

            // The output box accepts a dropped path, and leaving it saves the text to the config.
            txtOutput.Enter += new EventHandler(clsGuiUtil.control_Enter);
            txtOutput.Leave += new EventHandler(ControlLeave);
            txtOutput.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            txtOutput.DragDrop += new DragEventHandler(txtDir_DragDrop);
            ntbSub1CalFactor.Enter += new EventHandler(clsGuiUtil.control_Enter);
            // Two Leave handlers run in the order they were attached: the generic number-box
            // handler first, then ControlLeave, which saves the value.
            ntbSub1CalFactor.Leave += new EventHandler(clsGuiUtil.ntb_Leave);
            ntbSub1CalFactor.Leave += new EventHandler(ControlLeave);

            //Background
            dgSubBkFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            // Both grids share the same handlers, which tell them apart by sender or by grid name.
            dgSubBkFile.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);
            dgSubBkFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgSubBkFile.DragDrop += new DragEventHandler(dgvFile_DragDrop);
            // PreviewKeyDown sends the Delete key to the clear or delete buttons.
            dgSubBkFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvFile_PreviewKeyDown);
            //Sample
            dgSmplFile.CellParsing += new DataGridViewCellParsingEventHandler(dgvEdit_CellParsing);
            dgSmplFile.CellEndEdit += new DataGridViewCellEventHandler(dgvFile_CellEndEdit);
            dgSmplFile.DragEnter += new DragEventHandler(clsGuiUtil.dgv_DragEnter);
            dgSmplFile.DragDrop += new DragEventHandler(dgvFile_DragDrop);
            dgSmplFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvFile_PreviewKeyDown);
        }
        #endregion

        #region Config

        /// <summary>
        /// ユーザーコントロールの設定を読み直す
        /// </summary>
        public new void Load()
        {
            // Order matters. The fields are filled from the config first, then the controls are
            // drawn from those fields, together with the output folder and conversion factor read
            // straight from the config.
            SetConditionToConfig();
            SetControlToCondition();
        }

        /// <summary>
        /// Config の Sub1 設定を画面の Background / Sample に取り込む
        /// </summary>
        private void SetConditionToConfig()
        {
            // Only reads the config. The method name aside, it copies config data into this
            // control's fields.
            clsConfig cConf = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO;

            // Reset first, so a config with no background leaves an empty entry rather than the
            // previous one.
            m_cBackground = new clsSubtractFile();
            if (cConf.Sub1Background != null)
            {
                // A null File becomes "". Conc is -1 because a background has no concentration;
                // the grid shows DEF_STR instead.
                m_cBackground = new clsSubtractFile(cConf.Sub1Background.File ?? "", -1, cConf.Sub1Background.Multi);
            }

            m_arrSubSample.Clear();
            if (cConf.Sub1Samples != null)
            {
                for (int i = 0; i < cConf.Sub1Samples.Count; i++)
                {
                    // Entries with a null or empty file are skipped, so no blank sample rows are
                    // created.
                    if (string.IsNullOrEmpty(cConf.Sub1Samples[i].File)) continue;
                    // ConvSubtractSample sets Id to the current list count, so Ids follow load
                    // order: the third kept entry gets Id 2.
                    m_arrSubSample.Add(ConvSubtractSample(cConf.Sub1Samples[i].File, cConf.Sub1Samples[i].Conc, cConf.Sub1Samples[i].Multi));
                }
            }
            // The stored int is cast straight back to the enum.
            m_emConversionFactorType = (emAbsBaseType)cConf.ConversionFactorType;
        }

        /// <summary>
        /// Config と画面の Background / Sample をコントロールに表示する
        /// </summary>
        private void SetControlToCondition()
        {
            clsConfig cConf = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO;

            // A null folder shows as an empty box.
            txtOutput.Text = cConf.Sub1OutputFolder ?? "";
            // 未設定 (0) は 1
            decimal dCf = (cConf.ConversionFactor > 0) ? (decimal)cConf.ConversionFactor : 1m;
            // Setting a NumericUpDown value outside Minimum..Maximum throws, so the value is
            // clamped. A stored 0 becomes 1 on the line above, and a value above Maximum becomes
            // Maximum.
            ntbSub1CalFactor.Value = Math.Max(ntbSub1CalFactor.Minimum, Math.Min(ntbSub1CalFactor.Maximum, dCf));

            dgSubBkFile_Set();
            dgSmplFile_SetAll();
        }

        /// <summary>
        /// 画面の設定を Config へ (終了時の saveConfig がこれを保存する)
        /// </summary>
        private void SetConfigToCondition()
        {
            clsConfig cConf = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO;

            // Runs after every change. It rebuilds Sub1Background and Sub1Samples as new
            // clsSubtractFile objects from the field values, so the config does not hold the
            // objects this control keeps editing.
            cConf.Sub1OutputFolder = txtOutput.Text.Trim();
            cConf.Sub1Background = new clsSubtractFile(m_cBackground.File, m_cBackground.Conc, m_cBackground.Multi);
            cConf.Sub1Samples = new List<clsSubtractFile>();
            for (int i = 0; i < m_arrSubSample.Count; i++)
            {
                cConf.Sub1Samples.Add(new clsSubtractFile(m_arrSubSample[i].File, m_arrSubSample[i].Conc, m_arrSubSample[i].Multi));
            }
            // The decimal from the number box is stored in the config as a double.
            cConf.ConversionFactor = decimal.ToDouble(ntbSub1CalFactor.Value);
            cConf.ConversionFactorType = (int)m_emConversionFactorType;
        }

        /// <summary>
        /// 画面の内容から減算条件を作る (出力ファイルは clsOutputSubtract と同じ 出力先\stem_sub.dat)
        /// </summary>
        private void SetSubtractionData()
        {
            // A new condition each run, so samples from an earlier run are not carried over.
            m_cSubtraction = new clsSubtractCondition1Info();
            m_cSubtraction.Output = txtOutput.Text.Trim();
            m_cSubtraction.ConversionFactor = decimal.ToDouble(ntbSub1CalFactor.Value);
            m_cSubtraction.ConversionFactorType = m_emConversionFactorType;
            // The background passes only its file and Multi; its Conc of -1 is not used here.
            m_cSubtraction.SetBackground(m_cBackground.File, m_cBackground.Multi);

            // sPath is put in front of each sample's output name below. For a sample
            // "C:\data\s01.dat", the output becomes sPath + "s01" +
            // CLS_SETUP.SubtractFileExtension.
            string sPath = clsCommonUtil.chkPathEnd(m_cSubtraction.Output);
            // ConvertAll builds new sample objects, so later grid edits don't change the condition
            // that is about to run. Each new sample gets Id = m_arrSubSample.Count, which is the
            // same for all of them, so the loop below renumbers them.
            m_cSubtraction.Samples = m_arrSubSample.ConvertAll(s => ConvSubtractSample(s.File, s.Conc, s.Multi)).ToArray();
            for (int i = 0; i < m_cSubtraction.Samples.Length; i++)
            {
                // Sets the Id to the array position: 0, 1, 2, ...
                m_cSubtraction.Samples[i].Id = i;
                m_cSubtraction.Samples[i].Output = sPath + m_cSubtraction.Samples[i].Output;
            }
        }
        #endregion

        #region 入力チェック

        /// <summary>
        /// Subtract 実行前のチェック (メッセージは全部まとめて返す)
        /// </summary>
        private bool CheckEntryData(ref string retErr)
        {
            // Keeps checking after a failure and joins all messages into retErr, so the user sees
            // every problem in one dialog.
            bool blRet = true;
            retErr = "";

            // The flag is false here for the output folder and true for the .dat files in
            // CheckDatFileEntry.
            int iRet = clsCommonUtil.CheckFileDirEntry(txtOutput.Text.Trim(), false);
            // A nonzero result means an error. The bits are tested separately, so both the "no
            // input" and "invalid" messages can be added.
            if (0 != iRet)
            {
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eNoInput))
                {
                    retErr += "- Please enter the [Output path].\r\n";
                }
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eExpectWrong))
                {
                    retErr += "- Input the [Output path] is invalid.\r\n";
                }
                blRet = false;
            }

            // sErr can be reused because CheckDatFileEntry clears it at the start of each call.
            string sErr = "";
            if (!CheckDatFileEntry("Background", m_cBackground.File, ref sErr))
            {
                retErr += sErr;
                blRet = false;
            }

            // With an empty list this message is added and the loop below adds nothing.
            if (m_arrSubSample.Count == 0)
            {
                retErr += "- Please entry the [Sample file].\r\n";
                blRet = false;
            }
            // Each bad sample adds its own line: two bad files give two lines.
            for (int i = 0; i < m_arrSubSample.Count; i++)
            {
                if (!CheckDatFileEntry("Sample", m_arrSubSample[i].File, ref sErr))
                {
                    retErr += sErr;
                    blRet = false;
                }
            }
            return blRet;
        }

        /// <summary>
        /// .dat ファイルの入力チェック
        /// </summary>
        private bool CheckDatFileEntry(string sCategory, string sDatFile, ref string retErr)
        {
            // Checks run in order (no input, invalid path, wrong extension) and only the first
            // failure is reported. The method returns true exactly when no message was set.
            retErr = "";
            int iRet = clsCommonUtil.CheckFileDirEntry(sDatFile, true);
            if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eNoInput))
            {
                retErr = string.Format("- Please entry the [{0} file].\r\n", sCategory);
            }
            else if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eExpectWrong))
            {
                retErr = string.Format("- Input the [{0} file] is invalid.[{1}]\r\n", sCategory, sDatFile);
            }
            else if (!clsCommonUtil.checkFileExtension(sDatFile, EXTENSION_DAT))
            {
                retErr = string.Format("- Input the [{0} file] extension is different.[{1}]\r\n", sCategory, sDatFile);
            }
            return retErr.Length == 0;
        }
        #endregion

        #region Subtract

        /// <summary>
        /// 減算ボタンクリック
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            List<string> arrLOGFile = new List<string>();
            string sErrMsg = "";

            // 実行条件チェック
            if (!CheckEntryData(ref sErrMsg))
            {
                // Returns before any state changes, so nothing is written to m_cSubtraction or the
                // config.
                clsCommonUtil.showMsg(sErrMsg, (int)emMessageChoice.OK);
                return;
            }

            string sMsg = "Do you want to start the Subtraction process?";
            // Answering No also returns before SetSubtractionData, so m_cSubtraction keeps the
            // previous run's content.
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // 画面の条件を m_cSubtraction へ
            SetSubtractionData();

            FORM_MAIN.SetStatuslbl("Subtraction...");

            // The log is built from m_cSubtraction, so SetSubtractionData must run before this
            // line.
            SetSubtractionLog(ref arrLOGFile);
            CLS_LOG.Write(arrLOGFile.ToArray());

            // Locks the main form's buttons for the run. The unlock call below runs whether
            // prcSubtract1 returns true or false.
            FORM_MAIN.LockBtn(false, false, true);

            // Repaints now so the status text shows before prcSubtract1 runs on this thread.
            this.Refresh();

            // Autorun の Subtract_1 と同じ処理 (出力・プロットまで)
            if (FORM_MAIN.prcSubtract1(m_cSubtraction, m_arrSubtractSampeErr))
            {
                // The config is saved only when the subtraction reports success.
                SetConfigToCondition();

                // Refreshes the plot colors and redraws the selected plot tab's file list after a
                // successful run.
                UCL_PLOT.SetPlotColor();
                UCL_PLOT.DrawPlotFileList(UCL_PLOT.PlotTabSelectIndex, false);

                // データ数違いで減算しなかった試料
                FORM_MAIN.SetInformation(emInformationMode.Subtraction, "", m_arrSubtractSampeErr.ToArray());
            }

            // Unlocks the buttons after either result and sets the status to done.
            FORM_MAIN.LockBtn(true, false, true);
            FORM_MAIN.SetStatusDone();
        }

        /// <summary>
        /// ログ出力用の設定一覧
        /// </summary>
        private void SetSubtractionLog(ref List<string> retArrLog)
        {
            // Clear first so the ref list holds only these lines. The CF is formatted with 7
            // digits, and Conc and Multi with 5.
            retArrLog.Clear();
            retArrLog.Add("Subtraction1 Setting.");
            retArrLog.Add(" - Output: " + m_cSubtraction.Output);
            retArrLog.Add(" - CF: " + m_cSubtraction.ConversionFactor.ToString(clsCommonUtil.getFormatToString(7)));
            retArrLog.Add(" - Background: ");
            // The background line uses m_cBackground directly, while the sample lines below come
            // from m_cSubtraction.
            retArrLog.Add(" -- File: " + m_cBackground.File + " Multi=" + m_cBackground.Multi.ToString(clsCommonUtil.getFormatToString(5)));
            // The sample count line comes from the condition's sample array, not from the grid.
            retArrLog.Add(" - Sample: " + clsCommonUtil.getFileNumStr(m_cSubtraction.Samples.Length));
            for (int i = 0; i < m_cSubtraction.Samples.Length; i++)
            {
                string sTmp = " -- File: " + m_cSubtraction.Samples[i].File;
                sTmp += " Conc=" + m_cSubtraction.Samples[i].Conc.ToString(clsCommonUtil.getFormatToString(5));
                sTmp += " Multi=" + m_cSubtraction.Samples[i].Multi.ToString(clsCommonUtil.getFormatToString(5));
                retArrLog.Add(sTmp);
            }
        }
        #endregion

        #region Background / Sample

        /// <summary>
        /// Sample 1 件 (Output は stem_sub.dat、出力先は SetSubtractionData で付ける)
        /// </summary>
        private clsSubtractSample ConvSubtractSample(string sFile, double dConc, double dMulti)
        {
            // Id is the current list count, which is the position the sample takes if it is
            // appended. Callers that don't append (SetSubtractionData) or that reorder
            // (dgSmplFile_SetAll) renumber it.
            clsSubtractSample cData = new clsSubtractSample();
            cData.Id = m_arrSubSample.Count;
            // The unit is read from the .dat file and later used to choose the grid's unit icon.
            cData.Unit = clsDatUtil.GetUnitToDatFile(sFile);
            cData.File = sFile;
            // Only the file name without folder or extension is kept: "C:\data\s01.dat" gives
            // "s01" plus the setup's subtract extension. The output folder is added in
            // SetSubtractionData.
            cData.Output = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(sFile)) + CLS_SETUP.SubtractFileExtension;
            cData.Conc = dConc;
            cData.Multi = dMulti;
            return cData;
        }

        /// <summary>
        /// Background ファイル設定 (Multi は 1 から)
        /// </summary>
        private void EntryBackgroundFile(string sFile)
        {
            // An invalid file shows the message and keeps the previous background.
            string sErr = "";
            if (!CheckDatFileEntry("Background", sFile, ref sErr))
            {
                clsCommonUtil.showMsg(sErr, 0);
                return;
            }
            // A new background always starts with Multi 1.0 and Conc -1, whatever the old entry
            // had.
            m_cBackground = new clsSubtractFile(sFile, -1, 1.0);
            dgSubBkFile_Set();
            // Saves the new background to the config immediately.
            SetConfigToCondition();
        }

        /// <summary>
        /// Sample ファイル追加 (ソートして追加、無いファイルはまとめて表示)
        /// </summary>
        private void EntryDatFileSampleList(string[] arrFile)
        {
            // sErr first receives any sort error, then is reused to collect the names of rejected
            // files.
            string sErr = "";
            List<string> arrFileSort = new List<string>();
            // If sorting fails, no files are added.
            if (!clsCommonUtil.sortList(arrFile, ref arrFileSort, ref sErr))
            {
                clsCommonUtil.showMsg(sErr, enumMsgType.Error);
                return;
            }

            // Files are appended in sorted order after the existing entries. Nothing here checks
            // for duplicates, so a file already in the list is added again.
            foreach (string sFil in arrFileSort)
            {
                string sChk = "";
                // Valid files start with Conc 1 and Multi 1.
                if (CheckDatFileEntry("Sample", sFil, ref sChk))
                {
                    m_arrSubSample.Add(ConvSubtractSample(sFil, 1.0, 1.0));
                }
                else
                {
                    // Rejected names are collected and shown together after the loop; the valid
                    // files are still added.
                    sErr = sErr + "- " + sFil + "\r\n";
                }
            }
            if (sErr.Length > 0)
            {
                clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n" + sErr, enumMsgType.Error);
            }

            // Redraws the grid, which renumbers Ids, then saves to the config.
            dgSmplFile_SetAll();
            SetConfigToCondition();
        }

        /// <summary>
        /// The background grid has at most one row, and none when File is null or empty.
        /// </summary>
        private void dgSubBkFile_Set()
        {
            clsGuiUtil.dgv_Clear(dgSubBkFile);
            if (string.IsNullOrEmpty(m_cBackground.File))
            {
                return;
            }
            dgSubBkFile.Rows.Add();
            // The Id is fixed to "000". Cells 3 and 4 are the columns that dgvEdit_CellParsing and
            // dgvFile_CellEndEdit treat as Conc and Multi.
            dgSubBkFile.Rows[0].Cells[0].Value = "000";
            dgSubBkFile.Rows[0].Cells[1].Value = GetUnitIcon(clsDatUtil.GetUnitToDatFile(m_cBackground.File));
            dgSubBkFile.Rows[0].Cells[2].Value = m_cBackground.File;
            // Shows DEF_STR instead of the -1 Conc.
            dgSubBkFile.Rows[0].Cells[3].Value = DEF_STR;
            // Multi is shown as a string with 5 digits, while the sample grid stores its raw
            // double values.
            dgSubBkFile.Rows[0].Cells[4].Value = m_cBackground.Multi.ToString(clsCommonUtil.getFormatToString(5));
        }

        private void dgSmplFile_SetAll()
        {
            // Updates are suspended while the grid is cleared and rebuilt, and resumed after the
            // loop.
            clsGuiUtil.BeginUpdate(dgSmplFile);
            clsGuiUtil.dgv_Clear(dgSmplFile);
            for (int i = 0; i < m_arrSubSample.Count; i++)
            {
                // Ids are reset to the row index, so after a delete the numbers are continuous
                // again: deleting row 1 of 3 turns the old Id 2 into 1.
                m_arrSubSample[i].Id = i;
                dgSmplFile.Rows.Add();
                // The Id cell is the row index padded with "0" to length 3.
                dgSmplFile.Rows[i].Cells[0].Value = clsCommonUtil.getDisitNumPadding(i.ToString(), "0", 3);
                dgSmplFile.Rows[i].Cells[1].Value = GetUnitIcon(m_arrSubSample[i].Unit);
                dgSmplFile.Rows[i].Cells[2].Value = m_arrSubSample[i].File;
                // Conc and Multi are stored as double values here, not as formatted strings.
                dgSmplFile.Rows[i].Cells[3].Value = m_arrSubSample[i].Conc;
                dgSmplFile.Rows[i].Cells[4].Value = m_arrSubSample[i].Multi;
            }
            clsGuiUtil.EndUpdate(dgSmplFile);
            // An empty list shows DEF_STR instead of a count.
            if (m_arrSubSample.Count == 0)
            {
                lblSampleNum.Text = DEF_STR;
            }
            else
            {
                clsGuiUtil.lblFileNum_SetText(lblSampleNum, dgSmplFile, m_arrSubSample.Count);
            }
        }

        private Bitmap GetUnitIcon(emProcessUnit emUnit)
        {
            // A new 13×13 bitmap is passed to the main form for each call, so each row gets its
            // own icon image.
            return FORM_MAIN.GetUnitIcon(new Bitmap(13, 13), emUnit);
        }
        #endregion

        #region Event

        /// <summary>
        /// The folder dialog starts at the current text. An empty result, such as a cancel, leaves
        /// the box and config unchanged.
        /// </summary>
        private void btnFolderBrowse_Click(object sender, EventArgs e)
        {
            string sFolder = txtOutput.Text.Trim();
            string sFile = "";
            clsGuiUtil.selectFolder(sFolder, ref sFile);
            if (sFile.Length > 0)
            {
                txtOutput.Text = sFile;
                SetConfigToCondition();
            }
            txtOutput.Focus();
        }

        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while autorun is on.
            if (CLS_SETUP.AUTORUN_ON) return;

            string sPath = "";
            // The path is used only when GetDropPath returns true, and is then saved to the
            // config.
            if (fmMain.GetDropPath(e, true, ref sPath))
            {
                txtOutput.Text = sPath;
                SetConfigToCondition();
            }
        }

        /// <summary>
        /// 出力先・CF の入力確定で Config を更新
        /// </summary>
        private void ControlLeave(object sender, EventArgs e)
        {
            // Runs the generic leave handling, then saves the output folder and conversion factor.
            clsGuiUtil.control_Leave(sender, e);
            SetConfigToCondition();
        }

        private void btnBackgroundBrowse_Click(object sender, EventArgs e)
        {
            string sFile = "";
            string sErr = "";
            // The file dialog opens in the current background file's folder.
            if (clsGuiUtil.selectFileOne("dat file(*.dat)|*.dat", clsCommonUtil.getDirectoryName(m_cBackground.File), ref sFile, ref sErr))
            {
                EntryBackgroundFile(sFile);
            }
        }

        private void btnBackgroundClear_Click(object sender, EventArgs e)
        {
            // With no background row there is nothing to clear, so no question is asked.
            if (dgSubBkFile.Rows.Count == 0)
            {
                return;
            }
            // Only a Yes answer resets the background to an empty entry and saves it.
            if (clsCommonUtil.showMsg("Background file clear?", 3) == DialogResult.Yes)
            {
                m_cBackground = new clsSubtractFile();
                dgSubBkFile_Set();
                SetConfigToCondition();
            }
        }

        private void btnSampleBrowse_Click(object sender, EventArgs e)
        {
            string[] arrFile = null;
            string sErr = "";
            // The sample file dialog has no start folder.
            if (clsGuiUtil.selectFileMulti("dat file(*.dat)|*.dat", "", ref arrFile, ref sErr))
            {
                EntryDatFileSampleList(arrFile);
                dgSmplFile.Focus();
            }
        }

        private void btnSampleClear_Click(object sender, EventArgs e)
        {
            // With no samples there is nothing to clear.
            if (m_arrSubSample.Count == 0)
            {
                return;
            }
            if (clsCommonUtil.showMsg("Sample file clear?", 3) != DialogResult.Yes)
            {
                return;
            }
            m_arrSubSample.Clear();
            dgSmplFile_SetAll();
            SetConfigToCondition();
        }

        private void btnSampleDel_Click(object sender, EventArgs e)
        {
            // Needs a selected row. The grid is always rebuilt from m_arrSubSample, so the row
            // index is also the list index.
            if (m_arrSubSample.Count == 0 || dgSmplFile.SelectedRows.Count == 0)
            {
                return;
            }
            // Only the first selected row is deleted, even when several are selected.
            int idx = dgSmplFile.SelectedRows[0].Index;
            string strMsg = "Are you sure you want to delete?" + "\r\n[" + m_arrSubSample[idx].File + "]";
            if (clsCommonUtil.showMsg(strMsg, 3) == DialogResult.Yes)
            {
                m_arrSubSample.RemoveAt(idx);
                dgSmplFile_SetAll();
                SetConfigToCondition();
            }
        }

        /// <summary>
        /// ドロップ: Background は先頭の 1 ファイル、Sample は全ファイル
        /// </summary>
        private void dgvFile_DragDrop(object sender, DragEventArgs e)
        {
            // While autorun is on, drops onto either grid are ignored.
            if (CLS_SETUP.AUTORUN_ON) return;
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return;

            // The FileDrop format gives the dropped paths as a string array.
            string[] arrFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (arrFiles == null || arrFiles.Length == 0) return;

            // The background grid takes only the first dropped file and ignores the rest; the
            // sample grid takes all of them.
            if (sender == dgSubBkFile)
            {
                EntryBackgroundFile(arrFiles[0]);
            }
            else
            {
                EntryDatFileSampleList(arrFiles);
            }
        }

        private void dgvFile_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Delete asks to clear the background on the background grid, or to delete the
            // selected row on the sample grid.
            if (e.KeyCode != Keys.Delete) return;
            if (sender == dgSubBkFile)
            {
                btnBackgroundClear_Click(btnBackgroundClear, EventArgs.Empty);
            }
            else
            {
                btnSampleDel_Click(btnSampleDel, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Conc. / Multi. は 5 桁に丸める (Background は Multi. のみ)
        /// </summary>
        private void dgvEdit_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // On the background grid iIdx0 is -1, which never matches a column, so only Multi
            // (column 4) is rounded there. On the sample grid columns 3 and 4 are rounded. The
            // grid is identified by its Name string.
            DataGridView dgv = (DataGridView)sender;
            int iIdx0 = (dgv.Name == "dgSubBkFile") ? -1 : 3;
            if (e.ColumnIndex == iIdx0 || e.ColumnIndex == 4)
            {
                double num = 0;
                // Text that can't be parsed leaves num at 0.
                Double.TryParse(e.Value.ToString(), out num);
                // Rounds to 5 decimal places: 1.234567 → 123456.7 → 123457 → 1.23457.
                num = Math.Round((num * 100000), 0, MidpointRounding.AwayFromZero) / 100000;
                // ParsingApplied tells the grid to use this formatted e.Value as the cell value
                // instead of parsing the text itself.
                e.Value = num.ToString(clsCommonUtil.getFormatToString(5));
                e.ParsingApplied = true;
            }
        }

        /// <summary>
        /// 編集した Conc. / Multi. を Background / Sample に反映
        /// </summary>
        private void dgvFile_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // Only the Conc and Multi columns are copied back to the fields.
            if (e.ColumnIndex != 3 && e.ColumnIndex != 4) return;

            double dVal = 0;
            // A value that can't be parsed becomes 0.
            Double.TryParse(Convert.ToString(dgv[e.ColumnIndex, e.RowIndex].Value), out dVal);
            if (dgv == dgSubBkFile)
            {
                // On the background grid only Multi is copied; a Conc edit there is not copied to
                // m_cBackground.
                if (e.ColumnIndex == 4) m_cBackground.Multi = dVal;
            }
            else if (e.RowIndex < m_arrSubSample.Count)
            {
                // Column 3 updates Conc and column 4 updates Multi of the sample at the same row
                // index. The check above skips a row index beyond the list.
                if (e.ColumnIndex == 3) m_arrSubSample[e.RowIndex].Conc = dVal;
                else m_arrSubSample[e.RowIndex].Multi = dVal;
            }
            // Saves the config after every edit of column 3 or 4, including a background Conc edit
            // that changed no field.
            SetConfigToCondition();
        }
        #endregion
    }
}
