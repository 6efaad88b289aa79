/*
 * Handles the main form's events for refining and registering calibration, running averaging once
 * or in autorun mode, and browsing for folders and counter files, along with small helpers that
 * set control properties. The refine and averaging runs follow the same pattern: validate with a
 * Check method, ask for confirmation, lock the buttons, run the work, then unlock them and mark
 * the status done. Starting autorun copies the settings dialog's choices into m_stAutorunInfo and
 * the Air, Cell and Background files. It then pushes them to the averaging tab and the
 * configuration, saves the configuration and calls AutoProcess; the same button stops autorun. The
 * small helpers route their control changes through Invoke when they are called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using System.Drawing;

using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// Validates the refine inputs, then runs the refinement in a modal progress dialog. On
        /// success it applies the refined parameters to the picture view and, when the ring display
        /// is on, recomputes the range info.
        /// </summary>
        private void btnRefine_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            // When the check with true fails, its message is shown, and a second check with false
            // decides whether the ring display must also be turned off. If that second check
            // passes, the display is left as it is.
            if (!CheckRefineCalibration(true, ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
                if (!CheckRefineCalibration(false, ref sErrMsg))
                {
                    if (ckbRefDisplay.Checked)
                    {
                        // The handler is detached while unchecking so that
                        // ckbRefDisplay_CheckedChanged does not run its own check and show a
                        // second message; it is reattached straight after.
                        ckbRefDisplay.CheckedChanged -= ckbRefDisplay_CheckedChanged;
                        ckbRefDisplay.Checked = false;
                        ckbRefDisplay.CheckedChanged += new EventHandler(ckbRefDisplay_CheckedChanged);
                        DrawRefineRing(false);
                    }
                }
            }
            else
            {
                List<string> log = new List<string>();
                log.Clear();
                if (clsCommonUtil.showMsg("Run refinement?", 3) == DialogResult.No)
                {
                    return;
                }
				
                m_bDebugOmitCalibration = true;
                // In this method the image path, mask path and sector range feed only
                // SetRefCaliSettingLog.
                string sInFilePath = txtCalImgFile.Text.Trim();
                string sMaskFile = txtCalMaskFile.Text.Trim();
                int iBSectorRange = (int)ntbSector.Value;

                SetStatuslbl("Refine parameters...");
                SetConfigControl();
                // The buttons stay locked however the dialog ends; LockBtn(true, ...) after
                // disposal unlocks them.
                LockBtn(false, false, false);
                SetMatch(0, true);
                bool bRet = false;
                SetRefCalibrationInfo();
                uclPict.SurveyCircleFlg = ckbRefSurveyPoint.Checked;
                SetRefCaliSettingLog(sInFilePath, sMaskFile, iBSectorRange, ref log);
                CLS_LOG.Write(log.ToArray(), true);
                CLS_LOG.WriteOneLine("-->> RefineParameters Start.", true);
                sErrMsg = "";
                // fmProgress runs bwRefCalibration_DoWork and closes with a DialogResult. Cancel
                // means the run was interrupted, Abort carries the worker's message in ErrMsg, and
                // any other result counts as success.
                fmProgress fmProg = new fmProgress("", new DoWorkEventHandler(bwRefCalibration_DoWork));
                fmProg.Text = "Refine Parameters";
                DialogResult ret = fmProg.ShowDialog(this);
                switch (ret)
                {
                    case DialogResult.Cancel:
                        sErrMsg = "Refine was interrupted.";
                        break;
                    case DialogResult.Abort:
                        sErrMsg = fmProg.ErrMsg;
                        break;
                    default:
                        bRet = true;
                        break;
                }
                fmProg.Dispose();
                LockBtn(true, false, false);
                SetStatusDone();
                if (bRet)
                {
                    // Tab redraw is suspended while several controls change, so the tab repaints
                    // once at EndUpdate.
                    clsGuiUtil.BeginUpdate(tabMain);
                    SetRefineCaliParam();
                    uclPict.pnlAction_Show(true);
                    uclPict.SetCenter(AFTER_CALI_PARAM.Center.X, AFTER_CALI_PARAM.Center.Y);
                    // BEFORE_CENTER records the configured center after SetRefineCaliParam has
                    // run, while the picture itself is centered on AFTER_CALI_PARAM's center.
                    BEFORE_CENTER.X = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X;
                    BEFORE_CENTER.Y = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y;
                    if (ckbRefDisplay.Checked)
                    {
                        // The distance is scaled by 10^7, and the detector pixel width and height
                        // get the same scale before rounding with getRoundNumeric. For example, a
                        // pixel width of 0.0001 becomes 1000 before rounding.
                        double dCenterX = Decimal.ToDouble(ntbCenterX.Value);
                        double dCenterY = Decimal.ToDouble(ntbCenterY.Value);
                        double dWaveLength = Decimal.ToDouble(ntbWaveLength.Value);
                        double dSampleDistance = Decimal.ToDouble(ntbDistance.Value) * Math.Pow(10, 7);
                        double dPxWidth = m_stCalibrationDetector.dPxWidth * Math.Pow(10, 7);
                        dPxWidth = clsCommonUtil.getRoundNumeric(dPxWidth, 5, 0);
                        double dPxHeight = m_stCalibrationDetector.dPxHeight * Math.Pow(10, 7);
                        dPxHeight = clsCommonUtil.getRoundNumeric(dPxHeight, 5, 0);
                        double dHorizontal = Decimal.ToDouble(ntbHorizontal.Value);
                        double dVertical = Decimal.ToDouble(ntbVertical.Value);

                        SetRangeInfo(dCenterX, dCenterY, dWaveLength, dSampleDistance, dPxWidth, dPxHeight, dHorizontal, dVertical);
                    }
                    clsGuiUtil.EndUpdate(tabMain);

                    // The picture is redrawn and reloaded after EndUpdate, and the action panel
                    // shown earlier is hidden again.
                    uclPict.DrawImg(Color.Empty);
                    uclPict.LoadImage();
                    uclPict.pnlAction_Show(false);
                }
                else
                {
                    // On failure, sErrMsg holds either the interrupt text or fmProgress's ErrMsg,
                    // as set in the switch above.
                    clsCommonUtil.showMsg(sErrMsg, 0);
                    CLS_LOG.WriteOneLine("Err RefineParameter.", true);
                }
                CLS_LOG.WriteOneLine("<<-- RefineParameters End.", true);

				this.Refresh();
				
            }
        }

        /// <summary>
        /// Registers the calibration parameters only after CheckRegistCalibration passes and the
        /// user confirms; a failed check only shows its message.
        /// </summary>
        private void btnRegist_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            if (!CheckRegistCalibration(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
            }
            else
            {
                if (clsCommonUtil.showMsg("Do you want to register?", 3) == DialogResult.No)
                {
                    return;
                }
                RegistCalibrationParam();
            }
        }

        /// <summary>
        /// Runs when the ring-display box changes. If the refine inputs pass the check with false,
        /// the shared ckb_CheckedChanged handler runs and the ring is drawn or cleared to match the
        /// box; otherwise the box is forced off.
        /// </summary>
        private void ckbRefDisplay_CheckedChanged(object sender, EventArgs e)
        {
			this.Refresh();

            string errMsg = "";
            if (CheckRefineCalibration(false, ref errMsg))
            {
                ckb_CheckedChanged(sender, e);
                DrawRefineRing(ckbRefDisplay.Checked);
            }
            else
            {
                clsCommonUtil.showMsg(errMsg, 0);
                // Unchecking with the handler detached stops this method from re-entering itself
                // and repeating the error message.
                ckbRefDisplay.CheckedChanged -= ckbRefDisplay_CheckedChanged;
                ckbRefDisplay.Checked = false;
                ckbRefDisplay.CheckedChanged += new EventHandler(ckbRefDisplay_CheckedChanged);
                DrawRefineRing(false);
            }
        }

        private void cmbCalibrant_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SetCaliItemCount runs even when the selection was cleared, because it comes before
            // the early return.
            SetCaliItemCount();

            if (cmbCalibrant.SelectedIndex < 0){ return; }

            // Both refine boxes are disabled first and enabled again only when
            // CLS_IMG_OPE.ImageObjectList is not null.
            ckbRefDisplay.Enabled = false;
            ckbRefSurveyPoint.Enabled = false;
            if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null)
            {
                ckbRefDisplay.Enabled = true;
                ckbRefSurveyPoint.Enabled = true;
            }
            

        }

        /// <summary>
        /// When focus leaves the combo with no item selected, its text is reset to DEF_STR. The
        /// calibrant panel pnlD is then emptied, and its scroll bar is hidden and disabled.
        /// </summary>
        private void cmbCalibrant_Leave(object sender, EventArgs e)
        {
            ControlLeave(sender, e);

            if (cmbCalibrant.SelectedIndex == -1)
            {
                cmbCalibrant.Text = DEF_STR;
                
                // BeginUpdate and EndUpdate wrap the clearing so pnlD repaints once; Refresh then
                // forces that repaint.
                clsGuiUtil.BeginUpdate(pnlD);
                pnlD.Controls.Clear();
                vsbChb.Visible = false;
                vsbChb.Enabled = false;
                clsGuiUtil.EndUpdate(pnlD);
                pnlD.Refresh();
                
            }

        }

        /// <summary>
        /// Refills the calibrant list with the configured calibrant names in their stored order. A
        /// null or empty calibrant list leaves only the DEF_STR text.
        /// </summary>
        private void cmbCalibrant_Set()
        {
            cmbCalibrant.Items.Clear();
            cmbCalibrant.Text = DEF_STR;
            // Item adds are batched between BeginUpdate and EndUpdate, avoiding a redraw for each
            // name.
            cmbCalibrant.BeginUpdate();
            if (CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant != null)
            {
                if (CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant.Count > 0)
                {
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant.Count; i++)
                    {
                        string name = CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant[i].Name;
                        cmbCalibrant.Items.Add(name);
                    }
                }
            }
            cmbCalibrant.EndUpdate();
        }

        private void cmbFacility_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The normalization column and dark file list are cleared even when the facility
            // selection itself becomes empty, so neither outlives the facility it belonged to.
            cmbSelectIndex(cmbNormCol, -1);
            m_arrDarkFile.Clear();
            if (cmbFacility.SelectedIndex == -1)
            {
                return;
            }

            clsFacility cFacility = null;
            // An unknown facility name stops here, after the resets above but before any other
            // control is touched.
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString(), clsImgAggrPrj.emFacilitySearch.byName, ref cFacility))
            {
                return;
            }

            // cmbNormCol is refilled for the new facility, and the facility name is then sent to
            // the averaging tab.
            CLS_SETUP.cmbCol_SetItem(cmbNormCol, cmbFacility.SelectedItem.ToString(), false);

            SendFacilityToOtherControl(cmbFacility.SelectedItem.ToString(), emTabMainIndex.Averaging);

            ctrlAveDark_SetEnabled();

            // Category data is pushed to the averaging tab only when GetDarkCountAverage succeeds.
            if (GetDarkCountAverage())
            {
                SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
            }
        }

        #region AUTORUN

		/// <summary>
		/// Shows whether autorun is active by switching the button between the BTN_ACTIVE and
		/// BTN_PASSIVE color pairs.
		/// </summary>
		private void btnAveAuto_BackColorSet(bool Active)
        {
            if (Active)
            {
                btnAveAuto.BackColor = BTN_ACTIVE;
                btnAveAuto.ForeColor = BTN_ACTIVE_STR;
            }
            else
            {
                btnAveAuto.BackColor = BTN_PASSIVE;
                btnAveAuto.ForeColor = BTN_PASSIVE_STR;
            }
        }

        /// <summary>
        /// One button both starts and stops autorun, chosen by CLS_SETUP.AUTORUN_ON. Starting
        /// collects settings through fmAutorunSetting, confirms, logs, saves the configuration,
        /// then runs AutoProcess with AUTORUN_PRC_FLG raised; stopping pauses the timer and asks
        /// first.
        /// </summary>
        private void btnAveAuto_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            string sLog = "";
            string sCons = "";
            List<string> log = new List<string>();

            if (!CLS_SETUP.AUTORUN_ON)
            {

                #region autorun setting

                string sMsg = "";
                // CheckProcessParam is called with true here, whereas btnAveRun_Click calls it
                // with false.
                if (!CheckProcessParam(true, ref sMsg))
                {
                    clsCommonUtil.showMsg(sMsg, 0);
                    return;
                }

                emAutorunMode mode = emAutorunMode.None;
                emMonitorRefine iRefineMode = emMonitorRefine.None;
                string sInitFacName = "";
                string sInitColZeroName = "";
                string sInitColOneName = "";
                bool bRes = false;

                // A positive ConversionFactor is copied into the configuration and, further down,
                // into the autorun info. Zero or a negative value leaves both with what they
                // already held.
                if (ConversionFactor > 0)
                {
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = ConversionFactor;
                }

                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.RefinePrefix != null)
                {
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.RefinePrefix.Length > 0)
                    {
                        iRefineMode = emMonitorRefine.Prefix;
                    }
                }

                // The counter file list is seeded from the configuration only when it is empty, so
                // files chosen in an earlier autorun setting are kept.
                if (m_arrCounterFile.Count == 0)
                {
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count > 0)
                    {
                        for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
                        {
                            m_arrCounterFile.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File);
                        }
                    }
                }

                if (ConversionFactor > 0)
                {
                    m_stAutorunInfo.dConversionFactor = ConversionFactor;
                    m_stAutorunInfo.emConversionFactorType = ConversionFactorType;
                }

                // The mode comes from the configuration's autorun section and is cast to
                // emAutorunMode to preselect it in the dialog.
                mode = (emAutorunMode)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Mode;
                clsFacility cFac = new clsFacility();
                // The initial facility and column ids are looked up only when FacilityName is set,
                // and each stays empty when its lookup is skipped. Both column ids are resolved
                // against cFac.Id.
                if (FacilityName.Length > 0)
                {
                    if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(FacilityName.ToString(), clsImgAggrPrj.emFacilitySearch.byName, ref cFac))
                    {
                        sInitFacName = cFac.Id;
                    }
                    if (Col0Name.Length > 0)
                    {
                        sInitColZeroName = CLS_SETUP.CLS_CONF_PRC.getCounterFileId(cFac.Id, Col0Name);
                    }
                    if (Col1Name.Length > 0)
                    {
                        sInitColOneName = CLS_SETUP.CLS_CONF_PRC.getCounterFileId(cFac.Id, Col1Name);
                    }
                }

                // A fresh Sample-category base object is made on each start; its counter number
                // and file are filled in after the dialog closes.
                m_cAutorunBaseSample = new clsCategoryDataInfo(null);
                m_cAutorunBaseSample.Category = emFileCategory.Sample;

                fmAutorunSetting fmAS = new fmAutorunSetting(this, CLS_SETUP, CLS_LOG,
                                                            m_stCalibrationDetector,
                                                            mode,
                                                            m_cCategoryData,
                                                            m_stAutorunInfo.dPoint,
                                                            m_stAutorunInfo.sOutputPath,
                                                            Air.File,
                                                            Cell.File,
                                                            Background.File,
                                                            m_stAutorunInfo.dConversionFactor,
                                                            m_stAutorunInfo.emConversionFactorType,
                                                            m_stAutorunInfo.sPrefix,
                                                            m_stAutorunInfo.sSampleCounterNo,
                                                            m_arrCounterFile.ToArray(),
                                                            sInitFacName,
                                                            sInitColZeroName,
                                                            sInitColOneName,
                                                            m_bDebug

                                                            );
                // Only OK applies the dialog's values. Any other result leaves bRes false, so the
                // method returns once the dialog is disposed.
                if (fmAS.ShowDialog() == DialogResult.OK)
                {

                    #region autorun setting

                    m_stAutorunInfo.emMode = fmAS.AutorunMode;
                    m_stAutorunInfo.dPoint = fmAS.Point;
                    m_stAutorunInfo.sOutputPath = fmAS.OutputPath;

                    // Each subtract file is rebuilt from the dialog's file and multiplier, with 0
                    // as the second argument, and the same pair is copied into m_stAutorunInfo.
                    Air = new clsSubtractFile(fmAS.AirFile, 0, fmAS.AirMulti);
                    m_stAutorunInfo.sAirFile = fmAS.AirFile;
                    m_stAutorunInfo.dAirMulti = fmAS.AirMulti;

                    Cell = new clsSubtractFile(fmAS.CellFile, 0, fmAS.CellMulti);
                    m_stAutorunInfo.sCellFile = fmAS.CellFile;
                    m_stAutorunInfo.dCellMulti = fmAS.CellMulti;

                    Background = new clsSubtractFile(fmAS.BackgroundFile, 0, fmAS.BackgroundMulti);
                    m_stAutorunInfo.sBackgroundFile = fmAS.BackgroundFile;
                    m_stAutorunInfo.dBackgroundMulti = fmAS.BackgroundMulti;

                    m_stAutorunInfo.dConversionFactor = fmAS.ConversionFactor;
                    m_stAutorunInfo.emConversionFactorType = fmAS.ConversionFactorType;

                    m_stAutorunInfo.sSampleCounterNo = fmAS.SampleCounterNo;

                    m_stAutorunInfo.sFacilityId = fmAS.FacilityId;
                    m_stAutorunInfo.sCol0Id = fmAS.Col0Id;
                    m_stAutorunInfo.sCol1Id = fmAS.Col1Id;
                    // The counter file list is rebuilt from the dialog's array, and the category
                    // data is taken as a clone of the dialog's CategoryData.
                    m_arrCounterFile = new List<string>(fmAS.CounterFiles);
                    m_cCategoryData = fmAS.CategoryData.Clone();

                    iRefineMode = fmAS.RefineMode;
                    m_stAutorunInfo.sPrefix = fmAS.RefinePrefix;
                    ConversionFactor = fmAS.ConversionFactor;
                    // The factor type follows the dialog's type, as m_stAutorunInfo does.
                    ConversionFactorType = fmAS.ConversionFactorType;

                    // cFac is reset before the lookup by id, and the facility name is sent to the
                    // averaging tab only when the id resolves.
                    cFac = null;
                    if (m_stAutorunInfo.sFacilityId.Length > 0)
                    {
                        if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(m_stAutorunInfo.sFacilityId, clsImgAggrPrj.emFacilitySearch.byId, ref cFac))
                        {
                            SendFacilityToOtherControl(cFac.Name, emTabMainIndex.Averaging);
                        }
                    }
                    // Counter files, then the cell and background files with their multipliers,
                    // then the category data are pushed to the averaging tab in this order.
                    SendCounterFileToOtherControl(fmAS.CounterFiles, emTabMainIndex.Averaging);

                    SendCategoryFileToOtherControl(Cell.File, Cell.Multi, emFileCategory.Cell, emTabMainIndex.Averaging);

                    SendCategoryFileToOtherControl(Background.File, Background.Multi, emFileCategory.Background, emTabMainIndex.Averaging);

                    SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);

                    // Each column id is resolved to its counter file name and sent as column 0 or
                    // 1. An empty or unknown id sends nothing for that column.
                    clsCounterFile cCnt = null;
                    if (m_stAutorunInfo.sCol0Id.Length > 0)
                    {
                        cCnt = null;
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stAutorunInfo.sCol0Id, clsImgAggrPrj.emCounterFileSearch.byId, ref cCnt))
                        {
                            SendColToOtherControl(0, cCnt.Name, emTabMainIndex.Averaging);
                        }
                    }
                    if (m_stAutorunInfo.sCol1Id.Length > 0)
                    {
                        cCnt = null;
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stAutorunInfo.sCol1Id, clsImgAggrPrj.emCounterFileSearch.byId, ref cCnt))
                        {
                            SendColToOtherControl(1, cCnt.Name, emTabMainIndex.Averaging);
                        }
                    }

                    // The chosen counter files, facility id and column ids are written into the
                    // configuration's autorun settings.
                    SetConfigAutorunSetting(m_arrCounterFile.ToArray(), 
                                            m_stAutorunInfo.sFacilityId,
                                            m_stAutorunInfo.sCol0Id,
                                            m_stAutorunInfo.sCol1Id);

                    // The dialog's counter number counts from 1 and is turned into a list index,
                    // so a number of 1 picks m_arrCounterFile[0]. An index outside the list leaves
                    // the sample counter file empty.
                    string sSampleCounterFile = "";
                    int iSampleCounterNo = -1;
                    if (Int32.TryParse(m_stAutorunInfo.sSampleCounterNo, out iSampleCounterNo))
                    {
                        iSampleCounterNo--;
                    }
                    if (iSampleCounterNo >= 0 && iSampleCounterNo < m_arrCounterFile.Count)
                    {
                        sSampleCounterFile = m_arrCounterFile[iSampleCounterNo];
                    }

                    // The index above is read from the dialog's number, which the base sample
                    // also takes here.
                    m_cAutorunBaseSample.CounterNo = m_stAutorunInfo.sSampleCounterNo;
                    m_cAutorunBaseSample.CounterFile = sSampleCounterFile;
                    // The base sample gets an empty file list before a clone of it is stored as
                    // the Sample entry at index 0 of the category data.
                    m_cAutorunBaseSample.SetFile(new string[] { });

                    m_cCategoryData.SetCategoryDataInfo(emFileCategory.Sample, m_cAutorunBaseSample.Clone(), 0);
                    m_cCategoryData.SetCounterFile(emFileCategory.Sample, m_stAutorunInfo.sSampleCounterNo, sSampleCounterFile);

                    bRes = true;

                    // Information messages are re-enabled for the new run by resetting
                    // m_emNoShowInfo and unticking ckbNotShow.
                    m_emNoShowInfo = emInformationMode.None;
                    ckbNotShow.Checked = false;
                    #endregion autorun setting
                }
                fmAS.Dispose();
                fmAS = null;
                if (!bRes)
                {
                    return;
                }

                // SetAveragingInfo runs only after the dialog was accepted.
                SetAveragingInfo();
                #endregion autorun setting

                // The text from SetAutorunConfirmMsg is shown as a yes/no prompt. Answering No
                // returns before the timers are set, the configuration is saved or the run starts.
                sErrMsg = SetAutorunConfirmMsg();
                if (clsCommonUtil.showMsg(sErrMsg, 3) == DialogResult.No)
                {
                    return;
                }

                // The queued send files and the error items are reset so this run's results start
                // empty.
                m_arrAutoSendFile.Clear();
                _arrErrItems = new List<stErrItem>();

                sLog = "-->> Autorun-mode Start.";
                CLS_LOG.WriteOneLine(sLog, true);
                log.Clear();
                if (m_stAutorunInfo.sPrefix.Length > 0)
                {
                    sLog = " - Prefix: " + m_stAutorunInfo.sPrefix;
                    CLS_LOG.WriteOneLine(sLog, true);
                }
                SetAveSettingLog(ref log);
                CLS_LOG.Write(log.ToArray(), true);

                // tmAutoShow gets AUTORUN_STR_HIDE and tmAuto gets the configured AutoCycle
                // interval, both before AutoProcess is called.
                tmAutoShow.Interval = AUTORUN_STR_HIDE;
                tmAuto.Interval = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.AutoCycle;   

                // The averaging settings are written into the configuration, which is then saved
                // to the application's startup folder, so the saved file reflects this run.
                SetConfAverage();
                string sConfigFolder = clsCommonUtil.chkPathEnd(Application.StartupPath);
                CLS_SETUP.CLS_CONF_PRC.saveConfig(sConfigFolder);

                // AUTORUN_PRC_FLG is raised only while the AutoProcess call below runs, and is
                // lowered after it returns.
                CLS_SETUP.AUTORUN_PRC_FLG = true;

                // The three Pick modes need the point-pick viewer, and the remote-trace object is
                // created on first use. Any other mode sends DIRECT_EXIT to an existing viewer
                // instead.
                if (m_stAutorunInfo.emMode.Equals(emAutorunMode.PickAverage) ||
                    m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract1) ||
                    m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract3))
                {
                    if (m_cRemote == null)
                    {
                        m_cRemote = new clsRemoteTraceFunc();
                    }
                    StartPointPickViewer();
                }
                else
                {
                    //if not pickpoint viewer close
                    if (m_cRemote != null)
                    {
                        m_cRemote.SendCommand(RemoteTrance.emRemoteTraceCommand.DIRECT_EXIT);
                    }
                }

                // The form is switched into autorun mode before AutoProcess is called.
                SetAutorunMode(true);

                bRes = AutoProcess();

                CLS_SETUP.AUTORUN_PRC_FLG = false;

            }
            else
            {
                // The stop path pauses the cycle timer while the prompt is open. Answering No
                // restarts the timer and shows the waiting status.
                tmAuto.Stop();

                SetStatuslbl("[Autorun-mode]...Pause.");
                sCons = "Autorun-mode stop?";
                if (clsCommonUtil.showMsg(sCons, 3) == DialogResult.No)
                {
                    tmAuto.Start();
                    SetStatuslbl("[Autorun-mode] Waiting...");
                    return;
                }

                CLS_LOG.WriteOneLine("<<-- Autorun-mode stop.", true);
                // A confirmed stop turns off the file watcher, lowers the processing flag and
                // empties the processed-file, process-unit and no-standard lists before leaving
                // autorun mode.
                SetFileWatcher(false);

                CLS_SETUP.AUTORUN_PRC_FLG = false;

                CLS_SETUP.AUTORUN_PRCED_FILE.Clear();
                CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Clear();
                CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.Clear();
                CLS_SETUP.ARR_NO_STANDARD_INFO.Clear();

                SetStatuslbl("[Autorun-mode]...Stop.");
                SetAutorunMode(false);
            }

        }
        #endregion AUTORUN

        /// <summary>
        /// Runs averaging once, outside autorun. It refreshes the average lists, validates,
        /// confirms, saves the configuration, then calls prcAveraging with the buttons locked.
        /// </summary>
        private void btnAveRun_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            List<string> log = new List<string>();

            ChangeAverageListAll();

            if (!CheckProcessParam(false, ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
                return;
            }

            string sMsg = "Are you ready?";
            if (clsCommonUtil.showMsg(sMsg, 3) == DialogResult.No)
            {
                return;
            }

            SetStatuslbl("Averaging...");
            SetAveragingInfo();

            string sConfigFolder = clsCommonUtil.chkPathEnd(Application.StartupPath);
            CLS_SETUP.CLS_CONF_PRC.saveConfig(sConfigFolder);

            // The autorun info is reset to mode None with zero and empty values, so a manual run
            // carries no autorun settings.
            SetAverageAutorunInfo(emAutorunMode.None, 0, "", "", "", "", emAbsBaseType.absorbance, 0, "", "", "", "");

            SetConfAverage();

            // With normalization on, counter file info is attached to the category data only when
            // its facility check passes.
            if (ckbNormlize.Checked)
            {
                if (m_cCategoryData.CheckFacility())
                {
                    m_cCategoryData.SetCounterFileInfo(m_arrCounterFile.ToArray());
                }
            }

            log.Clear();
            SetAveSettingLog(ref log);
            // The settings log goes through HandleMessage here rather than the CLS_LOG.Write used
            // by autorun.
            CLS_LOG.HandleMessage(log.ToArray(), false, true, false);

            LockBtn(false, false, false);

            // Error items are reset before prcAveraging, so only this run's problems are reported.
            _arrErrItems = new List<stErrItem>();

            if (prcAveraging())
            {
                //synchronize the color.
                uclPlt.SetPlotColor();
                uclPlt.DrawPlotFileList(uclPlt.PlotTabSelectIndex, false);


                // Entries collected in ARR_NO_STANDARD_INFO are shown as counter-file information
                // and then cleared so they are not reported again.
                if (CLS_SETUP.ARR_NO_STANDARD_INFO != null)
                {
                    SetInformation(emInformationMode.CounterFile, "", CLS_SETUP.ARR_NO_STANDARD_INFO.ToArray());
                    CLS_SETUP.ARR_NO_STANDARD_INFO.Clear();
                }

                // Only DenominatorNegative items are reported; their file names are sorted with
                // LogicalStringComparer before SetInformation shows them.
                if (_arrErrItems.Count > 0)
                {
                    List<string> resValue = new List<string>();
                    string[] sData;
                    for (int i = 0; i < _arrErrItems.Count; i++)
                    {
                        stErrItem item = _arrErrItems[i];
                        if (item.ErrType.Equals(emInformationMode.DenominatorNegative))
                        {
                            resValue.Add(_arrErrItems[i].File);
                        }
                    }
                    sData = resValue.OrderBy(f => f, new LogicalStringComparer()).ToArray();
                    SetInformation(emInformationMode.DenominatorNegative, "", sData);
                }
            }

            // The buttons are unlocked and the status is marked done whether or not prcAveraging
            // succeeded.
            LockBtn(true, false, false);
            SetStatusDone();

        }

        /// <summary>
        /// Highlights a control when it gains focus. When called from a non-UI thread, Invoke runs
        /// the change on the form's thread and waits for it.
        /// </summary>
        private void ControlEnter(object sender, EventArgs e)
        {
            Control ctr = (Control)sender;
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => ctr.BackColor = Color.LemonChiffon));
            }
            else
            {
                ctr.BackColor = Color.LemonChiffon;
            }
        }

        /// <summary>
        /// Restores the standard window background that ControlEnter replaced.
        /// </summary>
        private void ControlLeave(object sender, EventArgs e)
        {
            Control ctr = (Control)sender;
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => ctr.BackColor = SystemColors.Window));
            }
            else
            {
                ctr.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Refills an emptied NumericUpDown from its Value when focus leaves. The check compares
        /// the exact type name, so a class derived from NumericUpDown returns early and keeps
        /// neither its text nor its background restored.
        /// </summary>
        private void NudLeave(object sender, EventArgs e)
        {
            Type sType = sender.GetType();
            if (!sType.Name.Equals("NumericUpDown"))
            {
                return;
            }
            NumericUpDown nud = (NumericUpDown)sender;
            if (nud.Text.Trim().Length == 0)
            {
                // A blank box would otherwise show nothing while Value still holds the last
                // number; writing Value back as text makes the two agree.
                string sText = String.Format("{0}", nud.Value);
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() => nud.Text = sText));
                }
                else
                {
                    nud.Text = sText;
                }
                nud.Text = nud.Value.ToString();
            }
            ControlLeave(sender, e);
        }



        /// <summary>
        /// Removes every row; a null grid, or one with no rows, is left alone.
        /// </summary>
        private void DgvClear(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (dgv.Rows.Count > 0)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)(() => dgv.Rows.Clear()));
                    }
                    else
                    {
                        dgv.Rows.Clear();
                    }
                }
            }

        }

        /// <summary>
        /// Clearing CurrentCell as well as the selection also removes the focus cell.
        /// </summary>
        private void DgvClearSelection(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() => dgv.ClearSelection()));
                    this.Invoke((MethodInvoker)(() => dgv.CurrentCell = null));
                }
                else
                {
                    dgv.ClearSelection();
                    dgv.CurrentCell = null;
                }
            }
        }

        /// <summary>
        /// Drops the grid's selection when the grid loses focus.
        /// </summary>
        private void DgvLeave(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            DgvClearSelection(dgv);
        }

        /// <summary>
        /// Setting SelectedIndex raises the combo's SelectedIndexChanged event, and -1 clears the
        /// selection.
        /// </summary>
        private void cmbSelectIndex(ComboBox cmb, int iIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => cmb.SelectedIndex = iIndex));
            }
            else
            {
                cmb.SelectedIndex = iIndex;
            }
        }

        /// <summary>
        /// Replaces the list's items with arrFile, showing only file names unless bPath is true. A
        /// null array leaves the list untouched, while an empty array just clears it.
        /// </summary>
        private void lstFile_SetItem(ListBox lst, string[] arrFile,bool bPath)
        {
            if (arrFile == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => lst.Items.Clear()));
            }
            else
            {
                lst.Items.Clear();
            }
            
            string sFile = "";
            for (int i = 0; i < arrFile.Length; i++)
            {
                sFile = arrFile[i];
                if(!bPath)
                {
                    sFile = clsCommonUtil.getFileName(sFile);
                }
                if (this.InvokeRequired)
                {
                    // Invoke waits for the UI thread, so the captured sFile still holds this item
                    // when the lambda runs.
                    this.Invoke((MethodInvoker)(() => lst.Items.Add(sFile)));
                }
                else
                {
                    lst.Items.Add(sFile);
                }
                
            }
        }

        private void ControlSetText(object sender,string str)
        {
            Control ctr = (Control)sender;

            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => ctr.Text = str));
            }
            else
            {
                ctr.Text = str;
            }
        }

        private void ControlSetLeft(object sender, int left)
        {
            Control ctr = (Control)sender;
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => ctr.Left = left));
            }
            else
            {
                ctr.Left = left;
            }
        }

        /// <summary>
        /// When bDef is true, the label shows DEF_STR and iFileNum is ignored; otherwise
        /// getFileNumStr formats the count.
        /// </summary>
        private void lblFileNum_SetText(Label lbl, int iFileNum, bool bDef)
        {
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = clsCommonUtil.getFileNumStr(iFileNum);
            }

            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => lbl.Text = sText));
            }
            else
            {
                lbl.Text = sText;
            }
        }

        /// <summary>
        /// Maps the pressed button to its path box by control name, and an unmatched name does
        /// nothing. The folder dialog starts at the box's current text, and its result replaces
        /// that text.
        /// </summary>
        private void btnPathBrowse_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            TextBox txt = null;

            switch (btn.Name)
            {
                case "btnDetcInputBrowse":
                    txt = txtDetcInput;
                    break;
                case "btnAveInBrowse":
                    txt = txtAveInputPath;
                    break;
                case "btnAveOutBrowse":
                    txt = txtAveOutputPath;
                    break;
                default: break;
            }

            if (txt != null)
            {
                string strFolderPath = "";
                clsGuiUtil.selectFolder(txt.Text.Trim(), ref strFolderPath);
                txt.Text = strFolderPath;
                txt.Focus();
            }
        }

        /// <summary>
        /// Browses for a counter file of the selected facility. The filter is built from the
        /// facility's extension: for .cnt it becomes "counter file(*.cnt)|*.cnt", giving the
        /// description and pattern parts of a file dialog filter.
        /// </summary>
        private void btnAveBrowse_Click(object sender, EventArgs e)
        {
            string sFilter = "counter file(*";
            string sInitDir = "";
            if (cmbFacility.SelectedIndex == -1)
            {
                string sMsg = "Please select the Facility.";
                clsCommonUtil.showMsg(sMsg, 0);
                return;
            }

            clsFacility cFac = new clsFacility();
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString(), clsImgAggrPrj.emFacilitySearch.byName, ref cFac))
            {
                return;
            }

            sFilter += cFac.Extension + ")|*" + cFac.Extension;

            // GetPairedWithTextbox finds the box this button fills; if there is none, nothing
            // happens.
            TextBox txt = GetPairedWithTextbox((Button)sender);

            if (txt == null)
            {
                return;
            }

            // The dialog opens in the folder of the path already in the box; an empty box passes
            // an empty folder.
            sInitDir = txt.Text.Trim();
            if (sInitDir.Length > 0)
            {
                sInitDir = clsCommonUtil.getDirectoryName(sInitDir);
            }

            string sDispDir = "";
            string sFile = "";

            // The box changes only when selectFileOne returns true.
            if (clsGuiUtil.selectFileOne(sFilter, sInitDir, ref sFile, ref sDispDir))
            {
                txt.Text = sFile;
                txt.Focus();
            }

            txt = null;

        }

        /// <summary>
        /// Follows the same flow as btnAveBrowse_Click, but only the standard and dark counter
        /// buttons read the facility. Any other button leaves sFacId empty and gets the
        /// select-facility message. sFacId holds the facility's display text, which is looked up by
        /// name.
        /// </summary>
        private void btnCounterBrowse_Click(object sender, EventArgs e)
        {
            string sFilter = "counter file(*";
            string sInitDir = "";
            string sFacId = "";
            Button btn = (Button)sender;

            switch (btn.Name)
            {
                case "btnAveStdCntBrowse":
                case "btnAveDarkCntBrowse":
                    if (cmbFacility.SelectedIndex >= 0)
                    {
                        sFacId = cmbFacility.SelectedItem.ToString();
                    }
                    break;
                default: break;
            }


            if (sFacId.Length == 0)
            {
                string sMsg = "Please select the Facility.";
                clsCommonUtil.showMsg(sMsg, 0);
                return;
            }

            clsFacility cFac = new clsFacility();
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(sFacId, clsImgAggrPrj.emFacilitySearch.byName, ref cFac))
            {
                return;
            }

            sFilter += cFac.Extension + ")|*" + cFac.Extension;

            TextBox txt = GetPairedWithTextbox((Button)sender);

            if (txt == null)
            {
                return;
            }

            sInitDir = txt.Text.Trim();
            if (sInitDir.Length > 0)
            {
                sInitDir = clsCommonUtil.getDirectoryName(sInitDir);
            }

            string sDispDir = "";
            string sFile = "";

            if (clsGuiUtil.selectFileOne(sFilter, sInitDir, ref sFile, ref sDispDir))
            {
                txt.Text = sFile;
                txt.Focus();
            }

            txt = null;
        }


    }
}
