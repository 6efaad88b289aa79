/*
 * Handles the main form's events and small UI helpers: shutdown, the autorun, blink, memory and
 * linkage timers, the detector-selection combos, the information panel and the averaging-tab
 * controls. Closing decides between a fresh configuration object and a selective reset through
 * ResetConfigData, then writes it with saveConfig; FormClosed then releases logs, the remote
 * server, picture-box images and shared references. The detector combos record their last index in
 * m_stBeforeCmbValueArr, so repeated or programmatic index changes are ignored. Label and
 * picture-box helpers route updates through Invoke when called off the UI thread.
 * CLS_SETUP.AUTORUN_PRC_FLG is shared by the autorun and linkage-timeout timers so that neither
 * interrupts an autorun pass in progress.
 */
namespace Flounder
{
    using System;
    using System.Collections.Concurrent;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using clsImgAggrPrj;

    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// Clears groups of fields in the shared CONFIG_INFO, one group per setting type; a group
        /// is cleared only when checkSettingType returns false for that type. With 255 nothing is
        /// cleared. The first group is tested against SYSTEM_INFO.PreviousSettingType rather than
        /// the argument; the other groups use iSettingType. FormClosing passes PreviousSettingType,
        /// so there all groups are judged against the same value.
        /// </summary>
        private void ResetConfigData(int iSettingType)
        {
            if (iSettingType == 255)
            {
                return;
            }

            // Group for FIRST: facility, columns, conversion factor, counter files, categories,
            // detector/file type and the air, cell and background references.
            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.PreviousSettingType, emSettingType.FIRST))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0 = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1 = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories = null;

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background = null;
            }

            // Group for SECOND: mask, geometry (wavelength, distance, center, slopes, pixel and
            // image sizes), process-all, range, output folder and normalization.
            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.SECOND))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Calibrant = "";

                // Center is reset to (0,0) rather than null because it is a PointF value.
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center = new PointF(0f, 0f);
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight = 0;

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAll = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAllName = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.NormCol = "";
            }

            // Group for FOURTH: averaging folders and the Sub1 background, output folder and
            // samples.
            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.FOURTH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DatAverageInputFolder = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DatAverageOutputFolder = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1Background = null;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1OutputFolder = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1Samples = null;
            }

            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.FIVETH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub2OutputFolder = "";

                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.UsePsv = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Psv = 0;
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Phi = 0;
            }

            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.SIXTH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3OutputFolder = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3SampleCounterNo = "";
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples = null;
            }

            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.SEVENTH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.AbsWWaterFile = "";
            }

            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.EIGHTTH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.AbsGcGcFile = "";
            }

            // Group for NINETH: the autorun entry alone.
            if (!CLS_SETUP.CLS_CONF_PRC.checkSettingType(iSettingType, emSettingType.NINETH))
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun = null;
            }
        }

        private void btnInfoClose_Click(object sender, EventArgs e)
        {
            // When "do not show" is ticked, the kind of information now on display is stored in
            // m_emNoShowInfo before the panel is hidden.
            if (ckbNotShow.Checked)
            {
                this.m_emNoShowInfo = m_emInformation;
            }

            pnlInformation_SetVisible(false);
        }

        private void tmMemory_Tick(object sender, EventArgs e)
        {
            SetTotalMem();
        }

        private void tmAuto_Tick(object sender, EventArgs e)
        {
            // The initial true is always overwritten by AutoProcess before it is read.
            bool bSuccess = true;

            // Re-entrancy guard: a tick arriving while a pass is already running does nothing;
            // tmLinkageTimeout_Tick reads the same flag.
            if (CLS_SETUP.AUTORUN_PRC_FLG)
            {
                return;
            }

            CLS_SETUP.AUTORUN_PRC_FLG = true;
            // The timer is stopped during the pass so ticks cannot pile up while AutoProcess
            // blocks the UI thread; Refresh repaints after the information panel is hidden.
            tmAuto.Stop();
            pnlInformation_SetVisible(false);
            this.Refresh();

            bSuccess = AutoProcess();

            CLS_SETUP.AUTORUN_PRC_FLG = false;
            // Polling restarts only after a successful pass; a failed pass leaves the timer
            // stopped, ending autorun polling until something starts it again.
            if (bSuccess)
            {
                tmAuto.Start();
            }
        }

        private void tmAutoShow_Tick(object sender, EventArgs e)
        {
            // Makes the status label blink: the label takes the current AUTORUN_SHOW state, and
            // the next tick fires after AUTORUN_STR_SHOW ms if it is now visible or
            // AUTORUN_STR_HIDE ms if hidden, then the state flips for that tick.
            lblAutoStatus.Visible = AUTORUN_SHOW;
            if (AUTORUN_SHOW)
            {
                tmAutoShow.Interval = AUTORUN_STR_SHOW;
            }
            else
            {
                tmAutoShow.Interval = AUTORUN_STR_HIDE;
            }

            AUTORUN_SHOW = !AUTORUN_SHOW;
        }

        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            string sProc = "";

            bool bSuccess = false;

            // In linkage mode the form closes without prompts or a configuration save; only the
            // two linkage timers are stopped.
            if (m_bLinkage)
            {
                this.tmLinkageInterval.Enabled = false;
                this.tmLinkageTimeout.Enabled = false;
            }
            else
            {
                // An autorun wait can be kept alive: answering No restarts tmAuto and cancels the
                // close.
                if (CLS_SETUP.AUTORUN_ON)
                {
                    tmAuto.Stop();
                    if (clsCommonUtil.showMsg("In autorun mode waiting, quit?", 3) == DialogResult.No)
                    {
                        tmAuto.Start();
                        e.Cancel = true;
                        return;
                    }
                }

                tmMemory.Enabled = false;
                tmAutoShow.Enabled = false;
                tmAuto.Enabled = false;

                string sModulePath = clsCommonUtil.chkPathEnd(Application.StartupPath);
                bool bSaveConfig = false;
                // bSaveConfig true means a new empty clsConfig replaces CONFIG_INFO; false means
                // ResetConfigData keeps the groups that belong to PreviousSettingType. When
                // PreviousSetting is 0 or less there is no prompt and the fresh object is used.
                // Answering Yes keeps the previous settings; Cancel aborts the close.
                if (_bLoadConf)
                {
                    bSaveConfig = true;
                    if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.PreviousSetting > 0)
                    {
                        string sSaveMsg = "Do you want to save the previous settings?";

                        DialogResult emResult = clsCommonUtil.showMsg(sSaveMsg, 4);
                        if (emResult == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                        if (emResult == DialogResult.Yes)
                        {
                            bSaveConfig = false;
                        }
                    }
                }

                // When _bLoadConf is false, bSaveConfig stays false, so ResetConfigData still
                // runs, but nothing is written below.
                if (bSaveConfig)
                {
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO = new clsConfig();
                }
                else
                {
                    ResetConfigData(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.PreviousSettingType);
                }

                if (_bLoadConf)
                {
                    sProc = " - SaveConfig ...";
                    if (CLS_LOG != null) CLS_LOG.WriteOneLine("-->> SaveConfig Start.", true);
                    // saveConfig writes CONFIG_INFO to the application folder as it is after the
                    // replace or reset above. On failure the user sees ErrMsg, but closing still
                    // continues.
                    bSuccess = CLS_SETUP.CLS_CONF_PRC.saveConfig(sModulePath);
                    if (!bSuccess)
                    {
                        string sMsgErr = "failed to save the configuration file.\r\n";
                        sMsgErr += "[" + CLS_SETUP.CLS_CONF_PRC.ErrMsg + "]";
                        clsCommonUtil.showMsg(sMsgErr, 0);
                        if (CLS_LOG != null) CLS_LOG.WriteOneLine(sProc + "NG.", true);
                    }
                    else
                    {
                        if (CLS_LOG != null) CLS_LOG.WriteOneLine(sProc + "OK.", true);
                    }
                    if (CLS_LOG != null) CLS_LOG.WriteOneLine("<<-- SaveConfig End.", true);
                }
            }

            // Flags _cStartInfo as closing; the log line is written only when logging is on.
            if (_cStartInfo != null)
            {
                _cStartInfo.OnClose = true;
                if (CLS_LOG != null)
                {
                    if (CLS_LOG.LogMode)
                    {
                        CLS_LOG.HandleMessage("-->>Form closing.", false, true, m_bDebug);
                    }
                }
            }

            // Clearing Cancel here means that any path reaching this point closes the form, even
            // if an earlier handler had set Cancel; the cancel paths above return before this
            // line.
            if (e.Cancel)
            {
                e.Cancel = false;
            }
        }

        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Teardown after close: each log writer is closed, disposed and nulled, the remote
            // server process is closed, and the mask, background and match images are disposed
            // before their boxes are cleared.
            this.PBX_IMG = null;
            if (CLS_LOG != null)
            {
                CLS_LOG.Close();
                CLS_LOG.Dispose();
                CLS_LOG = null;
            }
            if (CLS_DEBUG != null)
            {
                CLS_DEBUG.Close();
                CLS_DEBUG.Dispose();
                CLS_DEBUG = null;
            }

            if (m_cRemote != null)
            {
                m_cRemote.CloseServerExe();
                m_cRemote = null;
            }

            if (pbxMsk.Image != null)
            {
                pbxMsk.Image.Dispose();
                pbxMsk.Image = null;
            }

            if (pbxBack.Image != null)
            {
                pbxBack.Image.Dispose();
                pbxBack.Image = null;
            }

            if (pbxCalMatch.Image != null)
            {
                pbxCalMatch.Image.Dispose();
                pbxCalMatch.Image = null;
            }

            // Dropping the shared setup and server references, followed by GC.Collect, lets their
            // memory be reclaimed right away instead of at the next collection.
            CLS_SETUP = null;
            _cServer = null;
            _cSys = null;

            GC.Collect();
        }

        private void fmMain_Shown(object sender, EventArgs e)
        {
            // In linkage mode a failed auto-start closes the form at once; otherwise the linkage
            // state machine begins at CheckDirectory and both the interval and the timeout timer
            // start.
            if (m_bLinkage)
            {
                if (m_bAutoStartNg)
                {
                    Close();
                }
                else
                {
                    m_emLinkageStatus = emLinkageStatus.CheckDirectory;
                    this.tmLinkageInterval.Enabled = true;
                    this.tmLinkageTimeout.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Argument order is maximum first, then minimum.
        /// </summary>
        public void tsProgress_Set(int iMax, int iMin)
        {
            this.tsProgress.Minimum = iMin;
            this.tsProgress.Maximum = iMax;
        }

        internal void tsProgress_Visible(bool bVisible)
        {
            this.tsProgress.Visible = bVisible;
        }

        /// <summary>
        /// Each update repaints the form and then blocks the calling thread for 200 ms, so N
        /// updates add about N × 0.2 s. The value must lie within the Minimum–Maximum range set by
        /// tsProgress_Set.
        /// </summary>
        internal void tsProgress_Update(int iValue)
        {
            this.tsProgress.Value = iValue;
            this.Refresh();
            Thread.Sleep(200);
        }

        private void tmLinkageTimeout_Tick(object sender, EventArgs e)
        {
            string sMsg = "";

            // While an autorun pass runs, the timeout is put off: the timer is re-armed at 2000 ms
            // and checked again. The new interval stays in effect for all later ticks.
            if (CLS_SETUP.AUTORUN_PRC_FLG)
            {
                this.tmLinkageTimeout.Interval = 2000;
                this.tmLinkageTimeout.Start();
                return;
            }

            // Timeout reached: both linkage timers stop, the message is logged and the form
            // closes, which runs the linkage branch of FormClosing.
            this.tmLinkageInterval.Enabled = false;
            this.tmLinkageTimeout.Enabled = false;

            sMsg = "FileMonitor is timeout.";
            CLS_LOG.HandleMessage(sMsg, false, true, m_bDebug);
            this.Close();
        }

        /// <summary>
        /// Shared by the model-combo event and cmbDetcName_SelectedIndexChanged. It zeroes the size
        /// boxes, then fills them from DETECTOR_INFO.FileType[name index].DetectorType[model
        /// index]. The custom panel is enabled only when checkDetectorTypeCustom accepts the
        /// model's Id. With no model selected the sizes stay 0 and the panel's enabled state is
        /// left as it was.
        /// </summary>
        private void cmbDetectorModel_SelectedIndexChanged()
        {
            this.ntbDetcWidth.Value = 0M;
            this.ntbDetcHeight.Value = 0M;

            if (cmbDetcModel.SelectedIndex != -1)
            {
                int iIdSelect = this.cmbDetcName.SelectedIndex;
                int iModelSelect = this.cmbDetcModel.SelectedIndex;
                clsDetectorType stDetector = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iIdSelect].DetectorType[iModelSelect];

                this.ntbDetcWidth.Value = (decimal)stDetector.Width;
                this.ntbDetcHeight.Value = (decimal)stDetector.Height;

                this.pnlDetcCustom.Enabled = false;
                if (CLS_SETUP.CLS_CONF_PRC.checkDetectorTypeCustom(stDetector.Id))
                {
                    this.pnlDetcCustom.Enabled = true;
                }
            }

            // Recording the index here lets cmbDetcModel_SelectedIndexChanged skip the same index
            // next time.
            this.m_stBeforeCmbValueArr.iModel = cmbDetcModel.SelectedIndex;
        }

        private void cmbDetcName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores an event for an unchanged index, such as one raised again by a programmatic
            // selection.
            if (m_stBeforeCmbValueArr.iName == cmbDetcName.SelectedIndex)
            {
                return;
            }

            // Clearing the name selection records -1 but leaves the model and file-type lists as
            // they are.
            if (cmbDetcName.SelectedIndex == -1)
            {
                m_stBeforeCmbValueArr.iName = cmbDetcName.SelectedIndex;
                return;
            }

            int iIdSelect = this.cmbDetcName.SelectedIndex;
            // Builds the pixel-size caption, e.g. PixWidth 0.172 and PixHeight 0.172 give "(0.172
            // x 0.172 [mm/px])".
            string sSize = "(";
            sSize += CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iIdSelect].PixWidth.ToString() + " x ";
            sSize += CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iIdSelect].PixHeight.ToString();
            sSize += " [mm/px])";

            this.lblDetcPxSize.Text = sSize;

            // Reloads the models for the new name and clears their selection. iModel is set to -1
            // and the helper is called directly, so the size boxes are zeroed whether or not
            // clearing the index raised the model event.
            InitDetectorModel(iIdSelect);
            cmbSelectIndex(this.cmbDetcModel, -1);
            m_stBeforeCmbValueArr.iModel = -1;
            cmbDetectorModel_SelectedIndexChanged();

            // The file-type list is reloaded and its remembered index reset the same way; the name
            // index is stored last, once the dependent combos are consistent.
            InitDetectorFileType(iIdSelect);
            cmbSelectIndex(this.cmbDetcFileType, -1);
            m_stBeforeCmbValueArr.iFileType = -1;

            m_stBeforeCmbValueArr.iName = cmbDetcName.SelectedIndex;
        }

        private void cmbDetcModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_stBeforeCmbValueArr.iModel == cmbDetcModel.SelectedIndex)
            {
                return;
            }
            cmbDetectorModel_SelectedIndexChanged();
        }

        private void cmbDetcFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only records the index; the chosen file type is read later through
            // m_sDetcImgExtension in btnDetcSet_Click.
            if (m_stBeforeCmbValueArr.iFileType == cmbDetcFileType.SelectedIndex)
            {
                return;
            }

            m_stBeforeCmbValueArr.iFileType = cmbDetcFileType.SelectedIndex;
        }

        private void cmbDetcOutputFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected extension is kept for the image output and shown with bDef false, e.g.
            // ".tif" becomes "tif file.".
            _sDetcOutputImageExtention = cmbDetcOutputFileType.SelectedItem.ToString();
            lblImageExtension_SetText(lblDetcOutputFileType, _sDetcOutputImageExtention, false);
        }

        /// <summary>
        /// Selects the averaging-multiple entry whose dValue equals dValue exactly. Because the
        /// comparison is exact on doubles, a value that differs only by rounding selects -1,
        /// meaning no entry.
        /// </summary>
        private void cmbAveMulti_SetIndex(double dValue)
        {
            int iIndex = -1;

            for (int i = 0; i < m_stArrAvePixPitch.Length; i++)
            {
                if (dValue == m_stArrAvePixPitch[i].dValue)
                {
                    iIndex = i;
                    break;
                }
            }

            cmbSelectIndex(cmbAveMulti, iIndex);
        }

        /// <summary>
        /// Builds the detector name and model captions for the averaging settings and passes them
        /// to uclPlt. It returns without changes if any of the three strings is null. An empty
        /// string leaves the matching part at DEF_STR.
        /// </summary>
        private void SetDetectorToAveSetting(stSetDetector stDetector)
        {
            string sName = DEF_STR;
            string sModel = DEF_STR;
            string sFileType = DEF_STR;

            if (stDetector.sId == null || stDetector.sModel == null || stDetector.sImgExtension == null)
            {
                return;
            }

            if (stDetector.sId.Length > 0)
            {
                clsFileType stFileType = CLS_SETUP.CLS_CONF_PRC.getFileType(stDetector.sId, emFileTypeSearch.Id);
                sName = stFileType.Name;
            }

            // The dot is removed wherever it occurs, e.g. ".tif" gives "tif file"; an extension
            // without a dot is still shown, unlike in GetDetectorFileType.
            if (stDetector.sImgExtension.Length > 0)
            {
                string sExt = stDetector.sImgExtension;
                sExt = sExt.Replace(".", "");
                sFileType = sExt + " file";
            }

            if (stDetector.sModel.Length > 0)
            {
                // A model Id not found by getDetectorType shows "Unknown" without a size; a found
                // one gives e.g. "Name (1024 x 768 [px])" from lWidth and lHeight.
                clsDetectorType stDetectorType = CLS_SETUP.CLS_CONF_PRC.getDetectorType(stDetector.sModel);
                if (stDetectorType == null)
                {
                    sModel = "Unknown";
                }
                else
                {
                    sModel = stDetectorType.Name;
                    sModel += " (" + stDetector.lWidth.ToString() + " x " + stDetector.lHeight.ToString() + " [px])";
                }
            }

            m_stAveParam.sDetectorName = sName + " (" + sFileType + ")";
            m_stAveParam.sDetectorModel = sModel;

            this.uclPlt.SetAverageSetting(m_stAveParam, false);
        }

        /// <summary>
        /// Returns "" for an empty extension and also for one without a dot; otherwise it returns
        /// the extension with dots removed plus " file", e.g. ".cbf" gives "cbf file".
        /// </summary>
        private string GetDetectorFileType(string sImgExtension)
        {
            string sFileType = "";

            if (sImgExtension.Length > 0)
            {
                string sExt = sImgExtension;
                if (sExt.IndexOf(".") >= 0)
                {
                    sExt = sExt.Replace(".", "");
                    sFileType = sExt + " file";
                }
            }

            return sFileType;
        }

        private void lblMskReflectUniformity_SetVisible(bool bVisible)
        {
            this.lblMskReflectUniformity.Visible = bVisible;
        }

        private void lblDetector_SetText(emSelectTab emSelect, stSetDetector stDetector)
        {
            lblDetector_SetText(emSelect, stDetector.sId, stDetector.sModel, stDetector.lWidth, stDetector.lHeight, stDetector.sImgExtension);
        }

        /// <summary>
        /// Fills the detector captions of the Mask or Calibration tab; Averaging is accepted but
        /// sets nothing. If any id or extension is null or empty, the method returns and the labels
        /// keep their previous text. Name, pixel size and model come from CLS_SETUP before any
        /// label is touched.
        /// </summary>
        private void lblDetector_SetText(emSelectTab emSelect, string sFileTypeId, string sDetectorTypeId, long lWidth, long lHeight, string sImgExtension)
        {
            string sName = DEF_STR;
            string sPxSize = "";
            string sModel = DEF_STR;
            string sFileType = DEF_STR;

            if (sFileTypeId == null || sDetectorTypeId == null || sImgExtension == null)
            {
                return;
            }

            if (sFileTypeId.Length == 0 || sDetectorTypeId.Length == 0 || sImgExtension.Length == 0)
            {
                return;
            }

            CLS_SETUP.GetDetectorName(sFileTypeId, ref sName, ref sPxSize);
            sFileType = GetDetectorFileType(sImgExtension);
            sModel = CLS_SETUP.GetDetectorModel(sDetectorTypeId, lWidth, lHeight);

            // Off the UI thread each assignment goes through Invoke, which waits, so the three
            // labels are updated in order before the method returns.
            if (this.InvokeRequired)
            {
                switch (emSelect)
                {
                    case emSelectTab.Mask:
                        this.Invoke((MethodInvoker)(() => this.lblMskDetcName.Text = (sName + " " + sPxSize)));
                        this.Invoke((MethodInvoker)(() => this.lblMskDetcModel.Text = sModel));
                        this.Invoke((MethodInvoker)(() => this.lblMskDetcFileType.Text = sFileType));
                        break;

                    case emSelectTab.Calibration:
                        this.Invoke((MethodInvoker)(() => this.lblCalDetcName.Text = (sName + " " + sPxSize)));
                        this.Invoke((MethodInvoker)(() => this.lblCalDetcModel.Text = sModel));
                        this.Invoke((MethodInvoker)(() => this.lblCalDetcFileType.Text = sFileType));
                        break;

                    case emSelectTab.Averaging:
                        break;
                }
            }
            else
            {
                switch (emSelect)
                {
                    case emSelectTab.Mask:
                        this.lblMskDetcName.Text = (sName + " " + sPxSize);
                        this.lblMskDetcModel.Text = sModel;
                        this.lblMskDetcFileType.Text = sFileType;
                        break;

                    case emSelectTab.Calibration:
                        this.lblCalDetcName.Text = (sName + " " + sPxSize);
                        this.lblCalDetcModel.Text = sModel;
                        this.lblCalDetcFileType.Text = sFileType;
                        break;

                    case emSelectTab.Averaging:
                        break;
                }
            }
        }

        /// <summary>
        /// With bDef true the label shows DEF_STR and sExtention is not used; otherwise dots are
        /// removed and " file." is added. The text is set through Invoke when called off the UI
        /// thread.
        /// </summary>
        private void lblImageExtension_SetText(Label lbl, string sExtention, bool bDef = false)
        {
            string sText = DEF_STR;

            if (!bDef)
            {
                sExtention = sExtention.Replace(".", "");
                sText = string.Format("{0} file.", sExtention);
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
        /// Paints pbxCalMatch as a solid colour swatch for the match ratio: below 0.5 OrangeRed,
        /// from 0.5 up to 0.8 Gold, 0.8 or more MediumSeaGreen. For example, 0.65 gives Gold. With
        /// bDef, or with NaN, which fails every comparison, it keeps SystemColors.Control.
        /// </summary>
        private void pbxCalMatch_SetColor(double dMatch, bool bDef)
        {
            // The previous bitmap is disposed and detached before a new one of the box's current
            // size is made, so repeated calls do not hold on to old images.
            if (this.pbxCalMatch.Image != null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() => this.pbxCalMatch.Image.Dispose()));
                    this.Invoke((MethodInvoker)(() => this.pbxCalMatch.Image = null));
                }
                else
                {
                    this.pbxCalMatch.Image.Dispose();
                    this.pbxCalMatch.Image = null;
                }
            }

            Bitmap bmp = new Bitmap(this.pbxCalMatch.Width, this.pbxCalMatch.Height);
            Color cls = SystemColors.Control;
            Graphics g = Graphics.FromImage(bmp);

            string sErr = "";
            try
            {
                if (!bDef)
                {
                    if (dMatch < 0.5)
                    {
                        cls = Color.OrangeRed;
                    }
                    else if (0.5 <= dMatch && dMatch < 0.8)
                    {
                        cls = Color.Gold;
                    }
                    else if (0.8 <= dMatch)
                    {
                        cls = Color.MediumSeaGreen;
                    }
                }

                g.FillRectangle(new SolidBrush(cls), 0, 0, bmp.Width, bmp.Height);
            }
            catch (Exception ex)
            {
                sErr = "Err pbxCalMatch_SetColor: " + ex.Message;
                CLS_LOG.HandleMessage(sErr, false, true, m_bDebug);
            }
            finally
            {
                // The finally block always disposes the Graphics and assigns the bitmap, so even
                // after a failed fill the box shows the new, possibly unpainted, bitmap.
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }

                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() => this.pbxCalMatch.Image = bmp));
                }
                else
                {
                    this.pbxCalMatch.Image = bmp;
                }
            }
        }

        /// <summary>
        /// Shows the ratio as a percentage to one decimal, e.g. 0.8734 → 87.34 → 87.3 → "87.3 %".
        /// With bDef the text is DEF_STR followed by " %".
        /// </summary>
        private void lblCalMatch_SetText(double dMatch, bool bDef)
        {
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = Math.Round(dMatch * 100, 1, MidpointRounding.AwayFromZero).ToString("##0.0");
            }
            sText += " %";
            ControlSetText(this.lblCalMatch, sText);
        }

        private void btnDetcSet_Click(object sender, EventArgs e)
        {
            string sMsg = "";

            // Validation comes first. The combo indexes read below are then used directly as array
            // positions for the detector, model and extension tables, so they must be in range
            // here.
            if (!CheckDetectorEntry(ref sMsg))
            {
                clsCommonUtil.showMsg(sMsg, 0);
                return;
            }

            if (clsCommonUtil.showMsg("Set as the initial value?", 3) == DialogResult.No)
            {
                return;
            }

            clsFileType stDetcInfo = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[this.cmbDetcName.SelectedIndex];

            m_stCalibrationDetector.sId = stDetcInfo.Id;
            m_stCalibrationDetector.dPxWidth = stDetcInfo.PixWidth;
            m_stCalibrationDetector.dPxHeight = stDetcInfo.PixHeight;
            m_stCalibrationDetector.sModel = stDetcInfo.DetectorType[this.cmbDetcModel.SelectedIndex].Id;
            m_stCalibrationDetector.lWidth = (long)this.ntbDetcWidth.Value;
            m_stCalibrationDetector.lHeight = (long)this.ntbDetcHeight.Value;
            m_stCalibrationDetector.sImgExtension = m_sDetcImgExtension[this.cmbDetcFileType.SelectedIndex];

            // Order matters: the detector is written to the configuration and shown in the
            // controls first. The pixel pitch is then rebuilt from CONFIG_INFO.PixWidth and
            // PixHeight as they stand after SetConfDetector, and finally the averaging captions
            // are refreshed.
            SetConfDetector(m_stCalibrationDetector);

            SetDetectorInfoToControl(m_stCalibrationDetector);

            SetAvePixPitch(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight);

            SetDetectorToAveSetting(m_stCalibrationDetector);
        }

        private void btnDetcOutput_Click(object sender, EventArgs e)
        {
            string sMsg = "";

            if (!CheckDetcOutputEntry(ref sMsg))
            {
                clsCommonUtil.showMsg(sMsg, 0);
                return;
            }

            if (clsCommonUtil.showMsg("Output the image file?", 3) == DialogResult.No)
            {
                return;
            }

            // SetDetcOutputImageInfo runs before prcOutputImageFile; the status text frames the
            // whole output step.
            SetStatuslbl("Image data processing...");

            SetDetcOutputImageInfo();
            prcOutputImageFile(sender, e);

            SetStatusDone();
        }

        /// <summary>
        /// Column 1 holds the item text. A value longer than 73 characters switches the column to
        /// AllCells auto-size so it can widen; anything shorter pins it to a fixed 453 px. Each
        /// change re-decides, so the last value set wins.
        /// </summary>
        private void dgvInfoItem_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int ColNo = 0;
            int ColWidth = 0;

            ColNo = 1;
            ColWidth = 453;

            if (e.ColumnIndex == ColNo)
            {
                string arg = this.dgvInfoItem.Rows[e.RowIndex].Cells[ColNo].Value.ToString();
                if (arg.Length > 73)
                {
                    this.dgvInfoItem.Columns[ColNo].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    return;
                }

                this.dgvInfoItem.Columns[ColNo].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                this.dgvInfoItem.Columns[ColNo].Width = ColWidth;
            }
        }

        /// <summary>
        /// A null list leaves the grid as it is, which is what happens when
        /// pnlInformation_SetVisible hides the panel without a list.
        /// </summary>
        private void dgvInfoItem_Set(string[] arrList = null)
        {
            if (arrList == null)
            {
                return;
            }

            clsGuiUtil.BeginUpdate(this.dgvInfoItem);
            DgvClear(this.dgvInfoItem);
            // Rows[i] indexing assumes DgvClear has emptied the grid so new rows start at index 0.
            // Column 0 gets the 1-based row number run through getDisitNumPadding with "0" and 3;
            // column 1 gets the text, which raises the width logic above.
            for (int i = 0; i < arrList.Length; i++)
            {
                this.dgvInfoItem.Rows.Add();
                this.dgvInfoItem.Rows[i].Cells[0].Value = clsCommonUtil.getDisitNumPadding((i + 1).ToString(), "0", 3);
                this.dgvInfoItem.Rows[i].Cells[1].Value = arrList[i];
            }
            clsGuiUtil.EndUpdate(this.dgvInfoItem);

            this.dgvInfoItem.ScrollBars = ScrollBars.Both;
        }

        public void ntbStandard_SetValue(double dValue)
        {
            if (this.InvokeRequired)
            {
                // Off the UI thread the value and the repaint are each marshalled synchronously;
                // the value is converted to decimal for the control.
                this.Invoke((MethodInvoker)(() => this.ntbMultipleFactor.Value = (decimal)dValue));
                this.Invoke((MethodInvoker)(() => this.Refresh()));
                return;
            }

            this.ntbMultipleFactor.Value = (decimal)dValue;
            this.Refresh();
        }

        public void ntbAveAbsAverage_SetValue(double dValue)
        {
            // Values rejected by checkDoubleValueEnable leave the box unchanged; this check comes
            // before the double-to-decimal conversion.
            if (!clsCommonUtil.checkDoubleValueEnable(dValue))
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => this.ntbAveAbsAverage.Value = (decimal)dValue));
                return;
            }

            this.ntbAveAbsAverage.Value = (decimal)dValue;
        }

        /// <summary>
        /// Shared by both radio buttons, so it runs for the one being unchecked as well as the one
        /// being checked. The absolute-average box is editable only in non-dark mode. Category data
        /// is sent to the Averaging tab only when dark mode is selected and GetDarkCountAverage
        /// succeeds.
        /// </summary>
        private void rdbDarkOrNonDark_CheckedChanged(object sender, EventArgs e)
        {
            ctrlAveDark_SetEnabled();
            this.ntbAveAbsAverage.Enabled = this.rdbNonDark.Checked;

            bool bSuccess = false;
            if (this.rdbUseDark.Checked)
            {
                if (GetDarkCountAverage())
                {
                    bSuccess = true;
                }
            }

            if (!bSuccess)
            {
                return;
            }

            SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
        }

        /// <summary>
        /// Formats dValue with sFormat, e.g. 1.23456 with "0.000" gives "1.235"; with bDef it shows
        /// DEF_STR.
        /// </summary>
        internal void lbl_SetTextDouble(Label lbl, double dValue, string sFormat, bool bDef)
        {
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = dValue.ToString(sFormat);
            }

            ControlSetText(lbl, sText);
        }

        /// <summary>
        /// An empty title falls back to "Information". Enabled and Visible move together so a
        /// hidden panel takes no input. The file count comes from arrList's length, 0 when it is
        /// null, even though a null list leaves the grid rows untouched.
        /// </summary>
        private void pnlInformation_SetVisible(bool bVisible, string sTitleMsg = "", string[] arrList = null)
        {
            string sTitle = "Information";
            if (sTitleMsg.Length > 0)
            {
                sTitle = sTitleMsg;
            }

            this.lblInfoTitle.Text = sTitle;
            this.pnlInformation.Enabled = bVisible;
            this.pnlInformation.Visible = bVisible;

            dgvInfoItem_Set(arrList);

            int iListCount = 0;
            if (arrList != null)
            {
                iListCount = arrList.Length;
            }
            clsGuiUtil.lblFileNum_SetText(this.lblInfoFileNum, this.dgvInfoItem, iListCount);
        }

        private void cmbNormCol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection does nothing; otherwise the dark-count average is recomputed
            // and, if that succeeds, sent to the Averaging tab.
            if (this.cmbNormCol.SelectedIndex == -1)
            {
                return;
            }

            if (!GetDarkCountAverage())
            {
                return;
            }

            SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
        }

        private void cmbAveMulti_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the pixel pitch of the chosen multiple, formatted with getFormatToString(5); a
            // cleared selection leaves the old text.
            if (this.cmbAveMulti.SelectedIndex < 0)
            {
                return;
            }

            this.lblAvePitch.Text = m_stArrAvePixPitch[this.cmbAveMulti.SelectedIndex].dValue.ToString(clsCommonUtil.getFormatToString(5));
        }

        private void cmbSubDark_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Control enablement is updated before the recalculation, so it changes even when
            // GetDarkCountAverage fails and nothing is sent.
            ctrlAveDark_SetEnabled();

            if (!GetDarkCountAverage())
            {
                return;
            }

            SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
        }
    }
}
