/*
 * Handles part of the main form's input: it enables the dark-related controls from the radio
 * buttons, and re-shows a range's file list when focus enters the range grid. It also fills the
 * detector output-type list, counts detector input images when the folder text changes, and loads
 * paths dropped onto text boxes. Last, it drags the auto-run panel with the left mouse button. The
 * drag handlers share m_bAutoPanelMove and m_pAutoPanelPos, which must be set on MouseDown before
 * MouseMove can move anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region Averaging

        /// <summary>
        /// Dark画像一覧(カテゴリ)は Dark_counts 選択時、DarkFactor は非Dark選択時のみ有効
        /// </summary>
        private void ctrlAveDark_SetEnabled()
        {
            // A call from a worker thread is re-posted to the UI thread through Invoke, and the
            // return stops the rest of the body from running off-thread.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => ctrlAveDark_SetEnabled()));
                return;
            }

            // ロック中(grpAveOutput無効)はDarkも無効のまま
            bool bDark = this.grpAveOutput.Enabled && this.rdbUseDark.Checked;
            // Both the category grid and the image list follow bDark, so they are enabled only
            // when the output group is enabled and the dark option is checked.
            dgvCategory_SetEnable(bDark);
            lstImageFile_SetEnable(bDark);
            this.ntbAveAbsAverage.Enabled = this.rdbNonDark.Checked;
        }

        /// <summary>
        /// 積算範囲一覧に入ったとき、選択行のファイル一覧を表示
        /// </summary>
        private void dgvAveRangeList_Enter(object sender, EventArgs e)
        {
            // Nothing is redone while ADD_RANGE_FLG is set, when the grid has no current row, or
            // when the current row index still equals m_iBefIndexDatagridview.
            if (this.ADD_RANGE_FLG) { return; }
            if (this.dgvAveRangeList.CurrentRow == null) { return; }

            int iIndex = this.dgvAveRangeList.CurrentRow.Index;
            if (this.m_iBefIndexDatagridview == iIndex) { return; }

            // The row-enter handler is reused with column 0 and the current row index, so both
            // paths show the same file list.
            dgvAveRangeList_RowEnter(sender, new DataGridViewCellEventArgs(0, iIndex));
        }

        #endregion

        #region Detector

        /// <summary>
        /// 出力画像の拡張子
        /// </summary>
        private void cmbDetcOutputFileType_SetItem()
        {
            clsGuiUtil.BeginUpdate(this.cmbDetcOutputFileType);
            // Clearing before AddRange keeps repeated calls from listing each extension twice.
            this.cmbDetcOutputFileType.Items.Clear();
            this.cmbDetcOutputFileType.Items.AddRange(DETECTOR_OUTPUT_IMAGE_EXTENSION);
            clsGuiUtil.EndUpdate(this.cmbDetcOutputFileType);
        }

        /// <summary>
        /// 入力フォルダ変更で対象画像数を表示
        /// </summary>
        private void txtDetcInput_TextChanged(object sender, EventArgs e)
        {
            // The trimmed folder text and the calibration detector's image extension are passed
            // in, and the count below is read from _arrDetcTargetFile as it stands after this
            // call.
            GetDetcTargetFile(this.txtDetcInput.Text.Trim(), m_stCalibrationDetector.sImgExtension);

            if (_arrDetcTargetFile != null)
            {
                lblFileNum_SetText(lblDetcTargetNum, _arrDetcTargetFile.Length, false);
            }
            else
            {
                // A null file array is shown as 0, with the last flag true rather than false.
                lblFileNum_SetText(lblDetcTargetNum, 0, true);
            }
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// ドロップされたパス(1つ)を取得 (bDir: ファイルならそのフォルダ)。uclSub2/3も使う
        /// </summary>
        internal static bool GetDropPath(DragEventArgs e, bool bDir, ref string retPath)
        {
            retPath = "";
            // Drops that carry no file list are refused and leave retPath empty.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) { return false; }

            string[] arrFile = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only a single dropped path is accepted; two or more show a message and return false.
            if (arrFile.Length > 1)
            {
                clsCommonUtil.showMsg("Multiple file has been specified.", 0);
                return false;
            }
            retPath = arrFile[0];
            // With bDir set, a path that is not an existing directory is replaced by its parent
            // folder, so a dropped file yields the folder that holds it.
            if (bDir && !clsCommonUtil.chkDirExists(retPath))
            {
                retPath = clsCommonUtil.getDirectoryName(retPath);
            }
            return true;
        }

        /// <summary>
        /// フォルダのドロップ
        /// </summary>
        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            string sPath = "";
            if (GetDropPath(e, true, ref sPath))
            {
                ((TextBox)sender).Text = sPath;
            }
        }

        /// <summary>
        /// ファイルのドロップ
        /// </summary>
        private void txtFile_DragDrop(object sender, DragEventArgs e)
        {
            string sFile = "";
            if (!GetDropPath(e, false, ref sFile)) { return; }

            if (!clsCommonUtil.chkFileExists(sFile))
            {
                clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n- " + sFile, 0);
                return;
            }
            ((TextBox)sender).Text = sFile;
        }

        /// <summary>
        /// 校正ファイル(.cal)のドロップで読込
        /// </summary>
        private void txtCalLoadFile_DragDrop(object sender, DragEventArgs e)
        {
            string sPath = "";
            if (!GetDropPath(e, false, ref sPath)) { return; }

            // The file must exist and carry the .cal extension before any loading starts.
            if (!clsCommonUtil.chkFileExists(sPath) || !clsCommonUtil.checkFileExtension(sPath, ".cal"))
            {
                clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n- " + sPath, 0);
                return;
            }

            this.CLS_LOG.WriteOneLine("-->> Calibration file load Start.", true);
            this.SetStatuslbl("Calibration file loading...");
            // On failure the status label ends in Err and the loader's ErrMsg is passed to the
            // log; the text box keeps its old path.
            if (this.CLS_SETUP.CLS_CONF_PRC.loadCalibration(sPath) == false)
            {
                string sErr = "Err LoadCalibrationFile: " + this.CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                this.SetStatuslbl("Calibration file loading...Err");
                this.CLS_LOG.HandleMessage(sErr, true, true, this.m_bDebug);
            }
            else
            {
                // The text box takes the new path only after a successful load, and SetCalInfoData
                // then refreshes the shown calibration data.
                this.txtCalLoadFile.Text = sPath;
                this.SetCalInfoData();
            }
        }

        #endregion

        #region Autorun panel

        /// <summary>
        /// 自動処理パネルのドラッグ移動
        /// </summary>
        private void pnlAuto_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag, and the grab point is stored in event
            // coordinates.
            if (e.Button != MouseButtons.Left) { return; }
            m_bAutoPanelMove = true;
            m_pAutoPanelPos = e.Location;
        }

        private void pnlAuto_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_bAutoPanelMove) { return; }
            // e.X and e.Y are relative to the control that raised the event. When that control is
            // pnlAuto, moving the panel by the offset puts the cursor back on the grab point, so
            // m_pAutoPanelPos never needs updating. Example: grabbed at (10,5), the cursor reaches
            // (14,5), the panel moves 4 right, and the cursor is at (10,5) again.
            pnlAuto.Left += e.X - m_pAutoPanelPos.X;
            pnlAuto.Top += e.Y - m_pAutoPanelPos.Y;
        }

        private void pnlAuto_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release ends the drag.
            m_bAutoPanelMove = false;
        }

        #endregion
    }
}
