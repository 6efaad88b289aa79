/*
 * Handles redrawing the refinement rings and reloading the calibrant list on the main form. The
 * redraw validates the refinement inputs and converts the centre, wavelength, distance and
 * detector pixel sizes from the GUI into the values SetRangeInfo takes. It then reuses the mask
 * draw handler with ring drawing turned on.
 */
using System;
using System.Windows.Forms;


using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region Event
        private void btnRefRedraw_Click(object sender, EventArgs e)
        {
            this.Refresh();

            if (this.m_bDebug)
            {
            }

            // リング描画再描画のみ

            string sMsg = "";
            // When the check fails, the display box is unchecked with its CheckedChanged handler
            // detached, so that handler does not run, and the rings are removed directly.
            if (this.CheckRefineCalibration(false, ref sMsg) == false)
            {
                clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                if (this.ckbRefDisplay.Checked)
                {
                    this.ckbRefDisplay.CheckedChanged -= new EventHandler(this.ckbRefDisplay_CheckedChanged);
                    this.ckbRefDisplay.Checked = false;
                    this.ckbRefDisplay.CheckedChanged += new EventHandler(this.ckbRefDisplay_CheckedChanged);
                    this.DrawRefineRing(false);
                }
                return;
            }

            double dCenterX = decimal.ToDouble(this.ntbCenterX.Value);
            double dCenterY = decimal.ToDouble(this.ntbCenterY.Value);
            double dWaveLeng = decimal.ToDouble(this.ntbWaveLength.Value);
            // Distance and pixel sizes are scaled by 10^7. For example, a pixel width of 0.000172
            // becomes 1720 before rounding.
            double dDistance = decimal.ToDouble(this.ntbDistance.Value) * Math.Pow(10, 7);

            // GUI⇒10^-7変換
            double dWidth = this.m_stCalibrationDetector.dPxWidth * Math.Pow(10, 7);  // GUI⇒mm変換
            dWidth = clsCommonUtil.getRoundNumeric(dWidth, 5, 0);                                    // 小数点５桁切捨て
            
            double dHeight = this.m_stCalibrationDetector.dPxHeight * Math.Pow(10, 7);// GUI⇒10^-7変換
            dHeight = clsCommonUtil.getRoundNumeric(dHeight, 5,0);                                   // 小数点５桁切捨て

            double dWidthPx = decimal.ToDouble(this.ntbHorizontal.Value);
            double dHeightPx = decimal.ToDouble(this.ntbVertical.Value);

            bool bRet = this.SetRangeInfo(dCenterX, dCenterY, dWaveLeng, dDistance, dWidth, dHeight, dWidthPx, dHeightPx);
            if (bRet == false)
            {
                // Here the handler stays attached, so unchecking a checked box raises
                // ckbRefDisplay_CheckedChanged.
                this.ckbRefDisplay.Checked = false;
                return;
            }

            // 精密化画像表示位置に描画
            this.uclPict.SetCenter(dCenterX, dCenterY);

            this.uclPict.RangeRingFlg = true;
            this.uclPict.SurveyCircleFlg = this.ckbRefSurveyPoint.Checked;
            // Drawing goes through the mask draw handler with btnCalDraw as sender, after the ring
            // and survey-circle flags have been set.
            this.btnMskDraw_Click(this.btnCalDraw, e);

        }
        private void btnCalibLoad_Click(object sender, EventArgs e)
        {
            //CalibrantとWavelengthのセット
            string sPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
            string sErr = "";

            // The calibrant configuration is read from the application startup folder. On success
            // the combo is refilled before SetCaliItemCount, which depends on the loaded items.
            if (!this.CLS_SETUP.CLS_CONF_PRC.loadCalibrant(sPath))
            {
                sErr = "Err CALIBRANT ConfigFile load: " + this.CLS_SETUP.CLS_CONF_PRC.ErrMsg;
                this.CLS_LOG.HandleMessage(sErr, true, true, this.m_bDebug);
            }
            else
            {
                this.cmbCalibrant_Set();
                this.SetCaliItemCount();   //CalibrantItems.countにより分岐している
            }
        }

        #endregion
    }
}
