/*
 * Manages the single-row dark-image category grid and the counter-file selections on the main
 * form. The grid's Entry button opens a file-list dialog seeded with the current dark files. The
 * accepted list is stored in the category data and shown in the file list, and when a dark average
 * can be computed it is forwarded to the averaging tab. dgvCategory_Set reads the file count,
 * counter number and per-channel average from the dark data and writes them into fixed cells of
 * row 0. It marshals each write to the UI thread when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region Event
        /// <summary>
        /// Builds the grid with exactly one row, because every other method here addresses row 0
        /// directly, so the row must exist before dgvCategory_Set or dgvCategoryColButton_Click
        /// runs.
        /// </summary>
        private void dgvCategory_Init()
        {

            if (m_bDebug)
            {

            }

            //初期化
            clsGuiUtil.BeginUpdate(this.dgvCategory);
            DgvClear(this.dgvCategory);

            this.dgvCategory.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // A transparent selection background with black text keeps a clicked cell from looking
            // highlighted.
            this.dgvCategory.DefaultCellStyle.SelectionBackColor = Color.Transparent;
            this.dgvCategory.DefaultCellStyle.SelectionForeColor = Color.Black;
            this.dgvCategory.Rows.Add();

            clsGuiUtil.EndUpdate(this.dgvCategory);
            if (m_bDebug)
            {

            }
        }

        private void dgvCategoryColButton_Click()
        {
            bool bRetData = false;

            // EntryImageFile returns true only when the user confirmed the dialog, and the grid
            // and file list are refreshed only then.
            bRetData = EntryImageFile();

            if (this.m_cCategoryData.DarkData != null)
            {
                if (bRetData)
                {
                    // Column 2 holds the file count, the same FileNum cell that dgvCategory_Set
                    // writes.
                    this.dgvCategory.Rows[0].Cells[2].Value = this.m_cCategoryData.DarkData.Files.Length.ToString();
                    clsGuiUtil.lstFile_SetItem(this.lstImageFile, this.m_cCategoryData.DarkData.Files, true);

                    // The averaging tab is updated only when GetDarkCountAverage reports success.
                    if (GetDarkCountAverage())
                    {
                        SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
                    }
                }
            }
        }

        private bool EntryImageFile()
        {
            bool bRet = false;
            List<string> lstRetRef = new List<string>();

            string sPath = "";
            // The dialog's starting folder is the directory of the first registered dark file.
            // With no files, or an empty first entry, sPath stays empty.
            if (this.m_cCategoryData.DarkData != null)
            {
                if (this.m_cCategoryData.DarkData.Files != null)
                {
                    if (this.m_cCategoryData.DarkData.Files.Length != 0)
                    {
                        if (this.m_cCategoryData.DarkData.Files[0].Length > 0)
                        {
                            sPath = clsCommonUtil.getDirectoryName(this.m_cCategoryData.DarkData.Files[0]);
                        }
                    }
                }
            }
            // DarkData may still be null here, and then no files are passed in.
            bRet = EntryCategoryFile(emFileCategory.Dark, sPath, this.m_cCategoryData.DarkData != null ? this.m_cCategoryData.DarkData.Files : null, true, ref lstRetRef);
            if (bRet)
            {
                // The confirmed list replaces the dark files; the final argument 0 is passed to
                // SetFile as it stands.
                this.m_cCategoryData.SetFile(emFileCategory.Dark, lstRetRef.ToArray(), 0);
            }
            return bRet;

        }

        /// <summary>
        /// 該当カテゴリの場所にファイルを登録する
        /// </summary>
        private bool EntryCategoryFile(
                emFileCategory emCat, string sPath, string[] arrFiles, bool bPathChange,
                ref List<string> retFiles)
        {
            bool bRet = false;
            //編集ファイル取得
            retFiles.Clear();

            // Because retFiles is passed by ref, the caller's list is cleared first and then
            // replaced with a fresh copy of arrFiles when that array has entries.
            if (arrFiles != null)
            {
                if (arrFiles.Length > 0)
                {
                    retFiles = new List<string>(arrFiles);
                }
            }
            // Only files with the detector's configured image extension are offered in the dialog.
            string[] extension = new string[] { m_stCalibrationDetector.sImgExtension };

            fmFileList f = new fmFileList(CLS_LOG, emDatType.Abs, this.COLOR_BACKGROUND, sPath, extension, this.m_bDebug, bPathChange);
            string sMsg = emCat.ToString();
            f.Text = sMsg + " image file select";
            // The dialog starts with the current files, so the user edits the existing selection
            // rather than building a new one.
            f.SetInitOther(retFiles);
            DialogResult dRet = f.ShowDialog(this);
            if (dRet == DialogResult.OK)
            {
                // On OK the dialog's entry list becomes the result. On any other result retFiles
                // keeps the pre-dialog copy but false is returned, so callers ignore it.
                retFiles = new List<string>(f.ARR_LIST_ENTRY);
                bRet = true;

            }
            // The modal dialog is disposed explicitly because a form shown with ShowDialog is not
            // disposed when it closes.
            f.Dispose();
            f = null;
            return bRet;
        }


        private void dgvCategory_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
            }
        }
        private void dgvCategory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            string sMsg = "";
            // Column 1 is the Entry button column, and CheckAddCategoryFile must pass before the
            // file dialog opens; otherwise its message is shown as a warning.
            if (e.ColumnIndex == 1)
            {
                // EntryCheck
                if (CheckAddCategoryFile(ref sMsg) == false)
                {
                    clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                    return;
                }
                dgvCategoryColButton_Click();
            }
        }

        private void dgvCategory_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // 暗用Tabの時以外は行わない
            if (SelectTabIndex != (int)emTabMainIndex.Datk)
            {
                return;
            }

            // Changes are handled only while the dark tab is selected. Column 3 is the counter
            // column: changing it recomputes the dark average, forwards it when that succeeds, and
            // updates the averaging controls' enabled state in every case.
            if (e.ColumnIndex == 3)
            {
                if (GetDarkCountAverage())
                {
                    SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
                }
                this.ctrlAveDark_SetEnabled();
            }
        }

        private void dgvCategory_Set()
        {
            string sCategory = DEF_STR;
            string sFileNum = DEF_STR;
            string sAverage = DEF_STR;
            string sCounterFile = DEF_STR;

            Color clrSelecting = Color.Red;
            int iAlignAverage = (int)DataGridViewContentAlignment.MiddleCenter;    // =32

            // The range list is shown and enabled through Invoke when this runs off the UI thread,
            // since WinForms controls must be touched on the thread that created them.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvAveRangeList.Visible = true; this.dgvAveRangeList.Enabled = true; }));
            }
            else
            {
                this.dgvAveRangeList.Visible = true;
                this.dgvAveRangeList.Enabled = true;
            }

            // DarkData is dereferenced here without a check, so it must already exist. These
            // values come from the category data rather than from controls and need no
            // marshalling.
            sCategory = this.m_cCategoryData.DarkData.GetCategoryStr(false, true);
            sFileNum = this.m_cCategoryData.DarkData.FileCount.ToString();
            sCounterFile = this.m_cCategoryData.DarkData.CounterNo;
            if (this.m_cCategoryData.DarkData.CounterNo.Length > 0)
            {
                clrSelecting = Color.White;
            }
            DataGridViewAutoSizeColumnMode emAutoSize = DataGridViewAutoSizeColumnMode.None;
            if (this.m_cCategoryData.DarkData.Files != null)
            {
                if (this.m_cCategoryData.DarkData.Files.Length != 0)
                {
                    // -1 marks a missing average. It stays -1 when the dark file list is null or
                    // empty or no normalisation channel is selected, and then the Average cell
                    // keeps DEF_STR centred.
                    double dAvePx = -1;

                    // The combo box selection is read through Invoke when off the UI thread, so
                    // the channel name is taken on the control's own thread.
                    object oNormCol = this.InvokeRequired
                        ? this.Invoke(new Func<object>(() => this.cmbNormCol.SelectedItem))
                        : this.cmbNormCol.SelectedItem;
                    if (oNormCol != null)
                    {
                        dAvePx = this.m_cCategoryData.DarkData.ChAve.GetCh(oNormCol.ToString()).dCh;
                    }

                    // Only a value accepted by checkDoubleValueEnable and different from -1 is
                    // formatted by GetStrAverage with length 9 and right-aligned like a number.
                    if (clsCommonUtil.checkDoubleValueEnable(dAvePx))
                    {
                        if (dAvePx != -1)
                        {
                            sAverage = this.GetStrAverage(dAvePx, 9);
                            iAlignAverage = (int)DataGridViewContentAlignment.MiddleRight;
                        }
                    }
                }
            }

            // Each cell write is a separate synchronous Invoke. They run in the same order as the
            // UI-thread branch, bracketed by BeginUpdate and EndUpdate.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(
                    delegate () { clsGuiUtil.BeginUpdate(this.dgvCategory); }));
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[1].Value = "Entry"; }));  //Button
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[0].Value = sCategory; })); //  Category
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[0].ReadOnly = true; })); //  Category
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[2].Value = sFileNum; })); // FileNum
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[2].ReadOnly = true; })); // FileNum
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[3].Value = sCounterFile; }));  //CounterGo
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[4].Value = sAverage; })); //Average
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[4].Style.Alignment = (DataGridViewContentAlignment)iAlignAverage; })); // Average alignment
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Rows[0].Cells[4].ReadOnly = true; }));
                // AutoSizeMode None returns column 4 to fixed sizing each time the row is filled.
                this.Invoke(new MethodInvoker(
                    delegate () { this.dgvCategory.Columns[4].AutoSizeMode = emAutoSize; })); // 未処理カラム大きさ初期化
                this.Invoke(new MethodInvoker(
                    delegate () { clsGuiUtil.EndUpdate(this.dgvCategory); }));
            }
            else
            {
                this.dgvCategory.Rows[0].Cells[1].Value = "Entry";  //Button
                this.dgvCategory.Rows[0].Cells[0].Value = sCategory; //  Category
                this.dgvCategory.Rows[0].Cells[0].ReadOnly = true; //  Category
                this.dgvCategory.Rows[0].Cells[2].Value = sFileNum; // FileNum
                this.dgvCategory.Rows[0].Cells[2].ReadOnly = true; // FileNum
                this.dgvCategory.Rows[0].Cells[3].Value = sCounterFile;  //CounterGo
                this.dgvCategory.Rows[0].Cells[4].Value = sAverage; //Average
                this.dgvCategory.Rows[0].Cells[4].Style.Alignment = (DataGridViewContentAlignment)iAlignAverage; // Average alignment
                this.dgvCategory.Rows[0].Cells[4].ReadOnly = true;
                this.dgvCategory.Columns[4].AutoSizeMode = emAutoSize; // 未処理カラム大きさ初期化
            }
        }


        /// <summary>
        /// Rounds dValue to about iLength - 1 digits in total. With iLength 9 and 123.456789 the
        /// integer digit count is 3, which leaves 5 decimals and gives 123.45679. 0.00123 gives a
        /// digit count of -2 and so 10 decimals. 123456789.4 has 9 integer digits, more than 8, so
        /// it is rounded to 123456789.
        /// </summary>
        private string GetStrAverage(double dValue, int iLength)
        {
            string sRet;
            // Zero is handled separately because Log10 of 0 is negative infinity, which could not
            // be floored and converted to an int.
            if (dValue == 0)
            {
                sRet = dValue.ToString();
            }
            else
            {
                int iLen = iLength - 1;
                // Log10 is not defined for negative values, so the absolute value is used. A value
                // between 0 and 1 gives a negative or zero digit count, and since Math.Round
                // accepts at most 15 decimals, the decimal count is capped there.
                double dDigit = Math.Log10(Math.Abs(dValue));
                int iSeisuDigit = Convert.ToInt32(Math.Floor(dDigit)) + 1;
                double dAve = 0;
                if (iSeisuDigit > iLen)
                {
                    // Midpoints round away from zero, so 2.5 at 0 decimals becomes 3 rather than
                    // the banker's-rounding result 2.
                    dAve = Math.Round(dValue, 0, MidpointRounding.AwayFromZero);
                }
                else {
                    int iChange = Math.Min(iLen - iSeisuDigit, 15);
                    dAve = Math.Round(dValue, iChange, MidpointRounding.AwayFromZero);
                }
                sRet = dAve.ToString();
            }
            return sRet;
        }

        private void dgvCategory_SetEnable(bool bEnable)
        {
            Color clrBack = SystemColors.Window;
            Color clrGrid = SystemColors.Control;
            Color clrButton = SystemColors.ButtonFace;
            Color clrText = SystemColors.WindowText;

            Color clrCounter = Color.Empty;
            Color clrNonCounter = Color.Empty;

            // The disabled look uses lighter grid lines, a scrollbar-coloured button column and
            // grey text, while the background stays Window in both states.
            if (!bEnable)
            {
                clrBack = SystemColors.Window;
                clrGrid = SystemColors.ControlLight;
                clrButton = SystemColors.ScrollBar;
                clrText = SystemColors.GrayText;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate () { dgvCategory.Enabled = bEnable; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.EnableHeadersVisualStyles = false; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.BackgroundColor = clrBack; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.GridColor = clrGrid; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.ColumnHeadersDefaultCellStyle.BackColor = clrBack; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.ColumnHeadersDefaultCellStyle.ForeColor = clrText; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.DefaultCellStyle.BackColor = clrBack; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.DefaultCellStyle.ForeColor = clrText; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.Columns[1].DefaultCellStyle.BackColor = clrButton; }));
                this.Invoke(new MethodInvoker(delegate () { this.dgvCategory.Columns[1].DefaultCellStyle.ForeColor = clrText; }));
            }
            else
            {
                this.dgvCategory.Enabled = bEnable;
                // Header visual styles are turned off so the header colours set below take effect
                // instead of the system theme.
                this.dgvCategory.EnableHeadersVisualStyles = false;
                this.dgvCategory.BackgroundColor = clrBack;
                this.dgvCategory.GridColor = clrGrid;
                this.dgvCategory.ColumnHeadersDefaultCellStyle.BackColor = clrBack;
                this.dgvCategory.ColumnHeadersDefaultCellStyle.ForeColor = clrText;
                this.dgvCategory.DefaultCellStyle.BackColor = clrBack;
                this.dgvCategory.DefaultCellStyle.ForeColor = clrText;
                this.dgvCategory.Columns[1].DefaultCellStyle.BackColor = clrButton;
                this.dgvCategory.Columns[1].DefaultCellStyle.ForeColor = clrText;
            }

            // The counter cell is coloured row by row. With a counter value it is Window when
            // enabled and Control when disabled; without one it is COLOR_DGV_COUNTER_NON when
            // enabled and ScrollBar when disabled.
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                clrCounter = this.COLOR_DGV_COUNTER_NON;
                clrNonCounter = SystemColors.ScrollBar;

                if (this.dgvCategory.Rows[i].Cells[3].Value != null)
                {
                    string sValue = this.dgvCategory.Rows[i].Cells[3].Value.ToString();
                    if (sValue.Length > 0)
                    {
                        clrCounter = SystemColors.Window;
                        clrNonCounter = SystemColors.Control;
                    }
                }

                Color clr = clrNonCounter;
                if (bEnable)
                {
                    clr = clrCounter;
                }
                if (this.InvokeRequired)
                {
                    // Invoke runs synchronously, so the delegate reads the loop variable i and clr
                    // before the loop advances.
                    this.Invoke(new MethodInvoker(
                        delegate () { this.dgvCategory.Rows[i].Cells[3].Style.BackColor = clr; }));
                }
                else
                {
                    this.dgvCategory.Rows[i].Cells[3].Style.BackColor = clr;
                }

            }
        }



        /// <summary>
        /// カウンターファイル呼出し
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント</param>
        private void btnCounterFile_Click(object sender, EventArgs e)
        {
            string sExt = "";

            // A facility must be chosen first. Its record, looked up by name, supplies the file
            // extension for the counter file dialog, and if the lookup fails the method returns
            // without a message.
            if (cmbFacility.SelectedIndex == -1)
            {
                string sMsg = "Please select the Facility.";
                clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                return;
            }

            clsFacility stFac = new clsFacility();
            if (!this.CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(
                                this.cmbFacility.SelectedItem.ToString(),
                                emFacilitySearch.Name, ref stFac)) { return; }

            sExt = stFac.Extension;

            string[] extensions = null;

            fmCounterFile f = new fmCounterFile(sExt, this.m_arrCounterFile.ToArray(), this.COLOR_BACKGROUND, this.m_bDebug);
            f.Text = "Counter file select";
            DialogResult dRet = f.ShowDialog(this);
            if (dRet == DialogResult.OK)
            {
                // On OK the chosen list replaces m_arrCounterFile, and existing counter data items
                // are cleared before the averaging controls and tab receive the new files.
                this.m_arrCounterFile = new List<string>(f.CounterFiles);

                this.m_cCategoryData.ClearCounterDataItem();

                SetControlAveCounterFile(stFac);
                SendCounterFileToOtherControl(this.m_arrCounterFile.ToArray(), emTabMainIndex.Averaging);
            }

            f.Dispose();
            f = null;
            return;

        }

        private void dgvCategory_CounterFileSet()
        {
            string[] arrItem = clsGuiUtil.getCounterCmbItemArr(this.m_arrCounterFile.ToArray());
            Color clrCounter = Color.Silver;
            // Enabled grids get COLOR_DGV_COUNTER_NON for the counter column and disabled ones get
            // Silver. The combo items come from the current counter file list.
            if (this.dgvCategory.Enabled == true)
            {
                clrCounter = this.COLOR_DGV_COUNTER_NON;
            }
            clsGuiUtil.dgv_setCmbItem(dgvCategory, arrItem, 3, "Counter", 50, clrCounter);
        }

        private void cmbAveCounterFile_SetItem()
        {

            clsGuiUtil.BeginUpdate(this.cmbAveCounterFile);

            // The previous selection index is kept when it still fits the rebuilt item list. If
            // the list shrank below it, the selection is cleared with -1.
            int iSelIndex = this.cmbAveCounterFile.SelectedIndex;

            // 値のセット
            this.cmbAveCounterFile.Items.Clear();
            String[] arrItem = clsGuiUtil.getCounterCmbItemArr(this.m_arrCounterFile.ToArray());

            this.cmbAveCounterFile.Items.AddRange(arrItem);
            if (iSelIndex >= this.cmbAveCounterFile.Items.Count)
            {
                iSelIndex = -1;
            }
            this.cmbSelectIndex(this.cmbAveCounterFile, iSelIndex);

            clsGuiUtil.EndUpdate(this.cmbAveCounterFile);


        }

        private void btnHistoryClear_Click(object sender, EventArgs e)
        {
            // With no history there is nothing to clear and no confirmation is shown. Otherwise
            // only a Yes answer clears the list and refreshes the history grid.
            if (this.ARR_PARAM_HISTORY.Count == 0) { return; }

            string sMsg = "Clear the Calibration history data ?";
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Question) != DialogResult.Yes)
            {
                return;
            }

            this.ARR_PARAM_HISTORY.Clear();
            this.dgvCalParamHistory_Set();
            this.tabMain.Refresh();
        }
        #endregion
    }
}
