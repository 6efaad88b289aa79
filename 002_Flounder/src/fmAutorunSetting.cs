/*
 * Edits autorun settings in a modal dialog. The constructor fills the controls from the passed
 * values and the owner's multipliers, and attaches the event handlers only at the end. The counter
 * file list is edited in a working list. btnOK_Click checks the inputs, rebuilds the mode from the
 * controls and copies everything into the result properties. It also updates the cloned category
 * data, resetting its counter data only when the file list changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Autorun 設定フォーム: モード, ピッキング点, 減算の出力フォルダと Air/Cell/Background (.dat, 倍率),
    /// 換算係数, Subtract3 のカウンタ (施設, I0/I1, カウンタファイル, サンプルのカウンタ No.), Prefix。
    /// OK で結果のプロパティを設定する。Cancel では何も変えない (カテゴリデータは複製に対して変更する)。
    /// </summary>
    public partial class fmAutorunSetting : Form
    {
        /// <summary>
        /// These results are assigned only in btnOK_Click, so before OK they keep their
        /// initializers or defaults; CategoryData and CounterFiles are set in the constructor too.
        /// </summary>
        public emAutorunMode AutorunMode { get; private set; }
        public double Point { get; private set; }
        public string OutputPath { get; private set; } = "";
        public string AirFile { get; private set; } = "";
        public string CellFile { get; private set; } = "";
        public string BackgroundFile { get; private set; } = "";
        public double AirMulti { get; private set; } = 1;
        public double CellMulti { get; private set; } = 1;
        public double BackgroundMulti { get; private set; } = 1;
        public double ConversionFactor { get; private set; }
        public emAbsBaseType ConversionFactorType { get; private set; }
        public string SampleCounterNo { get; private set; } = "";
        public string FacilityId { get; private set; } = "";
        public string Col0Id { get; private set; } = "";
        public string Col1Id { get; private set; } = "";
        /// <summary>
        /// Holds the list given to the constructor until OK, where it is compared with
        /// m_arrCounterFile to decide whether the counter data must be rebuilt.
        /// </summary>
        public string[] CounterFiles { get; private set; }
        public clsCategoryDataAll CategoryData { get; private set; }
        public emMonitorRefine RefineMode { get; private set; }
        public string RefinePrefix { get; private set; } = "";

        private const string DAT_FILTER = "dat file(*.dat)|*.dat";

        private clsSetup CLS_SETUP = null;
        private bool m_bDebug = false;
        /// <summary>
        /// Working copy of the counter files; the counter file dialog replaces it as a whole, and
        /// SetCounterFile refreshes the controls from it.
        /// </summary>
        private List<string> m_arrCounterFile = new List<string>();

        public fmAutorunSetting(fmMain owner, clsSetup setup, clsLog log, stSetDetector det, emAutorunMode mode, clsCategoryDataAll cat,
            double dPoint, string sOutputPath, string sAirFile, string sCellFile, string sBackgroundFile, double dConversionFactor,
            emAbsBaseType emFactorType, string sPrefix, string sSampleCounterNo, string[] arrCounterFile,
            string sFacName, string sCol0Name, string sCol1Name, bool bDebug)
        {
            InitializeComponent();
            CLS_SETUP = setup;
            m_bDebug = bDebug;
            // Cloned so that the changes made on OK never reach the caller's object unless the
            // caller reads this property.
            CategoryData = cat.Clone();
            CounterFiles = (string[])arrCounterFile.Clone();
            m_arrCounterFile = new List<string>(arrCounterFile);

            // モード
            string sMode = mode.ToString();
            // The mode is decoded from its enum name: the suffix picks the radio button and the
            // "Pick" prefix the checkbox. For example PickSubtract3 checks rdbSubtract3 and
            // ckbPick, while "NoPick…" does not start with "Pick". Any other suffix falls back to
            // Average.
            rdbSubtract1.Checked = sMode.EndsWith("Subtract1");
            rdbSubtract3.Checked = sMode.EndsWith("Subtract3");
            rdbAverage.Checked = !rdbSubtract1.Checked && !rdbSubtract3.Checked;
            ckbPick.Checked = sMode.StartsWith("Pick");
            txtPoint.Text = dPoint.ToString();
            // A null prefix counts as empty, so the checkbox stays unchecked.
            ckbPrefix.Checked = (sPrefix ?? "").Length > 0;
            txtPrefix.Text = sPrefix;

            // 減算 (倍率はメインフォームの値)
            txtOutput.Text = sOutputPath;
            txtAir.Text = sAirFile;
            txtCell.Text = sCellFile;
            txtBackground.Text = sBackgroundFile;
            // Without an owner, the multiplier boxes keep whatever text InitializeComponent gave
            // them.
            if (owner != null)
            {
                this.BackColor = owner.COLOR_BACKGROUND;
                txtAirMulti.Text = owner.Air.Multi.ToString();
                txtCellMulti.Text = owner.Cell.Multi.ToString();
                txtBackgroundMulti.Text = owner.Background.Multi.ToString();
            }
            txtCF.Text = dConversionFactor.ToString();
            // Distinct drops repeated values that Enum.GetValues returns for aliased members.
            cmbCFType.Items.AddRange(Enum.GetValues(typeof(emAbsBaseType)).Cast<object>().Distinct().ToArray());
            cmbCFType.SelectedItem = emFactorType;

            // カウンタ (施設, 列は Id で渡される)
            List<clsFacility> arrFac = CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility;
            cmbFacility.Items.AddRange(arrFac.Select(f => f.Name).ToArray());
            // sFacName is matched against Id, not Name; FindIndex gives -1 when nothing matches,
            // which leaves no facility selected.
            cmbFacility.SelectedIndex = arrFac.FindIndex(f => f.Id == sFacName);
            // The handler is not attached yet, so it is called directly to fill the I0/I1 lists
            // before their indices are set below.
            cmbFacility_SelectedIndexChanged(cmbFacility, EventArgs.Empty);
            clsFacility cFac = GetFacility();
            if (cFac != null)
            {
                cmbCol0.SelectedIndex = cFac.indexOfCounterFileToId(sCol0Name);
                cmbCol1.SelectedIndex = cFac.indexOfCounterFileToId(sCol1Name);
            }
            SetCounterFile();
            int iNo;
            // The sample number is 1-based: "2" selects index 1. Text that is not a number, or is
            // out of range, leaves nothing selected.
            if (int.TryParse(sSampleCounterNo, out iNo) && iNo >= 1 && iNo <= cmbSampleNo.Items.Count)
            {
                cmbSampleNo.SelectedIndex = iNo - 1;
            }

            // Handlers are attached after the initial values so that setting Checked above does
            // not run them; ctrl_SetEnabled is then called once to bring the enabled states in
            // line.
            rdbAverage.CheckedChanged += new EventHandler(ctrl_SetEnabled);
            rdbSubtract1.CheckedChanged += new EventHandler(ctrl_SetEnabled);
            rdbSubtract3.CheckedChanged += new EventHandler(ctrl_SetEnabled);
            ckbPick.CheckedChanged += new EventHandler(ctrl_SetEnabled);
            ckbPrefix.CheckedChanged += new EventHandler(ctrl_SetEnabled);
            cmbFacility.SelectedIndexChanged += new EventHandler(cmbFacility_SelectedIndexChanged);
            btnOutput.Click += new EventHandler(btnOutput_Click);
            btnAir.Click += new EventHandler(btnDatFile_Click);
            btnCell.Click += new EventHandler(btnDatFile_Click);
            btnBackground.Click += new EventHandler(btnDatFile_Click);
            btnCounterFile.Click += new EventHandler(btnCounterFile_Click);
            btnOK.Click += new EventHandler(btnOK_Click);
            ctrl_SetEnabled(null, EventArgs.Empty);
        }

        private clsFacility GetFacility()
        {
            int i = cmbFacility.SelectedIndex;
            // The combo index can be used on Facility because the items were added from that same
            // list in the same order.
            return i < 0 ? null : CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i];
        }

        // 減算の設定は減算モードだけ, カウンタは Subtract3 だけ
        private void ctrl_SetEnabled(object sender, EventArgs e)
        {
            grpSubtract.Enabled = !rdbAverage.Checked;
            grpCounter.Enabled = rdbSubtract3.Checked;
            txtPoint.Enabled = ckbPick.Checked;
            txtPrefix.Enabled = ckbPrefix.Checked;
        }

        // 施設の列 (I0/I1)
        private void cmbFacility_SelectedIndexChanged(object sender, EventArgs e)
        {
            clsFacility cFac = GetFacility();
            // With no facility, both column lists end up empty, and clearing Items also drops any
            // previous I0/I1 selection.
            object[] arrCol = cFac == null ? new object[0] : cFac.CounterFile.Select(c => (object)c.Name).ToArray();
            foreach (ComboBox cmb in new ComboBox[] { cmbCol0, cmbCol1 })
            {
                cmb.Items.Clear();
                cmb.Items.AddRange(arrCol);
            }
        }

        private void SetCounterFile()
        {
            // Rebuilding the sample number items drops the current selection, so the user must
            // pick again after the file list changes.
            lblCounterNum.Text = clsCommonUtil.getFileNumStr(m_arrCounterFile.Count);
            cmbSampleNo.Items.Clear();
            cmbSampleNo.Items.AddRange(clsGuiUtil.getCounterCmbItemArr(m_arrCounterFile.ToArray()));
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            string sFolder = "";
            clsGuiUtil.selectFolder(txtOutput.Text.Trim(), ref sFolder);
            txtOutput.Text = sFolder;
        }

        private void btnDatFile_Click(object sender, EventArgs e)
        {
            // One handler serves three buttons; any sender other than btnAir or btnCell is treated
            // as the background button.
            TextBox txt = sender == btnAir ? txtAir : (sender == btnCell ? txtCell : txtBackground);
            string sFile = "";
            string sErr = "";
            // The dialog opens in the folder of the current path, and the box changes only when
            // selectFileOne returns true.
            if (clsGuiUtil.selectFileOne(DAT_FILTER, clsCommonUtil.getDirectoryName(txt.Text.Trim()), ref sFile, ref sErr))
            {
                txt.Text = sFile;
            }
        }

        private void btnCounterFile_Click(object sender, EventArgs e)
        {
            clsFacility cFac = GetFacility();
            if (cFac == null)
            {
                clsCommonUtil.showMsg("Please select the Facility.", 1);
                return;
            }
            // The file list is replaced only on OK, but the dialog is disposed in either case.
            fmCounterFile fm = new fmCounterFile(cFac.Extension, m_arrCounterFile.ToArray(), this.BackColor, m_bDebug);
            fm.Text = "Counter file select";
            if (fm.ShowDialog(this) == DialogResult.OK)
            {
                m_arrCounterFile = new List<string>(fm.CounterFiles);
                SetCounterFile();
            }
            fm.Dispose();
        }

        // 数値の入力確認
        private double GetDouble(TextBox txt, string sName, ref string sErr)
        {
            double d = 0;
            // A disabled box with bad text adds no error and returns 0. For example, "abc" in the
            // picking point with Pick unchecked gives Point = 0.
            if (!double.TryParse(txt.Text.Trim(), out d) && txt.Enabled)
            {
                sErr += "- Please enter a number. [" + sName + "]\r\n";
            }
            return d;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string sErr = "";
            double dPoint = GetDouble(txtPoint, "Picking point", ref sErr);
            double dAirMulti = GetDouble(txtAirMulti, "Air multiplier", ref sErr);
            double dCellMulti = GetDouble(txtCellMulti, "Cell multiplier", ref sErr);
            double dBackMulti = GetDouble(txtBackgroundMulti, "Background multiplier", ref sErr);
            double dCF = GetDouble(txtCF, "Conversion factor", ref sErr);
            // The output folder and background file are checked only in the subtract modes; the
            // air and cell files are not checked at all.
            if (grpSubtract.Enabled)
            {
                if (!clsCommonUtil.chkDirExists(txtOutput.Text.Trim())) { sErr += "- Please select the output folder.\r\n"; }
                if (!clsCommonUtil.chkFileExists(txtBackground.Text.Trim())) { sErr += "- Please select the background file.\r\n"; }
            }
            clsFacility cFac = GetFacility();
            // Facility and both columns are required only in Subtract3; otherwise they may stay
            // empty.
            if (grpCounter.Enabled && (cFac == null || cmbCol0.SelectedIndex < 0 || cmbCol1.SelectedIndex < 0))
            {
                sErr += "- Please select the Facility, I0 and I1.\r\n";
            }
            // Any error keeps the dialog open and leaves every result property unchanged.
            if (sErr.Length > 0)
            {
                clsCommonUtil.showMsg(sErr, 1);
                return;
            }

            // Rebuilds the enum name that the constructor decoded, for example Pick unchecked with
            // Subtract1 gives "NoPickSubtract1"; Enum.Parse throws if no member has that name.
            string sMode = (ckbPick.Checked ? "Pick" : "NoPick") + (rdbSubtract1.Checked ? "Subtract1" : (rdbSubtract3.Checked ? "Subtract3" : "Average"));
            AutorunMode = (emAutorunMode)Enum.Parse(typeof(emAutorunMode), sMode);
            Point = dPoint;
            OutputPath = clsCommonUtil.chkPathEnd(txtOutput.Text.Trim());
            AirFile = txtAir.Text.Trim();
            CellFile = txtCell.Text.Trim();
            BackgroundFile = txtBackground.Text.Trim();
            AirMulti = dAirMulti;
            CellMulti = dCellMulti;
            BackgroundMulti = dBackMulti;
            ConversionFactor = dCF;
            // No selected item gives None.
            ConversionFactorType = cmbCFType.SelectedItem == null ? emAbsBaseType.None : (emAbsBaseType)cmbCFType.SelectedItem;
            RefinePrefix = ckbPrefix.Checked ? txtPrefix.Text.Trim() : "";
            // Prefix mode needs both a ticked box and non-blank text after trimming; a ticked box
            // with blank text gives None.
            RefineMode = RefinePrefix.Length > 0 ? emMonitorRefine.Prefix : emMonitorRefine.None;
            // Stores the item's text, not its index.
            SampleCounterNo = cmbSampleNo.SelectedIndex < 0 ? "" : cmbSampleNo.SelectedItem.ToString();
            FacilityId = cFac == null ? "" : cFac.Id;
            // cFac is non-null whenever a column is selected, because the column lists are empty
            // without a facility.
            Col0Id = cmbCol0.SelectedIndex < 0 ? "" : cFac.CounterFile[cmbCol0.SelectedIndex].Id;
            Col1Id = cmbCol1.SelectedIndex < 0 ? "" : cFac.CounterFile[cmbCol1.SelectedIndex].Id;

            // カテゴリデータ (複製) を施設とカウンタファイルに合わせる (fmMain.SendCounterFileToOtherControl と同じ)
            CategoryData.SetFacility(cFac);
            // SetFacility runs on every OK with whatever cFac is, even null. The counter data is
            // cleared and rebuilt only when the list differs in content or order.
            if (!m_arrCounterFile.SequenceEqual(CounterFiles))
            {
                CategoryData.ClearCounterDataItem();
                CategoryData.SetCounterFileInfo(m_arrCounterFile.ToArray());
            }
            // Published so the caller sees the edited list; the next comparison would use it.
            CounterFiles = m_arrCounterFile.ToArray();
            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
