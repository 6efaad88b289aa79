/*
 * Builds a modal settings dialog for one fmAnaPlt mode, filling a three-column table row by row
 * from the passed clsSettingInfo, then checks the inputs on OK and writes them back. The
 * constructor creates only the controls for the chosen mode, and btnOK_Click reads only the
 * controls of that same mode, so the two switch statements must keep matching cases. Each Add
 * helper puts a label and a control at the current RowCount and then advances it, and AddButton
 * puts its button beside the row added last. Settings are written into the same object the caller
 * passed, and only after every check for the mode has passed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// fmAnaPlt の対話フォーム: 機能モード (Range / Scale / OutData / OutResult / Capture) の設定を
    /// 編集し、OK で呼出元の SETTING_INFO に渡す。行はモードごとにコードで並べる。
    /// </summary>
    public class fmAnaPltSettings : Form
    {
        /// <summary>
        /// Receives the edited settings through SETTING_INFO when OK succeeds.
        /// </summary>
        private fmAnaPlt m_fmOwner;
        /// <summary>
        /// Set once here; it decides both which rows are built and which checks run on OK.
        /// </summary>
        private emSettingMode m_emMode;
        /// <summary>
        /// Same object as the caller's cInfo, so the writes made on OK reach the caller's object
        /// directly.
        /// </summary>
        private clsSettingInfo m_cInfo;
        private bool m_bDebug;

        private TableLayoutPanel tlpMain = new TableLayoutPanel();
        /// <summary>
        /// Only the controls of the current mode are created; the rest stay null.
        /// </summary>
        private ComboBox cmbStartX, cmbLastX, cmbPltType, cmbFitMode, cmbInfoSpace;
        private TextBox txtStartY, txtLastY, txtPath, txtCollect;
        private CheckBox chkMark, chkIndiv, chkCollect, chkInfo, chkScale;
        private NumericUpDown nudWidth, nudHeight;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fmOwner">呼出元 (OK で SETTING_INFO を設定)</param>
        /// <param name="emMode">機能モード</param>
        /// <param name="cInfo">設定情報 (編集される)</param>
        /// <param name="arrDataRange">データの X 値 (昇順)</param>
        /// <param name="sLabel">X 軸ラベル</param>
        /// <param name="bDoubleLog">両対数 (X は Log 値で表示)</param>
        /// <param name="bDebug">デバッグ</param>
        public fmAnaPltSettings(fmAnaPlt fmOwner, emSettingMode emMode, clsSettingInfo cInfo, double[] arrDataRange, string sLabel, bool bDoubleLog, bool bDebug)
        {
            m_fmOwner = fmOwner;
            m_emMode = emMode;
            m_cInfo = cInfo;
            m_bDebug = bDebug;
            // X の候補: データの X 値 (両対数なら Log 値)
            string[] arrX = (arrDataRange ?? new double[0]).Select(d => (bDoubleLog ? Math.Log10(d) : d).ToString()).ToArray();

            Text = emMode.ToString() + " settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // The dialog grows or shrinks to fit the table, which itself autosizes as rows are
            // added.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 3;
            tlpMain.Padding = new Padding(8);
            Controls.Add(tlpMain);

            switch (emMode)
            {
                case emSettingMode.Range:
                    // Editable combos let the user pick a data X value or type any number, which
                    // is checked only on OK.
                    cmbStartX = AddCombo(sLabel + " start", arrX, cInfo.cRngStart.X.ToString(), true);
                    cmbLastX = AddCombo(sLabel + " last", arrX, cInfo.cRngLast.X.ToString(), true);
                    txtStartY = AddText("Y start", cInfo.cRngStart.Y.ToString());
                    txtLastY = AddText("Y last", cInfo.cRngLast.Y.ToString());
                    cmbPltType = AddCombo("Plot type", new[] { "Line", "Point" }, cInfo.emRngPltType == SeriesChartType.Point ? "Point" : "Line", false);
                    chkMark = AddCheck("Mark", cInfo.bRngPltMark);
                    // Reset fills only the four range texts from the default reset range; plot
                    // type and mark are left alone, and nothing is stored until OK.
                    AddButton("Reset", (s, e) => {
                        cmbStartX.Text = cInfo.cDefResetRangeStart.X.ToString();
                        cmbLastX.Text = cInfo.cDefResetRangeLast.X.ToString();
                        txtStartY.Text = cInfo.cDefResetRangeStart.Y.ToString();
                        txtLastY.Text = cInfo.cDefResetRangeLast.Y.ToString();
                    });
                    break;
                case emSettingMode.Scale:
                    // Any stored fit mode other than 1 is shown as Peak; OK stores the list index,
                    // so 0 is Peak and 1 is Range.
                    cmbFitMode = AddCombo("Fitting", new[] { "Peak", "Range" }, cInfo.iSclFitMode == 1 ? "Range" : "Peak", false);
                    // With no stored scale range both texts start empty, so OK reports an error
                    // until numbers are entered.
                    cmbStartX = AddCombo(sLabel + " start", arrX, cInfo.cSclRange == null ? "" : cInfo.cSclRange.Min.ToString(), true);
                    cmbLastX = AddCombo(sLabel + " last", arrX, cInfo.cSclRange == null ? "" : cInfo.cSclRange.Max.ToString(), true);
                    break;
                case emSettingMode.OutData:
                case emSettingMode.OutResult:
                    txtPath = AddText("Output folder", cInfo.sOutPath);
                    // sDir starts as the current text, and whatever the selectFolder call leaves
                    // in it becomes the new text.
                    AddButton("...", (s, e) => { string sDir = txtPath.Text; clsGuiUtil.selectFolder(txtPath.Text, ref sDir); txtPath.Text = sDir; });
                    chkIndiv = AddCheck("Individual files", cInfo.bOutIndiv);
                    chkCollect = AddCheck("Collect file", cInfo.bOutCollect);
                    txtCollect = AddText("Collect file name", cInfo.sOutCollect);
                    break;
                case emSettingMode.Capture:
                    txtPath = AddText("Image file", cInfo.sCapFile);
                    AddButton("...", (s, e) => {
                        string sFile = clsGuiUtil.getSaveFile("PNG(*.png)|*.png|JPEG(*.jpg)|*.jpg|BMP(*.bmp)|*.bmp", ".png", "Capture image");
                        // An empty result keeps the previous path.
                        if (sFile.Length > 0) { txtPath.Text = sFile; }
                    });
                    chkInfo = AddCheck("File information", cInfo.bCapInfo);
                    chkScale = AddCheck("Factor and conc", cInfo.bCapScale);
                    // An iCapInfoSpace of 1 is shown as below the plot and any other value as
                    // above; OK stores the selected index.
                    cmbInfoSpace = AddCombo("Information", new[] { "Above the plot", "Below the plot" }, cInfo.iCapInfoSpace == 1 ? "Below the plot" : "Above the plot", false);
                    nudWidth = AddNumber("Width", cInfo.iCapImgWidth);
                    nudHeight = AddNumber("Height", cInfo.iCapImgHeight);
                    // 幅を変えると高さは縦横比を保つ
                    nudWidth.ValueChanged += (s, e) => nudHeight.Value = Math.Max(nudHeight.Minimum, Math.Min(nudHeight.Maximum, (decimal)Math.Round((double)nudWidth.Value * cInfo.dCapImgRaito)));
                    break;
            }

            Button btnOK = new Button { Text = "OK", AutoSize = true };
            // Cancel closes the dialog through its DialogResult, without running any check or
            // write.
            Button btnCancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own, so the dialog stays open unless btnOK_Click sets
            // one.
            btnOK.Click += new EventHandler(btnOK_Click);
            tlpMain.Controls.Add(btnOK, 1, tlpMain.RowCount);
            // Both buttons share one new row, because the row index is read before the
            // post-increment.
            tlpMain.Controls.Add(btnCancel, 2, tlpMain.RowCount++);
            // Enter triggers OK and Esc triggers Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        // OK: 入力を確かめて設定情報へ書き、呼出元へ渡す
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A non-empty message means the input is rejected; by then nothing has been written to
            // m_cInfo.
            string sErr = "";
            double dX1 = 0, dX2 = 0, dY1 = 0, dY2 = 0;
            switch (m_emMode)
            {
                case emSettingMode.Range:
                    // Parsing uses the current culture, like the ToString calls that filled the
                    // boxes; the || chain stops at the first field that fails.
                    if (!double.TryParse(cmbStartX.Text, out dX1) || !double.TryParse(cmbLastX.Text, out dX2)
                        || !double.TryParse(txtStartY.Text, out dY1) || !double.TryParse(txtLastY.Text, out dY2))
                    {
                        sErr = "Enter the numerical values.";
                    }
                    else if (dX1 >= dX2 || dY1 >= dY2)
                    {
                        sErr = "The start must be smaller than the last.";
                    }
                    else
                    {
                        m_cInfo.cRngStart = new PointF((float)dX1, (float)dY1);
                        m_cInfo.cRngLast = new PointF((float)dX2, (float)dY2);
                        // Index 1 stores Point; any other index, including -1, stores Line.
                        m_cInfo.emRngPltType = cmbPltType.SelectedIndex == 1 ? SeriesChartType.Point : SeriesChartType.Line;
                        m_cInfo.bRngPltMark = chkMark.Checked;
                    }
                    break;
                case emSettingMode.Scale:
                    if (!double.TryParse(cmbStartX.Text, out dX1) || !double.TryParse(cmbLastX.Text, out dX2))
                    {
                        sErr = "Enter the numerical values.";
                    }
                    else if (dX1 > dX2)
                    {
                        sErr = "The start must not be larger than the last.";
                    }
                    else
                    {
                        m_cInfo.iSclFitMode = cmbFitMode.SelectedIndex;
                        m_cInfo.cSclRange = new clsDblRange(dX1, dX2);
                    }
                    break;
                case emSettingMode.OutData:
                case emSettingMode.OutResult:
                    // Needs a folder, at least one output kind, and a collect name only when
                    // Collect is checked; the name is still saved when it is not.
                    if (txtPath.Text.Trim().Length == 0 || (!chkIndiv.Checked && !chkCollect.Checked)
                        || (chkCollect.Checked && txtCollect.Text.Trim().Length == 0))
                    {
                        sErr = "Enter the output folder, the output mode and the collect file name.";
                    }
                    else
                    {
                        m_cInfo.sOutPath = txtPath.Text.Trim();
                        m_cInfo.bOutIndiv = chkIndiv.Checked;
                        m_cInfo.bOutCollect = chkCollect.Checked;
                        m_cInfo.sOutCollect = txtCollect.Text.Trim();
                    }
                    break;
                case emSettingMode.Capture:
                    if (txtPath.Text.Trim().Length == 0)
                    {
                        sErr = "Enter the image file.";
                    }
                    else
                    {
                        m_cInfo.sCapFile = txtPath.Text.Trim();
                        m_cInfo.bCapInfo = chkInfo.Checked;
                        m_cInfo.bCapScale = chkScale.Checked;
                        m_cInfo.iCapInfoSpace = cmbInfoSpace.SelectedIndex;
                        m_cInfo.iCapImgWidth = (int)nudWidth.Value;
                        // Both controls are limited to 1..10000, so the int casts stay in range.
                        m_cInfo.iCapImgHeight = (int)nudHeight.Value;
                    }
                    break;
            }
            // On error the message is shown and the dialog stays open for correction.
            if (sErr.Length > 0)
            {
                clsCommonUtil.showMsg(sErr, 1);
                return;
            }
            // The owner receives the same object the constructor was given, now updated.
            m_fmOwner.SETTING_INFO = m_cInfo;
            // Setting DialogResult closes the modal dialog and returns OK to the ShowDialog
            // caller.
            DialogResult = DialogResult.OK;
        }

        #region 行の追加
        /// <summary>
        /// The label goes in column 0 and the control in column 1 of the same row; RowCount is read
        /// for the label and raised only after the control is placed.
        /// </summary>
        private void AddRow(string sLabel, Control c)
        {
            tlpMain.Controls.Add(new Label { Text = sLabel, AutoSize = true, Anchor = AnchorStyles.Left }, 0, tlpMain.RowCount);
            tlpMain.Controls.Add(c, 1, tlpMain.RowCount++);
        }

        private ComboBox AddCombo(string sLabel, string[] arrItem, string sText, bool bEdit)
        {
            // Editable combos keep free text, while DropDownList limits the value to the listed
            // items.
            ComboBox cmb = new ComboBox { Width = 160, DropDownStyle = bEdit ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            cmb.Items.AddRange(arrItem);
            // A non-editable combo is set by item, so sText must equal one of arrItem for anything
            // to be selected.
            if (bEdit) { cmb.Text = sText; } else { cmb.SelectedItem = sText; }
            AddRow(sLabel, cmb);
            return cmb;
        }

        private TextBox AddText(string sLabel, string sText)
        {
            TextBox txt = new TextBox { Width = 240, Text = sText ?? "" };
            AddRow(sLabel, txt);
            return txt;
        }

        private CheckBox AddCheck(string sLabel, bool bChecked)
        {
            CheckBox chk = new CheckBox { Text = sLabel, Checked = bChecked, AutoSize = true };
            // The check box carries its own text, so the label cell is left empty.
            AddRow("", chk);
            return chk;
        }

        private NumericUpDown AddNumber(string sLabel, int iValue)
        {
            NumericUpDown nud = new NumericUpDown { Minimum = 1, Maximum = 10000 };
            // Clamping first keeps Value between Minimum and Maximum, which NumericUpDown
            // requires; 0 becomes 1 and 20000 becomes 10000.
            nud.Value = Math.Max(1, Math.Min(10000, iValue));
            AddRow(sLabel, nud);
            return nud;
        }

        // ボタンは直前の行の右
        private void AddButton(string sText, EventHandler click)
        {
            Button btn = new Button { Text = sText, AutoSize = true };
            btn.Click += click;
            // RowCount - 1 is the row AddRow added last, so this must be called right after the
            // row it belongs to.
            tlpMain.Controls.Add(btn, 2, tlpMain.RowCount - 1);
        }
        #endregion
    }
}
