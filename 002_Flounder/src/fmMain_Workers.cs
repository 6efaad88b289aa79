/*
 * Event handlers and helpers for the main form: they copy file choices from dialogs into text
 * boxes, forward BackgroundWorker jobs to processing routines, start helper executables and
 * remember their process ids, and enable or disable panels from check boxes. Several handlers
 * share form state. m_stCalibrationDetector supplies the image extension and the width and height
 * of mask buffers. m_arrMskTmpValueSet holds mask values that build up across reads, and
 * m_dCheckValueBefore carries a numeric box's value from its Enter handler to its Leave handler.
 * While CLS_SETUP.AUTORUN_ON is set, tab switching and most menu tools are blocked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Management;
using RemoteTrance;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// fmMain.cs
    /// </summary>
    public partial class fmMain : clsInvisibleForm
    {
        #region Method


        /// <summary>
        /// Set EntryDark File Method
        /// </summary>
        /// <param name="arrFile">Data</param>
        private void SetEntryDarkFile(List<string> arrFile)
        {
            string strFile = "";

            //Dark file text
            for (int iLoop = 0; iLoop < arrFile.Count; iLoop++)
            {
                if (strFile.Length > 0)
                {
                    strFile += "\r\n";
                }
                strFile += "- " + arrFile[iLoop];
            }
        }

        /// <summary>
        /// Set CounterFile In TtpMethod
        /// </summary>
        private void SetCounterFileInTtp()
        {
            // Builds the counter-file tooltip with one line per entry of m_arrCounterFile, each
            // prefixed by its bracketed number. A separator goes in only after text exists, so
            // lines are joined by CRLF with no leading or trailing break, and an empty list gives
            // an empty tooltip.
            string strFile = "";

            //Counter file text
            for (int iLoop = 0; iLoop < m_arrCounterFile.Count; iLoop++)
            {
                if (strFile.Length > 0)
                {
                    strFile += "\r\n";
                }
                // The number is 1-based: the first file passes iLoop + 1 = 1, with "0" as the pad
                // character and 2 as the width.
                strFile += "[" + clsCommonUtil.getDisitNumPadding((iLoop + 1).ToString(), "0", 2) + "] ";
                strFile += m_arrCounterFile[iLoop];
            }
            // The text is attached to btnCounterFile, so it replaces any tooltip set by an earlier
            // call.
            this.ttpCounterFile.SetToolTip(btnCounterFile, strFile);
        }

        /// <summary>
        /// Set Detector Info To ControlMethod
        /// </summary>
        /// <param name="stDetec">Detector</param>
        private void SetDetectorInfoToControl(stSetDetector stDetec)
        {
            //入力画像
            lblImageExtension_SetText(lblDetcInputFileType, stDetec.sImgExtension, false);
            // Rescans the detector input path using the detector's image extension. The target
            // count label is only refreshed when _arrDetcTargetFile is non-null after the scan.
            GetDetcTargetFile(txtDetcInput.Text.Trim(), stDetec.sImgExtension);
            if (_arrDetcTargetFile != null)
            {
                lblFileNum_SetText(lblDetcTargetNum, _arrDetcTargetFile.Length, false);
            }

            //Text Change
            lblDetector_SetText(emSelectTab.Mask, stDetec);
            // Calibration, Averaging and AbsW get the same detector text as Mask, so all four tabs
            // show one detector setting.
            lblDetector_SetText(emSelectTab.Calibration, stDetec);
            lblDetector_SetText(emSelectTab.Averaging, stDetec);
            lblDetector_SetText(emSelectTab.AbsW, stDetec);
        }

        #region 2.Mask
        /// <summary>
        /// DoWork runs on a worker thread, not the UI thread, so the called routine must reach
        /// controls through the worker's progress reporting or Invoke. The sender and args are
        /// forwarded unchanged so the routine can use the worker and set e.Result or e.Cancel.
        /// </summary>
        private void bwAveraging_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            funcAveraging(sender, e);
        }

        /// <summary>
        /// Same forwarding pattern as above, for the first auto-subtract routine.
        /// </summary>
        private void bwAutoSubtract1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            funcAutoSubtract1(sender, e);
        }

        /// <summary>
        /// Same forwarding pattern, for the third auto-subtract routine.
        /// </summary>
        private void bwAutoSubtract3_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            funcAutoSubtract3(sender, e);
        }

        /// <summary>
        /// Same forwarding pattern: mask saving runs on the worker thread through SaveMaskData.
        /// </summary>
        private void bwSaveMask_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            SaveMaskData(sender, e);
        }

        /// <summary>
        /// Same forwarding pattern, for writing the output image file.
        /// </summary>
        private void bwOutputImage_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            funcOutputImageFile(sender, e);
        }

        #endregion

        #region 3.Calibration

        /// <summary>
        /// Same forwarding pattern for the calibration reference routine, under the Calibration
        /// group.
        /// </summary>
        private void bwRefCalibration_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            RefCalibrationParam(sender, e);
        }
        #endregion

        #region RefineTextBox
        /// <summary>
        /// Refine_control_Enter Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void control_refineEnter(Object sender, System.EventArgs e)
        {
            // Shared Enter handler for refine boxes. It restores the normal black text colour,
            // runs the common enter handling, then calls SetMatch(0, true), the same call made
            // after a calibration value changes.
            Control oTxt = (Control)sender;

            oTxt.ForeColor = Color.Black;

            ControlEnter(sender, e);

            SetMatch(0, true);
        }
        #endregion

        #region NumericUpDown Method
        /// <summary>
        /// NumericUpDown Center Leave Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">EventArgs</param>
        private void ntbCenter_Leave(object sender, EventArgs e)
        {
            // Common leave handling runs before the value is read, so any normalising it does is
            // reflected in oNtb.Value.
            NudLeave(sender, e);

            double dRet = 0;

            NumericUpDown oNtb = (NumericUpDown)sender;
            // NumericUpDown holds a decimal; it is converted to double for comparison and then
            // narrowed to float when stored in BEFORE_CENTER.
            dRet = Decimal.ToDouble(oNtb.Value);

            //Load Image?
            if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null)
            {
                // The handler is shared by the X and Y boxes, so the control name picks the
                // coordinate. The center is only remembered while an image list is loaded.
                if (oNtb.Name.Equals("ntbCenterX"))
                {
                    if (BEFORE_CENTER.X != dRet)
                    {
                        BEFORE_CENTER.X = (float)dRet;
                    }
                }
                else if (oNtb.Name.Equals("ntbCenterY"))
                {
                    if (BEFORE_CENTER.Y != dRet)
                    {
                        BEFORE_CENTER.Y = (float)dRet;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the value on entry for the nine listed boxes. Any other box gets
        /// NaN, which tells the Leave handler there is nothing to compare. ntbCalibration_Leave
        /// only compares the first six names.
        /// </summary>
        private void ntbCheckValue_Enter(object sender, EventArgs e)
        {
            ControlEnter(sender, e);

            NumericUpDown ntb = (NumericUpDown)sender;
            switch (ntb.Name)
            {
                case "ntbCenterX":
                case "ntbCenterY":
                case "ntbWaveLength":
                case "ntbDistance":
                case "ntbHorizontal":
                case "ntbVertical":
                case "ntbSub2Psv":
                case "ntbSub1CalFactor":
                case "ntbSub2CalFactor":
                    m_dCheckValueBefore = Decimal.ToDouble(ntb.Value);
                    break;
                default:
                    m_dCheckValueBefore = double.NaN;
                    break;
            }
        }


        /// <summary>
        /// NumericUpDown Calibration Leave Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">EventArgs</param>
        private void ntbCalibration_Leave(object sender, EventArgs e)
        {
            // Acts only when the value actually changed during the edit. For example, if Enter
            // stored 100 and the user leaves at 101, survey points are cleared and SetMatch(0,
            // true) runs. Leaving at 100 does nothing.
            bool bAction = false;
            double dRet = 0;

            NudLeave(sender, e);

            NumericUpDown ntb = (NumericUpDown)sender;
            switch (ntb.Name)
            {
                case "ntbCenterX":
                case "ntbCenterY":
                case "ntbWaveLength":
                case "ntbDistance":
                case "ntbHorizontal":
                case "ntbVertical":
                    dRet = Decimal.ToDouble(ntb.Value);
                    // The NaN guard is needed because NaN != x is true for every x, so without it
                    // any Leave with no snapshot would count as a change.
                    if (!double.IsNaN(m_dCheckValueBefore))
                    {
                        if (m_dCheckValueBefore != dRet)
                        {
                            bAction = true;
                        }
                    }
                    break;
            }

            if (bAction)
            {
                ntb.ForeColor = Color.Black;

                uclPict.ClearSurveyPointData();

                SetMatch(0, true);
            }

            // The snapshot is cleared so that a later Leave not preceded by this Enter handler
            // cannot compare against a stale value.
            m_dCheckValueBefore = double.NaN;
            ntb = null;
        }
        #endregion

        #region Control	tooltip, click event Methods

        #region Button  Event Methods
        /// <summary>
        /// btnFileBrowse Click Method
        /// </summary>
        /// <param name="arrFileExt">SelectFile's Extention</param>
        /// <param name="txt">SetFIle TextBox</param>
        private void btnFileBrowse_Click(string[] arrFileExt, TextBox txt)
        {
            // Opens a single-file dialog filtered to the given extensions. It starts in the
            // directory of the path already in the text box; a null or blank box gives an empty
            // start directory.
            string strFilter = clsGuiUtil.getFileFilter(arrFileExt);
            string strInDir = "";
            if (txt != null)
            {
                strInDir = txt.Text.Trim();
                if (strInDir.Length > 0)
                {
                    strInDir = clsCommonUtil.getDirectoryName(strInDir);
                }
            }
            string sFile = "";
            string sName = "";
            if (clsGuiUtil.selectFileOne(strFilter, strInDir, ref sFile, ref sName))
            {
                if (txt != null)
                {
                    txt.Text = sFile;
                    // Focus goes back only to editable boxes; read-only boxes just receive the
                    // text.
                    if (!txt.ReadOnly)
                    {
                        txt.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// btnMaskClear Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMaskClear_Click(object sender, EventArgs e)
        {
            // Maps the clear button to its tab's mask text box by control name. A name not listed
            // leaves txtFile null, and nothing is cleared.
            Button btn = (Button)sender;
            TextBox txtFile = null;

            switch (btn.Name)
            {
                case "btnMskMaskClear":     //2.Mask
                    txtFile = txtMskMaskFile;
                    break;
                case "btnCalMaskClear":     //3.Calibration
                    txtFile = txtCalMaskFile;
                    break;
            }

            if (txtFile != null)
            {
                txtFile.Text = "";
            }
            btn = null;
            txtFile = null;
        }

        /// <summary>
        /// btnMskAddMaskClear Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskMaskClear_Click(object sender, EventArgs e)
        {
            // Compares the trimmed text, so a box holding only spaces counts as empty and is left
            // unchanged.
            string strTxt = txtMskMaskFile.Text.Trim();

            if (strTxt.Length > 0)
            {
                txtMskMaskFile.Text = "";
            }
        }

        /// <summary>
        /// btnMskSave Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskSave_Click(object sender, EventArgs e)
        {
            // Validates the entries, asks for confirmation (No aborts), and then saves. If no mask
            // file is named, the default name is what getFileNameWithoutExtension returns for the
            // image path, with ".mask" appended.
            string strChkMsg = "";

            if (!CheckMskSaveEntry(ref strChkMsg)) { return; }

            if (clsCommonUtil.showMsg("Save Mask Data?", 3) == DialogResult.No) { return; }

            SetStatuslbl("Mask data saving...");

            string strFilter = "mask file(*.mask)|*.mask";
            string strExt = "mask";
            string strFile = txtMskMaskFile.Text;
            if (strFile.Length == 0)
            {
                strFile = clsCommonUtil.getFileNameWithoutExtension(txtMskImgFile.Text) + ".mask";
            }

            SaveFile(sender, e, strFilter, strExt, strFile);

            // The status label is set to done after SaveFile returns.
            SetStatusDone();
        }

        /// <summary>
        /// btnMskReadMask Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskReadMask_Click(object sender, EventArgs e)
        {
            // Reads a mask file and merges it into the working mask. The file is loaded into a new
            // clsSetup that is initialised to the detector's width and height, so a file of
            // another size fails LoadMaskData.
            string strChkMsg = "";

            if (!CheckMaskReadEntry(ref strChkMsg))
            {
                clsCommonUtil.showMsg(strChkMsg, 0);
                return;
            }

            string strFile = txtMskAddMask.Text.Trim();
            uclPict.pnlAction_Show(true);

            clsSetup oSetup = new clsSetup();
            oSetup.InitMaskData((int)m_stCalibrationDetector.lWidth, (int)m_stCalibrationDetector.lHeight);

            // If the file does not match the detector's width and height, the error is shown and
            // the action panel, shown above, is hidden again.
            if (!oSetup.LoadMaskData(strFile, (int)m_stCalibrationDetector.lWidth, (int)m_stCalibrationDetector.lHeight))
            {
                clsCommonUtil.showMsg(oSetup.ErrMsg, 0);
                oSetup = null;
                uclPict.pnlAction_Show(false);
            }
            else
            {
                int[][] arrReadMask;

                // Allocated on first use as height rows, each width entries long, indexed [y][x].
                // btnMskDraw_Click replaces it when an image is drawn.
                if (m_arrMskTmpValueSet == null)
                {
                    m_arrMskTmpValueSet = new int[(int)m_stCalibrationDetector.lHeight][];
                    for (int cntY = 0; cntY < (int)m_stCalibrationDetector.lHeight; cntY++)
                    {
                        m_arrMskTmpValueSet[cntY] = new int[(int)m_stCalibrationDetector.lWidth];
                    }
                }

                // The loaded data is copied and then added to the existing buffer, so reading
                // several mask files in a row builds up their combined values.
                arrReadMask = CopyMaskData(oSetup.MaskData);
                m_arrMskTmpValueSet = AddMaskData(m_arrMskTmpValueSet, arrReadMask);

                // The merged mask is handed to the picture control and drawn in opaque gold. The
                // action panel is hidden once drawing finishes.
                uclPict.AddMaskData(m_arrMskTmpValueSet);
                uclPict.FLG_PROCESS = true;
                uclPict.PROCESS_COLOR = Color.FromArgb(255, Color.Gold);
                uclPict.DrawImg(Color.FromArgb(255, Color.Gold));
                uclPict.LoadImage();
                uclPict.pnlAction_Show(false);
            }
        }

        /// <summary>
        /// btnMskUniformity Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskUniformity_Click(object sender, EventArgs e)
        {
            // Starts the uniformity child process and passes it this process's identity from the
            // labels. The remote server is created on the first click and reused after that.
            string strPid = lblMskPid.Text;
            string strProcess = lblMskProcessName.Text;
            string strMarshal = lblMskProcessMarshal.Text;

            if (_cServer == null)
            {
                _cServer = new clsRemoteServer(strProcess, strMarshal);
                if (_cServer != null)
                {
                    // The handler is removed before it is added so that one subscription exists
                    // even if this block runs again.
                    _cServer.FileInfo.OnTrance -= new RemoteTranceObject.clsFileInfo.CallEventHandler(clsFileInfo_OnTrance);
                    _cServer.FileInfo.OnTrance += new RemoteTranceObject.clsFileInfo.CallEventHandler(clsFileInfo_OnTrance);
                    lblMskUri.Text = _cServer.ProcessUri;
                    lblMskServerStart.Visible = m_bDebug;
                }
                else
                {
                    clsCommonUtil.showMsg("No start RemoteServer.", 0);
                    return;
                }
            }

            // Quotes are stripped from the path because the argument string wraps MaskFile in its
            // own quotes.
            string strMaskFile = txtMskMaskFile.Text.Trim().Replace("\"", "");
            string strDebug = "";
            if (m_bDebug)
            {
                strDebug = "1";
            }

            // For example: ParentPID=1234 Process=p Marshal=m MaskFile="C:\a.mask" Ext=tif Debug=
            // . Debug is "1" only in debug mode and empty otherwise.
            string strArg = string.Format("ParentPID={0} Process={1} Marshal={2} MaskFile=\"{3}\" Ext={4} Debug={5}",
                strPid, strProcess, strMarshal, strMaskFile, m_stCalibrationDetector.sImgExtension, strDebug);

            int iChildPid = 0;
            string strMsg = "";
            string strErrMsg = "";

            // The executable is APP_AIH in the application folder. On success the child pid is
            // shown in lblMskChildPid; on failure the message from startProcess is shown.
            if (!clsCommonUtil.startProcess(clsCommonUtil.chkPathEnd(Application.StartupPath) + APP_AIH, strArg, false, ref iChildPid, ref strErrMsg, ref strMsg))
            {
                clsCommonUtil.showMsg(strMsg, 0);
            }
            else
            {
                lblMskChildPid.Text = iChildPid.ToString();
                lblMskReflectUniformity_SetVisible(false);
            }
        }

        /// <summary>
        /// btnMskCancelMask Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskCancelMask_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region Check Method
        /// <summary>
        /// 2.2 Check Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void ckb_CheckedChanged(object sender, EventArgs e)
        {
            // Shared CheckedChanged handler that maps each check box or radio button, by name, to
            // the one control it governs. It then sets that control's Enabled to the checked
            // state, so unchecking disables the panel or box.
            Control ctrl = (Control)sender;
            Control ctrlGrp = null;
            bool flg = false;

            switch (ctrl.Name)
            {
                case "ckbMskLess0":
                    ctrlGrp = pnlMskInc;
                    // Check boxes and radio buttons expose Checked on different types, so each
                    // case casts to its own type.
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbMskGreater":
                    ctrlGrp = ntbMskGreater;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbMskRange":
                    ctrlGrp = pnlMskRange;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbRefDisplay":
                    ctrlGrp = btnRefRedraw;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbAveMask":
                    ctrlGrp = pnlAveMaskFile;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbPrcAllAve":
                    ctrlGrp = pnlPrcAllAve;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbNormlize":
                    ctrlGrp = grpAveNormlize;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "ckbAveThreshold":
                    ctrlGrp = ntbAveThreshold;
                    flg = ((CheckBox)ctrl).Checked;
                    break;
                case "rdbUseFactor":
                    ctrlGrp = pnlUseFactor;
                    flg = ((RadioButton)ctrl).Checked;
                    break;
                case "rdbUseFile":
                    ctrlGrp = grpUseFile;
                    flg = ((RadioButton)ctrl).Checked;
                    break;
            }

            ctrlGrp.Enabled = flg;
        }

        private void rdbUseFile_CheckedChanged(Object sender, EventArgs e)
        {
            // The file-use group is enabled first, then the dark controls are updated. Category
            // data is sent to the Averaging tab only when GetDarkCountAverage returns true.
            ckb_CheckedChanged(sender, e);

            //Dark有効/無効フラグ設定
            ctrlAveDark_SetEnabled();

            if (GetDarkCountAverage())
            {
                SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
            }
        }

        private void ckbNormlize_CheckedChanged(Object sender, EventArgs e)
        {
            // Same enable toggle as the other check boxes, followed by the same dark-control
            // update as rdbUseFile.
            ckb_CheckedChanged(sender, e);

            //Dark有効/無効フラグ設定
            ctrlAveDark_SetEnabled();
        }

        #endregion

        #region Button Event Methods[Open/Save File]
        /// <summary>
        /// 4.i btnImgBrowse Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnImgBrowse_Click(Object sender, EventArgs e)
        {
            // The image dialog needs a detector extension. A null or empty sImgExtension shows a
            // message instead of a dialog.
            string strExt = "";
            Button btnImg = (Button)sender;
            TextBox txt = null;

            bool flg = true;
            if (m_stCalibrationDetector.sImgExtension == null)
            {
                flg = false;
            }
            else
            {
                if (m_stCalibrationDetector.sImgExtension.Length == 0)
                {
                    flg = false;
                }
            }

            //拡張子チェック
            if (flg)
            {
                switch (btnImg.Name)
                {
                    case "btnMskImgBrowse":         //2.Mask
                        txt = txtMskImgFile;
                        break;
                    case "btnCalImgBrowse":         //3.Calibration
                        txt = txtCalImgFile;
                        break;
                }

                // The filter is limited to the detector's extension with surrounding spaces
                // trimmed. The button name chooses the Mask or Calibration image box.
                btnFileBrowse_Click(new string[] { m_stCalibrationDetector.sImgExtension.Trim() }, txt);
            }
            else
            {
                string strMsg = "Please SET the Detector's information.";
                clsCommonUtil.showMsg(strMsg, 0);
            }
            btnImg = null;
            txt = null;
        }

        /// <summary>
        /// btnMaskBrowse Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMaskBrowse_Click(Object sender, EventArgs e)
        {
            // Every mask browse button uses the "mask" filter. The button name chooses which tab's
            // text box receives the path.
            Button btnMask = (Button)sender;
            TextBox txt = null;

            switch (btnMask.Name)
            {
                case "btnMskMaskBrowse":     //2.Mask
                    txt = txtMskMaskFile;
                    break;
                case "btnCalMaskBrowse":     //3.Calibration
                    txt = txtCalMaskFile;
                    break;
                case "btnAveMaskBrowse":     //4.Averaging
                    txt = txtAveMaskFile;
                    break;
                case "btnMskAddMaskBrowse":     //2.Mask
                    txt = txtMskAddMask;
                    break;
            }

            btnFileBrowse_Click(new string[] { "mask" }, txt);

            btnMask = null;
            txt = null;
        }

        /// <summary>
        /// btnMskDraw Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void btnMskDraw_Click(Object sender, EventArgs e)
        {
            // Loads the selected tab's image, with its optional mask, into the picture control.
            // The button name picks the Mask or Calibration text boxes. arrChkExtension is passed
            // as null to CheckDrawImage.
            Control ctrl = (Control)sender;
            string strImg = "";
            string strMask = "";
            TextBox txtImg = null;
            string strChkMsg = "";
            string[] arrChkExtension = null;

            switch (ctrl.Name)
            {
                case "btnMskDraw":
                    strImg = txtMskImgFile.Text.Trim();
                    strMask = txtMskMaskFile.Text.Trim();
                    txtImg = txtMskImgFile;
                    break;
                case "btnCalDraw":
                    strImg = txtCalImgFile.Text.Trim();
                    strMask = txtCalMaskFile.Text.Trim();
                    txtImg = txtCalImgFile;
                    break;
            }

            if (!CheckDrawImage(strImg, strMask, m_stCalibrationDetector
                                    , arrChkExtension, ref strChkMsg))
            {
                clsCommonUtil.showMsg(strChkMsg, 0);
            }
            else
            {
                // Buttons and the picture control are locked during the load. Refresh repaints the
                // locked state before the synchronous load starts.
                LockBtn(false, false, false);
                uclPict.LockControl(false);
                this.Refresh();

                List<string> list = new List<string>();
                list.Add(strImg);
                clsCategoryDataInfo categoryDataInfo = new clsCategoryDataInfo(null);
                categoryDataInfo.SetFile(list.ToArray());
                // Reference display and survey-point boxes are turned off during the load. They
                // are turned back on only if the load succeeds and a calibrant is selected.
                ckbRefDisplay.Enabled = false;
                ckbRefSurveyPoint.Enabled = false;

                if (!LoadImage(categoryDataInfo, (int)m_stCalibrationDetector.lWidth, (int)m_stCalibrationDetector.lHeight,
                    strMask))
                {
                    clsCommonUtil.showMsg(CLS_SETUP.CLS_IMG_OPE.ErrMsg, 0);
                    txtImg.Focus();
                }
                else
                {
                    SetDramImgInfo(strImg, strMask);
                    if (cmbCalibrant.SelectedIndex >= 0)
                    {
                        ckbRefDisplay.Enabled = true;
                        ckbRefSurveyPoint.Enabled = true;
                    }

                    // A new image resets the calibration boxes to black and calls SetMatch(0,
                    // true), the same reset used after a value edit.
                    ntbCenterX.ForeColor = Color.Black;
                    ntbCenterY.ForeColor = Color.Black;
                    ntbWaveLength.ForeColor = Color.Black;
                    ntbDistance.ForeColor = Color.Black;
                    ntbHorizontal.ForeColor = Color.Black;
                    ntbVertical.ForeColor = Color.Black;
                    SetMatch(0, true);

                    // Fresh zero-filled value and drawing buffers, each height rows by width
                    // columns, replace any earlier mask work. Masks read afterwards start from
                    // this empty state.
                    int sx = (int)m_stCalibrationDetector.lWidth;
                    int sy = (int)m_stCalibrationDetector.lHeight;
                    m_arrMskTmpValueSet = new int[sy][];
                    for (int cntY = 0; cntY < sy; cntY++)
                    {
                        m_arrMskTmpValueSet[cntY] = new int[sx];
                    }
                    m_arrMskTmpDrawingSet = new int[sy][];
                    for (int cntY = 0; cntY < sy; cntY++)
                    {
                        m_arrMskTmpDrawingSet[cntY] = new int[sx];
                    }
                }

                // Controls are unlocked after both a failed and a successful load.
                LockBtn(true, false, false);
                uclPict.LockControl(true);
                this.Refresh();
            }
        }

        /// <summary>
        /// 5.2 btnDetcOutputBrowse Click Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">EventArgs</param>
        private void btnDetcOutputBrowse_Click(Object sender, EventArgs e)
        {
            // Does nothing until an output extension is known. Otherwise the current text is split
            // into a directory and a file name, which become the defaults of the save dialog.
            if (_sDetcOutputImageExtention.Length == 0) { return; }

            string strFilter = clsGuiUtil.getFileFilter(new string[] { _sDetcOutputImageExtention });

            string strSaveDir = txtDetcOutput.Text.Trim();
            string dir = clsCommonUtil.getDirectoryName(strSaveDir);
            string name = clsCommonUtil.getFileName(strSaveDir);

            txtDetcOutput.Text = clsGuiUtil.getSaveFile(strFilter, _sDetcOutputImageExtention, "Save output image", dir, name);
        }
        #endregion

        #region MenuStrip's Items Event Methods
        /// <summary>
        /// 2.1 Exit Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises the form's normal closing events.
            Close();
        }

        /// <summary>
        /// 2.2 About Form Start Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Builds the about text as a list of lines and shows it modally in fmAbout with the
            // log, colour setting, application name and version. The dialog is disposed once it
            // closes.
            List<string> listMes = new List<string>();
            string buff = "";

            //Add Information
            buff = "Created by A. Sample and B. Sample and C. Sample and D. Sample ";
            listMes.Add(buff);

            buff = "Copyright (C) Example Group, Example Facility, Example Institute, 2015 - ";
            listMes.Add(buff);
            fmAbout fmABout = new fmAbout(CLS_LOG, COLOR_SETTING_STRING, APPLICATION, VERSION, listMes.ToArray());
            fmABout.Text = "About";
            DialogResult dr = fmABout.ShowDialog(this);
            fmABout.Dispose();
        }

        /// <summary>
        /// 2.3 Tool's Start Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void toolsMenuItem_Click(object sender, EventArgs e)
        {
            // The tool index comes from the menu item's name suffix, so "toolsMenuItem2" gives 2.
            // A suffix that is not a number ends the handler.
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            bool blnProcess = false;

            string strSender = menuItem.Name;
            string strIdx = strSender.Replace("toolsMenuItem", "");
            int iToolIndex = -1;

            if (!int.TryParse(strIdx, out iToolIndex)) { return; }

            //今回実行しようとしているツールのPidがあるかどうか確認
            if (clsCommonUtil.checkProcessByPid(m_arrToolMenuItemPid[iToolIndex]))
            {
                Process proc = clsCommonUtil.getProcess(m_arrToolMenuItemPid[iToolIndex]);

                if (proc == null)
                {
                    blnProcess = true;
                }
                else
                {
                    clsCommonUtil.activeProcess(proc.MainWindowHandle);
                }
            }
            else
            {
                blnProcess = true;
            }

            if (blnProcess)
            {
                Point point = Location;

                string strCusPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
                string in_path = "";
                try
                {
                    // If the executable's directory part exists as a directory, Exe is used as
                    // written; otherwise it is made into a full path. File.GetAttributes throws
                    // for a missing path, and the catch then falls back to the full path.
                    bool dirFlag = false;
                    string dirPath = clsCommonUtil.getDirectoryName(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Exe);
                    if (dirPath.Length == 0)
                    {
                        dirFlag = false;
                    }
                    else
                    {
                        System.IO.FileAttributes attr = File.GetAttributes(dirPath);
                        dirFlag = attr.HasFlag(FileAttributes.Directory);
                    }
                    if (dirFlag)
                    {
                        in_path = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Exe;
                    }
                    else
                    {
                        in_path = System.IO.Path.GetFullPath(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Exe);
                    }
                }
                catch (Exception)
                {
                    in_path = System.IO.Path.GetFullPath(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Exe);
                }
                // Args is split on single spaces. The first token is kept and "{loc.x}" /
                // "{loc.y}" tokens are replaced by the form's location. For example, "run {loc.x}
                // {loc.y}" at (100, 200) becomes " run 100 200" with a leading space. Repeated
                // spaces give empty tokens, and each still adds a space.
                string[] tokens = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Args.Split(' ');
                string result = "";
                result = result + " " + tokens[0];
                if (tokens.Length > 1)
                {
                    for (int i = 1; i < tokens.Length; ++i)
                    {
                        result += " ";
                        switch (tokens[i])
                        {
                            case "{loc.x}":
                                result += string.Format("{0}", Location.X);
                                break;
                            case "{loc.y}":
                                result += string.Format("{0}", Location.Y);
                                break;
                            default:
                                result += tokens[i];
                                break;
                        }
                    }
                }
                // The expanded string is written back into the configured Args of this tool entry.
                CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Args = result;
                CLS_LOG.WriteOneLine("-->> " + CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.CustomFunc[iToolIndex].Exe + " Start.", true);
                string strMessage = "";
                string strErrMsg = "";

                // The new pid is written by reference into m_arrToolMenuItemPid at this index, so
                // the next click can find the running tool.
                if (!clsCommonUtil.startProcess(in_path, result, false, ref m_arrToolMenuItemPid[iToolIndex]
                        , ref strErrMsg, ref strMessage))
                {
                    clsCommonUtil.showMsg(strMessage, 0);
                }
            }
        }

        /// <summary>
        /// 2.4 PointPickViewer's Start Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void pointPickViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Blocked in autorun. Otherwise it uses the same reuse logic as the tools menu:
            // activate a live PointPickViewer, or start one.
            if (CLS_SETUP.AUTORUN_ON) { return; }

            bool blnProcess = false;

            if (clsCommonUtil.checkProcessByPid(m_iPointPickViewerPid))
            {
                Process proc = clsCommonUtil.getProcess(m_iPointPickViewerPid);

                if (proc == null)
                {
                    blnProcess = true;
                }
                else
                {
                    clsCommonUtil.activeProcess(proc.MainWindowHandle);
                }
            }
            else
            {
                blnProcess = true;
            }

            if (blnProcess)
            {
                Point point = Location;

                string strPath = "";

                strPath = clsCommonUtil.chkPathEnd(Application.StartupPath);

                //起動引数
                string strArg = "";
                // Arguments are "External=false ParentPID=<this pid>", plus " Debug=1" in debug
                // mode.
                strArg = @"External=" + "false";
                strArg +=   " ParentPID=" + m_iPid.ToString();

                if (m_bDebug)
                {
                    strArg += " Debug=1";
                }

                CLS_LOG.WriteOneLine("-->> PointPickViewer.exe Start.", true);
                string strMsg = "";
                string strErrMsg = "";

                // The started pid is stored in m_iPointPickViewerPid for the running-instance
                // check on the next click.
                if (!clsCommonUtil.startProcess(strPath + APP_POINTPICKVIEWER, strArg, false, ref m_iPointPickViewerPid
                        , ref strErrMsg, ref strMsg))
                {
                    clsCommonUtil.showMsg(strMsg, 0);
                }
            }
        }

        private void AnalysisToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No running-instance check is made here, so each click starts another AnalysisTool.
            // Arguments are ParentPID plus Flounder=1, with Debug=1 added in debug mode.
            Point point = Location;
            string strPath = "";

            strPath = clsCommonUtil.chkPathEnd(Application.StartupPath);

            //起動引数
            string strArg = "";
            strArg +=   "ParentPID=" + m_iPid.ToString();
            strArg +=   " Flounder=1";

            if (m_bDebug)
            {
                strArg += " Debug=1";
            }

            int pid = 0;
            CLS_LOG.WriteOneLine("-->> AnalysisTool.exe Start.", true);
            string strMsg = "";
            string strErrMsg = "";

            if (!clsCommonUtil.startProcess(strPath + APP_ANALYSIS_TOOL, strArg, false, ref pid, ref strErrMsg, ref strMsg))
            {
                clsCommonUtil.showMsg(strMsg, 0);
            }
        }

        private void configCustomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Blocked in autorun. The only argument is the lowercase word "debug", in debug mode,
            // and the pid is kept in m_iConfigSettingPid.
            if (CLS_SETUP.AUTORUN_ON) { return; }

            string strPath = "";
            string strArg = "";
            
            strPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
            CLS_LOG.WriteOneLine("-->> ConfigCustom.exe Start.", true);

            if (m_bDebug)
            {
                strArg = "debug";
            }
            string strMsg = "";
            string strErrMsg = "";

            if (!clsCommonUtil.startProcess(strPath + APP_CONFIG_CUSTOM, strArg, false, ref m_iConfigSettingPid
                    , ref strErrMsg, ref strMsg))
            {
                clsCommonUtil.showMsg(strMsg, 0);
            }
        }

        private void configSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Needs autorun to be off and the configuration to be loaded. SetLinkageFlg runs only
            // when the dialog closes with OK.
            if (CLS_SETUP.AUTORUN_ON) { return; }
            if (!_bLoadConf) { return; }

            fmConf fm = new fmConf(this, CLS_SETUP.CLS_CONF_PRC, _cSys, CLS_LOG);
            fm.Text = "Config Setting";
            DialogResult dr = fm.ShowDialog(this);
            fm.Dispose();

            if (dr == DialogResult.OK)
            {
                SetLinkageFlg();
            }
        }

        private void optionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs when the Option menu is clicked and turns all its items on or off together
            // depending on autorun.
            for (int iLoop = 0; iLoop < optionToolStripMenuItem.DropDownItems.Count; iLoop++)
            {
                optionToolStripMenuItem.DropDownItems[iLoop].Enabled = !CLS_SETUP.AUTORUN_ON;
            }
        }

        private void toolsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first item of the Tools menu is switched by autorun.
            toolsToolStripMenuItem.DropDownItems[0].Enabled = !CLS_SETUP.AUTORUN_ON;
        }
        private void analysisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same autorun rule, for the first item of the analysis tool menu.
            AnalysisToolToolStripMenuItem.DropDownItems[0].Enabled = !CLS_SETUP.AUTORUN_ON;
        }
        #endregion
#endregion

        #region Tabcontrol Event Methods
        #region SelectedIndexChanged / Selecting
        /// <summary>
        /// 4.i SelectedIndexChanged Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void tabMain_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Drawing is suspended while every tab panel and shared control is hidden, and the
            // selected group is then set up. Mask and Calibration share one setup, and the
            // Averaging, AbsW, Sub2 and Sub3 tabs share another.
            string strMethod = "tabMain_SelectedIndexChanged --> ";

            clsGuiUtil.BeginUpdate(tabMain);

            pnlDetcBack.Visible = false;
            pnlMskBack.Visible = false;
            pnlCalBack.Visible = false;
            pnlAveBack.Visible = false;
            uclSub1.Visible = false;
            uclSub2.Visible = false;
            uclSub3.Visible = false;
            uclPict.Visible = false;
            uclPlt.Visible = false;

            // SelectTabIndex is updated before the setup methods run.
            SelectTabIndex = tabMain.SelectedIndex;

            switch (tabMain.SelectedIndex)
            {
                //1.Detector
                case (int)emTabMainIndex.Detector:
                    SetTab_Detector();
                    break;

                //2.Mask & 3.Calibration
                case (int)emTabMainIndex.Mask:
                case (int)emTabMainIndex.Calibration:
                    SetTab_MaskCalibration(tabMain.SelectedIndex);
                    break;

                //4.Averaging & 5.Average-Sub12(Sub1) & 6.Average-Sub12(Sub2) & 7.Average-Sub3
                case (int)emTabMainIndex.Averaging:
                case (int)emTabMainIndex.AbsW:
                case (int)emTabMainIndex.Sub2:
                case (int)emTabMainIndex.Sub3:
                    SetTab_AveSub(tabMain.SelectedIndex);
                    break;
            }

            clsGuiUtil.EndUpdate(tabMain);

            this.Refresh();

            // The index is logged by its emTabMainIndex name; enum ToString prints the number for
            // any value that has no defined name.
            strMethod += ((emTabMainIndex)tabMain.SelectedIndex).ToString();
            CLS_LOG.HandleMessage(strMethod, false, m_bDebug, m_bDebug);
        }

        /// <summary>
        /// Tab Selecting Method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event</param>
        private void tabMain_Selecting(Object sender, TabControlCancelEventArgs e)
        {
            // Cancelling Selecting in autorun keeps the current tab, and SelectedIndexChanged is
            // not raised.
            if (CLS_SETUP.AUTORUN_ON)
            {
                e.Cancel = true; return;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
