/*
 * Handles the range-list, mask-range and parameter-history grids on the main form, and relays
 * shared settings from the form to the two child controls uclSub2 and uclSub3. ARR_RANGE_LIST is
 * the source of truth for dgvAveRangeList: grid rows are rebuilt from it by index, and each
 * entry's Id is rewritten to its position so that a selected row can be matched back to its entry.
 * The list beside the grid, lstAveRangeItem, shows the files of the selected range, and
 * ADD_RANGE_FLG suppresses row-enter handling while a range is being edited. The Send* methods
 * store the new facility, column names, counter files or category data in form fields and
 * m_cCategoryData, then forward them so that every tab works from the same data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Diagnostics;

using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region method


        #region RANGE LIST

        /// <summary>
        /// Clears every range only after confirmation; only a DialogResult.No answer cancels, and
        /// any other result goes ahead.
        /// </summary>
        private void btnRangeListClear_Click(object sender, EventArgs e)
        {
            if (dgvAveRangeList.Rows.Count == 0) { return; }

            DialogResult res = clsCommonUtil.showMsg("Range list clear?", 3);
            if (res == DialogResult.No) { return; }

            // The backing list, the grid, the file list and the file-count label are all reset
            // together so none of them shows entries the others no longer hold.
            ARR_RANGE_LIST.Clear();
            DgvClear(dgvAveRangeList);
            lstAveRangeItem.Items.Clear();
            lblFileNum_SetText(lblAveFileNum, 0, true);

            // Leaves add-range mode and puts the Add button back to its passive colours, so a
            // half-finished entry does not survive the clear.
            this.ADD_RANGE_FLG = false;
            btnAddRange.BackColor = this.BTN_PASSIVE;
            btnAddRange.ForeColor = this.BTN_PASSIVE_STR;
        }

        /// <summary>
        /// Deletes the selected range. If the user declines, the same row is selected again and the
        /// grid is focused so keyboard use can continue.
        /// </summary>
        private void btnRangeListDel_Click(object sender, EventArgs e)
        {
            if (btnRangeListCheck() == false) { return; }

            int iNum = -1;
            iNum = dgvAveRangeList.SelectedRows[0].Index;

            if (dgvAveRangeList_Delete(iNum) == false)
            {
                dgvAveRangeList.Rows[iNum].Selected = true;
                dgvAveRangeList.Focus();
            }
        }

        /// <summary>
        /// Returns true only when the grid has rows and at least one selected row. Callers rely on
        /// this before reading SelectedRows[0], which would otherwise throw on an empty selection.
        /// </summary>
        private bool btnRangeListCheck()
        {
            int iNum = -1;

            if (dgvAveRangeList.Rows.Count == 0) { return false; }
            if (dgvAveRangeList.SelectedRows.Count == 0) { return false; }
            iNum = dgvAveRangeList.SelectedRows[0].Index;
            if (iNum == -1) { return false; }

            return true;
        }

        #endregion


        #region RANGE ENTRY, LIST

        //------------------// btnAddRange
        //------------------------------

        private void btnAddRange_Click(object sender, EventArgs e)
        {
            // Passing Count, the index one past the last entry, asks EntryRange for a position
            // that does not exist yet in ARR_RANGE_LIST.
            int iNum = this.ARR_RANGE_LIST.Count;

            this.EntryRange(iNum);
        }


        //--------------------// cmbAveOutCol
        //--------------------------------


        private void cmbAveOutCol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection the combo text is blanked so that no stale typed value stays on
            // show.
            string sTmp = "";
            if (this.cmbAveOutCol.SelectedIndex == -1)
            {
                this.cmbAveOutCol.Text = "";
            }
            else
            {
                int iSelectIndex = this.cmbAveOutCol.SelectedIndex;
                sTmp = this.cmbAveOutCol.SelectedItem.ToString();
            }
        }

        //----------------------// dgvMskRange
        //----------------------------------

        private void dgvMskRange_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            #region Err

            string sStack = "";
            // Without mask data there is nothing to load into the editor, so the handler returns
            // early.
            if (this.dgvMskRange.Rows.Count == 0 ||
                this.ARR_MASK_RANGE.Count == 0)
            {
                sStack = "Err dgvMskRange_RowEnter: No data.";
                return;
            }
            int iIndex = -1;
            iIndex = e.RowIndex;
            // The entered row must map to an entry in ARR_MASK_RANGE; the grid rows and that list
            // are assumed to share indexes.
            if (iIndex < 0 || this.ARR_MASK_RANGE.Count <= iIndex)
            {
                sStack = "Err dgvMskRange_RowEnter: Data num is Invalid.";
                return;
            }

            #endregion

            // Loads the chosen mask range into the editing fields and moves focus to the first
            // coordinate box so it can be edited straight away.
            this.SetDataMskRange(this.ARR_MASK_RANGE[iIndex]);
            this.ntbMskLeftX.Focus();
        }


        /// <summary>
        /// Writes one mask range into an existing grid row at iIndex, so the row must already
        /// exist. Points are shown as "(x,y)": a start of (10,20) and an end of (300,240) give
        /// "(10,20)", "-", "(300,240)". Only the check column stays editable.
        /// </summary>
        private void dgvMskRange_Set(int iIndex, bool bCheck, stRangePoint stRange)
        {
            string sPointStart = "(" + stRange.pStart.X.ToString() + "," + stRange.pStart.Y.ToString() + ")";
            string sPointLast = "(" + stRange.pLast.X.ToString() + "," + stRange.pLast.Y.ToString() + ")";

            dgvMskRange.Rows[iIndex].Cells[0].Value = bCheck;
            dgvMskRange.Rows[iIndex].Cells[0].ReadOnly = false;
            dgvMskRange.Rows[iIndex].Cells[1].Value = sPointStart;
            dgvMskRange.Rows[iIndex].Cells[1].ReadOnly = true;
            dgvMskRange.Rows[iIndex].Cells[2].Value = "-";
            dgvMskRange.Rows[iIndex].Cells[2].ReadOnly = true;
            dgvMskRange.Rows[iIndex].Cells[3].Value = sPointLast;
            dgvMskRange.Rows[iIndex].Cells[3].ReadOnly = true;
        }

        /// <summary>
        /// Switches the mask grid between its normal look and a greyed look. Turning off
        /// EnableHeadersVisualStyles is needed for the header cell colours to take effect.
        /// </summary>
        private void dgvMskRange_SetEnable(bool bEnable)
        {
            Color clrBack = System.Drawing.SystemColors.Window;
            Color clrGrid = System.Drawing.SystemColors.Control;
            Color clrHeaderBack = System.Drawing.SystemColors.ButtonFace;
            Color clrForeColor = System.Drawing.SystemColors.WindowText;
            Color clrSelectBack = Color.Empty;
            Color clrSelectFore = Color.Empty;
            // Only the grid-line colour and the text colour change when disabled; the back colour
            // stays Window.
            if (bEnable == false)
            {
                clrBack = System.Drawing.SystemColors.Window;
                clrGrid = System.Drawing.SystemColors.ControlLight;
                clrHeaderBack = System.Drawing.SystemColors.ScrollBar;
                clrForeColor = System.Drawing.SystemColors.GrayText;
            }

            dgvMskRange.Enabled = bEnable;
            dgvMskRange.EnableHeadersVisualStyles = false;
            dgvMskRange.BackgroundColor = clrBack;
            dgvMskRange.GridColor = clrGrid;
            dgvMskRange.ColumnHeadersDefaultCellStyle.BackColor = clrBack;
            dgvMskRange.ColumnHeadersDefaultCellStyle.ForeColor = clrForeColor;
            dgvMskRange.DefaultCellStyle.BackColor = clrBack;
            dgvMskRange.DefaultCellStyle.ForeColor = clrForeColor;
        }

        private void dgvMskRange_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Commits a change in the check column at once. Otherwise a checkbox edit stays pending
        /// until the cell loses focus, and CellValueChanged would fire late.
        /// </summary>
        private void dgvMskRange_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvMskRange.CurrentCellAddress.X == 0 && dgvMskRange.IsCurrentCellDirty)
            {
                dgvMskRange.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }


        /// <summary>
        /// Starts editing the selected range. The flag check stops a second edit from starting
        /// while one is open.
        /// </summary>
        private void dgvAveRangeList_Entry()
        {
            if (this.ADD_RANGE_FLG == true) { return; }
            if (this.dgvAveRangeList.Rows.Count == 0) { return; }

            int iIndex = this.dgvAveRangeList.SelectedRows[0].Index;
            if (iIndex == -1) { return; }

            // The flag is set and the grid is disabled before EntryRange runs, so selection
            // changes cannot fire row-enter logic against the range being edited.
            this.ADD_RANGE_FLG = true;
            this.dgvAveRangeList.Enabled = false;

            this.EntryRange(iIndex);
        }

        /// <summary>
        /// Asks for confirmation with a summary of the range, then removes entry idx and rebuilds
        /// the grid. Returns false when the user answers No.
        /// </summary>
        private bool dgvAveRangeList_Delete(int idx)
        {

            clsRangeSpecification cRange = this.ARR_RANGE_LIST[idx];

            string sMsg = "Are you sure you want to delete?\r\n\r\n";

            sMsg += "- Prc: ";
            string sPrc = "";
            // The Prc line lists each process kind the range uses. A range that is both individual
            // and averaged named "A" shows "Individual. Average[A]. ", and a range that is neither
            // shows "None. ".
            if (this.CLS_SETUP.CLS_CONF_PRC.getPrcIndiv(cRange.Process)) { sPrc += "Individual. "; }
            if (this.CLS_SETUP.CLS_CONF_PRC.getPrcAverage(cRange.Process)) { sPrc += "Average[" + cRange.Name + "]. "; }
            if (sPrc.Length == 0) { sPrc = "None. "; }
            sMsg += sPrc + "\r\n";

            sMsg += "- File: ";
            string sFile = "";
            // Only the first file is named. With three files the line is the first name, " ... ",
            // then the text getFileNumStr returns for 3.
            if (cRange.RangeItem.Count > 0)
            {
                sFile = cRange.RangeItem[0].FileName;
                if (cRange.RangeItem.Count > 1)
                {
                    sFile += " ... " + clsCommonUtil.getFileNumStr(cRange.RangeItem.Count);
                }
            }
            else
            {
                sFile = "None.";
            }
            sMsg += sFile;

            DialogResult res = clsCommonUtil.showMsg(sMsg, 3);
            if (res == DialogResult.No) { return false; }

            // After the removal the grid is rebuilt, which renumbers the Ids of the remaining
            // entries so they match their new positions.
            ARR_RANGE_LIST.RemoveAt(idx);
            dgvAveRangeList_Set();
            DgvClearSelection(dgvAveRangeList);
            return true;
        }

        /// <summary>
        /// Rebuilds the whole range grid from ARR_RANGE_LIST and clears the file list and count,
        /// since no row is selected afterwards. It can be called from a worker thread: each grid
        /// change is then marshalled to the UI thread.
        /// </summary>
        private void dgvAveRangeList_Set()
        {
            #region DG new row variable

            bool bIndiv = false;
            bool bAve = false;
            bool bEnableName = false;
            string sName = "";

            #endregion


            DgvClear(dgvAveRangeList);
            lstAveRangeItem.Items.Clear();

            lblFileNum_SetText(lblAveFileNum, 0, true);


            clsGuiUtil.BeginUpdate(dgvAveRangeList);

            for (int i = 0; i < ARR_RANGE_LIST.Count; i++)
            {
                clsRangeSpecification cRange = this.ARR_RANGE_LIST[i];
                // Each Id is reset to the entry's position, passed to the helper with "0" and 3.
                // RowEnter later finds an entry by comparing this Id with the text in column 0, so
                // Id and position must agree.
                cRange.Id = clsCommonUtil.getDisitNumPadding(i.ToString(), "0", 3);
                // Removing and reinserting at i puts the entry, now carrying its new Id, back at
                // the same position, so list indexes stay equal to grid row indexes.
                this.ARR_RANGE_LIST.RemoveAt(i);
                this.ARR_RANGE_LIST.Insert(i, cRange);

                bIndiv = this.CLS_SETUP.CLS_CONF_PRC.getPrcIndiv(cRange.Process);
                bAve = this.CLS_SETUP.CLS_CONF_PRC.getPrcAverage(cRange.Process);
                // The name cell can be edited only for ranges that take part in averaging.
                bEnableName = bAve;
                sName = "";
                if (cRange.Name.Length > 0) { sName = cRange.Name; }


                #region DG new row


                // Control.Invoke blocks until the delegate has run, so the captured i and cRange
                // still hold this iteration's values when each lambda runs.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows.Add()));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[0].Value = cRange.Id));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[2].Value = bIndiv));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[3].Value = bAve));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[1].Value = cRange.RangeItem.Count.ToString()));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[4].Value = sName));
                    this.Invoke(new MethodInvoker(() => dgvAveRangeList.Rows[i].Cells[4].ReadOnly = !bEnableName));
                }
                else
                {
                    dgvAveRangeList.Rows.Add();
                    dgvAveRangeList.Rows[i].Cells[0].Value = cRange.Id;
                    dgvAveRangeList.Rows[i].Cells[2].Value = bIndiv;
                    dgvAveRangeList.Rows[i].Cells[3].Value = bAve;
                    dgvAveRangeList.Rows[i].Cells[1].Value = cRange.RangeItem.Count.ToString(); ;
                    dgvAveRangeList.Rows[i].Cells[4].Value = sName;
                    dgvAveRangeList.Rows[i].Cells[4].ReadOnly = !bEnableName;
                }

                #endregion
            }

            // Scroll bars are reapplied after the rows are added.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => dgvAveRangeList.ScrollBars = ScrollBars.Both));
            }
            else
            {
                dgvAveRangeList.ScrollBars = ScrollBars.Both;
            }
            clsGuiUtil.EndUpdate(dgvAveRangeList);
        }
        /// <summary>
        /// A left double-click opens the selected range for editing; other buttons are ignored.
        /// </summary>
        private void dgvAveRangeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) { return; }
            if (btnRangeListCheck() == false) { return; }

            int iIndex = this.dgvAveRangeList.SelectedRows[0].Index;
            this.EntryRange(iIndex);
        }

        /// <summary>
        /// Shows the files of the row being entered. It does nothing in add-range mode, and it
        /// clears the file list and cached index when there is no valid row.
        /// </summary>
        private void dgvAveRangeList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (ADD_RANGE_FLG == true) { return; }

            #region check

            int iSelectedIndex = 0;
            bool bFlg = false;
            if (this.dgvAveRangeList.Rows.Count == 0) { bFlg = true; }
            iSelectedIndex = e.RowIndex;
            if (iSelectedIndex == -1) { bFlg = true; }

            if (bFlg)
            {
                this.lstAveRangeItem.Items.Clear();
                m_iBefIndexDatagridview = -1;
                lblFileNum_SetText(lblAveFileNum, 0, true);
                return;
            }

            #endregion

            // m_iBefIndexDatagridview caches the last row shown, so entering the same row again
            // does not refill the list.
            if (this.m_iBefIndexDatagridview == iSelectedIndex) { return; }

            #region get new index

            this.lstAveRangeItem.Items.Clear();
            // A row with no Id yet, for example one still being added, leaves the list empty and
            // the cache unchanged.
            if (this.dgvAveRangeList.Rows[iSelectedIndex].Cells[0].Value == null) { return; }

            this.m_iBefIndexDatagridview = iSelectedIndex;
            string sId = dgvAveRangeList.Rows[iSelectedIndex].Cells[0].Value.ToString();

            // The range is looked up by Id rather than by row index. If no Id matches, the index
            // stays -1 and lstAveRangeItem_SetList leaves the list empty.
            int iRangeIndex = -1;
            for (int i = 0; i < ARR_RANGE_LIST.Count; i++)
            {
                clsRangeSpecification cRange = ARR_RANGE_LIST[i];
                if (sId.Equals(cRange.Id))
                {
                    iRangeIndex = i;
                    break;
                }
            }
            lstAveRangeItem_SetList(iRangeIndex);
            #endregion
        }

        /// <summary>
        /// Enter edits the selected range and Delete goes through the same confirmation path as the
        /// delete button.
        /// </summary>
        private void dgvAveRangeList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (btnRangeListCheck() == false) { return; }

                int iIndex = this.dgvAveRangeList.SelectedRows[0].Index;
                this.EntryRange(iIndex);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                this.btnRangeListDel_Click(sender, e);
            }
        }

        /// <summary>
        /// Reacts to edits of the Individual, Average and Name columns, then recomputes the
        /// averaging lists through ChangeAverageListAll.
        /// </summary>
        private void dgvAveRangeList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) { return; }

            // The handler is detached while it runs because it writes to column 4 itself, and
            // those writes would otherwise raise this event again.
            dgvAveRangeList.CellValueChanged -= dgvAveRangeList_CellValueChanged;

            if (e.ColumnIndex == 2 || e.ColumnIndex == 3 || e.ColumnIndex == 4)
            {
                bool bCellReadOnly = false;
                string sName = "";

                if (e.ColumnIndex == 3)
                {
                    // Unchecking Average clears the name and locks the cell. Checking it unlocks
                    // the cell but keeps any name already there.
                    if (dgvAveRangeList[3, e.RowIndex].Value != null)
                    {
                        if ((bool)dgvAveRangeList[3, e.RowIndex].Value == true)
                        {
                            bCellReadOnly = false;
                        }
                        else
                        {
                            dgvAveRangeList[4, e.RowIndex].Value = "";
                            bCellReadOnly = true;
                        }
                    }
                    dgvAveRangeList[4, e.RowIndex].ReadOnly = bCellReadOnly;
                }

                if (e.ColumnIndex == 4)
                {
                    if (dgvAveRangeList[4, e.RowIndex].Value != null)
                    {
                        sName = dgvAveRangeList[4, e.RowIndex].Value.ToString();
                    }
                    // A non-empty name must differ from the names of the other averaged rows and
                    // pass chkSaveFile. If it fails, the message is shown and the cell is blanked,
                    // which is also how a rejected name leaves the row.
                    if (sName.Length > 0)
                    {
                        string sErrMsg = "";
                        bool bOk = dgvAreRangeList_CheckName(e.RowIndex, sName, ref sErrMsg);
                        if (bOk)
                        {
                            sErrMsg = "";
                            if (clsCommonUtil.chkSaveFile(sName, ref sErrMsg) == false) { bOk = false; }
                        }
                        if (bOk == false)
                        {
                            clsCommonUtil.showMsg(sErrMsg, 0);
                            dgvAveRangeList[4, e.RowIndex].Value = "";
                        }
                    }
                }

                this.ChangeAverageListAll();
            }

            // Attaches the handler again. This is reached on every path after the RowIndex check,
            // including edits to other columns.
            dgvAveRangeList.CellValueChanged += dgvAveRangeList_CellValueChanged;
        }

        /// <summary>
        /// Returns false with a message when another averaged row already uses sCheckName. The row
        /// being edited and rows whose Average cell is unchecked or empty are skipped, and the
        /// comparison is case-sensitive.
        /// </summary>
        private bool dgvAreRangeList_CheckName(int index, string sCheckName, ref string retErr)
        {
            bool bOk = true;
            retErr = "";

            string sName = "";
            for (int i = 0; i < dgvAveRangeList.Rows.Count; i++)
            {
                if (i == index) { continue; }
                if (this.dgvAveRangeList[3, i].Value == null) { continue; }
                if ((bool)dgvAveRangeList[3, i].Value == false) { continue; }
                if (dgvAveRangeList[4, i].Value == null) { continue; }

                sName = this.dgvAveRangeList[4, i].Value.ToString();
                if (sName.Equals(sCheckName))
                {
                    retErr = "- The same name already exists." + "\r\n";
                    bOk = false;
                    break;
                }

                // The other row's existing name is also passed through chkSaveFile. The first
                // failure stops the scan and its message is returned.
                string sErrBuhu = "";
                if (clsCommonUtil.chkSaveFile(sName, ref sErrBuhu) == false)
                {
                    retErr = "- " + sErrBuhu + "\r\n";
                    bOk = false;
                    break;
                }
            }

            return bOk;
        }


        /// <summary>
        /// Commits changes in the two checkbox columns at once, so CellValueChanged fires on the
        /// click rather than when the cell is left.
        /// </summary>
        private void dgvAveRangeList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvAveRangeList.CurrentCellAddress.X == 2 ||
                dgvAveRangeList.CurrentCellAddress.X == 3)
            {
                if (dgvAveRangeList.IsCurrentCellDirty)
                {
                    dgvAveRangeList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }


        /// <summary>
        /// Fills the file list with the names of the given range's files and shows their count. An
        /// index outside the list, such as -1 from a failed Id lookup, leaves the list empty and
        /// the label unchanged.
        /// </summary>
        private void lstAveRangeItem_SetList(int iIndex)
        {
            lstAveRangeItem.Items.Clear();
            if (iIndex < 0 || ARR_RANGE_LIST.Count <= iIndex) { return; }

            clsRangeSpecification cRange = ARR_RANGE_LIST[iIndex];

            for (int i = 0; i < cRange.RangeItem.Count; i++)
            {
                this.lstAveRangeItem.Items.Add(clsCommonUtil.getFileName(cRange.RangeItem[i].FileName));
            }

            lblFileNum_SetText(lblAveFileNum, cRange.RangeItem.Count, false);
        }

        #endregion


        #region Image

        /// <summary>
        /// Refills the image file list from the dark-category files, inside BeginUpdate/EndUpdate
        /// so the list is not redrawn for each item.
        /// </summary>
        private void lstImageFile_SetItem()
        {
            clsGuiUtil.BeginUpdate(lstImageFile);
            lstImageFile.Items.Clear();
            if (m_cCategoryData.DarkData.FileCount > 0)
            {
                this.lstImageFile.Items.AddRange(m_cCategoryData.DarkData.Files);
            }
            clsGuiUtil.EndUpdate(lstImageFile);
        }


        private void lstImageFile_SetEnable(bool bEnable)
        {
            Color clrBack = System.Drawing.SystemColors.Window;
            if (bEnable == false) clrBack = System.Drawing.SystemColors.Window;
            // Both properties are set through Invoke when called off the UI thread, because
            // WinForms controls may only be touched from the thread that created them.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => lstImageFile.Enabled = bEnable));
                this.Invoke(new MethodInvoker(() => lstImageFile.BackColor = clrBack));
            }
            else
            {
                lstImageFile.Enabled = bEnable;
                lstImageFile.BackColor = clrBack;
            }
        }

        #endregion


        #region dgvCalParamHistory

        /// <summary>
        /// Rebuilds the parameter history grid, one row per ARR_PARAM_HISTORY entry numbered from
        /// "01", with values formatted by getFormatToString(5).
        /// </summary>
        private void dgvCalParamHistory_Set()
        {
            clsGuiUtil.BeginUpdate(dgvCalParamHistory);

            dgvCalParamHistory.Rows.Clear();
            for (int i = 0; i < ARR_PARAM_HISTORY.Count; i++)
            {
                dgvCalParamHistory.Rows.Add();
                dgvCalParamHistory.Rows[i].Cells[0].Value = (i + 1).ToString("00");
                dgvCalParamHistory.Rows[i].Cells[1].Value = ARR_PARAM_HISTORY[i].Center.X.ToString(clsCommonUtil.getFormatToString(5));
                dgvCalParamHistory.Rows[i].Cells[2].Value = ARR_PARAM_HISTORY[i].Center.Y.ToString(clsCommonUtil.getFormatToString(5));
                dgvCalParamHistory.Rows[i].Cells[3].Value = ARR_PARAM_HISTORY[i].WaveLength.ToString(clsCommonUtil.getFormatToString(5));
                dgvCalParamHistory.Rows[i].Cells[4].Value = ARR_PARAM_HISTORY[i].Distance.ToString(clsCommonUtil.getFormatToString(5));
                dgvCalParamHistory.Rows[i].Cells[5].Value = ARR_PARAM_HISTORY[i].Horizontal.ToString(clsCommonUtil.getFormatToString(5));
                dgvCalParamHistory.Rows[i].Cells[6].Value = ARR_PARAM_HISTORY[i].Vertical.ToString(clsCommonUtil.getFormatToString(5));

                // Match is shown as a percentage to one decimal place: 0.98765 becomes 98.765 and
                // then 98.8, with halves rounded away from zero.
                double dParcentage = Math.Round(ARR_PARAM_HISTORY[i].Match * 100, 1, MidpointRounding.AwayFromZero);
                dgvCalParamHistory.Rows[i].Cells[7].Value = dParcentage.ToString("#0.0");
            }

            if (ARR_PARAM_HISTORY.Count > 0)
            {
                int iDispindex = 0; // 表示するスタートの行
                // Scrolls so the newest row is the last of three visible rows. With 5 entries the
                // first shown row is (5-1)-2 = 2, so rows 2 to 4 are visible; with 3 or fewer
                // entries the grid starts at row 0.
                if (ARR_PARAM_HISTORY.Count - 1 > 2) //　選択行が表示の3行を超えた場合
                {
                    iDispindex = (ARR_PARAM_HISTORY.Count - 1) - 2; // データの表示最大行 - 2行
                }

                dgvCalParamHistory.FirstDisplayedScrollingRowIndex = iDispindex;
                // The newest entry is selected so it is highlighted after each rebuild.
                dgvCalParamHistory.Rows[ARR_PARAM_HISTORY.Count - 1].Selected = true;
            }
            clsGuiUtil.EndUpdate(dgvCalParamHistory);

            // The tab control is refreshed so the rebuilt grid is repainted immediately.
            tabMain.Refresh();
        }

        #endregion


        #region dg copy

        /// <summary>
        /// Copies or pastes the current cell of DG_EDIT, only in columns 2 and 3. Copy skips empty
        /// text, while paste writes whatever the clipboard holds, including an empty string.
        /// </summary>
        private void dg_CopySet(bool bCopy)
        {
            string sTmp = "";
            if (DG_EDIT.CurrentCell.ColumnIndex == 2 || DG_EDIT.CurrentCell.ColumnIndex == 3)
            {
                if (bCopy)
                {
                    // copy
                    sTmp = Convert.ToString(DG_EDIT.CurrentCell.Value);
                    if (sTmp.Length > 0) { Clipboard.SetText(sTmp); }
                }
                else
                {
                    // paste
                    sTmp = Clipboard.GetText();
                    this.DG_EDIT.CurrentCell.Value = sTmp;
                }
            }
        }

        #endregion

        #region CategoryCounterFile

        /// <summary>
        /// UCL CategoryCounterFileの変更をDataGridViewに反映させる
        /// </summary>
        private void dgvCategory_CounterFileSet(emCategoryMode emMode)
        {
            // Replaces the grid's counter-file column with a freshly built combo column at the
            // same position, so the drop-down items follow the current counter files.
            DataGridViewComboBoxColumn cmbCol = null;
            DataGridView dgv = null;
            int iColIndex = -1;

            switch (emMode)
            {
                case emCategoryMode.Average:
                    break;

            }

            if (dgv != null)
            {
                cmbCol = GetDgvCmbColumn(emMode);
                dgv.Columns.RemoveAt(iColIndex);
                dgv.Columns.Insert(iColIndex, cmbCol);
                dgv = null;
            }

        }

        /// <summary>
        /// Builds a combo column offering one entry per counter file, numbered "01", "02" and so
        /// on, for example three items for three files. Its name and header text are copied from
        /// the column it replaces, and its values are bound to the CounterFile property.
        /// </summary>
        private DataGridViewComboBoxColumn GetDgvCmbColumn(emCategoryMode emMode)
        {
            DataGridViewComboBoxColumn retCol = new DataGridViewComboBoxColumn();
            DataGridView dgv = null;
            string[] arrCounter = null;
            int iColIndex = -1;
            int iDgvWidth = 0;

            switch (emMode)
            {
                case emCategoryMode.Average:
                    arrCounter = this.m_arrCounterFile.ToArray();
                    break;
            }

            if (dgv != null)
            {
                if (arrCounter.Length > 0)
                {
                    for (int i = 0; i < arrCounter.Length; i++)
                    {
                        retCol.Items.Add(clsCommonUtil.getDisitNumPadding((i + 1).ToString(), "0", 2));
                    }
                }

                retCol.Name = dgv.Columns[iColIndex].Name;
                retCol.Width = iDgvWidth;
                retCol.HeaderText = dgv.Columns[iColIndex].HeaderText;
                retCol.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                retCol.DisplayStyleForCurrentCellOnly = true;
                retCol.DataPropertyName = "CounterFile";
                retCol.ReadOnly = false;
            }
            return retCol;
        }

        /// <summary>
        /// 現在ファイルがセットされているCategoryのNoListをクリアする
        /// </summary>
        private void SetClearNoCounterFileListCategoryAll(emCategoryMode emMode)
        {
            // Average and Subtract_2 both work on the same m_cCategoryData.
            clsCategoryDataAll cCat = null;

            switch (emMode)
            {
                case emCategoryMode.Average:
                case emCategoryMode.Subtract_2:
                    cCat = this.m_cCategoryData;
                    break;
            }

            // Uses the category GetFileCategoryToDgvRow returns for grid row 0, and clears its
            // number list only when that list is not already empty.
            emFileCategory emCat = GetFileCategoryToDgvRow(0);
            clsCategoryDataInfo cForCat = cCat.GetCategoryDataInfo(emCat);

            if (cForCat.NoFiles.Length > 0) { cForCat.SetNoFileList(null); }

        }

        /// <summary>
        /// 現在ファイルがセットされているCategoryのNoListを取得する
        /// </summary>
        private string[] GetNoCounterFileListCategoryAll()
        {
            // Returns a copy of the number list held by the row-0 category; an empty list gives an
            // empty array.
            List<string> arrNo = new List<string>();

            clsCategoryDataAll cCat = this.m_cCategoryData;
            emFileCategory emCat = GetFileCategoryToDgvRow(0);
            clsCategoryDataInfo cForCat = cCat.GetCategoryDataInfo(emCat);

            if (cForCat.NoFiles.Length > 0) { arrNo.AddRange(cForCat.NoFiles); }

            return arrNo.ToArray();
        }

        /// <summary>
        /// 現在エントリされているたのComboBoxのNoListを取得する
        /// </summary>
        private string[] GetNoCounterFile()
        {
            // Joins the number lists of all category entries with those of every sample, then
            // drops duplicates.
            List<string> arrNo = new List<string>();

            string[] arrCatNo = this.m_cCategoryData.GetNoEntryFileAll();

            List<string> arrLstNo = new List<string>();
            for (int i = 0; i < this.m_arrCategorySample.Count; i++)
            {
                if (m_arrCategorySample[i].NoFiles.Length > 0) { arrLstNo.AddRange(m_arrCategorySample[i].NoFiles); }
            }

            if (arrCatNo.Length > 0 || arrLstNo.Count > 0)
            {
                if (arrCatNo.Length > 0) { arrNo.AddRange(arrCatNo); }
                if (arrLstNo.Count > 0) { arrNo.AddRange(arrLstNo.ToArray()); }
            }

            return SumNoSample(arrNo.ToArray());
        }

        /// <summary>
        /// Removes duplicates while keeping first-seen order: {"02","01","02"} becomes {"02","01"}.
        /// Comparison is exact string equality, and the scan over the result makes the cost grow
        /// with the square of the input length.
        /// </summary>
        private string[] SumNoSample(string[] arrList)
        {
            List<string> retList = new List<string>();

            for (int i = 0; i < arrList.Length; i++)
            {
                int iNdx = Array.IndexOf(retList.ToArray(), arrList[i]);
                if (iNdx < 0) { retList.Add(arrList[i]); }
            }

            return retList.ToArray();
        }

        #endregion

        #region 各クラスへの送信

        /// <summary>
        /// 子UCLへ送信
        /// </summary>
        public void SendCategoryFileToOtherControl(string sFile, double dMulti, clsImgAggrPrj.emFileCategory emCategory, emTabMainIndex emIndex)
        {
            // Top Submitボタンを押した際に送信
            switch (emCategory)
            {
                // The file and multiplier are stored on the matching category property before any
                // check, so they are kept even when the file is not forwarded.
                case clsImgAggrPrj.emFileCategory.Air:
                    this.Air.File = sFile;
                    this.Air.Multi = dMulti;
                    break;

                case clsImgAggrPrj.emFileCategory.Cell:
                    this.Cell.File = sFile;
                    this.Cell.Multi = dMulti;
                    break;

                case clsImgAggrPrj.emFileCategory.Background:
                    this.Background.File = sFile;
                    this.Background.Multi = dMulti;
                    break;
            }

            bool bSend = false;
            // The child controls are told only when the name is empty, which clears the category,
            // or when the file exists on disk. A path that does not exist stops here.
            if (sFile.Length == 0)
            {
                // ファイル名が未指定ブランクの場合
                bSend = true;
            }
            else
            {
                // ファイル名が指定されている場合
                if (clsCommonUtil.chkFileExists(sFile))
                {
                    bSend = true;
                }
            }

            if (bSend == false) { return; }

            this.uclSub2.RecieveCategoryFileToOtherControl(sFile, emCategory);
            this.uclSub3.RecieveCategoryFileToOtherControl(sFile, emCategory);
        }

        /// <summary>
        /// 子UCLへ送信
        /// </summary>
        public void SendFacilityToOtherControl(string sFacilityName, emTabMainIndex emIndex)
        {
            // Facilityコンボボックス選択時およびLoad設定時に送信

            clsFacility cFclt = null;
            // Nothing happens unless a facility with this name is found in the setup.
            if (this.CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(sFacilityName, emFacilitySearch.Name, ref cFclt))
            {
                int iIndex = -1;
                // Finds the facility in the combo and selects it only when the selection differs,
                // which avoids a needless selection change.
                for (int i = 0; i < this.cmbFacility.Items.Count; i++)
                {
                    if (sFacilityName.Equals(cmbFacility.Items[i].ToString()))
                    {
                        iIndex = i;
                        break;
                    }
                }
                if (cmbFacility.SelectedIndex != iIndex)
                {
                    cmbSelectIndex(cmbFacility, iIndex);
                }
                this.FacilityName = sFacilityName;

                this.uclSub2.RecieveFacilityToOtherControl(cFclt);
                this.uclSub3.RecieveFacilityToOtherControl(cFclt);
                m_cCategoryData.SetFacility(cFclt);

                // Counter files are kept only while their extension matches the facility's. On a
                // mismatch the list is cleared and the empty list is passed on. Because the stored
                // list is already empty, the comparison in SendCounterFileToOtherControl finds no
                // change, so it only forwards the list and refreshes category data.
                if (m_arrCounterFile.Count > 0)
                {
                    string sExt0 = clsCommonUtil.getFileExtension(m_arrCounterFile[0]);
                    string sExt1 = cFclt.Extension;
                    if (sExt1.Equals(sExt0) == false)
                    {
                        m_arrCounterFile.Clear();
                        SendCounterFileToOtherControl(m_arrCounterFile.ToArray(), emTabMainIndex.Averaging);
                    }
                }
                // Category data is refreshed and rebroadcast after any facility change, whether or
                // not the counter files were cleared.
                SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
            }
        }

        /// <summary>
        /// 子UCLへ送信
        /// </summary>
        public void SendColToOtherControl(int iColFlg, string sColName, emTabMainIndex emIndex)
        {
            // Col0/Col1値変更時およびLoad設定時に送信

            if (iColFlg == 0)
            {
                // Only flags 0 and 1 update the stored names; any other flag is still forwarded to
                // the child controls.
                Col0Name = sColName;
            }
            else if (iColFlg == 1)
            {
                Col1Name = sColName;
            }

            // Averaging updates both children, while Subtract_2 and Subtract_3 update only the
            // other subtract tab, so the change is not sent back to the tab it came from.
            switch (emIndex)
            {
                case emTabMainIndex.Averaging:
                    uclSub2.RecieveColToOtherControl(iColFlg, sColName);
                    uclSub3.RecieveColToOtherControl(iColFlg, sColName);
                    break;

                case emTabMainIndex.Subtract_2:
                    uclSub3.RecieveColToOtherControl(iColFlg, sColName);
                    break;

                case emTabMainIndex.Subtract_3:
                    uclSub2.RecieveColToOtherControl(iColFlg, sColName);
                    break;
            }
        }

        /// <summary>
        /// 子UCLへ送信
        /// </summary>
        public void SendCounterFileToOtherControl(string[] arrCounterFile, emTabMainIndex emIndex)
        {
            // Compares the incoming list with the stored one in order. A length difference or any
            // pair that differs, such as {"a","b"} against {"a","c"}, counts as a change.
            bool bSend = false;
            if (arrCounterFile.Length == m_arrCounterFile.Count)
            {
                for (int i = 0; i < arrCounterFile.Length; i++)
                {
                    if (arrCounterFile[i].Equals(m_arrCounterFile[i]) == false)
                    {
                        bSend = true;
                    }
                }
            }
            else
            {
                bSend = true;
            }

            if (bSend)
            {
                // A new list is created from the incoming array, so later changes to the caller's
                // array do not reach the stored list.
                this.m_arrCounterFile = new List<string>(arrCounterFile);
                this.m_cCategoryData.ClearCounterDataItem();
                this.m_cCategoryData.SetCounterFileInfo(this.m_arrCounterFile.ToArray());

                // Counter-file controls are updated only when a facility is selected and found in
                // the setup.
                if (cmbFacility.SelectedIndex >= 0)
                {
                    clsFacility cFclt = null;
                    if (this.CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(this.cmbFacility.SelectedItem.ToString(), emFacilitySearch.Name, ref cFclt))
                    {
                        SetControlAveCounterFile(cFclt);
                    }
                }
            }

            // Both children receive the list and category data on every call, changed or not.
            uclSub2.RecieveCounterFileToOtherControl(this.m_arrCounterFile);
            uclSub3.RecieveCounterFileToOtherControl(this.m_arrCounterFile);
            SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
        }

        /// <summary>
        /// 子UCLへ送信
        /// </summary>
        public void SendCategoryDataToOtherControl(clsCategoryDataInfo cCat, emTabMainIndex emIndex)
        {
            // 子UCL画面↓
            if (cCat != null) { this.m_cCategoryData.SetCategoryDataInfo(cCat.Category, cCat, 0); }
            dgvCategory_Set();

            lstFile_SetItem(this.lstImageFile, this.m_cCategoryData.DarkData.Files, true);

            this.uclSub2.RecieveCategoryDataToOtherControl(m_cCategoryData);
            this.uclSub3.RecieveCategoryDataToOtherControl(m_cCategoryData);
        }

        /// <summary>
        /// 最終集計実行の中断フラグを設定する
        /// </summary>
        public void SetCommonInterrupted(bool bFlg)
        {
            // Sets the shared interrupt flag, which other code can check to stop the final
            // aggregation run.
            CommonInterrupted = bFlg;
        }

        #endregion

        #endregion

    }
}
