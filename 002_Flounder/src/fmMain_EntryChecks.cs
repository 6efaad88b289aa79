/*
 * Form-side helpers for the main window that check user entries, edit the averaging range list,
 * draw calibration rings and update status text. The image-processing parameters are built from
 * detector and configuration values. A copy is kept in BEFORE_AGGPRC_PARAM so a later
 * CheckAggPrcParam call can tell whether anything that affects processing has changed. Most Check*
 * methods run every test instead of stopping at the first failure, and append one "- ..." line per
 * problem to a ref error string, so the caller can show all problems at once. Long-running work
 * (image output, mask save) runs inside a modal fmProgress dialog while buttons are locked, and
 * the buttons are unlocked again after the dialog closes. Status and memory labels are written
 * through helpers that switch to the UI thread when called from a worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;
namespace Flounder
{
	public partial class fmMain : clsInvisibleForm
	{
		#region 画像演算処理用

		/// <summary>
		/// Information on Average calculation when movie mode
		/// </summary>
		/// <returns></returns>
		private clsImgAggrPrj.stCalibrationParam GetAggPrcParam()
		{
			// Width and height come from the current detector, and pixel pitch comes from the
			// averaging info; everything else is read from the processing configuration.
			// Reliability is fixed at 1.0 and Match at 0.0, so these two never reflect the
			// configuration.
			var setParam = new clsImgAggrPrj.stCalibrationParam
			{
				ImgWidth = (int)m_stCalibrationDetector.lWidth,
				ImgHeight = (int)m_stCalibrationDetector.lHeight,
				Center = new PointF
				{
					X = (float)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X,
					Y = (float)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y
				},
				Reliability = 1.0,
				WaveLength = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength,
				Distance = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance,
				PixPitch = m_stAveragingInfo.dPixPitch,
				Horizontal = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH,
				Vertical = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV,
				Match = 0.0
			};


			return setParam;
		}
		#endregion

		/// <summary>
		/// The image path goes into both the mask tab and the calibration tab image boxes, and the
		/// mask path goes into both mask boxes, so the two tabs always show the same pair.
		/// </summary>
		private void SetDramImgInfo(string img , string msk)
		{
			this.txtMskImgFile.Text = img;
			this.txtCalImgFile.Text = img;
			this.txtMskMaskFile.Text = msk;
			this.txtCalMaskFile.Text = msk;
		}
		/// <summary>
		/// Set the Average parameters.
		/// </summary>
		private void SetAggPrcParam()
		{
			// Takes a snapshot of the parameters as they are now, for later use by
			// CheckAggPrcParam.
			var prm = this.GetAggPrcParam();
			this.SetAggPrcParam(prm);
		}
		private void SetAggPrcParam(clsImgAggrPrj.stCalibrationParam stParam)
		{
			// A fresh object is built and every field is copied one by one, with a new PointF for
			// Center, so the snapshot shares no Center instance with the source.
			BEFORE_AGGPRC_PARAM = new clsImgAggrPrj.stCalibrationParam();
			BEFORE_AGGPRC_PARAM.ImgWidth = stParam.ImgWidth;
			BEFORE_AGGPRC_PARAM.ImgHeight = stParam.ImgHeight;
			BEFORE_AGGPRC_PARAM.Center = new PointF(stParam.Center.X, stParam.Center.Y);
			BEFORE_AGGPRC_PARAM.Reliability = stParam.Reliability;
			BEFORE_AGGPRC_PARAM.WaveLength = stParam.WaveLength;
			BEFORE_AGGPRC_PARAM.Distance = stParam.Distance;
			BEFORE_AGGPRC_PARAM.PixPitch = stParam.PixPitch;
			BEFORE_AGGPRC_PARAM.Horizontal = stParam.Horizontal;
			BEFORE_AGGPRC_PARAM.Vertical = stParam.Vertical;
			BEFORE_AGGPRC_PARAM.Match = stParam.Match;
		}

		/// <summary>
		/// Check the image processing settings.
		/// </summary>
		/// <returns></returns>
		private bool CheckAggPrcParam(clsImgAggrPrj.stCalibrationParam stParam)
		{
			// Reliability and Match are not compared, so a difference only in those two still
			// returns false. The comparisons use exact Equals on numbers, so even a tiny
			// floating-point difference counts as a change.
			bool chg = false;

			if (!stParam.ImgWidth.Equals(BEFORE_AGGPRC_PARAM.ImgWidth) || !stParam.ImgHeight.Equals(BEFORE_AGGPRC_PARAM.ImgHeight))
			{
				chg = true;
			}
			if (!stParam.Center.X.Equals(BEFORE_AGGPRC_PARAM.Center.X) || !stParam.Center.Y.Equals(BEFORE_AGGPRC_PARAM.Center.Y))
			{
				chg = true;
			}
			if (!stParam.WaveLength.Equals(BEFORE_AGGPRC_PARAM.WaveLength))
			{
				chg = true;
			}
			if (!stParam.Distance.Equals(BEFORE_AGGPRC_PARAM.Distance))
			{
				chg = true;
			}
			if (!stParam.Horizontal.Equals(BEFORE_AGGPRC_PARAM.Horizontal))
			{
				chg = true;
			}
			if (!stParam.Vertical.Equals(BEFORE_AGGPRC_PARAM.Vertical))
			{
				chg = true;
			}

			if (!stParam.PixPitch.Equals(BEFORE_AGGPRC_PARAM.PixPitch))
			{
				chg = true;
			}
			return chg;
		}

		private bool CheckEntryDat(string file)
		{
			bool chk = true;

			// The comparison is an exact, case-sensitive string match against the first configured
			// save extension only.
			if (!clsImgAggrPrj.clsCommonUtil.getFileExtension(file).Equals(CLS_SETUP.SAVE_FILE_EXTENSION[0]))
			{
				chk = false;
			}

			return chk;
		}
		private bool CheckEntryAnaOutputType(string file)
		{
			bool chk = true;
			string sOutputType = "";
			string sDatType = "";

			// Passes only when GetOutputType succeeds and fills a non-empty output type; the data
			// type string is read but not tested.
			if (!clsDatUtil.GetOutputType(file, ref sOutputType, ref sDatType))
			{
				chk = false;
			}
			else
			{
				if (sOutputType.Length == 0)
				{
					chk = false;
				}
			}

			return chk;
		}

		private bool CheckEntryAnaDatType(string file)
		{
			bool chk = true;
			string sOutputType = "";
			string sDatType = "";

			// Calls GetDatType, but the result is judged on the first out string (output type)
			// being non-empty, the same test as CheckEntryAnaOutputType.
			if (!clsDatUtil.GetDatType(file, ref sOutputType, ref sDatType))
			{
				chk = false;
			}
			else
			{
				if (sOutputType.Length == 0)
				{
					chk = false;
				}
			}

			return chk;
		}

		/// <summary>
		/// Select the file.
		/// </summary>
		/// <param name="idx"></param>
		private void EntryRange(int idx)
		{
			// Leaves at once while ADD_RANGE_FLG is set; this method also clears the flag at its
			// end.
			if (ADD_RANGE_FLG)
			{
				return;
			}

			// 注意箇所
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType.Length == 0)
			{
				// A file type and an image extension must both be configured before the file
				// dialog opens, because the dialog filters by that extension.
				clsImgAggrPrj.clsCommonUtil.showMsg("Please select the file type in the detector configuration.", emMsgType.Information);
				return;
			}
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension.Trim().Length == 0)
			{
				clsImgAggrPrj.clsCommonUtil.showMsg("Please select the image extension in the file type.", emMsgType.Information);
				return;
			}

			// The panel lock and the handler removal below are undone after the dialog closes. The
			// two steps must stay paired, or the grid would stop redrawing or stay locked.
			this.LockPnlAverage(true);
			//図形を再描画させない
			this.dgvAveRangeList.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAveRangeList_CellValueChanged);

			// select list
			var aList = new List<string>();
			// setting
			var sData = new List<string>();
			// all or file list
			var aCmb = new List<stFileListInfo>();

			// sData is filled in a fixed order: padded index (for example idx 7 gives "007"),
			// process value, then name. ChangeAverageList reads it back by those same positions 0,
			// 1 and 2.
			sData.Add(clsImgAggrPrj.clsCommonUtil.getDisitNumPadding(idx.ToString(), "0", 3));

			// 初期値取得
			string initProc = "";
			int initProcess = 0;
			stFileListInfo stInfo = new stFileListInfo();
			aCmb.Clear();
			aList.Clear();

			// When idx equals the list count, the entry is new: process stays 0, name stays empty
			// and no files are preselected.
			if (idx < ARR_RANGE_LIST.Count)
			{
				clsImgAggrPrj.clsRangeSpecification stItem = ARR_RANGE_LIST[idx];
				initProc = stItem.Name;
				initProcess = stItem.Process;
				for (int i = 0; i < stItem.RangeItem.Count; i++)
				{
					// Full path
					aList.Add(clsImgAggrPrj.clsCommonUtil.getFileName( stItem.RangeItem[i].FileName));
				}
			}

			sData.Add(initProcess.ToString());
			sData.Add(initProc);

			#region Work file, average, rejection edit

			// The dialog receives every existing range name with its index, not only the one being
			// edited.
			for (int i = 0; i < ARR_RANGE_LIST.Count; i++)
			{
				stInfo = new stFileListInfo();
				stInfo.Id = i;
				stInfo.File = ARR_RANGE_LIST[i].Name;
				aCmb.Add(stInfo);
			}

			#endregion

			var path = txtAveInputPath.Text.Trim();
			var ext = new string[] { CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension.Trim() };
			var fm = new fmFileList(CLS_LOG, emDatType.Average, COLOR_BACKGROUND, path, ext, m_bDebug,false);
			fm.Text = "Average image file select";
			fm.SetInitAverage(sData, aList, aCmb);
			var dr = fm.ShowDialog(this);
			if (dr == DialogResult.OK)
			{
				// Cancel, or OK with an empty selection, leaves ARR_RANGE_LIST unchanged.
				if (fm.ARR_LIST_ENTRY.Count > 0)
				{
					aList = new List<string>(fm.ARR_LIST_ENTRY);
					sData = new List<string>(fm.ARR_ENTRY_INFO);

					ChangeAverageList(idx, path, sData, aList);
				}
			}

			fm.Dispose();
			fm = null;
			this.LockPnlAverage(false);
			this.dgvAveRangeList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAveRangeList_CellValueChanged);
			ADD_RANGE_FLG = false;

		}


		/// <summary>
		/// Infomation for analysis setting
		/// </summary>
		/// <param name="emMode"></param>
		/// <param name="sInfo"></param>
		/// <param name="arrList"></param>
		public void SetInformation(emInformationMode emMode, string sInfo,string[] arrList)
		{
			// A null or empty item list means there is nothing to report, so the panel is not
			// shown.
			if (arrList == null)
			{
				return;
			}
			if (arrList.Length == 0)
			{
				return;
			}

			// A mode equal to m_emNoShowInfo is suppressed, so its panel is never shown.
			if (this.m_emNoShowInfo.Equals(emMode))
			{
				//チェックあり
				return;
			}

			m_emInformation = emMode;

			string msg = "";
			// The title is reset and the item grid is cleared before the new message is built, so
			// no rows from an earlier report remain.
			this.lblInfoTitle.Text = DEF_STR;

			DgvClear(dgvInfoItem);
			switch (emMode)
			{
				case emInformationMode.CounterFile:
					msg = "There were no counter values of the following data in the specified counter file.";
					msg += "\r\n";
					msg += "\r\n";
					break;
				case emInformationMode.Subtraction:
					msg = "Subtraction process could not be performed ";
					msg += "because the number of data points is different among these input files \r\n";
					msg += "(Air, Cell, Background, Sample).\r\n";
					msg += "\r\n";
					break;
				case emInformationMode.DenominatorNegative:
					msg = "SAngler could not calculate the output data correctly ";
					msg += "because the count value of the dark level was larger than that of the measurement image to be processed.";
					msg += "\r\n";
					break;
				case emInformationMode.Other:
					// Only the Other mode uses sInfo; the fixed modes ignore it.
					msg = sInfo;
					break;
			}

			this.pnlInformation_SetVisible(true, msg,arrList.ToArray());
		}

		/// <summary>
		/// Set the title in autorun mode.(At scan)
		/// </summary>
		/// <param name="sTitle"></param>
		private void SetAutoTitle(string sTitle)
		{
			this.lblAutoTitle.Text =  sTitle;
			// Centres the label horizontally in the panel. For example, a 400 px panel and a 100
			// px label give Left = 150. The text is set first so that the width used here is the
			// new one.
			this.lblAutoTitle.Left = ( this.pnlAuto.Width - this.lblAutoTitle.Width) / 2;
		}

		private void SetAutoStatus(string status)
		{
			this.lblAutoStatus.Text = status;
			this.lblAutoStatus.Left = (this.pnlAuto.Width - this.lblAutoStatus.Width) / 2;
			// Refresh forces an immediate repaint so the status shows even while the UI thread
			// stays busy.
			this.pnlAuto.Refresh();
		}

		/// <summary>
		/// Set "**** interrupted".
		/// </summary>
		public void SetStatusInterrupt()
		{
			// Appends to the text last stored by SetStatuslbl, so SetStatuslbl must be called
			// first for the message to make sense.
			string status = this.m_sStatusMsg + " interrupted.";
			this.SetStatus(status);
		}

		/// <summary>
		/// Set "**** Done.".
		/// </summary>
		public void SetStatusDone()
		{
			string status = this.m_sStatusMsg + " Done.";
			this.SetStatus(status);
		}

		/// <summary>
		/// Set the character string processed.
		/// </summary>
		/// <param name="sMsg"></param>
		public void SetStatuslbl(string sMsg)
		{
			// Stores the base text that SetStatusDone and SetStatusInterrupt later extend.
			this.m_sStatusMsg = sMsg;
			this.SetStatus(this.m_sStatusMsg);
		}

		/// <summary>
		/// Message to status bar.
		/// </summary>
		/// <param name="status"></param>
		private void SetStatus(string status)
		{
			this.ToolStripStatusLabel_SetText( this.tsStatus, status);
		}

		/// <summary>
		/// Set the status text.
		/// </summary>
		/// <param name="str"></param>
		public void tsStatus_SetText(string str)
		{
			// Invoke runs the assignment on the UI thread and waits for it, so worker threads can
			// call this directly.
			if (this.InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(()=> tsStatus.Text = str));
			}
			else
			{
				//直接書き出し
				tsStatus.Text = str;
			}
		}

		private void ToolStripStatusLabel_SetText(System.Windows.Forms.ToolStripStatusLabel ts, string str)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(()=> ts.Text = str));
			}
			else
			{
				//直接書き出し
				ts.Text = str;
			}
		}

		#region "Memory"
		/// <summary>
		/// Display the total memory.
		/// </summary>
		/// <param name="def"></param>
		private void SetTotalMem(string def = "")
		{
			string sMsg = "TotalMemory: ";
			// An empty def means the real memory figure from clsCommonUtil is shown; otherwise def
			// is shown as given.
			if (def.Length == 0)
			{
				sMsg += string.Format("{0} byte.", clsCommonUtil.getMemoryInfo());
			}
			else
			{
				sMsg += def;
			}
			// Outside debug mode the label is always set to empty, whatever was built above.
			if (!m_bDebug)
			{
				sMsg = "";
			}
			ToolStripStatusLabel_SetText(this.tsMem, sMsg);
		}

		#endregion

		#region " input file create the TextBox pair according to the button."

		/// <summary>
		/// Create the TextBox pair according to the button.
		/// </summary>
		/// <param name="btn"></param>
		/// <returns></returns>
		private System.Windows.Forms.TextBox GetPairedWithTextbox(System.Windows.Forms.Button btn)
		{
			System.Windows.Forms.TextBox txt = null;

			// The match is on the button's Name string, so renaming a button in the designer makes
			// this return null. Unlisted buttons also return null.
			switch (btn.Name)
			{
				case "btnMskImgBrowse":
					txt = txtMskImgFile;
					break;
				case "btnMskMaskBrowse":
					txt = txtMskMaskFile;
					break;
				case "btnCalImgBrowse":
					txt = txtCalImgFile;
					break;
				case "btnCalMaskBrowse":
					txt = txtCalMaskFile;
					break;
				case "btnAveInBrowse":
					txt = txtAveInputPath;
					break;
				case "btnAveMaskBrowse":
					txt = txtAveMaskFile;
					break;
				case "btnAveOutBrowse":
					txt = txtAveOutputPath;
					break;
			}
			return txt;
		}
		#endregion

		#region "Analysis"
		public void UpdateAnaPltList()
		{
		}


		#endregion

		#region "Calibration"
		private bool CheckAddCategoryFile(ref string retErr)
		{
			bool ret = true;

			retErr = "";
			// Fails only when the current detector has no image extension.
			if (m_stCalibrationDetector.sImgExtension.Length == 0)
			{
				ret = false;
				retErr = retErr + "- Please entry the detector setting.\r\n";
			}

			return ret;
		}

		/// <summary>
		/// Check the data loaded into the image area
		/// </summary>
		/// <param name="sImage"></param>
		/// <param name="sMask"></param>
		/// <param name="stDetector"></param>
		/// <param name="arrExt"></param>
		/// <param name="retErr"></param>
		/// <returns></returns>
		private bool CheckDrawImage(string sImage, string sMask, stSetDetector stDetector, string[] arrExt, ref string retErr)
		{
			bool ret = true;


			#region "Check the image file name that entered in the textbox."

			// retErr is appended to, never reset here, so the caller must start it empty.
			if (sImage.Length == 0)
			{
				retErr = retErr + "- Please enter the image file.\r\n";
				ret = false;
			}
			else
			{
				if (clsImgAggrPrj.clsCommonUtil.chkFileExists(sImage) == false)
				{
					retErr = retErr + "- The image file does not exist.\r\n";
					ret = false;
				}
			}

			if (sMask.Length > 0)
			{
				if (clsImgAggrPrj.clsCommonUtil.chkFileExists(sMask) == false)
				{
					retErr = retErr + "- The mask file does not exist.\r\n";
					ret = false;
				}
			}
			#endregion

			#region Check the setting of the detector.

			if (stDetector.sId == null)
			{
				retErr = retErr + "- Please select the detector name.\r\n";
				ret = false;
			}
			else
			{
				if (stDetector.sId.Length == 0)
				{
					retErr = retErr + "- Please select the detector name.\r\n";
					ret = false;
				}
			}

			if (stDetector.sModel == null)
			{
				retErr = retErr + "- Please select the detector model.\r\n";
				ret = false;
			}
			else
			{
				if (stDetector.sModel.Length == 0)
				{
					retErr = retErr + "- Please select the detector model.\r\n";
					ret = false;
				}
				else
				{
					// Width and height are only checked once a model is selected, so a missing
					// model yields one message instead of three.
					if (stDetector.lWidth <= 0)
					{
						retErr = retErr + "- Please enter the image width.\r\n";
						ret = false;
					}
					if (stDetector.lHeight <= 0)
					{
						retErr = retErr + "- Please enter the image height.\r\n";
						ret = false;
					}
				}
			}
			#endregion

			#region "Detector information and chaeck the image file."

			if (stDetector.sImgExtension == null)
			{
				retErr = retErr + "- Please select the file type.\r\n";
				ret = false;
			}
			else
			{
				if (stDetector.sImgExtension.Length == 0)
				{
					retErr = retErr + "- Please select the file type.\r\n";
					ret = false;
				}
				else
				{
					if (sImage.Length > 0)
					{
						var ext = clsImgAggrPrj.clsCommonUtil.getFileExtension(sImage);

						// The image file's extension is used as the regex pattern and searched for
						// inside the detector's extension text, so any substring match passes.
						if (System.Text.RegularExpressions.Regex.IsMatch(stDetector.sImgExtension, ext) == false)
						{
							retErr = retErr + "- Chose a different file type.\r\n";
							ret = false;
						}
					}
				}
			}
			#endregion
			return ret;
		}
		/// <summary>
		/// Check the contents of the Detector entry.
		/// </summary>
		/// <param name="retErr"></param>
		/// <returns>Is Ng?</returns>
		private bool CheckDetectorEntry(ref string retErr)
		{
			bool ret = true;

			// Returns true only when no check below failed; each failed check adds its own line to
			// retErr.
			retErr = "";

			// コンボボックスセレクトチェック
			if (cmbDetcName.SelectedIndex == -1)
			{
				retErr = retErr + "- Please select the detector name.\r\n";
				ret = false;
			}
			// Model
			if (cmbDetcModel.SelectedIndex == -1)
			{
				retErr = retErr + "- Please select the detector model.\r\n";
				ret = false;
			}
			else
			{
				// As in CheckDrawImage, size is checked only when a model is selected.
				if (ntbDetcWidth.Value <= 0)
				{
					retErr = retErr + "- Please enter the image width.\r\n";
					ret = false;
				}

				if (ntbDetcHeight.Value <= 0)
				{
					retErr = retErr + "- Please enter the image height.\r\n";
					ret = false;
				}
			}

			// File type
			if (cmbDetcFileType.SelectedIndex == -1)
			{
				retErr = retErr + "- Please select the file type.\r\n";
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Check the output folder to split after output is completed.
		/// </summary>
		/// <param name="retErr"></param>
		/// <returns></returns>
		private bool CheckDetcOutputEntry(ref string retErr)
		{
			bool ret = true;
			retErr = "";

			// Input file type
			if (m_stCalibrationDetector.sImgExtension.Length == 0)
			{
				retErr = retErr + "- Please select the Input file type.\r\n";
				ret = false;
			}
			// Input path
			var pathInput = txtDetcInput.Text.Trim();
			if (pathInput.Length == 0)
			{
				retErr = retErr + "- Please entry the Input path.\r\n";
				ret = false;
			}
			else
			{
				// Exists check
				if (clsImgAggrPrj.clsCommonUtil.chkDirExists(pathInput) == false)
				{
					ret = false;
					retErr = retErr + "- Input path does not exist.\r\n";
				}
				else
				{
					// target file
					this.GetDetcTargetFile(pathInput, m_stCalibrationDetector.sImgExtension);
					bool noFile = false;
					if (_arrDetcTargetFile == null)
					{
						noFile = true;
					}
					else if (_arrDetcTargetFile.Length == 0)
					{
						noFile = true;
					}
					if (noFile)
					{
						retErr = retErr + "- There is no target file in the specified folder.\r\n";
						ret = false;
					}
				}
			}
			// Output image type
			if (cmbDetcOutputFileType.SelectedIndex == -1)
			{
				retErr = retErr + "- Please select the output image extension.\r\n";
				ret = false;
			}
			else
			{
				// Output file
				var fileOutput = txtDetcOutput.Text.Trim();
				if (fileOutput.Length == 0)
				{
					retErr = retErr + "- Please entry the output file.\r\n";
					ret = false;
				}
				else
				{
					// Extension
					string extSel = DETECTOR_OUTPUT_IMAGE_EXTENSION[cmbDetcOutputFileType.SelectedIndex];
					// Dots are removed from the typed extension so that, for example, ".tif"
					// compares equal to a "tif" entry. The comparison is case-sensitive.
					string extEnt = clsImgAggrPrj.clsCommonUtil.getFileExtension(fileOutput);
					extEnt = extEnt.Replace(".", "");
					if (extSel.Equals(extEnt) == false)
					{
						retErr = retErr + "- The file extension is incorrect.\r\n";
						ret = false;
					}
				}
			}

			// Add/ave
			if (rdbDetcAdd.Checked == false && rdbDetcAve.Checked == false)
			{
				retErr = retErr + "- Please select the Output type[Ave/Add].\r\n";
				ret = false;
			}
			return ret;

		}




		#endregion

		#region "btn"
		/// <summary>
		///Show "Image output"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void prcOutputImageFile(object sender, System.EventArgs e)
		{
			Control ctl = (Control)sender;

			// Buttons are locked while the modal progress dialog runs bwOutputImage_DoWork, and
			// unlocked after it closes, whatever the result.
			LockBtn(false, false, false);

			var sMsg = "";
			var sStatus = "";
			var fm = new fmProgress("", this.bwOutputImage_DoWork);
			fm.Text = "Output image file";
			var dr = fm.ShowDialog(this);
			// Cancel means the user stopped the work and Abort means the worker failed with
			// fm.ErrMsg. Each result is only logged here, not shown in a message box.
			switch (dr)
			{
				case DialogResult.Cancel:
					sMsg = "Error: Outputing was interrupted.";
					CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
					break;
				case DialogResult.Abort:
					sMsg = "Error: " + fm.ErrMsg;
					CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
					break;
				case DialogResult.OK:
					sStatus = "Complete!";
					CLS_LOG.HandleMessage(sStatus, true, true, m_bDebug);
					break;
			}
			fm.Dispose();
			this.LockBtn(true, false, false);
		}

		/// <summary>
		/// Show "for save".
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="filter"></param>
		/// <param name="defext"></param>
		/// <param name="initfile"></param>
		private void SaveFile(object sender, System.EventArgs e, string filter, string defext = "", string initfile = "")
		{
			Control ctl = (Control)sender;
			string file = "";

			file = clsImgAggrPrj.clsGuiUtil.getSaveFile(filter, defext, "", "", initfile);

			string sMsg = "";
			string checkMsg = "";

			// An empty name means the save dialog was cancelled, and nothing happens.
			if (file.Length > 0)
			{
				// Only the file name part is validated; if it is rejected, the message is shown
				// and nothing is saved.
				if (clsImgAggrPrj.clsCommonUtil.chkSaveFile(clsImgAggrPrj.clsCommonUtil.getFileName(file), ref checkMsg) == false)
				{
					clsImgAggrPrj.clsCommonUtil.showMsg(checkMsg,emMsgType.Information);
					return;
				}

				switch (ctl.Name)
				{
					case "btnMskSave":
						LockBtn(false, false, false);
						// MSK_SAVE_FILE must be set before the dialog starts the worker.
						MSK_SAVE_FILE = file;
						var fm = new fmProgress("", this.bwSaveMask_DoWork);
						fm.Text = "Save MaskFile";
						var dr = fm.ShowDialog(this);
						switch (dr)
						{
							case DialogResult.OK:
								sMsg = "Complete!";
								// Project
								uclPict.IMG_PROCESS_ARR = new int[CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight][];

								for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight; i++)
								{
									uclPict.IMG_PROCESS_ARR[i] = new int[CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth];
								}
								uclPict.FLG_PROCESS = false;
								// "①calibration
								this.txtMskMaskFile.Text = file;
								//②Project change
								CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg = 1;
								CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile = file;

								//③True
								this.ckbAveMask.Checked = true;
								//④
								this.txtAveMaskFile.Text = file;
								// Redraws the mask view with the new file, as if the draw button
								// had been clicked.
								this.btnMskDraw_Click(this.btnMskDraw, e);
								break;
							case DialogResult.Cancel:
								// On Cancel or Abort sMsg stays empty, so only the log gets the
								// error and no message box appears.
								checkMsg = "Error: Saving was interrupted.";
								CLS_LOG.HandleMessage(checkMsg, true, true, m_bDebug);
								break;
							case DialogResult.Abort:
								checkMsg = "Error: " + fm.ErrMsg;
								CLS_LOG.HandleMessage(checkMsg, true, true, m_bDebug);

								break;
						}
						fm.Dispose();
						this.LockBtn(true, false, false);
						break;
					case "btnCalSave":
						sMsg = "Complete!";

						CLS_LOG.WriteOneLine("-->> SaveCalibrationData Start.", true);
						CLS_LOG.WriteOneLine("CalibrationFile: " + file, true);
						// On failure the "Complete!" text is replaced with the configuration
						// error, which is then shown to the user.
						if (CLS_SETUP.CLS_CONF_PRC.saveCalibration(file) == false)
						{
							sMsg = CLS_SETUP.CLS_CONF_PRC.ErrMsg;
							CLS_LOG.WriteOneLine("Err SaveCalibrationData.", true);
						}
						CLS_LOG.WriteOneLine("<<-- SaveCalibrationData End.", true);
						break;
				}


			}

			if (sMsg.Length > 0)
			{
				clsImgAggrPrj.clsCommonUtil.showMsg(sMsg, emMsgType.Information);
			}
		}

		#endregion

		#region " Common: Get Input folder "
		private void GetDetcTargetFile(string sInput, string sImgExt)
		{
			// 入出力先フォルダが同じ場所だと再度読まれたくないため。
			if (sInput.Equals(_sDetcBefInputPath))
			{
				return;
			}

			// From here on any early return leaves the list null, which CheckDetcOutputEntry
			// reports as "no target file".
			_arrDetcTargetFile = null;

			if (sInput.Length == 0)
			{
				return;
			}
			if (clsImgAggrPrj.clsCommonUtil.chkDirExists(sInput) == false)
			{
				return;
			}
			if (sImgExt.Length == 0)
			{
				return;
			}

			var msg = "";

			if (!_sDetcBefInputPath.Equals(sInput))
			{
				var arr = new List<string>();
				// The cached path is updated only when the listing succeeds, so a failed listing
				// is retried on the next call.
				if (clsImgAggrPrj.clsCommonUtil.getFileList(sInput, new string[] { sImgExt }, true, ref arr, ref msg))
				{
					_arrDetcTargetFile = arr.ToArray();
					_sDetcBefInputPath = sInput;
				}
			}
		}
		#endregion

		#region "Calibration:Draw Information screen."
		/// <summary>
		/// Calibrant different color and width   calibration画面
		/// </summary>
		/// <param name="centerX"></param>
		/// <param name="centerY"></param>
		/// <param name="wavelength"></param>
		/// <param name="distance"></param>
		/// <param name="pxWidth"></param>
		/// <param name="pxHeight"></param>
		/// <param name="horizontal"></param>
		/// <param name="vertical"></param>
		/// <returns></returns>

		private bool SetRangeInfo(double centerX, double centerY, double wavelength, double distance, double pxWidth, double pxHeight, double horizontal, double vertical)
		{
			var ret = false;

			// Wavelength、distance

			string msg = "";
			// Returns false without drawing when CheckCalibDrawRing fails; in all other cases it
			// returns true.
			if (this.CheckCalibDrawRing(ref msg) == false)
			{
				clsImgAggrPrj.clsCommonUtil.showMsg(msg, emMsgType.Information);
				return ret;
			}


			double px = centerX;
			double py = centerY;
			double lambda = wavelength;
			double len = distance;
			double pw = pxWidth;
			double ph = pxHeight;

			// Pixel pitch is averaged over width and height to turn a radius in mm into pixels.
			double avePitch = (pw + ph) / 2;

			double slopeH = horizontal;
			double slopeV = vertical;

			double rangeTT = 0.0;

			double theta0 = 0.0;


			double dR = 0.0; //2025/06/09 誤差をなくすためRでも計算
			double drX = 0.0;
			double range_Rs2 = 0.0;
			double range_Re2 = 0.0;
			double r_width = 0.0;


			// The list is cleared and then refilled through SetEnableCalibrantInfo. If nothing
			// enabled is added, no rings are drawn and the method still returns true.
			ARR_REFINE_CALI_D.Clear();
			this.SetEnableCalibrantInfo();
			uclPict.ARR_RANGERING.Clear();
			//初期値作成
			for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
			{
				if (ARR_REFINE_CALI_D[i].bEnable)
				{
					// D中心 [Å](The center value of the shading in menu)
					rangeTT = (Math.PI * 2.0) / ARR_REFINE_CALI_D[i].d;

					theta0 = Math.Asin((lambda * rangeTT) / (4.0 * Math.PI));

					dR = len * Math.Tan(2 * theta0); // mm

					// Convert mm to px
					drX = (dR ) / avePitch;

					// Same colour.
					r_width = ARR_REFINE_CALI_D[i].iWidth;
					// The ring band runs from -iWidth to +iWidth around the computed radius.
					range_Rs2 = -1.0 * r_width;
					range_Re2 = r_width;

					// Center
					PointF pt = new PointF((float)(px + this.uclPict.PBX_MAIN.MarginWidth), (float)(py + this.uclPict.PBX_MAIN.MarginHeight));
					double scale = 1;

					var slope = new clsSlopeCoordinate(pt, distance, pxWidth, pxHeight, scale, slopeH, slopeV);
					double angleX = slope.GetTwoTheta(dR);
					// degree rotation.
					int loopRotate = (int)Math.Round(360.0 / scale, 0, MidpointRounding.AwayFromZero);

					var pts = slope.GetCoordinateArr(drX, angleX / 2, loopRotate);
					this.uclPict.SetRangeRingInfo(px, py, drX, range_Rs2, range_Re2, slopeH, slopeV, pts);

				}
			}


			ret = true;

			return ret;
		}



		#endregion

		#region "Average"
		private void SetControlAveCounterFile(clsImgAggrPrj.clsFacility cFacility)
		{
			string[] befCtrlNo = null;

			clsGuiUtil.BeginUpdate(dgvCategory);

			// Column 3 values are saved before the counter-file lists are rebuilt, because the
			// rebuild can change them.
			befCtrlNo = new string[dgvCategory.Rows.Count];
			for (int i = 0; i < dgvCategory.Rows.Count; i++)
			{
				befCtrlNo[i] = "";
				if (dgvCategory.Rows[i].Cells[3].Value != null)
				{
					befCtrlNo[i] = dgvCategory.Rows[i].Cells[3].Value.ToString();
				}
			}

			// Counter file control
			this.dgvCategory_CounterFileSet();
			this.cmbAveCounterFile_SetItem();

			for (int i = 0; i < dgvCategory.Rows.Count; i++)
			{
				string entryNo = "";
				// A saved number is restored only if it still points into the new counter-file
				// list; otherwise the cell is blanked. For example, if the list shrinks from 5 to
				// 3, a row holding "4" is cleared.
				if (befCtrlNo[i].Length > 0)
				{
					if (CheckCounterFileNo(befCtrlNo[i]))
					{
						entryNo = befCtrlNo[i];
					}
				}
				dgvCategory.Rows[i].Cells[3].Value = entryNo;
			}


			clsGuiUtil.EndUpdate(this.dgvCategory);
			lblFileNum_SetText(this.lblCounterFileNum, m_arrCounterFile.Count, false);
			// An existing facility is kept; cFacility is only applied when none is set.
			if (m_cCategoryData.CheckFacility() == false)
			{
				m_cCategoryData.SetFacility(cFacility);
			}
			m_cCategoryData.SetCounterFileInfo(m_arrCounterFile.ToArray());

			SetCounterFileInTtp();
		}



		private double GetSub2Phi(double dConc, double dPsv)
		{
			// Returns 1 − conc·psv/1000. For example, conc 10 and psv 0.7 give 7/1000 = 0.007, so
			// the result is 0.993.
			double dSub2Phi = 0.0;

			double dsub = dConc * dPsv;
			double dsub_mlg = dsub / 1000.0;
			dSub2Phi = 1 - dsub_mlg;

			return dSub2Phi;

		}


		#endregion

		public Bitmap GetUnitIcon(Bitmap bmp, emProcessUnit emUnit)
		{
			System.Drawing.Bitmap bTemp = new System.Drawing.Bitmap(bmp);
			// For None the result is a copy of bmp. Otherwise a new 13×13 white sample with a
			// 2-wide edge in the unit's colour is returned.
			if (emUnit.Equals(emProcessUnit.None) == false)
			{
				System.Drawing.Color sEdge = Color.Empty;

				switch (emUnit)
				{
					case emProcessUnit.AllAverage:
						sEdge = COLOR_AVEALL_ICON;
						break;
					case emProcessUnit.Individual:
						sEdge = COLOR_INDIV_ICON;
						break;
				}

				bTemp = clsCommonUtil.getSampleBitmap(Color.White, sEdge, 13, 13, 2);
			}

			// The incoming bitmap is disposed here, so callers must not use it after this call.
			bmp.Dispose();
			bmp = null;
			System.GC.Collect();

			return bTemp;
		}

		private void vsbChb_Scroll(object sender, ScrollEventArgs e)
		{
			if (cmbCalibrant.SelectedIndex == -1)
			{
				return;
			}

			// Every D entry's back panel is moved out of view first; then five panels starting at
			// the scroll value are stacked at 0, H, 2H and so on. For example, Value 3 shows
			// panels 3 to 7.
			clsCalibrantItem cItem = CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant[cmbCalibrant.SelectedIndex];


			//Bり合わせ
			for (int i = 0; i < cItem.D.Count; i++)
			{
				myD_Backs[i].Top = 999;
			}

			//現在のスクロールバーの位置から表示する値を決定。
			for (int i = 0; i < 5; i++)
			{
				myD_Backs[vsbChb.Value + i].Top = BACKPANEL_HEIGHT * i;
			}

		}

		private void ChangeAverageListAll()
		{
			string av_name = "";
			int av_proc = 0;
			for (int i = 0; i < ARR_RANGE_LIST.Count; i++)
			{
				//Item
				clsImgAggrPrj.clsRangeSpecification range_item = ARR_RANGE_LIST[i];
				// The Process value is rebuilt from two grid check columns: column 2 adds 1 and
				// column 3 adds 2, so both checked gives 3. Column 4 gives the name.
				av_proc = 0;
				av_name = "";

				// Process
				if (dgvAveRangeList[2, i].Value != null)
				{
					if ((bool)dgvAveRangeList[2, i].Value)
					{
						av_proc += 1;
					}
				}
				// distribute
				if (dgvAveRangeList[3, i].Value != null)
				{
					if ((bool)dgvAveRangeList[3, i].Value)
					{
						av_proc += 2;
					}
				}
				// name
				if (dgvAveRangeList[4, i].Value != null)
				{
					av_name = dgvAveRangeList[4, i].Value.ToString();
				}
				range_item.Process = av_proc;
				range_item.Name = av_name;
				// Each item is written back at the same index, which keeps the list order and
				// count unchanged during the loop.
				ARR_RANGE_LIST.RemoveAt(i);
				ARR_RANGE_LIST.Insert(i, range_item);
			}
		}

		private bool CheckCounterFileNo(string sNo)
		{
			bool ret = false;
			int idx = 0;
			// Counter file numbers are 1-based. With 4 files, "1" to "4" pass, while "0", "5" and
			// non-numeric text fail.
			if (int.TryParse(sNo, out idx))
			{
				if (idx > 0 && idx <= m_arrCounterFile.Count)
				{
					ret = true;
				}
			}
			return ret;
		}

		private void ChangeAverageList(int idx, string path, List<string> arrInfo, List<string> arrFile)
		{
			path = clsCommonUtil.chkPathEnd(path);
			clsRangeSpecification vRange = null;
			// An idx equal to the list count means a new range is appended; any other idx replaces
			// the existing entry at that position.
			if (idx == ARR_RANGE_LIST.Count)
			{
				vRange = new clsRangeSpecification();
			}
			else
			{
				vRange = this.ARR_RANGE_LIST[idx];
			}

			// arrInfo uses the order built in EntryRange: number, process, name. An unparsable
			// number or process becomes 0.
			int No = 0;
			int.TryParse(arrInfo[0], out No);
			int av_proc = 0;
			int.TryParse(arrInfo[1], out av_proc);

			// Set
			vRange.Id = clsCommonUtil.getDisitNumPadding(No.ToString(), "0", 3);
			vRange.Process = av_proc;
			vRange.Name = arrInfo[2];

			// The file list is rebuilt from scratch, and files are numbered from "000" in
			// selection order.
			vRange.RangeItem.Clear();
			for (int i = 0; i < arrFile.Count; i++)
			{
				clsFileItem fItem = new clsFileItem();
				// No
				fItem.No = clsCommonUtil.getDisitNumPadding(i.ToString(), "0", 3);
				fItem.FileName = arrFile[i];
				vRange.RangeItem.Add(fItem);
			}

			if (idx == ARR_RANGE_LIST.Count)
			{
				// 新規追加
				ARR_RANGE_LIST.Add(vRange);
			}
			else
			{
				ARR_RANGE_LIST.RemoveAt(idx);
				ARR_RANGE_LIST.Insert(idx, vRange);

			}


			// 表示を新しくセット
			clsGuiUtil.BeginUpdate(this.tabMain);
			this.dgvAveRangeList_Set();

			// スクロールバーの位置調整
			int pos = 0;
			// Scrolls so the edited row sits about two rows below the top. For example, idx 5
			// makes row 3 the first visible row, while idx 0 to 2 show from the top.
			if (idx > 2)
			{
				pos = idx - 2;
			}
			this.dgvAveRangeList.FirstDisplayedScrollingRowIndex = pos;
			// "Line selection again
			this.dgvAveRangeList.Rows[idx].Selected = true;
			this.lstAveRangeItem_SetList(idx);

			clsGuiUtil.EndUpdate(this.tabMain);

		}


		private void SetAutorunMode(bool active)
		{
			// Every autorun-related control, timer and panel follows the single active flag, so
			// switching on and off are symmetric.
			CLS_SETUP.AUTORUN_ON = active;
			btnAveAuto_BackColorSet(active);
			this.LockBtn(!active, true, false);
			this.uclPlt.SetAutorunMode(active);
			this.tmAutoShow.Enabled = active;
			this.tmAuto.Enabled = active;
			this.pnlAuto.Visible = active;
			this.pnlAuto.Enabled = active;
			// Point monitoring is toggled only in the pick modes, and only when a remote helper
			// exists and CheckServerExe returns true.
			if (this.m_stAutorunInfo.emMode.Equals(emAutorunMode.PickAverage)
				|| this.m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract1)
				|| this.m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract3))
			{
				if (m_cRemote != null)
				{
					if (m_cRemote.CheckServerExe())
					{
						this.MonitorPointPick(active);

					}
				}
			}

		}
	}
}
