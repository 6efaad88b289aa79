/*
 * Event handlers for the third subtraction tab. btnSubtract_Click checks the entries and asks for
 * confirmation. It then takes the screen conditions, writes them to the log, locks the main form
 * buttons and runs prcSubtract. On success it redraws the plot and both grids and reports missing
 * counter files and skipped samples. Other handlers clear the category rows or the sample list and
 * pick counter files through fmCounterFile. Column and facility changes are forwarded to the other
 * tabs via the main form with Subtract_3 as the source. dgvCategory_SetAll creates empty category
 * info for any row that has none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    public partial class uclSub3Control : UserControl
    {
        #region Event

        /// <summary>
        /// 減算ボタンクリック
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            // Collects the log lines that SetSubtractionLog adds, so they are written in a single
            // CLS_LOG.Write call.
            List<string> arrLOGFile = new List<string>();
            string sErrMsg = "";

            // 実行条件チェック
            if (!CheckEntryData(ref sErrMsg))
            {
                // CheckEntryData fills sErrMsg with the reason on failure; nothing on the screen
                // has changed yet at this point.
                clsCommonUtil.showMsg(sErrMsg, (int)emMessageChoice.OK);
                return;
            }

            string sMsg = "Do you want to start the Subtraction process?";
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // 画面の条件を m_cSubtraction へ
            SetSubtractionData();

            FORM_MAIN.SetStatuslbl("Subtraction...");

            // 結果の表示行は今回の減算で決まる
            m_arrDgvRowResultVisible = new bool[CATEGORY_COUNT];

            // The conditions are logged before processing starts, so they are recorded even if
            // prcSubtract returns false.
            SetSubtractionLog(ref arrLOGFile);
            CLS_LOG.Write(arrLOGFile.ToArray());

            // Buttons are locked for the run and unlocked again after it; the unlock runs on both
            // the success and failure paths, but the early returns above happen before any
            // locking.
            FORM_MAIN.LockBtn(false, false, true);

            // Repaints now so the status text and locked buttons are visible before prcSubtract
            // holds the UI thread.
            this.Refresh();

            // The plot, grid refresh and information messages only happen when prcSubtract returns
            // true.
            if (prcSubtract())
            {
                SetConfigToCondition();

                UCL_PLOT.SetPlotColor();
                UCL_PLOT.DrawPlotFileList(UCL_PLOT.PlotTabSelectIndex, false);

                clsGuiUtil.BeginUpdate(dgvCategory);
                dgvCategory_SetAll(false);
                clsGuiUtil.EndUpdate(dgvCategory);
                dgvSample_SetAll(false);

                string[] arrNoCounterFile = GetNoCounterFileListCategoryAll();
                // Counter-file information is only raised when some files are missing, while the
                // subtraction information below is sent even with an empty list.
                if (arrNoCounterFile.Length > 0)
                {
                    FORM_MAIN.SetInformation(emInformationMode.CounterFile, "", arrNoCounterFile);
                }

                // データ数違いで減算しなかった試料
                FORM_MAIN.SetInformation(emInformationMode.Subtraction, "", m_arrSubtractSampeErr.ToArray());
            }

            FORM_MAIN.LockBtn(true, false, true);
            FORM_MAIN.SetStatusDone();
        }

        /// <summary>
        /// カウンタファイルボタンクリック
        /// </summary>
        private void btnCounterFile_Click(object sender, EventArgs e)
        {
            // Facility の拡張子でカウンタファイルを絞る
            if (cmbFacility.SelectedIndex == -1)
            {
                // Counter files are filtered by the facility's extension, so a facility must be
                // chosen first.
                clsCommonUtil.showMsg("Please select the Facility.", (int)emMessageChoice.OK);
                return;
            }

            clsFacility cFacility = new clsFacility();
            // If the facility name is not found, the handler returns without any message.
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString(), emFacilitySearch.NAME, ref cFacility))
            {
                return;
            }

            // The dialog starts from the current counter files. Its result reaches the other tabs
            // only when the user confirms with OK.
            fmCounterFile fm = new fmCounterFile(cFacility.Extension, CounterFiles.ToArray(), FORM_MAIN.COLOR_BACKGROUND, m_bDebug);
            fm.Text = "Counter file select";
            if (fm.ShowDialog(this) == DialogResult.OK)
            {
                FORM_MAIN.SendCounterFileToOtherControl(fm.CounterFiles, emTabMainIndex.Subtract_3);
            }
            // A form shown with ShowDialog is not disposed when closed, so it is released here.
            fm.Dispose();
            fm = null;
        }

        /// <summary>
        /// 種別データクリア
        /// </summary>
        private void btnCategoryClear_Click(object sender, EventArgs e)
        {
            if (clsCommonUtil.showMsg("Clear data all?", (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // 各行はIDとカテゴリだけ残した空データにする
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                // Each row is rebuilt from only its Id and Category; every other field takes
                // whatever the constructor gives for a null argument.
                clsCategoryDataInfo cRow = GetCategoryDataToDgvRow(i);
                clsCategoryDataInfo cData = new clsCategoryDataInfo(null);
                cData.Id = cRow.Id;
                cData.Category = cRow.Category;
                CategoryData.SetCategoryDataInfo(cRow.Category, cData);
            }

            // All four rows are enabled again.
            m_arrDgvRowEnable = new bool[] { true, true, true, true };
            m_arrDgvRowResultVisible = new bool[CATEGORY_COUNT];

            // Air, Cell and Background are each reset to an empty name and sent to the main form.
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Air);
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Cell);
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Background);

            clsGuiUtil.BeginUpdate(dgvCategory);
            dgvCategory_SetAll(true);
            dgvCategory_SetEnable();
            clsGuiUtil.EndUpdate(dgvCategory);

            // The image list and file count are cleared as well, since they showed files of the
            // cleared categories.
            lstImageFile.Items.Clear();
            lblFileNum_SetText(lblFileNum, 0, true);
            DgvClearSelection(dgvCategory);
            this.Refresh();
        }

        /// <summary>
        /// Background ファイルクリア (一覧の Delete キーから)
        /// </summary>
        private void btnBackgroundClear_Click(object sender, EventArgs e)
        {
            // Passes btnBackgroundClear as the sender, so the shared handler sees the background
            // button whatever raised this event.
            btnCategoryFileClear_Click(btnBackgroundClear, e);
        }

        /// <summary>
        /// 試料一覧クリア
        /// </summary>
        private void btnSampleClear_Click(object sender, EventArgs e)
        {
            // An empty list returns at once, without a prompt.
            if (m_arrSubSample.Count == 0)
            {
                return;
            }
            // Only an explicit Yes goes on; any other dialog result returns.
            if (clsCommonUtil.showMsg("Sample file clear?", 3) != DialogResult.Yes)
            {
                return;
            }

            // The remembered previous selection is reset to -1 because the list it indexed is
            // emptied.
            m_iSubSampleBefIndex = -1;
            m_arrSubSample.Clear();
            dgvSample_SetAll(true);
            lblFileNum_SetText(lblSampleNum, dgvSample, 0, true);
        }

        /// <summary>
        /// 選択した試料を削除
        /// </summary>
        private void btnSampleDel_Click(object sender, EventArgs e)
        {
            // CheckSubSample must pass before SelectedRows[0] is read; only the first selected row
            // is deleted.
            if (!CheckSubSample())
            {
                return;
            }
            dgvSample_Delete(dgvSample.SelectedRows[0].Index);
        }

        /// <summary>
        /// I0/I1 カラム変更を他の画面へ送り、一覧を再表示
        /// </summary>
        private void cmbCol_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // A SelectedIndex of -1 occurs while the list is cleared or refilled; returning avoids
            // a null SelectedItem.
            if (cmb.SelectedIndex == -1) return;

            // Any combo other than cmbColI0 counts as I1, giving flag 0 for I0 and 1 for I1.
            int iColFlg = (cmb == cmbColI0) ? 0 : 1;
            FORM_MAIN.SendColToOtherControl(iColFlg, cmb.SelectedItem.ToString(), emTabMainIndex.Subtract_3);

            dgvCategory_SetAll(false);
        }

        /// <summary>
        /// Facility 変更を他の画面へ送る (カラム一覧は RecieveFacilityToOtherControl で再設定)
        /// </summary>
        private void cmbFacility_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbFacility.SelectedIndex == -1) return;

            FORM_MAIN.SendFacilityToOtherControl(cmbFacility.SelectedItem.ToString(), emTabMainIndex.Subtract_3);
        }

        /// <summary>
        /// 出力フォルダのドロップ
        /// </summary>
        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            // While autorun is on, a drop leaves the output folder unchanged.
            if (CLS_SETUP.AUTORUN_ON) return;

            string sPath = "";
            if (fmMain.GetDropPath(e, true, ref sPath))
            {
                txtOutput.Text = sPath;
            }
        }

        #endregion

        #region dgvCategory / cmbSampleCounter

        /// <summary>
        /// カテゴリ一覧全行の表示 (カテゴリ情報がなければ空を作る)
        /// </summary>
        private void dgvCategory_SetAll(bool bDef)
        {
            clsGuiUtil.BeginUpdate(dgvCategory);
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                clsCategoryDataInfo cCat = GetCategoryDataToDgvRow(i);
                // A row with no category info gets a new one for the row's category, stored
                // through SetCategoryDataInfo so later reads of that row find it.
                if (cCat == null)
                {
                    emFileCategory emCat = GetFileCategoryToDgvRow(i);
                    cCat = new clsCategoryDataInfo(emCat);
                    CategoryData.SetCategoryDataInfo(emCat, cCat, 0);
                }
                dgvCategory_Set(i, cCat, bDef);
            }
            clsGuiUtil.EndUpdate(dgvCategory);
        }

        /// <summary>
        /// カテゴリ一覧のカウンタファイル列の項目
        /// </summary>
        private void dgvCategory_CounterFileSet()
        {
            // Fills the combo items of grid column 3 from the current counter files.
            string[] arrItem = clsGuiUtil.getCounterCmbItemArr(CounterFiles.ToArray());
            clsGuiUtil.dgv_setCmbItem(dgvCategory, arrItem, 3, "CounterFile", 75, FORM_MAIN.COLOR_DGV_COUNTER_NON);
        }

        /// <summary>
        /// 試料カウンタファイルの項目 (選択は項目が残る限り維持)
        /// </summary>
        private void cmbSampleCounter_SetItem()
        {
            clsGuiUtil.BeginUpdate(cmbSampleCounter);

            // The old index is kept across the refill and only cleared when it is out of range.
            // For example, index 4 with 3 new items becomes -1, while index 1 with 3 items stays 1
            // even if that item now names a different file.
            int iSelIndex = cmbSampleCounter.SelectedIndex;
            cmbSampleCounter.Items.Clear();
            cmbSampleCounter.Items.AddRange(clsGuiUtil.getCounterCmbItemArr(CounterFiles.ToArray()));
            if (iSelIndex >= cmbSampleCounter.Items.Count)
            {
                iSelIndex = -1;
            }
            cmbSelectIndex(cmbSampleCounter, iSelIndex);

            clsGuiUtil.EndUpdate(cmbSampleCounter);
        }

        #endregion
    }
}
