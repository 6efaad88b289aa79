/*
 * Runs the grids of a subtraction panel: a one-row background grid, a sample grid and a four-row
 * category grid. Drag-drop, paste and cell edits push file paths and numbers into m_cSubtraction,
 * m_arrSubSample and category objects, and the grids are then redrawn from those objects by the
 * *_Set methods. Every editable numeric column follows the same chain: EditingControlShowing
 * attaches dgTextBox_KeyDown as a key filter, CellParsing rounds the typed value to five decimals
 * and stores it as text, and CellBeginEdit/CellEndEdit detect a real change through the shared
 * field m_dBeforeEnter. Category changes are passed to the other screens through
 * FORM_MAIN.SendCategoryDataToOtherControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.IO;

using clsImgAggrPrj;


using System.Windows.Forms.DataVisualization.Charting;


namespace Flounder
{
    public partial class uclSub3Control : System.Windows.Forms.UserControl
    {
        #region ■■■■■ 補正・背景 用Parts定義 ■■■■■
        #region ===== dgvBackground - DragDrop =====
        /// <summary>
        /// dgvBackground - DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBackground_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // While CLS_SETUP.AUTORUN_ON is set the drop is ignored; all work happens in the else
            // branch.
            if (CLS_SETUP.AUTORUN_ON)
            {
            }
            else
            {
                List<string> larrCounterFiles = new List<string>();
                string lPath = "";
                larrCounterFiles.Clear();

                // Only file-list drops are handled; a drop in any other format has no effect.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] larrFiles;
                    string larrFalse = "";
                    larrFiles = (string[])(e.Data.GetData(DataFormats.FileDrop, false));

                    // 複数指定対応⇒対象ファイルは１つのみバックグラウンドファイル指定可能とのことで、処理終了
                    if (larrFiles.Length > 1) { clsCommonUtil.showMsg("Multiple file has been specified.", 0); return; }

                    emProcessUnit lenUnit = emProcessUnit.None;
                    // After the count check above, this loop sees zero or one file; with zero
                    // files nothing is rejected and the grid is simply redrawn from the current
                    // background.
                    foreach (string lFile in larrFiles)
                    {
                        if (clsCommonUtil.checkEntryPath(lFile, ref lPath))
                        {
                            lenUnit = clsDatUtil.GetUnitToDatFile(lFile);    // dat ファイルから unit 取得

                            // Setting the background always passes a multiplier of 1, so a new
                            // drop discards any multiplier typed for the previous background.
                            m_cSubtraction.SetBackground(lFile, 1);
                        }
                        else
                        {
                            // Each rejected path is collected as a "- path" line for the message,
                            // and the background is left unchanged.
                            larrFalse += "- " + lFile + "\r\n";
                        }
                    }

                    // 不正ファイルが確認できた場合はスルー
                    if (larrFalse.Length > 0)
                    {
                        // Returning here skips the grid refresh, so the grid keeps showing the
                        // previous background.
                        clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n" + larrFalse, 0); return;
                    }

                    // The grid is rebuilt from m_cSubtraction rather than from the dropped path,
                    // so it always reflects what SetBackground stored.
                    dgvBackground_Set();
                    dgvBackground.Focus();
                }
            }
        }
        #endregion

        #region ===== dgvBackground_Set =====
        /// <summary>
        /// dgvBackground - Set
        /// </summary>
        public void dgvBackground_Set()
        {
            // Rebuilds the single row from m_cSubtraction.Background: No. is fixed at "000",
            // column 1 stays empty, Ave.Ch shows the DEF_STR placeholder and Multiply is formatted
            // with getFormatToString(5).
            DgvClear(dgvBackground);
            dgvBackground.Rows.Add();
            dgvBackground.Rows[0].Cells[0].Value = "000";      // No.
            dgvBackground.Rows[0].Cells[2].Value = m_cSubtraction.Background.File;              // File
            dgvBackground.Rows[0].Cells[3].Value = DEF_STR;             // Ave.Ch
            dgvBackground.Rows[0].Cells[4].Value = m_cSubtraction.Background.Multi.ToString(clsCommonUtil.getFormatToString(5));     // Multiply
        }
        #endregion

        #region ===== dgvBackground - CellParsing =====
        /// <summary>
        /// dgvBackground - CellParsing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBackground_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Only the Multiply column (clBkMulti) gets custom parsing; every other column keeps
            // the grid's default conversion.
            if (dgv.Columns[e.ColumnIndex].Name.Equals("clBkMulti"))
            {
                // num stays 0 when TryParse fails, so text that is not a number is stored as zero
                // instead of being rejected.
                double num = 0;
                // Double変換を試み、成功すればTrue
                Double.TryParse(e.Value.ToString(), out num);
                // Scales by 100000, rounds half away from zero and scales back, giving five
                // decimals; for example 1.234567 becomes 123456.7, then 123457, then 1.23457.
                num = Math.Round((num * 100000), 0, MidpointRounding.AwayFromZero) / 100000;
                string str = num.ToString(clsCommonUtil.getFormatToString(5));
                // 値にはどんな文字列を入れてもOKだが、数値として扱われないという縛り
                e.Value = str;
                // ParsingApplied tells the grid to keep e.Value as given, so the cell holds
                // formatted text; readers such as dgvBackground_CellValueChanged therefore parse
                // it back with Double.TryParse.
                e.ParsingApplied = true;
            }
        }
        #endregion
        #region ===== dgvBackground - EditingControlShowing =====
        /// <summary>
        /// dgvBackground - EditingControlShowing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBackground_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing TextBox across cells, so the key filter is always
            // removed first and re-added only for clBkMulti; without the removal handlers would
            // pile up and other columns would keep the numeric filter.
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridView dgv = (DataGridView)sender;
                DataGridViewTextBoxEditingControl control = (DataGridViewTextBoxEditingControl)e.Control;
                control.KeyDown -= new KeyEventHandler(dgTextBox_KeyDown);
                if (dgv.CurrentCell.OwningColumn.Name.Equals("clBkMulti"))
                {
                    control.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }
        #endregion

        #region ===== dgvBackground - PreviewKeyDown =====
        /// <summary>
        /// dgvBackground - PreviewKeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBackground_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // delete.
            if (e.KeyCode == Keys.Delete)
            {
                // Delete runs the same routine as the clear button, passing the key event as the
                // event argument.
                btnBackgroundClear_Click(sender, e);
            }
        }
        #endregion

        #region ===== dgvBackground - CellValueChanged =====
        /// <summary>
        /// dgvBackground - CellValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvBackground_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The check uses CurrentCell rather than the event's column, so only a change made
            // while the focused cell sits in column 4 (Multiply) is applied.
            if (dgvBackground.CurrentCell == null)
            {
                return;
            }

            // Multiplyのみ変更可能
            if (dgvBackground.CurrentCell.ColumnIndex != 4)
            {
                return;
            }

            double lMulti = 0;
            // A value that does not parse becomes a multiplier of 0.
            Double.TryParse(dgvBackground.CurrentCell.Value.ToString(), out lMulti);

            // The file name is read back from column 2 and compared with the stored background, so
            // the multiplier is applied only while the row still shows that background.
            string strBackgroundFile = dgvBackground_getData(0, 2);     // File

            if (m_cSubtraction.Background.File.Equals(strBackgroundFile))
            {
                // SetBackground is called only when the multiplier actually differs, so
                // re-entering the same number does nothing.
                if (m_cSubtraction.Background.Multi != lMulti) m_cSubtraction.SetBackground(m_cSubtraction.Background.File, lMulti);
            }
        }
        #endregion

        #region ===== dgvBackground_getData =====
        /// <summary>
        /// dgvBackground - getData
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private string dgvBackground_getData(int row, int col)
        {
            // An out-of-range row or column returns the empty string instead of indexing the grid;
            // for example (0, 2) on an empty grid returns "".
            string ret = "";

            if (dgvBackground.Rows.Count <= row) { return ret; }
            if (dgvBackground.Columns.Count <= col) { return ret; }

            ret = dgvBackground.Rows[row].Cells[col].Value.ToString();

            return ret;
        }
        #endregion

        #endregion
        #region ■■■■■ 補正用 サンプル Parts定義 ■■■■■
        #region ===== dgvSample - DragDrop =====
        /// <summary>
        /// dgvSample - DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSample_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Same AUTORUN guard as the background grid: drops are ignored while it is on.
            if (CLS_SETUP.AUTORUN_ON)
            {
            }
            else
            {
                List<string> larrCounterFiles = new List<string>();
                larrCounterFiles.Clear();

                // Unlike the background grid there is no limit on the number of dropped items; all
                // paths go to EntryDatFileSampleList.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] larrFiles;
                    larrFiles = (string[])(e.Data.GetData(DataFormats.FileDrop, false));

                    // フォルダおよびファイル情報からのファイルパス取得
                    EntryDatFileSampleList(larrFiles);
                }
            }
        }
        #endregion
        #region ===== dgvSample_PreviewKeyDown =====
        private void dgvSample_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // delete.
            if (e.KeyCode == Keys.Delete)
            {
                // Delete runs the same routine as the sample delete button.
                btnSampleDel_Click(sender, e);
            }

            // Copy & Paste
            if (e.Control && e.KeyCode == Keys.V)
            {
                // Ctrl+V is handled only when the current cell is in column 3 (Concentration) or
                // column 4 (Multiply), the two columns dgvSample_Set fills with numbers.
                if (dgvSample.CurrentCell == null) { return; }
                if (dgvSample.CurrentCell.ColumnIndex != 3 && dgvSample.CurrentCell.ColumnIndex != 4) { return; }

                int iIdxCol = dgvSample.CurrentCell.ColumnIndex;
                if (dgvSample.Rows.Count <= 0) { return; }
                int iIdxRow = dgvSample.CurrentCell.RowIndex;

                // Each entry of the clipboard array fills one row, going down from the current row
                // in the current column.
                string[] larrString = clsGuiUtil.getClipboardTextSingle();
                if (larrString.Length == 0) { return; }

                // The count is compared with all rows, not with the rows below the current one, so
                // no question is asked when the values fit the grid but run past its end;
                // declining leaves the grid untouched.
                if (larrString.Length > dgvSample.Rows.Count)
                {
                    string strMsg = "The number of items does not match that of the destination fields.\t\n";
                    strMsg += "Do you want to apply this copy?";
                    DialogResult resMsg = clsCommonUtil.showMsg(strMsg, 3);
                    if (!resMsg.Equals(DialogResult.Yes))
                    {
                        e.IsInputKey = false; return;
                    }
                }

                clsGuiUtil.BeginUpdate(dgvSample);
                for (int i = 0; i < larrString.Length; i++)
                {
                    // Writing stops at the last row; for example five values pasted at row 8 of a
                    // 10-row grid fill only rows 8 and 9.
                    if (!((iIdxRow + i) < dgvSample.Rows.Count)) { break; }

                    // Validate
                    double num = 0;
                    // An entry that does not parse is written as 0; pasted values are formatted
                    // with getFormatToString(5) but, unlike CellParsing, not rounded first.
                    Double.TryParse(larrString[i], out num);

                    // Set data
                    dgvSample.Rows[iIdxRow + i].Cells[iIdxCol].Value = num.ToString(clsCommonUtil.getFormatToString(5));
                }
                clsGuiUtil.EndUpdate(dgvSample);
            }
        }
        #endregion
        #region ===== dgvSample - CellParsing =====
        /// <summary>
        /// dgvSample - CellParsing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSample_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Same parse-and-round step as the background grid, here picked by column index 3
            // (Concentration) or 4 (Multiply).
            if (e.ColumnIndex == 3 || e.ColumnIndex == 4)
            {
                double num = 0;
                // Double変換を試み、成功すればTrue
                Double.TryParse(e.Value.ToString(), out num);
                num = Math.Round((num * 100000), 0, MidpointRounding.AwayFromZero) / 100000;
                string str = num.ToString(clsCommonUtil.getFormatToString(5));
                // 値にはどんな文字列を入れてもOKだが、数値として扱われないという縛り
                e.Value = str;
                e.ParsingApplied = true;
            }
        }
        #endregion
        #region ===== dgvSample - EditingControlShowing =====
        /// <summary>
        /// dgvSample - EditingControlShowing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSample_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Same remove-then-add pattern as the background grid, so only columns 3 and 4 get the
            // numeric key filter.
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridView dgv = (DataGridView)sender;
                DataGridViewTextBoxEditingControl control = (DataGridViewTextBoxEditingControl)e.Control;
                control.KeyDown -= new KeyEventHandler(dgTextBox_KeyDown);
                if (dgv.CurrentCell.OwningColumn.Index == 3 || dgv.CurrentCell.OwningColumn.Index == 4)
                {
                    control.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }
        #endregion
        #region ===== dgvSample - Leave =====
        /// <summary>
        /// dgvSample - Leave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSample_Leave(object sender, EventArgs e)
        {

            // Leaving the grid calls SetArrSubSampleList, the same call dgvFile_CellEndEdit makes
            // after a changed value on the grid named dgSmplFile.
            SetArrSubSampleList();
        }
        #endregion

        #region ===== dgvSample_Set =====
        private void dgvSample_Set(int iIndex, clsSubtractSample cSubSample, bool bDef = false)
        {
            // The category is looked up by the sample file name without its extension.
            string categoryName = clsCommonUtil.getFileNameWithoutExtension(cSubSample.File);

            clsCategoryDataInfo cCategory = GetCategorySampleToUnit(categoryName);

            #region dgvSample 変数定義
            // Cells start as DEF_STR with alignment 32 (MiddleCenter); a computed number switches
            // its cell to 64 (MiddleRight).
            string strAveCh = DEF_STR;
            string strTrans = DEF_STR;
            int iFontWAve = 32, iFontWTrans = 32;
            int idx0 = -1;
            int idx1 = -1;
            #endregion

            // With bDef set, no values are computed and both result cells keep their placeholders.
            if (!bDef)
            {
                // 設定表示列位置情報を取得
                if (cmbColI0.SelectedIndex > 0)
                {
                    idx0 = CategoryData.GetIndexToFacilityColName(cmbColI0.SelectedItem.ToString());
                }
                if (cmbColI1.SelectedIndex > 0)
                {
                    idx1 = CategoryData.GetIndexToFacilityColName(cmbColI1.SelectedItem.ToString());
                }

                if (cCategory != null)
                {
                    // Both columns must resolve; if either is missing, Ave.Ch and Transmittance
                    // both stay as placeholders.
                    if (idx0 >= 0 && idx1 >= 0)
                    {
                        // Ave.Ch
                        double lAve = cCategory.GetAverageCh(CategoryData.DarkData, idx0, idx1);
                        // A negative average is treated as no result and keeps the placeholder.
                        if (lAve >= 0)
                        {
                            strAveCh = lAve.ToString(clsCommonUtil.getFormatToString(5));
                            iFontWAve = 64;
                        }
                        // Transmittance
                        double lTrns = CategoryData.GetTransmittance(m_arrCategorySample[iIndex], idx0, idx1);
                        if (lTrns >= 0)
                        {
                            strTrans = lTrns.ToString(clsCommonUtil.getFormatToString(5));
                            iFontWTrans = 64;
                        }
                    }
                }
            }

            // A 13×13 bitmap is passed to GetUnitIcon, and the returned image becomes the Unit
            // cell value.
            Bitmap objImage = new Bitmap(13, 13);
            objImage = FORM_MAIN.GetUnitIcon(objImage, cSubSample.Unit);

            // Id is left-padded with "0" to three digits, for example 7 becomes "007".
            dgvSample.Rows[iIndex].Cells[0].Value = clsCommonUtil.getDisitNumPadding(cSubSample.Id.ToString(), "0", 3);      // No.
            dgvSample.Rows[iIndex].Cells[1].Value = objImage;                       // Unit
            dgvSample.Rows[iIndex].Cells[2].Value = cSubSample.File;                            // File
            // Concentration and Multiply are stored as the raw sample values, not as formatted
            // text as CellParsing and paste produce.
            dgvSample.Rows[iIndex].Cells[3].Value = cSubSample.Conc;                            // Concentration
            dgvSample.Rows[iIndex].Cells[4].Value = cSubSample.Multi;                            // Multiply
            dgvSample.Rows[iIndex].Cells[5].Value = (string)strAveCh;           // Ave Ch
            dgvSample.Rows[iIndex].Cells[5].Style.Alignment = (DataGridViewContentAlignment)iFontWAve;
            dgvSample.Rows[iIndex].Cells[6].Value = (string)strTrans;           // Transmittance
            dgvSample.Rows[iIndex].Cells[6].Style.Alignment = (DataGridViewContentAlignment)iFontWTrans;
        }
        #endregion

        #region ===== dgvSample_SetAll =====
        private void dgvSample_SetAll(bool bDef = false)
        {
            // Clears the grid and adds one row per m_arrSubSample entry in order, so row i always
            // shows m_arrSubSample[i].
            DgvClear(dgvSample);

            for (int i = 0; i < m_arrSubSample.Count; i++)
            {
                dgvSample.Rows.Add();
                dgvSample_Set(i, m_arrSubSample[i], bDef);
            }
        }
        #endregion

        #region ===== dgvSample_Delete=====
        private bool dgvSample_Delete(int idx)
        {
            bool ret = false;
            // idx must be a valid index into m_arrSubSample; the sample's file name is shown in
            // the confirmation.
            clsSubtractSample cSubSample = m_arrSubSample[idx];
            string strMsg = "Are you sure you want to delete?" + "\r\n[" + cSubSample.File + "]";
            if (clsCommonUtil.showMsg(strMsg, 3) == DialogResult.Yes)
            {
                // On confirmation the order is: reset the previous-selection index, remove the
                // entry, call UpdateArrSubtractSample, rebuild the grid, then update the count
                // label; true is returned only in this case.
                m_iSubSampleBefIndex = -1;
                m_arrSubSample.RemoveAt(idx);
                UpdateArrSubtractSample();
                dgvSample_SetAll(false);
                lblFileNum_SetText(lblSampleNum, dgvSample, m_arrSubSample.Count, false);
                ret = true;
            }
            return ret;
        }
        #endregion

        #region ===== dgvEdit - CellParsing =====
        private void dgvEdit_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Shared by several grids: columns 3 and 4 are parsed by default, while the grids
            // named in the switch parse only column 4.
            int iIdx0 = 3;
            int iIdx1 = 4;
            // The grids are matched by their Name strings, so renaming one changes which of its
            // columns are parsed.
            switch (dgv.Name)
            {
                case "dgSubBkFile":
                case "dgvSub2CellFile":   // タブ「002」の CELL
                case "dgvSub2BkFile":     // タブ「002」の BK
                    iIdx0 = -1;
                    break;
            }

            // Same five-decimal rounding as the other CellParsing handlers; a value that does not
            // parse becomes 0.
            if (dgv.Columns[e.ColumnIndex].Index == iIdx0 || dgv.Columns[e.ColumnIndex].Index == iIdx1)
            {
                double num = 0;
                // Double変換を試み、成功すればTrue
                Double.TryParse(e.Value.ToString(), out num);
                num = Math.Round((num * 100000), 0, MidpointRounding.AwayFromZero) / 100000;
                string str = num.ToString(clsCommonUtil.getFormatToString(5));
                // 値にはどんな文字列を入れてもOKだが、数値として扱われないという縛り
                e.Value = str;
                e.ParsingApplied = true;
            }
        }
        #endregion

        #region ===== dgvEdit - EditingControlShowing =====
        /// <summary>
        /// dgvEdit - EditingControlShowing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvEdit_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridView dgv = (DataGridView)sender;

                // This column choice matches dgvEdit_CellParsing and dgvEdit_CellFormatting and
                // has to be changed in all three together.
                int iIdx0 = 3;
                int iIdx1 = 4;
                switch (dgv.Name)
                {
                    case "dgSubBkFile":
                    case "dgvSub2CellFile":   // タブ「002」の CELL
                    case "dgvSub2BkFile":     // タブ「002」の BK
                        iIdx0 = -1;
                        break;
                }

                DataGridViewTextBoxEditingControl control = (DataGridViewTextBoxEditingControl)e.Control;
                // The filter is removed before being re-added, so a reused editing control never
                // carries it twice or keeps it on a non-numeric column.
                control.KeyDown -= new KeyEventHandler(dgTextBox_KeyDown);
                if (dgv.CurrentCell.OwningColumn.Index == iIdx0 || dgv.CurrentCell.OwningColumn.Index == iIdx1)
                {
                    control.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }
        #endregion

        #region ===== dgvEdit - CellFormatting =====
        private void dgvEdit_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;           
            // Separate Edit column by DGV type
            int iIdxCol0 = 3;
            int iIdxCol1 = 4;
            switch (dgv.Name)
            {
                case "dgSubBkFile":
                case "dgvSub2CellFile":   // タブ「002」の CELL
                case "dgvSub2BkFile":     // タブ「002」の BK
                    iIdxCol0 = -1;
                    break;
            }

            // Set style only edit cell
            if (dgv[e.ColumnIndex, e.RowIndex].Equals(dgv.CurrentCell))
            {
                if (dgv.CurrentCell.ColumnIndex == iIdxCol0 || dgv.CurrentCell.ColumnIndex == iIdxCol1)
                {
                    e.CellStyle.SelectionBackColor = System.Drawing.Color.LemonChiffon;
                    e.CellStyle.SelectionForeColor = System.Drawing.Color.Black;
                }
            }
        }
        #endregion

        #region ===== dgvFile - EditingControlShowing =====
        /// <summary>
        /// dgvFile - EditingControlShowing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvFile_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridView dgv = (DataGridView)sender;
                // Records the grid being edited in m_dgvActive; dgvFile_CellEndEdit clears it.
                m_dgvActive = dgv;

                DataGridViewTextBoxEditingControl control = (DataGridViewTextBoxEditingControl)e.Control;
                control.KeyDown -= new KeyEventHandler(dgTextBox_KeyDown);
                if (dgv.CurrentCell.OwningColumn.Index == 3 || dgv.CurrentCell.OwningColumn.Index == 4)
                {
                    control.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }
        #endregion


        #region ===== dgvFile_CellBeginEdit =====
        /// <summary>
        /// dgvFile_CellBeginEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dgvFile_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Remembers the value of column 3 or 4 before editing; if the old text is not a
            // number, m_dBeforeEnter keeps what it held, which is NaN after a previous
            // CellEndEdit.
            if (e.ColumnIndex == 3 || e.ColumnIndex == 4)       // Multiply
            {
                double dMulti = 0;
                if (Double.TryParse(dgv[e.ColumnIndex, e.RowIndex].Value.ToString(), out dMulti))
                {
                    m_dBeforeEnter = dMulti;
                }
            }

        }
        #endregion

        #region ===== dgvFile - CellEndEdit =====
        /// <summary>
        /// dgvFile - CellEndEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvFile_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // 参照先破棄
            if (m_dgvActive != null) m_dgvActive = null;

            DataGridView dgv = (DataGridView)sender;

            if (e.ColumnIndex == 3 || e.ColumnIndex == 4) // Multiply
            {
                double dMulti = 0;
                // The new text must parse; otherwise no change is reported.
                if (Double.TryParse(dgv[e.ColumnIndex, e.RowIndex].Value.ToString(), out dMulti))
                {
                    // 値に変化がある場合（EnterKey押下時は何にも変わらないのでスルー）
                    if (dMulti != m_dBeforeEnter)
                    {
                        // Only the grid named dgSmplFile passes edits on to SetArrSubSampleList.
                        if (dgv.Name.Equals("dgSmplFile"))
                        {
                            SetArrSubSampleList();
                        }
                    }
                }
            }
            // Reset to NaN so the next edit cannot match a stale value from a different cell.
            m_dBeforeEnter = Double.NaN;
        }
        #endregion

        #region ===== dgvFile - KeyPress =====
        /// <summary>
        /// dgvFile - KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 文字列の連結に使用する文字 ⇒ 数字、マイナス、小数点
            if ((e.KeyChar < 48 || e.KeyChar > 57) && (e.KeyChar != 8 && e.KeyChar != 46) && (e.KeyChar != 45)) { e.Handled = true; }
        }
        #endregion

        #region ===== dgTextBox_KeyDown =====
        /// <summary>
        /// dgTextBox_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is marked handled only when it is outside the allowed set below.
            bool bFlg = false;

            // Allowed keys are top-row and keypad digits, Backspace, keypad Decimal, Delete,
            // Enter, Left, Right, Home, End, OemMinus and OemPeriod; every other key, including
            // Up, Down and Tab, is marked handled.
            if (((e.KeyData < Keys.D0 || e.KeyData > Keys.D9) && (e.KeyData < Keys.NumPad0 || e.KeyValue > (int)Keys.NumPad9))
                && (e.KeyData != Keys.Back && e.KeyData != Keys.Decimal      // Key.Decimal = "."（NumPadのみ対応。KeyCode.Bindingが不適切な値を返す為）
                && e.KeyData != Keys.Delete       // Key.Delete = "Del"
                && e.KeyData != Keys.Return       // Key.Return = "Enter"（NumPadのみ対応。KeyCode.Bindingが不適切な値を返す為）
                && e.KeyData != Keys.Left && e.KeyData != Keys.Right              // Key.Left/Key.Right = "←"/"→"
                && e.KeyData != Keys.Home && e.KeyData != Keys.End             // Key.Home/Key.End = "Home"/"End"
                && e.KeyData != Keys.OemMinus   // Key.OemMinus = "-"
                && e.KeyData != Keys.OemPeriod  // Key.OemPeriod = "."（数値キーのみ）
                ))
            {
                bFlg = true;
            }

            e.Handled = bFlg;
        }
        #endregion
        #endregion



        #region ===== dgvCategory_Init =====
        /// <summary>
        /// dgvCategory_Init
        /// </summary>
        private void dgvCategory_Init()
        {
            // The grid is cleared inside a BeginUpdate/EndUpdate pair.
            clsGuiUtil.BeginUpdate(dgvCategory);
            DgvClear(dgvCategory);

            // ----- 入力部変更可否 -----
            dgvCategory.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // With a transparent selection background and black text, a selected cell looks like
            // an unselected one.
            dgvCategory.DefaultCellStyle.SelectionBackColor = Color.Transparent;
            dgvCategory.DefaultCellStyle.SelectionForeColor = Color.Black;

            // Always four rows, which dgvCategory_SetEnable(bool) treats as Dark, pBL, pBS and
            // Cell #.
            int lCntRow = 4;
            for (int i = 0; i < lCntRow; i++)
            {
                dgvCategory.Rows.Add();
            }
            clsGuiUtil.EndUpdate(dgvCategory);
        }
        /// <summary>
        /// dgvCategoryButton - Click
        /// </summary>
        /// <param name="iIndex"></param>
        private void dgvCategoryColButton_Click(int iIndex)
        {
            // EntryImageFile returns whether entry succeeded and reports a second flag through
            // bFlg; when bFlg is false the category is replaced with null before it is sent on.
            bool bAns = false;
            bool bFlg = false;
            clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(iIndex);
            if (cCategory != null)
            {
                bAns = EntryImageFile(ref bFlg, ref cCategory);
                if (!bFlg) { cCategory = null; }

                if (bAns)
                {
                    // On success the row, the image list and the file-count label are all
                    // refreshed from the same category.
                    dgvCategory_Set(iIndex, cCategory, true);
                    lstFile_SetItem(lstImageFile, cCategory.Files, true);         // イメージを表示
                    lblFileNum_SetText(lblFileNum, cCategory.Files.Length, false);
                }
            }
            // The notification runs on every click, including when no category was found or the
            // category was set to null above.
            FORM_MAIN.SendCategoryDataToOtherControl(cCategory , emTabMainIndex.Subtract_3);
        }

        #endregion

        #region ===== dgvCategory_SetEnable =====
        /// <summary>
        /// dgvCategory_SetEnable
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="bEnable"></param>
        private void dgvCategory_SetEnable(int iRow, bool bEnable)
        {
            // Colors depend on bEnable: disabled rows get Control backgrounds, ScrollBar button
            // color and GrayText.
            Color cBackTrue = SystemColors.Window;
            Color cBackFalse = SystemColors.Control;
            Color cButtonFalse = SystemColors.ButtonFace;
            Color cForFalse = SystemColors.WindowText;
            Color cCountBack = Color.Empty;
            Color cCountButtonFalse = Color.Empty;
            if (!bEnable)
            {
                cBackTrue = SystemColors.Control;
                cBackFalse = SystemColors.ControlLight;
                cButtonFalse = SystemColors.ScrollBar;
                cForFalse = SystemColors.GrayText;
            }

            //------ Machine No.（CounterFileCombobox）は別処理

            cCountBack = FORM_MAIN.COLOR_DGV_COUNTER_NON;
            // Column 3 (Machine No.) is colored separately: COLOR_DGV_COUNTER_NON with ScrollBar
            // by default, or Window and Control once it holds a counter number.
            cCountButtonFalse = SystemColors.ScrollBar;

            // A disabled row becomes read-only as a whole.
            dgvCategory.Rows[iRow].ReadOnly = !bEnable;
            dgvCategory.Rows[iRow].Cells[0].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[0].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[1].Style.BackColor = cButtonFalse;
            dgvCategory.Rows[iRow].Cells[1].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[2].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[2].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[4].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[4].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[5].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[5].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[6].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[6].Style.ForeColor = cForFalse;
            dgvCategory.Rows[iRow].Cells[7].Style.BackColor = cBackTrue;
            dgvCategory.Rows[iRow].Cells[7].Style.ForeColor = cForFalse;

            dgvCategory.Rows[iRow].Cells[3].Style.ForeColor = cForFalse;
            // A null value and an empty string both count as no counter number and keep the
            // default colors.
            if (dgvCategory.Rows[iRow].Cells[3].Value != null)
            {
                string strCounterNo = dgvCategory.Rows[iRow].Cells[3].Value.ToString();      // カウンター番号（プルダウン連動）

                if (strCounterNo.Length > 0)
                {
                    cCountBack = SystemColors.Window;         // 白
                    cCountButtonFalse = SystemColors.Control;       // 灰色
                }
            }


            // Column 3's colors are applied through clsGuiUtil.dgv_setBackColorToEnabled together
            // with bEnable instead of being set directly.
            clsGuiUtil.dgv_setBackColorToEnabled(dgvCategory.Rows[iRow].Cells[3], bEnable, cCountBack, cCountButtonFalse);




        }
        /// <summary>
        /// dgvCategory_SetEnable
        /// </summary>
        /// <param name="bEnable"></param>
        private void dgvCategory_SetEnable(bool bEnable)
        {
            Color cBackTrue = SystemColors.Window;
            Color cBackFalse = SystemColors.Control;
            Color cButtonFalse = SystemColors.ButtonFace;
            Color cForFalse = SystemColors.WindowText;
            Color cCountBack = Color.Empty;
            Color cCountButtonFalse = Color.Empty;
            if (!bEnable)
            {
                cBackTrue = SystemColors.Control;
                cBackFalse = SystemColors.ControlLight;
                cButtonFalse = SystemColors.ScrollBar;
                cForFalse = SystemColors.GrayText;
            }

            // Disables the whole grid and sets its grid and header colors.
            dgvCategory.Enabled = bEnable;
            // Turning off visual header styles lets the header back and fore colors set here take
            // effect.
            dgvCategory.EnableHeadersVisualStyles = false;
            dgvCategory.BackgroundColor = cBackTrue;
            dgvCategory.GridColor = cBackFalse;
            dgvCategory.ColumnHeadersDefaultCellStyle.BackColor = cBackTrue;
            dgvCategory.ColumnHeadersDefaultCellStyle.ForeColor = cForFalse;

            // The four fixed rows are restyled one by one with the same enabled state.
            dgvCategory_SetEnable(0, bEnable);     // Dark
            dgvCategory_SetEnable(1, bEnable);     // pBL
            dgvCategory_SetEnable(2, bEnable);     // pBS
            dgvCategory_SetEnable(3, bEnable);     // Cell #

            // 3列目だけ別で色制御する為、別途dgvCategory_SetEnable内で行っている


        }
        /// <summary>
        /// dgvCategory_SetEnable
        /// </summary>
        private void dgvCategory_SetEnable()
        {
            // Applies the stored per-row flags; m_arrDgvRowEnable must not have more entries than
            // the grid has rows.
            for (int i = 0; i < m_arrDgvRowEnable.Length; i++)
            {
                dgvCategory_SetEnable(i, m_arrDgvRowEnable[i]);
            }
        }
        #endregion

        #region ===== dgvCategory_PreviewKeyDown =====
        private void dgvCategory_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }
        #endregion

        #region ===== dgvCategory_CurrentCellChanged =====
        /// <summary>
        /// dgvCategory_CurrentCellChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCategory_CurrentCellChanged(object sender, EventArgs e)
        {
            // On each change of current cell the image list is cleared and refilled from the new
            // row's category, and the row index is stored in m_iBeforeEnterIndex.
            if (dgvCategory.CurrentCell != null)
            {
                //レイアウト情報に切り替わった場合の処理
                lstImageFile.Items.Clear();                //Imageは毎回

                int lRow = dgvCategory.CurrentCell.RowIndex;
                m_iBeforeEnterIndex = lRow;

                clsCategoryDataInfo cCategory = null;
                cCategory = GetCategoryDataToDgvRow(lRow);
                bool bDef = true;
                int iFileNum = 0;

                // With no category for the row, bDef stays true and the count label gets 0 with
                // its default flag.
                if (cCategory != null)
                {
                    bDef = false;
                    if (cCategory.Files != null)
                    {
                        iFileNum = cCategory.Files.Length;
                        lstFile_SetItem(lstImageFile, cCategory.Files, true);         // イメージを表示
                    }
                }

                // The label is updated even when the category has no file array, in which case the
                // count is 0.
                lblFileNum_SetText(lblFileNum, iFileNum, bDef);
            }
        }
        #endregion

        #region ===== dgvCategory - CellContentClick =====
        private void dgvCategory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            switch (e.ColumnIndex)
            {
                // The Entry button works only on enabled rows and only after CheckAddCategoryFile
                // passes; on failure its message is shown and nothing is entered.
                case 1:         // Button Column
                    if (m_arrDgvRowEnable[e.RowIndex])
                    {
                        string strMsg = "";
                        if (!CheckAddCategoryFile(ref strMsg))
                        {
                            clsCommonUtil.showMsg(strMsg, 0); break;
                        }

                        dgvCategoryColButton_Click(e.RowIndex);
                    }
                    break;
                // Clicking column 3 clears the category's FileLoad flag and sends the category to
                // the other screens.
                case 3:     // Refer File
                    clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(e.RowIndex);
                    if (cCategory != null)
                    {
                        cCategory.FileLoad = false;
                        FORM_MAIN.SendCategoryDataToOtherControl(cCategory , emTabMainIndex.Subtract_3);
                    }
                    break;
            }
        }
        #endregion

        #region ===== dgvCategory - CellValueChanged =====
        private void dgvCategory_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // 処理の都合上、タブ切替時にもこのメソッドが呼ばれる為、タブインデックスで処理を制御
            if (FORM_MAIN.SelectTabIndex != 6) { return; }

            // 対象メソッド：CounterNoチェック
            int iChkIndex = 3;
            // Only changes to column 3 (Machine No.) are handled.
            if (e.ColumnIndex == iChkIndex)
            {
                // 変更行のカテゴリー取得
                clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(e.RowIndex);

                // 背景色クリア ⇒ CounterNoに実体がないので

                clsGuiUtil.dgv_setBackColorToValue(dgvCategory[e.ColumnIndex, e.RowIndex], Color.White, FORM_MAIN.COLOR_DGV_COUNTER_NON);      // 白
                    
                // 現在のCell値取得
                string strCounterNo = "";
                // A null value is read as an empty counter number.
                if (dgvCategory.Rows[e.RowIndex].Cells[3].Value != null)
                {
                    strCounterNo = dgvCategory.Rows[e.RowIndex].Cells[3].Value.ToString();      // カウンター番号（プルダウン連動）
                }

                bool bChkFlg = false;
                // An update happens only when a category exists and its CounterNo differs from the
                // cell; for example "" in both means nothing is done.
                if (cCategory != null && cCategory.CounterNo != strCounterNo) bChkFlg = true;

                if (bChkFlg)
                {
                    // Counter Fileを取得
                    string strCounterFile = "";
                    // An empty counter number, or one with no match by code, leaves CounterFile as
                    // the empty string.
                    if (strCounterNo.Length > 0)
                    {
                        clsCounterFileInfo cCounterFile = CategoryData.GetCounterFileInfo(strCounterNo, clsImgAggrPrj.emCounterFileSearch.CODE);
                        if (cCounterFile != null) { strCounterFile = cCounterFile.FileName; }
                    }

                    // カテゴリー情報の更新
                    cCategory.CounterNo = strCounterNo;
                    cCategory.CounterFile = strCounterFile;

                    // The object returned by EntryCounterFile is the one sent to the other
                    // screens.
                    cCategory = EntryCounterFile(cCategory);


                    // 各画面へ反映
                    FORM_MAIN.SendCategoryDataToOtherControl(cCategory , emTabMainIndex.Subtract_3);      // 通知先：背景～サンプル画面
                }
            }
        }
        #endregion

        #region ===== dgvCategory_Set =====
        /// <summary>
        /// dgvCategory_Set
        /// </summary>
        /// <param name="iRowIdx"></param>
        /// <param name="cCategory"></param>
        /// <param name="bDef"></param>
        private void dgvCategory_Set(int iRowIdx, clsCategoryDataInfo cCategory, bool bDef = false)
        {
            // A row index outside the grid is ignored.
            if (iRowIdx < 0 || iRowIdx >= dgvCategory.Rows.Count) { return; }
            

            #region dgvCategory 変数定義
            string strFileType = DEF_STR;      // Hole/Sample/Reference
            string strFileCount = DEF_STR;     // Files
            string strCh0 = DEF_STR;      // Dark Ch（1列目）
            string strCh1 = DEF_STR;      // Dark Ch（2列目）
            string strAveCh = DEF_STR;      // Ave.Ch
            string strTransmittance = DEF_STR;      // Trans
            string strCounterNo = "";         // Machine No.（プルダウン連動）
            int iFontWCh0 = 32;     // Dark Ch（1列目）の表示位置
            int iFontWCh1 = 32;     // Dark Ch（2列目）の表示位置
            int iFontWAveCnt = 32;     // Ave.Chの表示位置
            int iFontWTrans = 32;     // Transの表示位置
            #endregion

            // cCategory must not be null here, because its members are read right away.
            strFileType = cCategory.GetCategoryStr(false, true);
            strFileCount = cCategory.FileCount.ToString();

            //------ Machine No.（CounterFileCombobox）のセット ------
            if (cCategory.CounterNo.Length > 0)
            {
                // A stored CounterNo takes priority; otherwise the number is looked up from
                // CounterFile by file name and its No is shown.
                strCounterNo = cCategory.CounterNo;
            }
            else
            {
                // Counter Data Score（Counter Fileが設定されている場合）
                if (cCategory.CounterFile != null)
                {
                    if (cCategory.CounterFile.Length > 0)
                    {
                        clsCounterFileInfo cCounterFile = CategoryData.GetCounterFileInfo(cCategory.CounterFile, clsImgAggrPrj.emCounterFileSearch.FILENAME);
                        if (cCounterFile != null) { strCounterNo = string.Format("{0}", cCounterFile.No); }
                    }
                }
            }



            // Unlike dgvSample_Set, any selected combo entry, index 0 included, resolves to a
            // column index here.
            int iWA = -1;
            int iWB = -1;
            if (!(cmbColI0.SelectedIndex == -1))
            {
                iWA = CategoryData.GetIndexToFacilityColName(cmbColI0.SelectedItem.ToString());
            }
            if (!(cmbColI1.SelectedIndex == -1))
            {
                iWB = CategoryData.GetIndexToFacilityColName(cmbColI1.SelectedItem.ToString());
            }

            // Dark rows show the raw channel values of the selected columns, formatted "#0.#####",
            // so 12.3456789 becomes "12.34568".
            if (cCategory.Category.Equals(emFileCategory.Dark))      // Darkの場合
            {
                if (cCategory.Files != null && cCategory.Files.Length > 0)
                {
                    if (cCategory.ChAve != null)
                    {
                        stChCount lstCh;
                        if (iWA > -1)
                        {
                            lstCh = cCategory.ChAve.GetCh(iWA);
                            strCh0 = lstCh.dCh.ToString("#0.#####");
                            iFontWCh0 = 64;
                        }

                        if (iWB > -1)
                        {
                            // When only the second column is selected, its value is shown in the
                            // first Ch cell and the second stays as a placeholder.
                            if (iWA <= -1)
                            {
                                // 1列目のみ使用
                                lstCh = cCategory.ChAve.GetCh(iWB);
                                strCh0 = lstCh.dCh.ToString("#0.#####");
                                iFontWCh0 = 64;
                            }
                            else
                            {
                                lstCh = cCategory.ChAve.GetCh(iWB);
                                strCh1 = lstCh.dCh.ToString("#0.#####");
                                iFontWCh1 = 64;
                            }
                        }
                    }
                }
            }
            else                // Dark以外の場合
            {
                // Rows other than Dark re-read their category from the grid row, replacing the
                // object passed in.
                cCategory = GetCategoryDataToDgvRow(iRowIdx);

                // Create時はファイル座標値エラー回避の為、検索をスルー
                // Point数設定によりDgvColInfoを非表示にする場合はセットしない
                if (!bDef && m_arrDgvRowResultVisible[iRowIdx])
                {
                    if (cCategory.FileCount > 0)    // 取得対象ファイルが１つ以上の場合
                    {
                        double dAve = cCategory.GetAverageCh(CategoryData.DarkData, iWA, iWB);      // Ave.Ch
                        // --- NaNや無効値対策 ---
                        if (clsCommonUtil.checkDoubleValueEnable(dAve))
                        {
                            if (dAve >= 0)
                            {
                                // Ave.Ch uses a three-place format, while Transmittance below uses
                                // five places.
                                strAveCh = dAve.ToString(clsCommonUtil.getFormatToString(3));      // Ave.Ch
                                iFontWAveCnt = 64;

                                // Transmittance is computed only when the average is valid and
                                // non-negative; otherwise both cells keep their placeholders.
                                double dTrs = CategoryData.GetTransmittance(cCategory.Category, iWA, iWB);  // Trs
                                if (clsCommonUtil.checkDoubleValueEnable(dTrs))
                                {
                                    strTransmittance = dTrs.ToString(clsCommonUtil.getFormatToString(5));       // Trs
                                    iFontWTrans = 64;
                                }
                            }
                        }
                    }
                }
            }

            // Column 1 is the button cell and always gets the label "Entry".
            dgvCategory.Rows[iRowIdx].Cells[1].Value = "Entry";

            dgvCategory.Rows[iRowIdx].Cells[0].Value = strFileType;
            dgvCategory.Rows[iRowIdx].Cells[0].ReadOnly = true;

            dgvCategory.Rows[iRowIdx].Cells[2].Value = strFileCount;
            dgvCategory.Rows[iRowIdx].Cells[2].ReadOnly = true;

            dgvCategory.Rows[iRowIdx].Cells[4].Value = strCh0;
            dgvCategory.Rows[iRowIdx].Cells[4].Style.Alignment = (DataGridViewContentAlignment)iFontWCh0;
            dgvCategory.Rows[iRowIdx].Cells[4].ReadOnly = true;

            dgvCategory.Rows[iRowIdx].Cells[5].Value = strCh1;
            dgvCategory.Rows[iRowIdx].Cells[5].Style.Alignment = (DataGridViewContentAlignment)iFontWCh1;
            dgvCategory.Rows[iRowIdx].Cells[5].ReadOnly = true;

            dgvCategory.Rows[iRowIdx].Cells[6].Value = strAveCh;
            dgvCategory.Rows[iRowIdx].Cells[6].Style.Alignment = (DataGridViewContentAlignment)iFontWAveCnt;
            dgvCategory.Rows[iRowIdx].Cells[6].ReadOnly = true;

            dgvCategory.Rows[iRowIdx].Cells[7].Value = strTransmittance;
            dgvCategory.Rows[iRowIdx].Cells[7].Style.Alignment = (DataGridViewContentAlignment)iFontWTrans;
            dgvCategory.Rows[iRowIdx].Cells[7].ReadOnly = true;


            // Machine No.
            dgvCategory.Rows[iRowIdx].Cells[3].Value = strCounterNo;
        }
        #endregion

    }
}
