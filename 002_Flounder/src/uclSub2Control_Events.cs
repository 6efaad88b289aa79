/*
 * Event handlers for the second subtraction tab. Changes to the column and facility combos are
 * sent to the main form with emTabMainIndex.Subtract_2 as the source. Leaving the PSV box
 * recalculates the Phi label from the one sample row. The PSV/Factor radio pair enables one input,
 * and a folder dropped on the output box fills in its path unless autorun is on.
 */
using clsImgAggrPrj;
using System;
using System.Windows.Forms;

namespace Flounder
{
    public partial class uclSub2Control : UserControl
    {
        #region Event

        /// <summary>
        /// I0/I1 カラム変更を他の画面へ送り、一覧を再表示
        /// </summary>
        private void cmbCol_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // A SelectedIndex of -1 occurs while the list is cleared or refilled; returning here
            // avoids calling ToString on a null SelectedItem.
            if (cmb.SelectedIndex == -1) return;

            // Any combo other than cmbColI0 counts as the I1 column, so the flag is 0 for I0 and 1
            // for I1.
            int iColFlg = (cmb == cmbColI0) ? 0 : 1;
            FORM_MAIN.SendColToOtherControl(iColFlg, cmb.SelectedItem.ToString(), emTabMainIndex.Subtract_2);

            dgvCategory_SetAll();
        }

        /// <summary>
        /// Facility 変更を他の画面へ送る (カラム一覧は RecieveFacilityToOtherControl で再設定)
        /// </summary>
        private void cmbFacility_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbFacility.SelectedIndex == -1) return;

            FORM_MAIN.SendFacilityToOtherControl(cmbFacility.SelectedItem.ToString(), emTabMainIndex.Subtract_2);
        }

        /// <summary>
        /// PSV 変更で Phi を再計算
        /// </summary>
        private void ntbPsv_Leave(object sender, EventArgs e)
        {
            NudLeave(sender, e);

            double dPsv = decimal.ToDouble(ntbPsv.Value);
            // Leaving the box without changing the value skips the recalculation.
            if (m_dBeforeEnter == dPsv) return;
            // Phi uses the concentration of row 0, so it is only updated when exactly one sample
            // row exists.
            if (dgvSampleFile.Rows.Count != 1) return;

            double dConc = 0d;
            // Cell 3 is read as the concentration. If it is empty or not numeric, lblPhi keeps its
            // previous text.
            if (dgvSampleFile.Rows[0].Cells[3].Value != null &&
                double.TryParse(dgvSampleFile.Rows[0].Cells[3].Value.ToString(), out dConc))
            {
                lbl_SetTextDouble(lblPhi, GetPhi(dConc, dPsv), "0.00000");
            }
        }

        /// <summary>
        /// PSV / Factor の入力切替
        /// </summary>
        private void rdbPsvFactor_CheckedChange(object sender, EventArgs e)
        {
            pnlUsePsv.Enabled = rdbUsePsv.Checked;
            ntbFactor.Enabled = rdbUseFactor.Checked;
        }

        /// <summary>
        /// 出力フォルダのドロップ
        /// </summary>
        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            if (CLS_SETUP.AUTORUN_ON) return;

            string sPath = "";
            if (fmMain.GetDropPath(e, true, ref sPath))
            {
                txtOutput.Text = sPath;
            }
        }

        #endregion Event
    }
}
