/*
 * Runs the averaging and subtraction jobs and moves calibration and averaging settings between the
 * form's controls and the shared configuration in CLS_SETUP.CLS_CONF_PRC. Each job method opens a
 * modal progress dialog built around a work handler and turns the dialog's result into a boolean,
 * logging and showing a message when it fails. The calibration methods do three things: copy
 * refined parameters into the numeric boxes and the config, restore an entry from the parameter
 * history, or write the boxes back into CALIBRATION_INFO. On the averaging path, SetAveragingInfo
 * first gathers the controls into m_stAveragingInfo, and SetConfAverage then copies that snapshot
 * into CONFIG_INFO, so the two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.IO;

using System.Drawing.Imaging;


using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// 平均処理を実行する。
        /// </summary>
        /// <returns>処理結果</returns>
        private bool prcAveraging()
        {
            // fc starts true, and only a Cancel or Abort result from the dialog sets it to false,
            // so every other dialog result counts as success.
            bool fc = true;
            string strMsg = "";

            // The stopwatch is stopped only after the failure message box and logging below, so
            // the logged time includes the time the user spends on that box.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            CLS_LOG.HandleMessage("-->> Averaging Start.", false, true, m_bDebug);

            //---------------------
            // Averaging 実行
            fmProgress o_fmProgressAveraging = new fmProgress("", bwAveraging_DoWork);
            o_fmProgressAveraging.Text = "Averaging";
            // The progress dialog is given bwAveraging_DoWork. ShowDialog blocks until the dialog
            // closes, and its result is the only outcome this method reads.
            DialogResult iRet = o_fmProgressAveraging.ShowDialog(this);
            if (iRet == System.Windows.Forms.DialogResult.OK)
            {//正常終了
            }
            switch (iRet)
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    {
                        strMsg = "Processing was interrupted.";
                        fc = false;
                        break;
                    }
                case System.Windows.Forms.DialogResult.Abort:
                    {
                        // On Abort the message text comes from the dialog's ErrMsg, so a failed
                        // run reports its own message rather than a fixed one.
                        strMsg = o_fmProgressAveraging.ErrMsg;
                        fc = false;
                        break;
                    }
            }
            // The dialog is disposed only after its ErrMsg has been read in the Abort case above.
            o_fmProgressAveraging.Dispose();

            if (fc == false)
            {//結果[異常]
                // In autorun mode a failure also turns autorun off, and a note saying so is
                // appended to the message that is shown and logged.
                if (CLS_SETUP.AUTORUN_ON == true)
                {
                    strMsg += "\r\n\r\n";
                    strMsg += "Stop the Autorun-mode.";

                    SetAutorunMode(false);
                }

                clsCommonUtil.showMsg(strMsg);
                CLS_LOG.HandleMessage(strMsg, true, true, m_bDebug);
                // The form's own ErrMsg is logged as a second line. It is a separate value from
                // the dialog's ErrMsg that was read above.
                CLS_LOG.HandleMessage(string.Format("-- {0}", ErrMsg), true, true, m_bDebug);
            }

            sw.Stop();
            // Integer division truncates to whole seconds: 2999 ms is logged as 2s, and any run
            // under one second is logged as 0s.
            string strTime = string.Format("--- Total Average time: {0}s", sw.ElapsedMilliseconds / 1000);

            CLS_LOG.HandleMessage(strTime, false, true, m_bDebug);

            sw = null;

            CLS_LOG.HandleMessage("<<-- Averaging End.", false, true, m_bDebug);

            return fc;
        }

        /// <summary>
        /// 減算処理を実行する。
        /// </summary>
        /// <returns>処理結果</returns>
        private bool prcAutoSubtract1()
        {
            // Uses the same dialog pattern as prcAveraging, here with bwAutoSubtract1_DoWork. Only
            // Cancel or Abort count as failure.
            bool fc = true;
            string strMsg = "";

            // Logging here goes through WriteOneLine instead of HandleMessage, and the run is not
            // timed.
            CLS_LOG.WriteOneLine("-->> Subtraction Start.", true);

            //------------------------------
            // Subtraction 実行
            fmProgress o_fmProgressAutoSubtract1 = new fmProgress("", bwAutoSubtract1_DoWork);
            o_fmProgressAutoSubtract1.Text = "Subtraction";
            DialogResult iRet = o_fmProgressAutoSubtract1.ShowDialog(this);
            if (iRet == System.Windows.Forms.DialogResult.OK)
            {//正常終了
            }
            switch (iRet)
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    {
                        strMsg = "Subtracting was interrupted.";
                        fc = false;
                        break;
                    }
                case System.Windows.Forms.DialogResult.Abort:
                    {
                        strMsg = o_fmProgressAutoSubtract1.ErrMsg;
                        fc = false;
                        break;
                    }
            }
            o_fmProgressAutoSubtract1.Dispose();

            // Unlike averaging, a failure here leaves the autorun mode unchanged. The fixed error
            // line names this method in the log.
            if (fc == false)
            {//結果[異常]
                clsCommonUtil.showMsg(strMsg);
                CLS_LOG.WriteOneLine("Err prcAutoSubtract1.", true);
                CLS_LOG.WriteOneLine(string.Format("-- {0}", ErrMsg), true);
            }

            CLS_LOG.WriteOneLine("<<-- Subtraction End.", true);

            return fc;
        }

        /// <summary>
        /// Sub_1 タブ (uclSub1Control) の減算: 渡された条件で prcAutoSubtract1 を実行し、
        /// データ数違いで減算しなかった試料を retErrFile に返す。
        /// </summary>
        internal bool prcSubtract1(clsSubtractCondition1Info cCond, List<string> retErrFile)
        {
            // prcAutoSubtract1 takes no arguments, so the condition is handed over through the
            // m_cAutoSubtract1Cond field and must be set before that call.
            m_cAutoSubtract1Cond = cCond;
            bool fc = prcAutoSubtract1();
            // The caller's list is cleared and refilled from m_arrAutoSubSampleErr whatever fc is.
            // The list must therefore be non-null, and any entries it held before are lost.
            retErrFile.Clear();
            retErrFile.AddRange(m_arrAutoSubSampleErr);
            return fc;
        }

        /// <summary>
        /// 減算処理を実行する。
        /// </summary>
        /// <returns>処理結果</returns>
        private bool prcAutoSubtract3()
        {
            // Same as prcAutoSubtract1 but runs bwAutoSubtract3_DoWork. No method in this file
            // sets a condition for it or collects its error files.
            bool fc = true;
            string strMsg = "";

            CLS_LOG.WriteOneLine("-->> Subtraction Start.", true);

            //------------------------------
            // Subtraction 実行
            fmProgress o_fmProgressAutoSubtract3 = new fmProgress("", bwAutoSubtract3_DoWork);
            o_fmProgressAutoSubtract3.Text = "Subtraction";
            DialogResult iRet = o_fmProgressAutoSubtract3.ShowDialog(this);
            if (iRet == System.Windows.Forms.DialogResult.OK)
            {//正常終了
            }
            switch (iRet)
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    {
                        strMsg = "Subtracting was interrupted.";
                        fc = false;
                        break;
                    }
                case System.Windows.Forms.DialogResult.Abort:
                    {
                        strMsg = o_fmProgressAutoSubtract3.ErrMsg;
                        fc = false;
                        break;
                    }
            }
            // Disposed after the Abort branch has read the dialog's ErrMsg.
            o_fmProgressAutoSubtract3.Dispose();

            if (fc == false)
            {//結果[異常]
                clsCommonUtil.showMsg(strMsg);
                CLS_LOG.WriteOneLine("Err prcAutoSubtract3.", true);
                CLS_LOG.WriteOneLine(string.Format("-- {0}", ErrMsg), true);
            }

            CLS_LOG.WriteOneLine("<<-- Subtraction End.", true);

            return fc;
        }
        
        //*********************************************************
        // 【CaliParam変更処理】
        //  Calibration Parameter の値を調整した結果に変更する。
        //  変更できる項目は以下の項目。
        //      Calibration "Center"
        //      Calibration Parameter "Wavelength"
        //      Calibration Parameter "Distance"
        //      Calibration Parameter "Tilts"
        //      - Horizontal
        //      - Vertical
        //*********************************************************
        private void SetRefineCaliParam()
        {
            // If any of the six refined values is NaN, the method shows a message and returns,
            // leaving the boxes, the config and AFTER_CALI_PARAM unchanged.
            if (Double.IsNaN(AFTER_CALI_PARAM.Center.X) == true ||
                Double.IsNaN(AFTER_CALI_PARAM.Center.Y) == true ||
                Double.IsNaN(AFTER_CALI_PARAM.Distance) == true ||
                Double.IsNaN(AFTER_CALI_PARAM.WaveLength) == true ||
                Double.IsNaN(AFTER_CALI_PARAM.Horizontal) == true ||
                Double.IsNaN(AFTER_CALI_PARAM.Vertical) == true)
            {// NG de 失敗の場合
                // 本来は呼ばれない処理
                clsCommonUtil.showMsg("Calibration cannot be carried out with accuracy by using this data.");

                return;
            }

            // All six values at zero, with Center equal to the default PointF (0,0), is handled as
            // the manual-stop case. AFTER_CALI_PARAM is reset to BEFORE_CALI_PARAM and nothing is
            // written to the boxes or the config.
            if (AFTER_CALI_PARAM.Center == new PointF() &&
                AFTER_CALI_PARAM.Distance == 0.0 &&
                AFTER_CALI_PARAM.WaveLength == 0.0 &&
                AFTER_CALI_PARAM.Horizontal == 0.0 &&
                AFTER_CALI_PARAM.Vertical == 0.0)
            {
                // 手動での終了。
                // 本来は呼ばれない処理
                clsCommonUtil.showMsg("Bat initial condition.");
                AFTER_CALI_PARAM.Center = BEFORE_CALI_PARAM.Center;
                AFTER_CALI_PARAM.WaveLength = BEFORE_CALI_PARAM.WaveLength;
                AFTER_CALI_PARAM.Distance = BEFORE_CALI_PARAM.Distance;
                AFTER_CALI_PARAM.Horizontal = BEFORE_CALI_PARAM.Horizontal;
                AFTER_CALI_PARAM.Vertical = BEFORE_CALI_PARAM.Vertical;
                return;
            }

            //==============================================================
            // 正常終了(OK判定)

            //---------------------
            // 処理結果を通知
            List<string> lstMsg = new List<string>();
            // Lines collected in lstMsg are written to the log together as one block near the end,
            // and each refined group that is checked adds one line.
            string strMsg = "Reflect refine result.";
            lstMsg.Add(strMsg);

            // マスクファイルによる補正を行っている場合はマスクを入力に反映
            if (txtCalMaskFile.Text.Trim().Length > 0)
            {
                // When a calibration mask file is entered, the averaging mask is switched on with
                // the same trimmed file name, both in the config and in the averaging controls.
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg = 1;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile = txtCalMaskFile.Text.Trim();
                ckbAveMask.Checked = true;
                txtAveMaskFile.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile;
            }

            //---------------------
            // ビームセンター
            if (ckbRefBC.Checked == true)
            {
                // A box is updated and turned red only when its value differs from the value
                // before refinement, and the exact double comparison counts any change, however
                // small. The config center is written whether or not it changed.
                if (AFTER_CALI_PARAM.Center.X.Equals(BEFORE_CALI_PARAM.Center.X) == false)
                {
                    ntbCenterX.ForeColor = System.Drawing.Color.Red;
                    ntbCenterX.Value = (decimal)AFTER_CALI_PARAM.Center.X;
                }
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center = AFTER_CALI_PARAM.Center;

                if (AFTER_CALI_PARAM.Center.Y.Equals(BEFORE_CALI_PARAM.Center.Y) == false)
                {
                    ntbCenterY.ForeColor = System.Drawing.Color.Red;
                    ntbCenterY.Value = (decimal)AFTER_CALI_PARAM.Center.Y;
                }

                strMsg = " - BC: X=" + AFTER_CALI_PARAM.Center.X.ToString() +
                    " Y=" + AFTER_CALI_PARAM.Center.Y.ToString();
                lstMsg.Add(strMsg);
            }

            //---------------------
            // 波長
            if (ckbRefWL.Checked == true)
            {
                // Only one of distance or wavelength is applied, chosen by the radio buttons. If
                // neither button is selected, nothing is written and no line is logged for this
                // group.
                if (rdbDistance.Checked == true)
                {// Sample To Dete Distance
                    if (AFTER_CALI_PARAM.Distance.Equals(BEFORE_CALI_PARAM.Distance) == false)
                    {
                        ntbDistance.ForeColor = System.Drawing.Color.Red;
                        ntbDistance.Value = (decimal)AFTER_CALI_PARAM.Distance;
                    }
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance = AFTER_CALI_PARAM.Distance;

                    strMsg = " - Distance: " + AFTER_CALI_PARAM.Distance.ToString();
                    lstMsg.Add(strMsg);
                }
                else if (rdbWavelength.Checked == true)
                {// X-Ray WaveLength
                    if (AFTER_CALI_PARAM.WaveLength.Equals(BEFORE_CALI_PARAM.WaveLength) == false)
                    {
                        ntbWaveLength.ForeColor = System.Drawing.Color.Red;
                        ntbWaveLength.Value = (decimal)AFTER_CALI_PARAM.WaveLength;
                    }
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength = AFTER_CALI_PARAM.WaveLength;

                    strMsg = " - Wavelength: " + AFTER_CALI_PARAM.WaveLength.ToString();
                    lstMsg.Add(strMsg);
                }
            }

            //---------------------
            // Tilts of the Detector
            if (ckbRefTilts.Checked == true)
            {
                // Both tilts go to the config as SlopeH and SlopeV, while each box changes and
                // turns red only if its own value moved.
                if (AFTER_CALI_PARAM.Horizontal.Equals(BEFORE_CALI_PARAM.Horizontal) == false)
                {
                    ntbHorizontal.ForeColor = System.Drawing.Color.Red;
                    ntbHorizontal.Value = (decimal)AFTER_CALI_PARAM.Horizontal;
                }
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH = AFTER_CALI_PARAM.Horizontal;

                if (AFTER_CALI_PARAM.Vertical.Equals(BEFORE_CALI_PARAM.Vertical) == false)
                {
                    ntbVertical.ForeColor = System.Drawing.Color.Red;
                    ntbVertical.Value = (decimal)AFTER_CALI_PARAM.Vertical;
                }

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV = AFTER_CALI_PARAM.Vertical;

                strMsg = " - Tilts: H=" + AFTER_CALI_PARAM.Horizontal.ToString() +
                    " V=" + AFTER_CALI_PARAM.Vertical.ToString();
                lstMsg.Add(strMsg);
            }

            //---------------------
            // 一致度設定
            SetMatch(AFTER_CALI_PARAM.Match, false);
            // Match is stored as a fraction and shown as a percentage with one decimal: 0.9234
            // becomes 92.34, rounds to 92.3 and is logged as 92.3 %. This line is logged and
            // SetMatch is called even when no refine box is checked.
            double dMatch = AFTER_CALI_PARAM.Match * 100.0;
            strMsg = " - Match: " + Math.Round(dMatch, 1, MidpointRounding.AwayFromZero).ToString("##0.0") + " %";
            lstMsg.Add(strMsg);

            CLS_LOG.Write(lstMsg.ToArray(), true);

            // LoadInput and the history grid refresh run after all the config writes above, so
            // both see the refined values.
            LoadInput();
            dgvCalParamHistory_Set();

            // リストビューの設定処理のイベントが走らないので、手動で行う
            if (ARR_PARAM_HISTORY.Count > 0)
            {
                // The last grid row is selected to match the newest history entry at index Count -
                // 1. This relies on the grid having one row per entry in ARR_PARAM_HISTORY.
                dgvCalParamHistory.Rows[ARR_PARAM_HISTORY.Count - 1].Selected = true;
            }
        }

        /// <summary>
        /// キャリブレーションの反映
        /// </summary>
        private void SetCalibrationToHistory(int iIndex)
        {
            // Only the upper bound is checked, so callers must pass an index of 0 or more.
            if (iIndex >= ARR_PARAM_HISTORY.Count)
            {// 異常は判定されていることが前提
                return;
            }

            // Every box is overwritten from the chosen entry whether or not it differs. The
            // decimal casts throw OverflowException for NaN or infinite values.
            this.ntbCenterX.Value = (decimal)ARR_PARAM_HISTORY[iIndex].Center.X;
            this.ntbCenterY.Value = (decimal)ARR_PARAM_HISTORY[iIndex].Center.Y;

            this.ntbWaveLength.Value = (decimal)ARR_PARAM_HISTORY[iIndex].WaveLength;
            this.ntbDistance.Value = (decimal)ARR_PARAM_HISTORY[iIndex].Distance;

            this.ntbHorizontal.Value = (decimal)ARR_PARAM_HISTORY[iIndex].Horizontal;
            this.ntbVertical.Value = (decimal)ARR_PARAM_HISTORY[iIndex].Vertical;

            // フォントカラー
            this.ntbCenterX.ForeColor = System.Drawing.Color.Black;
            this.ntbCenterY.ForeColor = System.Drawing.Color.Black;
            this.ntbWaveLength.ForeColor = System.Drawing.Color.Black;
            this.ntbDistance.ForeColor = System.Drawing.Color.Black;
            this.ntbHorizontal.ForeColor = System.Drawing.Color.Black;
            this.ntbVertical.ForeColor = System.Drawing.Color.Black;

            // 一致度は初期化しておく
            SetMatch(0.0, true);

            // 測定点の情報 クリア
            this.uclPict.ClearSurveyPointData();
        }

        //*********************************************************
        // 【キャリブレーション設定ファイルの読み込み】
        //  コンフィグの情報を入力項目に反映させ、画像を再読み込みする。
        //  描画領域に設定されているキャリブレーションポイントも更新する。
        //*********************************************************
        private void RegistCalibrationParam()
        {
            //---------------------
            // 入力情報設定
            LockBtn(false, false, false);
            // The buttons locked just above stay locked through the config copy and the image
            // reload, and are released only by the last call. SetConfigControl runs before
            // LoadInput.
            SetConfigControl();
            LoadInput();

            //---------------------
            // 画像再読み込み
            this.uclPict.pnlAction_Show(true);
            // The config center is passed to the picture control before DrawImg and LoadImage, so
            // it is already set when the image is drawn and reloaded.
            this.uclPict.SetCenter(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y);

            this.uclPict.DrawImg(Color.Empty);
            this.uclPict.LoadImage();
            // The action panel is hidden again once LoadImage returns, and the buttons are
            // unlocked after that.
            this.uclPict.pnlAction_Show(false);

            LockBtn(true, false, false);
        }

        /// <summary>
        /// コンフィグ(Calibration実行処理より)の情報をキャリブレーションファイルに反映する
        /// </summary>
        private void SetCalibration()
        {
            // Copies the calibration controls into CALIBRATION_INFO, converting each decimal box
            // value to double, or to float for the center.
            int ni = 0;

            double dVal = decimal.ToDouble(this.ntbCenterX.Value);
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Center.X = (float)dVal;

            dVal = decimal.ToDouble(this.ntbCenterY.Value);
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Center.Y = (float)dVal;

            double dNum = decimal.ToDouble(this.ntbWaveLength.Value);
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.WaveLength = dNum;

            double dDis = decimal.ToDouble(this.ntbDistance.Value);
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Distance = dDis;

            // The calibrant id is looked up by the combo's SelectedIndex, so a calibrant must be
            // selected; an index of -1 would fail in the list indexer.
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Calibrant = CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant[this.cmbCalibrant.SelectedIndex].Id;

            // The center is assigned a second time by a direct decimal-to-float cast, and this
            // later value is the one that remains.
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Center.X = (float)(float)this.ntbCenterX.Value;
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Center.Y = (float)(float)this.ntbCenterY.Value;

            // Detector id and pixel sizes are replaced only when a detector id is present.
            // Otherwise the values already in CALIBRATION_INFO are kept.
            if (m_stCalibrationDetector.sId.Length > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.FileType = m_stCalibrationDetector.sId;
                CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.PixWidth = m_stCalibrationDetector.dPxWidth;
                CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.PixHeight = m_stCalibrationDetector.dPxHeight;
            }

            // Unlike the detector id fields, image width and height are always written, and they
            // become 0 when no detector model is set.
            Int64 lTmpWidth = 0;
            Int64 lTmpHeight = 0;

            if (m_stCalibrationDetector.sModel.Length > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.DetectorType = m_stCalibrationDetector.sModel;
                lTmpWidth = m_stCalibrationDetector.lWidth;
                lTmpHeight = m_stCalibrationDetector.lHeight;
            }

            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.ImgWidth = lTmpWidth;
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.ImgHeight = lTmpHeight;

            // An empty extension leaves the stored ImgExtension as it was.
            if (m_stCalibrationDetector.sImgExtension.Length > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.ImgExtension = m_stCalibrationDetector.sImgExtension;
            }

            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.SlopeH = decimal.ToDouble(this.ntbHorizontal.Value);
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.SlopeV = decimal.ToDouble(this.ntbVertical.Value);

            //------------------------------
            // Number of Segment
            ni = (int)ntbSector.Value;
            // The sector count is the box value cast to int, which drops any fractional part.
            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Sector = ni;

            // 一致度の保持
            string strMatch = lblCalMatch.Text;
            // Match is read back from the label text: 92.3 % loses its trailing " %", parses to
            // 92.3 and is stored as 0.923.
            strMatch = strMatch.Replace(" %", "");

            double dMatch = 0.0;
            // If parsing fails, TryParse leaves 0. Only values above zero are divided by 100, so a
            // zero or unparsable label stores 0.
            double.TryParse(strMatch, out dMatch);
            if (0 < dMatch)
            {
                dMatch /= 100.0;
            }

            CLS_SETUP.CLS_CONF_PRC.CALIBRATION_INFO.Match = dMatch;
        }

        /// <summary>
        /// キャリブレーションの入力情報をコンフィグに反映させる
        /// </summary>
        private void LoadConfCali()
        {
            // All the work is done by LoadCalibration; this method only forwards the call.
            LoadCalibration();
        }
        
        /// <summary>
        /// カウンターファイルリストの取得
        /// </summary>
        /// <param name="emMode">カテゴリモード</param>
        /// <returns>カウンターフィアルリスト</returns>
        private string[] SetCounterFile( emCategoryMode emMode)
        {
            // arrFile stays null unless the Average branch fills it. None and every other mode
            // therefore return null, while Average returns an array that may be empty.
            string[] arrFile = null;
            string strVal = "";
            int iVal = -1;
            string[] arrAll = null;
            DataGridView dgvData = null;
            List<string> lstCounterFile = new List<string>();

            lstCounterFile.Clear();

            int iPos = 0;
            switch (emMode)
            {
                case emCategoryMode.Average:
                    {
                        dgvData = dgvCategory;
                        // In Average mode, column 3 of the category grid holds a 1-based number
                        // into m_arrCounterFile.
                        iPos = 3;
                        arrAll = m_arrCounterFile.ToArray();
                        break;
                    }
                case emCategoryMode.None:
                    {
                        // None skips the grid loop because dgvData is null, and ends with the same
                        // null result as the default branch.
                        dgvData = null;
                        iPos = -1;
                        arrAll = null;
                        break;
                    }
                default:
                    {
                        dgvData = null;
                        iPos = -1;
                        arrAll = null;
                        return arrFile;
                    }
            }

            if (dgvData != null)
            {
                for (int i = 0; i < dgvData.Rows.Count; i++)
                {
                    strVal = "";
                    // Rows are skipped if the cell is empty, the text is not an integer, or the
                    // number lies outside 1 to the count of counter files.
                    if (dgvData.Rows[i].Cells[iPos].Value != null)
                    {
                        strVal = dgvData.Rows[i].Cells[iPos].Value.ToString();
                        strVal = strVal.Trim();
                    }

                    if (strVal.Length > 0)
                    {
                        if (int.TryParse(strVal, out iVal) == true)
                        {
                            // Cell numbers are 1-based: "2" becomes index 1 and picks the second
                            // counter file.
                            iVal--;
                            if ((iVal >= 0) && (iVal < arrAll.Length))
                            {
                                strVal = arrAll[iVal];

                                // A file named by several rows is added once, at the position of
                                // its first row, so rows holding 3, 1, 3 give the third file and
                                // then the first.
                                int j = lstCounterFile.IndexOf(strVal);

                                if (j < 0)
                                {
                                    lstCounterFile.Add(strVal);
                                }
                            }
                        }
                    }
                }

                arrFile = new string[lstCounterFile.Count];
                lstCounterFile.ToArray().CopyTo(arrFile, 0);
                dgvData = null;
            }
            
            return arrFile;
        }

        /// <summary>
        /// カウンターファイルリストの取得
        /// </summary>
        /// <param name="arrCounterFiles">カウンターファイルリスト</param>
        /// <returns>カウンターフィアルリスト</returns>
        private clsCounterFileItem[] GetCounterFileList(string[] arrCounterFiles )
        {
            // Each file gets a two-digit, 1-based number in input order: the first is 01, the
            // tenth 10, and from the hundredth on the number has three digits.
            List<clsCounterFileItem> lstCounterFile = new List<clsCounterFileItem>();

            // An empty input gives an empty array, not null.
            if (arrCounterFiles.Length > 0)
            {
                for(int i=0; i< arrCounterFiles.Length; i++)
                {
                    clsCounterFileItem cItem = new clsCounterFileItem();
                    cItem.No = string.Format("{0:00}", i + 1);
                    cItem.File = arrCounterFiles[i];
                    lstCounterFile.Add(cItem);
                }
            }

            return lstCounterFile.ToArray();
        }

        /// <summary>
        /// カテゴリデータをコンフィグデータに設定する。
        /// </summary>
        private void SetConfigCategoryData()
        {
            // The list is replaced rather than appended to, so repeated calls leave a single copy.
            // Categories are added in the fixed order Dark, Air, Cell, Background, and a category
            // with no files is left out.
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories = new List<clsCategoryItem>();

            clsCategoryItem cItemD = m_cCategoryData.GetConfCategoryItemToCategoryInfo(emFileCategory.Dark);
            if (cItemD.File.Count > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Add(cItemD);
            }

            clsCategoryItem cItemA = m_cCategoryData.GetConfCategoryItemToCategoryInfo(emFileCategory.Air);
            if (cItemA.File.Count > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Add(cItemA);
            }

            clsCategoryItem cItemC = m_cCategoryData.GetConfCategoryItemToCategoryInfo(emFileCategory.Cell);
            if (cItemC.File.Count > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Add(cItemC);
            }

            clsCategoryItem cItemB = m_cCategoryData.GetConfCategoryItemToCategoryInfo(emFileCategory.Background);
            if (cItemB.File.Count > 0)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Add(cItemB);
            }
        }

        /// <summary>
        /// カウンターファイル（Number)の関連項目をコンフィグ情報に変更
        /// </summary>
        /// <param name="sFacilityName">施設名</param>
        /// <param name="sCol0Name">Col0 のカウンターファイル名</param>
        /// <param name="sCol1Name">Col1 のカウンターファイル名</param>
        public void SetConfigToCommonToControl(string sFacilityName,string sCol0Name,string sCol1Name )
        {
            // The facility block runs only for a non-empty name. The facility itself is looked up
            // from the combo's selected item, not from sFacilityName.
            if (sFacilityName.Length > 0)
            {
                // The current config ids act as defaults, so an empty or unknown column name keeps
                // that column's existing id.
                string strFaId = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId;
                string strCol0 = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0;
                string strCol1 = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1;

                clsFacility cFacility = null;
                if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString(), emFacilitySearch.Text, ref cFacility) == false)
                {
                    // A failed facility lookup returns from the whole method, so the counter file
                    // list, categories and subtract files below are not written either.
                    return;
                }
                strFaId = cFacility.Id;

                clsCounterFile cCounterFile = null ;
                if( sCol0Name.Length > 0 )
                {
                    if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(sCol0Name, emCounterFileSearch.Text, ref cCounterFile) == true)
                    {
                        strCol0 = cCounterFile.Id;
                    }
                }

                cCounterFile = null;
                if( sCol1Name.Length > 0 )
                {
                    if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(sCol1Name, emCounterFileSearch.Text, ref cCounterFile) == true)
                    {
                        strCol1 = cCounterFile.Id;
                    }
                }

                // The three ids are written together only after both column lookups have run.
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId = strFaId;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0 = strCol0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1 = strCol1;
            }

            //--------------------------
            // カウンターファイル一覧
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles = new List<clsCounterFileItem>(GetCounterFileList(m_arrCounterFile.ToArray()));

            //--------------------------
            // カテゴリ
            SetConfigCategoryData();

            // New clsSubtractFile objects are built from the form's Air, Cell and Background file,
            // Conc and Multi values, so the config gets its own objects rather than the form's.
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air = new clsSubtractFile(this.Air.File, this.Air.Conc, this.Air.Multi);
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell = new clsSubtractFile(this.Cell.File, this.Cell.Conc, this.Cell.Multi);
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background = new clsSubtractFile(this.Background.File, this.Background.Conc, this.Background.Multi);
        }


        /// <summary>
        /// 入力項目情報をもとにコンフィグ情報に保存する
        /// </summary>
        private void SetConfAverage()
        {
            // Copies the m_stAveragingInfo snapshot into CONFIG_INFO, so SetAveragingInfo must
            // have filled it first. The range copy below needs arrRange to be non-null.
            int ni = 0;
            string strVal = "";

            //--------------------------
            // Input Folder
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder = m_stAveragingInfo.sInputPath;
            // CLS_SETUP.FILE_PATH is set to the same input folder as the config.
            CLS_SETUP.FILE_PATH = m_stAveragingInfo.sInputPath;

            //--------------------------
            // Mask
            ni = 0;
            strVal = "";
            // The mask is stored as a 0 or 1 flag. With the mask off, the stored file name is an
            // empty string.
            if (m_stAveragingInfo.bMaskFlg == true)
            {
                ni = 1;
                strVal = m_stAveragingInfo.sMaskFile;
            }
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg = ni;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile = strVal;

            //--------------------------
            // Process
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAll = m_stAveragingInfo.iProcessAll;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAllName = m_stAveragingInfo.sPrcAllAveName;

            //--------------------------
            // Range
            ni = 0;
            // Range is cleared and then refilled, so it holds only the ranges with Process above
            // zero that SetAveragingInfo picked.
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range.Clear();
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range.AddRange(m_stAveragingInfo.arrRange);

            //--------------------------
            // Output Folder
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder = m_stAveragingInfo.sOutputPath;

            //--------------------------
            // Pixel Pitch
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixelPitch = m_stAveragingInfo.dPixPitch;

            //--------------------------
            // Output Type
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputType = (int)m_stAveragingInfo.emOutputType;

            //--------------------------
            // カテゴリ
            SetConfigCategoryData();

            //--------------------------
            // Average Normalize（Normalize)

            int iNormlizeFlag = 0;
            // Each boolean option is stored in the config as 0 or 1.
            if (m_stAveragingInfo.bNormlize == true)
            {
                iNormlizeFlag = 1;
            }

            int iUseFactor = 0;
            double dMultiplier = 0.0;

            double dThickness = m_stAveragingInfo.dMultiplier;
            if (m_stAveragingInfo.bUseFactor == true)
            {
                iUseFactor = 1;
            }
            else
            {
                iUseFactor = 0;
                dMultiplier = m_stAveragingInfo.dSampleThickness;
            }

            int iSubDark = 0;
            if (m_stAveragingInfo.bSubtractDark == true)
            {
                iSubDark = 1;
            }

            int iUseDarkCount = 0;
            if (m_stAveragingInfo.bDarkCount == true)
            {
                iUseDarkCount = 1;
            }

            double dDarkFactor = m_stAveragingInfo.dDarkFactor;

            string strFaId = "";
            if (m_stAveragingInfo.cFacility != null)
            {
                strFaId = m_stAveragingInfo.cFacility.Id;
            }

            string strCntIdx = "";
            // The sample counter number is the file's 1-based position in m_arrCounterFile as two
            // digits: the third file gives 03, and an empty or unknown name gives an empty string.
            if (m_stAveragingInfo.sCounterFile.Length > 0)
            {
                int iIndx = Array.IndexOf<string>(m_arrCounterFile.ToArray(), m_stAveragingInfo.sCounterFile);
                if (iIndx >= 0)
                {
                    strCntIdx = string.Format("{0:00}", iIndx + 1);
                }
            }

            // Multiplier and SampleThickness are copied straight from m_stAveragingInfo whether or
            // not UseFactor is set.
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.NormFlg = iNormlizeFlag;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseFactor = iUseFactor;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.Multiplier = m_stAveragingInfo.dMultiplier;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleThickness = m_stAveragingInfo.dSampleThickness;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SubDark = iSubDark;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseDarkCount = iUseDarkCount;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.DarkFactor = dDarkFactor;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleCounterNo = strCntIdx;

            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.NormCol = m_stAveragingInfo.sColNo;

            // With a facility set, SetConfigToCommonToControl is called with empty column names,
            // so Col0 and Col1 keep their ids. The facility id, counter file list, categories and
            // subtract files are then written again.
            if( m_stAveragingInfo.cFacility != null )
            {
                SetConfigToCommonToControl(m_stAveragingInfo.cFacility.Name, "", "");
            }
        }

        //*********************************************************
        // 【入力情報 取得処理】 ～ SetAveragingInfo()
        //  Averaging 設定用の入力情報 を保持する。
        //  
        //*********************************************************
        private void SetAveragingInfo()
        {
            int i = 0;
            string strVal = "";


            // m_stAveragingInfo はグローバル変数として、Average と　Subtraction Bの実行に使用する

            //--------------------------
            // Input
            m_stAveragingInfo.arrRange = null;
            // Every field is reset first, so no value from an earlier run survives a branch below
            // that does not set it. The defaults include a thickness of 0.1, an output type of -1
            // and a column index of -1.
            m_stAveragingInfo.bDarkCount = false;
            m_stAveragingInfo.bMaskFlg = false;
            m_stAveragingInfo.bNormlize = false;
            m_stAveragingInfo.bSubtractDark = false;
            m_stAveragingInfo.bUseFactor = false;
            m_stAveragingInfo.dDarkFactor = 0.0;
            m_stAveragingInfo.dMultiplier = 0.0;
            m_stAveragingInfo.dSampleThickness = 0.1;
            m_stAveragingInfo.emOutputType = (emOutputType)(-1);
            m_stAveragingInfo.iProcessAll = 0;
            m_stAveragingInfo.sColNo = "";
            m_stAveragingInfo.iColIndex = -1;
            m_stAveragingInfo.sCounterFile = "";
            m_stAveragingInfo.sDarkCounterFile = "";
            m_stAveragingInfo.sInputPath = "";
            m_stAveragingInfo.sMaskFile = "";
            m_stAveragingInfo.sOutputPath = "";
            m_stAveragingInfo.sPrcAllAveName = "";

            m_stAveragingInfo.dPixPitch = 0.0;
            m_stAveragingInfo.dThreshold = 0.0;
            m_stAveragingInfo.cFacility = null;

            //-----------------------------
            // コンボボックス選択の誤動作修正
            //    ルートパスから配下に移動し
            //    再度、ルートパスに戻ると誤動作する
            string sPath = this.txtAveInputPath.Text.Trim();
            sPath = clsCommonUtil.chkPathEnd(sPath);
            m_stAveragingInfo.sInputPath = sPath;
            strVal = "";
            // The mask file text is read only when the mask box is checked; otherwise it is stored
            // as an empty string.
            m_stAveragingInfo.bMaskFlg  = this.ckbAveMask.Checked ;
            if( this.ckbAveMask.Checked  == true)
            {
                strVal = this.txtAveMaskFile.Text.Trim();
            }
            m_stAveragingInfo.sMaskFile = strVal;

            //--------------------------
            // Process
            i = 0;
            strVal = "";
            // Process is the sum of two flags: individual adds 1 and all-average adds 2, so both
            // checked gives 3. The average name is kept only when all-average is checked.
            if (this.ckbPrcAllIndiv.Checked == true)
            {
                i++;
            }
            if (this.ckbPrcAllAve.Checked == true)
            {
                i += 2;
                strVal = this.txtPrcAllAve.Text.Trim();
            }
            m_stAveragingInfo.iProcessAll = i;
            m_stAveragingInfo.sPrcAllAveName = strVal;

            //--------------------------
            // Range
            i = 0;
            List<clsRangeSpecification> lstRs = new List<clsRangeSpecification>();
            lstRs.Clear();
            // Only ranges whose Process is above zero are kept, in list order. When none qualify,
            // arrRange is an empty array, not null.
            for (i = 0; i < ARR_RANGE_LIST.Count; i++)
            {
                clsRangeSpecification csR = ARR_RANGE_LIST[i];
                if (csR.Process > 0)
                {
                    lstRs.Add(csR);
                }
            }
            m_stAveragingInfo.arrRange = lstRs.ToArray();

            //--------------------------
            // Output
            sPath = this.txtAveOutputPath.Text.Trim();
            sPath = clsCommonUtil.chkPathEnd(sPath);
            m_stAveragingInfo.sOutputPath = sPath;

            //--------------------------
            // Pixel Pitch
            if (this.cmbAveMulti.SelectedIndex >= 0)
            {
                // Without a pixel-pitch selection, dPixPitch stays at the 0.0 set above.
                m_stAveragingInfo.dPixPitch = m_stArrAvePixPitch[this.cmbAveMulti.SelectedIndex].dValue;
            }

            //--------------------------
            // Average Normarize
            // 
            i = 0;
            // These locals hold the values written back below when normalization is off: factor 1,
            // multiplier 0, dark factor 0, thickness 0.1 and column index -1.
            double dNormFac = 1;
            double dMulti = 0.0;
            double dAveAbs = 0.0;
            string strColNo = "";
            int iIndex = -1;
            int iSubFlag = 0;
            bool bSubFlag = false;
            double dThickness = 0.1;
            clsCounterFile csCF = new clsCounterFile();


            m_stAveragingInfo.bNormlize = ckbNormlize.Checked;
            // The radio states are stored even when normalization is unchecked, so bUseFactor and
            // bDarkCount can be true while bNormlize is false.
            m_stAveragingInfo.bUseFactor = this.rdbUseFactor.Checked;
            m_stAveragingInfo.bDarkCount = this.rdbUseDark.Checked;

            if (ckbNormlize.Checked == true)
            {// DarkFile使用
                if (this.rdbUseFactor.Checked == true)
                {
                    // With a fixed factor, the same value becomes both the multiplier and the
                    // normalize factor. The file-based branch leaves the normalize factor at 1.
                    dMulti = (double)(decimal)ntbUseFactor.Value;
                    dNormFac = dMulti;

                }
                else if (this.rdbUseFile.Checked == true)
                {
                    dThickness = (double)(decimal)ntbSampleThickness.Value;

                    dMulti = (double)(decimal)ntbMultipleFactor.Value;
                    iSubFlag = cmbSubDark.SelectedIndex;
                    // Subtract-dark is on for any combo index other than 0, including -1 when
                    // nothing is selected.
                    if (cmbSubDark.SelectedIndex == 0)
                    {// No
                        bSubFlag = false;
                    }
                    else
                    {// Yes
                        bSubFlag = true;
                    }
                    if (this.rdbUseDark.Checked == true)
                    {
                        // GetDarkCountAverage is called first so that m_dDarkCountAverage holds a
                        // fresh value when the next line reads it.
                        GetDarkCountAverage();
                        dAveAbs = m_dDarkCountAverage;
                    }
                    else if (this.rdbNonDark.Checked == true)
                    {
                        dAveAbs = (double)(decimal)ntbAveAbsAverage.Value;
                    }

                    // The lookup writes the facility straight into m_stAveragingInfo.cFacility
                    // through ref. The selected column name must exist in that facility, since an
                    // index of -1 would fail in CounterFile.
                    if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString(), emFacilitySearch.Text, ref m_stAveragingInfo.cFacility) == true)
                    {
                        string strVal1 = cmbNormCol.SelectedItem.ToString();
                        iIndex = m_stAveragingInfo.cFacility.indexOfCounterFileToName(strVal1);
                        strColNo = m_stAveragingInfo.cFacility.CounterFile[iIndex].Id;
                    }

                    string str1 = cmbAveCounterFile.SelectedItem.ToString();
                    string str2 = "";
                    // The counter file is resolved from the combo's selected text through
                    // GetCounterFile, so an item must be selected.
                    m_stAveragingInfo.sCounterFile = GetCounterFile(str1, ref str2);

                    //---------------------------------
                    // DARKデータの選択ファイル名を取得
                    if (dgvCategory.Rows[0].Cells[3].Value != null)
                    {
                        // The dark counter file comes from row 0, column 3 of the category grid,
                        // the same column that SetCounterFile reads as a 1-based counter number.
                        str1 = dgvCategory.Rows[0].Cells[3].Value.ToString();

                        str2 = "";
                        m_stAveragingInfo.sDarkCounterFile = GetCounterFile(str1, ref str2);
                    }
                }
            }
            else
            {
                // Only the path with normalization off empties m_arrDarkFile; the file-based
                // branch leaves that list as it is.
                m_arrDarkFile.Clear();
            }

            m_stAveragingInfo.bSubtractDark = bSubFlag;
            m_stAveragingInfo.dNormalizeFactor = dNormFac;
            m_stAveragingInfo.dMultiplier = dMulti;
            m_stAveragingInfo.dDarkFactor = dAveAbs;
            m_stAveragingInfo.sColNo = strColNo;
            m_stAveragingInfo.iColIndex = iIndex;
            m_stAveragingInfo.dSampleThickness = dThickness;


            //------------------------------
            // Threshold
            if (ckbAveThreshold.Checked == true)
            {
                // The threshold stays at 0.0 unless its box is checked.
                m_stAveragingInfo.dThreshold = (double)(decimal)ntbAveThreshold.Value;
            }

            //------------------------------
            // Output Type
            i = 0;
            // The output type is the combo index cast to emOutputType, so no selection gives -1,
            // the same as the reset value.
            i = cmbAveOutCol.SelectedIndex;
            m_stAveragingInfo.emOutputType = (emOutputType)(i);
        }
     }
}
