/*
 * Handles the calibration tab's file and history actions on the main form. Saving first validates
 * the entered calibration and asks for confirmation. It then applies the values with
 * SetCalibration and opens a save dialog for .cal files. Loading reads a chosen .cal file through
 * the setup's configuration processor; on success it pushes the loaded values into the form and
 * redraws any loaded image. Double-clicking the parameter history grid reuses the Set button path,
 * but only when the last mouse-up in the grid was the left button.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.IO;

using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        private void btnCalSave_Click(object sender, EventArgs e)
        {
            string sMsg = "";

            // CheckRegistCalibration fills sMsg with the reason when it fails, and then nothing is
            // saved.
            if (this.CheckRegistCalibration(ref sMsg) == false)
            {
                clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                return;
            }

            // 保存確認
            if (clsCommonUtil.showMsg("Save Calibration File?", (int)emMessageStyle.Question) == DialogResult.No)
            {
                return;
            }
            this.SetStatuslbl("Calibration file saving...");
            // The current form values are applied before the save dialog opens, so the file is
            // written from what was just validated.
            this.SetCalibration();
            string strFilter = "calibration file(*.cal)|*.cal";
            string strExtension = "cal";

            // 保存ダイアログ
            this.SaveFile(sender, e, strFilter, strExtension, "");

            this.SetStatusDone();
        }

        private bool CheckChangeDetectorInfo()
        {
            // All three fields are compared without stopping early, and a mismatch in any one of
            // file type, detector model or image extension makes the result false.
            bool bRet = true;
            if (this.m_stCalibrationDetector.sId.Equals(this.CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.FileType) == false)
            {
                bRet = false;
            }
            if (this.m_stCalibrationDetector.sModel.Equals(this.CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.DetectorType) == false)
            {
                bRet = false;
            }
            if (this.m_stCalibrationDetector.sImgExtension.Equals(CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.ImgExtension) == false)
            {
                bRet = false;
            }
            return bRet;
        }


        private void btnCalLoad_Click(object sender, EventArgs e)
        {
            string sPath = "";

            string sErr = "";

            // 拡張子を指定して取得
            this.btnFileBrowse_Click(new string[] { "cal" }, this.txtCalLoadFile);

            sPath = this.txtCalLoadFile.Text.Trim();

            // If the text box is empty after browsing, the method returns with nothing logged or
            // changed.
            if (sPath.Length == 0)
            {
                return;
            }

            this.CLS_LOG.WriteOneLine("-->> Calibration file load Start.", true);
            this.SetStatuslbl("Calibration file loading...");
            if (this.CLS_SETUP.CLS_CONF_PRC.loadCalibration(sPath) == false)
            {
                sErr = "Err LoadCalibrationFile: " + this.CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                this.SetStatuslbl("Calibration file loading...Err");
                this.CLS_LOG.HandleMessage(sErr, true, true, this.m_bDebug);
            }
            else
            {
                this.txtCalLoadFile.Text = sPath;
                // The matching end-of-load log line and the Done status are written inside
                // SetCalInfoData, so they appear only when the load succeeded.
                this.SetCalInfoData();
            }

        }

        private void SetCalInfoData()
        {
            // The configuration is applied before LoadConfCali and LoadInput read it into the
            // controls.
            this.CLS_SETUP.CLS_CONF_PRC.setConfCali();

            this.LoadConfCali();
            this.LoadInput();

            this.SetStatusDone();
            this.CLS_LOG.WriteOneLine("<<-- Calibration file load End.", true);

            // Redrawing is skipped when no image is loaded. Otherwise the view is re-centred on
            // BEFORE_CENTER and reloaded, with the action panel shown while it works.
            if ((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null)
            {
                this.uclPict.pnlAction_Show(true);
                this.uclPict.SetCenter(BEFORE_CENTER.X, BEFORE_CENTER.Y);

                this.uclPict.DrawImg(Color.Empty);
                this.uclPict.LoadImage();

                this.uclPict.pnlAction_Show(false);
            }

        }

        private void btnCalMskClear_Click(object sender, EventArgs e)
        {
            string sPath = this.txtCalMaskFile.Text.Trim();
            if (sPath.Length > 0)
            {
                this.txtCalMaskFile.Text = "";
            }
        }

        private void btnParamSet_Click(object sender, EventArgs e)
        {

            // check selected row
            if (this.dgvCalParamHistory.SelectedRows.Count != 1)
            {
                return;
            }

            // The selected grid row index doubles as the history index, and the method returns
            // when it is greater than the number of stored entries.
            int iSelRow = this.dgvCalParamHistory.SelectedRows[0].Index;
            // check count
            if (iSelRow > ARR_PARAM_HISTORY.Count)
            {
                return;
            }

            this.SetCalibrationToHistory(iSelRow);

            this.RegistCalibrationParam();
        }


        private void dgvCalParamHistory_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_mbMouseBotton = e.Button;
        }

        private void dgvCalParamHistory_DoubleClick(object sender, EventArgs e)
        {

            if (this.m_mbMouseBotton == MouseButtons.Left)
            {
                this.btnParamSet_Click(sender, e);
                // Resetting to None means a later double-click acts only after a new left-button
                // mouse-up has been recorded.
                this.m_mbMouseBotton = MouseButtons.None;
            }

        }
    }
}
