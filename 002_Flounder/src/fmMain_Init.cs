/*
 * Sets up the main form's calibration and averaging tabs and its three subtraction user controls,
 * and copies start-up data into the shared setup and form fields. SetCommonDataToConfig fills
 * CLS_SETUP, the debug flag, detector info, the counter file list and the category data from
 * _cStartInfo. form_load and ReflectForm both call it first, then run the Load methods for each
 * tab and each subtraction control's Load. ReflectForm also rebuilds the image operation object
 * before those loads and then sets _cStartInfo to null, so _cStartInfo must be set again before
 * SetCommonDataToConfig can run. Both entry points hold the default dark counter fields only while
 * the loads run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using clsImgAggrPrj;

namespace Flounder
{
	public partial class fmMain
	{
		/// <summary>
		/// Resets the calibration tab: detector labels go back to the placeholder text, numeric
		/// inputs get their ranges and precision, the refine options start disabled, and the
		/// parameter history is emptied.
		/// </summary>
		private void InitCalibration()
		{
			this.lblCalDetcName.ForeColor = COLOR_SETTING_STRING;
			this.lblCalDetcModel.ForeColor = COLOR_SETTING_STRING;
			this.lblCalDetcFileType.ForeColor = COLOR_SETTING_STRING;
			this.lblCalDetcName.Text = DEF_STR;
			this.lblCalDetcModel.Text = DEF_STR;
			this.lblCalDetcFileType.Text = DEF_STR;

			// Centre coordinates accept any decimal, positive or negative, with five decimal
			// places; only the two tilt boxes below are bounded, to -89..89.
			this.ntbCenterX.Maximum = (decimal)+decimal.MaxValue;
			this.ntbCenterX.Minimum = (decimal)-decimal.MaxValue;
			this.ntbCenterX.DecimalPlaces = 5;
			this.ntbCenterY.Maximum = (decimal)+decimal.MaxValue;
			this.ntbCenterY.Minimum = (decimal)-decimal.MaxValue;
			this.ntbCenterY.DecimalPlaces = 5;
			this.ntbHorizontal.Maximum = (decimal)89;
			this.ntbHorizontal.Minimum = (decimal)(-89);
			this.ntbHorizontal.DecimalPlaces = 5;
			this.ntbVertical.Maximum = (decimal)89;
			this.ntbVertical.Minimum = (decimal)(-89);
			this.ntbVertical.DecimalPlaces = 5;
			// The additive offsets accept 0 or more and start at 0; their DecimalPlaces is not
			// changed here.
			this.ntbD_Add.Maximum = (decimal)+decimal.MaxValue;
			this.ntbD_Add.Minimum = (decimal)0;
			this.ntbD_Add.Value = (decimal)0;
			this.ntbD_AddW.Maximum = (decimal)+decimal.MaxValue;
			this.ntbD_AddW.Minimum = (decimal)0;
			this.ntbD_AddW.Value = (decimal)0;
			this.ntbDistance.Maximum = (decimal)+decimal.MaxValue;
			this.ntbDistance.Minimum = (decimal)0;
			this.ntbDistance.DecimalPlaces = 5;
			this.ntbWaveLength.Maximum = (decimal)+decimal.MaxValue;
			this.ntbWaveLength.Minimum = (decimal)0;
			this.ntbWaveLength.DecimalPlaces = 5;
			// Sector count is limited to 0..Int32.MaxValue so that it fits an int, and it is reset
			// to CALIBRATION_SECTOR_DEF.
			this.ntbSector.Maximum = (decimal)Int32.MaxValue;
			this.ntbSector.Minimum = (decimal)0;
			this.ntbSector.Value = (decimal)CALIBRATION_SECTOR_DEF;

			this.pnlRefine.Location = new Point(152, 446);
			this.pnlCalBack.Width = 568;
			this.pnlCalBack.Height = 605;

			this.txtCalLoadFile.Text = "";
			this.grpRefTilts.Enabled = true;
			// The survey-point checkbox stays visible but is unchecked and disabled on every
			// reset, together with the display and redraw controls.
			this.ckbRefSurveyPoint.Enabled = false;
			this.ckbRefSurveyPoint.Checked = false;
			this.ckbRefSurveyPoint.Visible = true;
			this.ckbRefDisplay.Enabled = false;
			this.btnRefRedraw.Enabled = false;

			// m_bDebug drives both the visibility and the enabled state of the register button.
			this.btnRegist.Visible = m_bDebug;
			this.btnRegist.Enabled = m_bDebug;

			// The grid and ARR_PARAM_HISTORY are cleared together so that the displayed rows and
			// the backing list stay in step.
			DgvClear(dgvCalParamHistory);
			ARR_PARAM_HISTORY.Clear();

			SetMatch((double)0, true); // init
			this.lblCalMatch.Visible = true;

			this.ttpBtn.SetToolTip(this.btnCalImgBrowse, "Browse");
			this.ttpBtn.SetToolTip(this.btnCalMaskBrowse, "Browse");
		}
		/// <summary>
		/// Builds m_stArrAvePixPitch, the list of 1/n pitch fractions, from a comma-separated
		/// string. A non-negative number sets the top n, and each negative number -k removes 1/k.
		/// </summary>
		private void InitAveCmbMulti(string sPitch)
		{
			string[] sEach = sPitch.Split(',');

			List<int> listDevalue = new List<int>();
			listDevalue.Clear();
			// Stays -1 when no non-negative number is parsed; the array is then empty.
			int iMax = (-1);
			// Entries that do not parse as integers are ignored, and TryParse accepts surrounding
			// spaces, so "8, -3" parses both. A later non-negative entry replaces an earlier one,
			// so "8,4" gives n = 4.
			for (int i = 0; i < sEach.Length; i++)
			{
				int iEach = (-1);
				if (Int32.TryParse(sEach[i], out iEach))
				{
					if (iEach < 0) listDevalue.Add(iEach);
					else iMax = iEach;
				}
			}

			// Sizes the array as the highest non-negative entry minus the count of distinct negative
			// entries within 1..max. Example: "8,-3,-5" gives 8 - 2 = 6 slots (1/1, 1/2, 1/4, 1/6, 1/7, 1/8).
			m_stArrAvePixPitch = new stComboInfo[Math.Max(0, iMax - listDevalue.Select(v => -v).Where(v => v >= 1 && v <= iMax).Distinct().Count())];

			int iIdx = 0;
			// For each n from 1 to iMax, the inner loop counts the excluded values that differ
			// from n, and the fraction is added only when none matched. With "8,-3,-5", n = 3
			// breaks at k = 0 and is skipped, while n = 4 passes both entries and is added as "1 /
			// 4" = 0.25.
			for (int iCurr = 0; iCurr < iMax; iCurr++)
			{
				int iCnt = 0;
				for (int k = 0; k < listDevalue.Count; k++)
				{
					int iAbs = (int)(Math.Abs(listDevalue[k]));
					if (iCurr + 1 == iAbs) break;
					iCnt++;
				}
				if (iCnt >= listDevalue.Count)
				{
					m_stArrAvePixPitch[iIdx] = new stComboInfo();
					m_stArrAvePixPitch[iIdx].sName = "1 / " + (iCurr + 1).ToString();
					m_stArrAvePixPitch[iIdx].dValue = (double)1 / (iCurr + 1);
					iIdx++;
				}
			}
			return;
		}
		/// <summary>
		/// Resets the averaging tab: selection combos are cleared with no selection and path boxes
		/// emptied. Numeric factors get their ranges and defaults, the factor and file options are
		/// unchecked with their panels disabled, the dark-file state is cleared and the category
		/// grid is rebuilt.
		/// </summary>
		private void InitAveraging()
		{
			// Init Setting
			this.lblCounterFileNum.ForeColor = COLOR_SETTING_STRING;   // Text Color Change

			this.cmbFacility.Items.Clear();
			this.cmbFacility.Text = DEF_STR;
			cmbSelectIndex(this.cmbFacility, -1);

			this.cmbAveCounterFile.Items.Clear();
			this.cmbAveCounterFile.Text = DEF_STR;
			cmbSelectIndex(this.cmbAveCounterFile, -1);

			this.cmbNormCol.Text = DEF_STR;
			this.cmbNormCol.Items.Clear();
			cmbSelectIndex(this.cmbNormCol, -1);

			DgvClear(this.dgvAveRangeList);
			this.lstAveRangeItem.Items.Clear();

			lblFileNum_SetText(this.lblAveFileNum, 0, true);
			this.txtAveInputPath.Text = "";
			this.ckbAveMask.Checked = false;
			this.pnlAveMaskFile.Enabled = false;
			this.txtAveMaskFile.Text = "";

			this.ckbPrcAllIndiv.Checked = false;
			this.ckbPrcAllAve.Checked = false;

			this.ckbAveThreshold.Checked = false;
			// The threshold input is enabled only while its checkbox is checked, so both start off
			// together.
			this.ntbAveThreshold.Enabled = this.ckbAveThreshold.Checked;

			this.cmbAveOutCol.Text = DEF_STR;
			cmbSelectIndex(this.cmbAveOutCol, -1);
			this.txtAveOutputPath.Text = "";

			this.lblAveHSampleThickness.Text = "Sample\r\nThickness [cm]";

			this.ntbAveAbsAverage.Maximum = (decimal)+decimal.MaxValue;
			this.ntbAveAbsAverage.Minimum = (decimal)-decimal.MaxValue;
			this.ntbAveAbsAverage.DecimalPlaces = 0;
			this.ntbAveAbsAverage.Value = (decimal)0;
			// Multiplier and use factor default to 1 and sample thickness to 0.1 cm, all with
			// seven decimal places and no sign limit.
			this.ntbMultipleFactor.Maximum = (decimal)+decimal.MaxValue;
			this.ntbMultipleFactor.Minimum = (decimal)-decimal.MaxValue;
			this.ntbMultipleFactor.DecimalPlaces = 7;
			this.ntbMultipleFactor.Value = (decimal)1;
			this.ntbSampleThickness.Maximum = (decimal)+decimal.MaxValue;
			this.ntbSampleThickness.Minimum = (decimal)-decimal.MaxValue;
			this.ntbSampleThickness.DecimalPlaces = 7;
			this.ntbSampleThickness.Value = (decimal)0.1;
			this.ntbUseFactor.Maximum = (decimal)+decimal.MaxValue;
			this.ntbUseFactor.Minimum = (decimal)-decimal.MaxValue;
			this.ntbUseFactor.DecimalPlaces = 7;
			this.ntbUseFactor.Value = (decimal)1;
			this.ntbAveThreshold.Maximum = (decimal)+decimal.MaxValue;
			this.ntbAveThreshold.Minimum = (decimal)0;
			this.ntbAveThreshold.DecimalPlaces = 3;
			this.ntbAveThreshold.Value = (decimal)0;
			this.rdbUseFactor.Checked = false;
			this.pnlUseFactor.Enabled = false;
			// The file option and the normalise option are moved to fixed positions on each reset,
			// 26 pixels apart vertically.
			this.rdbUseFile.Top = 38;
			this.rdbUseFile.Left = 13;
			this.rdbUseFile.Checked = false;
			this.grpUseFile.Enabled = false;
			this.ckbNormlize.Top = 64;
			this.ckbNormlize.Left = 13;
			this.ckbNormlize.Checked = false;
			this.grpAveNormlize.Enabled = false;

			this.ckbPrcAllIndiv.Checked = false;
			this.ckbPrcAllAve.Checked = false;
			this.pnlPrcAllAve.Enabled = false;
			this.txtPrcAllAve.Text = "";

			this.cmbSubDark.Items.Clear();
			// The dark subtraction combo is refilled from CMBITEM_SUBDARK and starts on its first
			// entry.
			this.cmbSubDark.Items.AddRange(CMBITEM_SUBDARK);
			cmbSelectIndex(this.cmbSubDark, 0);

			this.dgvAveRangeList.Columns[2].Resizable = DataGridViewTriState.False;
			this.dgvAveRangeList.Columns[3].Resizable = DataGridViewTriState.False;
			this.dgvAveRangeList.ScrollBars = System.Windows.Forms.ScrollBars.None; // instead setting col:3 to false

			// The dark file list and the average are reset together, before ctrlAveDark_SetEnabled
			// runs further down.
			m_arrDarkFile.Clear();
			m_dDarkCountAverage = (-1);			// invalid

			ttpBtn.SetToolTip(this.ntbSampleThickness, "Samp. Thickness [cm]");
			ttpBtn.SetToolTip(this.ntbMultipleFactor, "Multiplier");

			// Columns 0 to 4 get a fixed width, and all of them are read-only except column 3,
			// which holds the counter combo filled below.
			dgvCategory_Init();
			this.dgvCategory.AutoGenerateColumns = false;
			this.dgvCategory.Columns[1].Resizable = DataGridViewTriState.False;
			this.dgvCategory.Columns[1].ReadOnly = true;
			this.dgvCategory.Columns[0].Resizable = DataGridViewTriState.False;
			this.dgvCategory.Columns[0].ReadOnly = true;
			this.dgvCategory.Columns[2].Resizable = DataGridViewTriState.False;
			this.dgvCategory.Columns[2].ReadOnly = true;
			this.dgvCategory.Columns[4].Resizable = DataGridViewTriState.False;
			this.dgvCategory.Columns[4].ReadOnly = true;
			this.dgvCategory.Columns[3].Resizable = DataGridViewTriState.False;
			this.dgvCategory.Columns[3].ReadOnly = false;
			this.dgvCategory.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dgvCategory_Set();
			DgvClearSelection(dgvCategory);

			// Counter combo items come from m_arrCounterFile, which SetCommonDataToConfig clears
			// and refills from the config's counter files.
			string[] arrPath = clsGuiUtil.getCounterCmbItemArr(m_arrCounterFile.ToArray());
			clsGuiUtil.dgv_setCmbItem(dgvCategory, arrPath, 3, "Counter", 50, COLOR_DGV_COUNTER_NON);

			this.lstImageFile.Items.Clear();

			ctrlAveDark_SetEnabled();

			// View向け
			this.pnlAveBack.Width = 568;
			this.pnlAveBack.Height = 605;

			this.ttpBtn.SetToolTip(this.btnAveInBrowse, "Browse");
			this.ttpBtn.SetToolTip(this.btnAveMaskBrowse, "Browse");
			this.ttpBtn.SetToolTip(this.btnAveOutBrowse, "Browse");

			lblFileNum_SetText(this.lblCounterFileNum, 0, true);

			this.cmbAveMulti.Text = DEF_STR;
			cmbSelectIndex(this.cmbAveMulti, -1);

			this.lblAvePixcel.Text = DEF_STR;
			this.lblAvePitch.Text = "1.00000";
			// The pitch label and the multiplier combo are placed left to right after the pixel
			// label using each control's current width. A width change on an earlier control
			// therefore shifts the later ones, and the combo keeps a 15-pixel gap.
			this.lblAvePitch.Left = this.lblAvePixcel.Left + this.lblAvePixcel.Width;
			this.cmbAveMulti.Left = this.lblAvePitch.Left + this.lblAvePitch.Width + 15;
			
			// The point-pick viewer state panel is shown only in debug mode.
			this.pnlPointPickViewerState.Visible = m_bDebug;

			this.lblAutoPid.Text = DEF_STR;
			this.lblAutoUri.Text = DEF_STR;
			this.lblAutoPid.ForeColor = COLOR_SETTING_STRING;   // Text Color Change
			this.lblAutoUri.ForeColor = COLOR_SETTING_STRING;   // Text Color Change
		}
		/// <summary>
		/// Each subtraction control is hidden while Init runs, placed at the top-left of its
		/// container, then shown again.
		/// </summary>
		private void InitSubtraction_1()
		{
			this.uclSub1.Visible = false;
			this.uclSub1.Init(this, this.uclPlt, CLS_SETUP, CLS_LOG, m_bDebug);
			this.uclSub1.Left = 0;
			this.uclSub1.Top = 0;
			this.uclSub1.Visible = true;
		}
		private void InitSubtraction_2()
		{
			this.uclSub2.Visible = false;
			// Unlike Sub1, Sub2 and Sub3 receive the category data and the counter file list by
			// ref, so their Init can reassign the form's own fields.
			this.uclSub2.Init(this, this.uclPlt, CLS_SETUP, CLS_LOG, m_bDebug, ref m_cCategoryData, ref m_arrCounterFile);
			this.uclSub2.Left = 0;
			this.uclSub2.Top = 0;
			this.uclSub2.Visible = true;
		}
		private void InitSubtraction_3()
		{
			this.uclSub3.Visible = false;
			this.uclSub3.Init(this, this.uclPlt, CLS_SETUP, CLS_LOG, m_bDebug, ref m_cCategoryData, ref m_arrCounterFile);
			this.uclSub3.Left = 0;
			this.uclSub3.Top = 0;
			this.uclSub3.Visible = true;
		}
		/// <summary>
		/// Copies start-up data from _cStartInfo into the shared setup and the form state, so
		/// _cStartInfo must be non-null; ReflectForm sets it to null when it finishes.
		/// </summary>
		public void SetCommonDataToConfig()
		{
			CLS_SETUP.CLS_CONF_PRC = _cStartInfo.Prc.Clone();
			this._cSys = _cStartInfo.Sys.Clone();
			m_iPid = _cStartInfo.PID;
			m_sProcessName = _cStartInfo.ProcessName;
			// log
			CLS_LOG = _cStartInfo.Log;
			LOGMODE = _cStartInfo.LogOn;

			LINKAGE_EXTERNAL_EXE = _cStartInfo.LinkageExe;
			_iTotalLogicalProcessor = _cSys.TotalLogicalProcessor;
			// DEBUG
			if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.Debug.Length > 0)
			{
				int iDebug = (-1);
				if (Int32.TryParse(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.Debug, out iDebug))
				{
					if (iDebug > 0) m_bDebug = true;
				}
			}
			else m_bDebug = false;

			// 検出器情報
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType.Length > 0)
			{
				m_stCalibrationDetector.sId = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType;
				m_stCalibrationDetector.dPxWidth = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth;
				m_stCalibrationDetector.dPxHeight = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight;
			}
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType.Length > 0)
			{
				m_stCalibrationDetector.sModel = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType;
				m_stCalibrationDetector.lWidth = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth;
				m_stCalibrationDetector.lHeight = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight;
			}
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension.Length > 0)
			{
				m_stCalibrationDetector.sImgExtension = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension;
			}
			// Air CountFile
			this.m_arrCounterFile.Clear();
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles != null)
			{
				if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count > 0)
				{
					for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
					{
						m_arrCounterFile.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File);
					}
				}
			}

			// Everything below runs only when a facility id is configured. Otherwise the names,
			// the category data and the Air, Cell and Background objects keep their previous
			// values.
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId.Length > 0)
			{
				this.FacilityName = "";
				clsFacility fInfo = new clsFacility();
				// FacilityName stays empty when the id lookup fails; fInfo is then the newly
				// created default, which SetFacility may still receive.
				if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId, emFacilitySearch.Id, ref fInfo)) this.FacilityName = fInfo.Name;

				clsCounterFile pCf = null;
				this.Col0Name = "";
				this.Col1Name = "";
				// Col0Name and Col1Name are looked up by counter number and stay empty when the
				// column is unset or the lookup fails.
				if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0.Length > 0)
				{
					pCf = null;
					if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0, emCounterFileSearch.Counter_No, ref pCf)) this.Col0Name = pCf.Name;
				}
				if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1.Length > 0)
				{
					pCf = null;
					if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1, emCounterFileSearch.Counter_No, ref pCf)) this.Col1Name = pCf.Name;
				}

				// The facility is passed to the category data only when CheckFacility returns
				// false.
				if (!m_cCategoryData.CheckFacility())
				{
					m_cCategoryData.SetFacility(fInfo);
				}

				// SetCounterFileInfo is timed, and the elapsed milliseconds are logged through
				// HandleMessage with the debug flag.
				System.Diagnostics.Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

				m_cCategoryData.SetCounterFileInfo(m_arrCounterFile.ToArray());

				stopWatch.Stop();
				String strMessage = string.Format("--> m_cCategoryData.SetCounterFileInfo: {0}ms", stopWatch.ElapsedMilliseconds);
				CLS_LOG.HandleMessage(strMessage, false, m_bDebug, m_bDebug);
				stopWatch = null;

				if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories != null)
				{
					if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Count > 0)
					{
						for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.Count; i++)
						{
							// Each configured category becomes a clsCategoryDataInfo. Its type
							// gives the category name, its counter number resolves to a counter
							// file path and its files are copied in. The info and the counter file
							// are then stored under that category name.
							clsCategoryDataInfo cInfo = new clsCategoryDataInfo(null);
							cInfo.Category = m_cCategoryData.GetCategoryToString(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories[i].Type);
							cInfo.CounterNo = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories[i].CounterNo;
							cInfo.CounterFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.getCounterFilePath(cInfo.CounterNo);
							cInfo.SetFile(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories[i].File.ToArray());
							m_cCategoryData.SetCategoryDataInfo(cInfo.Category, cInfo, 0);
							m_cCategoryData.SetCounterFile(cInfo.Category, cInfo.CounterNo, cInfo.CounterFile);
						}
					}
				}

				// Air
				this.Air = new clsSubtractFile();
				if ((CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air != null))
				{
					this.Air.File = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.File;
					this.Air.Conc = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Conc;
					this.Air.Multi = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Multi;
				}

				// Cell
				this.Cell = new clsSubtractFile();
				if ((CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell != null))
				{
					this.Cell.File = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.File;
					this.Cell.Conc = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Conc;
					this.Cell.Multi = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Multi;
				}

				// Background
				this.Background = new clsSubtractFile();
				if ((CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background != null))
				{
					this.Background.File = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.File;
					this.Background.Conc = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Conc;
					this.Background.Multi = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Multi;
				}
			}
		}

		/// <summary>
		/// Configures the shared state, then fills the tabs and the subtraction controls in order.
		/// When LOGMODE is false it shows a message and opens the config setting form. Any
		/// exception is logged and stops the remaining loads.
		/// </summary>
		public void form_load()
		{
			try
			{
				this.SetCommonDataToConfig();

				// A new DefaultTraceListener is added on each call.
				Trace.Listeners.Add(new DefaultTraceListener());
				
				// 【Setting】【Averaging Image Files】DARK 取得
				string sDefDarkCntNo = "";
				// The default dark counter number and file are read from the category data that
				// SetCommonDataToConfig has just filled, so that call must come first.
				this._sDefAveDarkCounterNo = this.m_cCategoryData.DarkData.CounterNo;
				this._sDefAveDarkCounterFile = this.GetCounterFile(this._sDefAveDarkCounterNo, ref sDefDarkCntNo);

				this.LoadDetector();
				this.LoadMask();
				this.LoadInput();
				this.LoadCalibration();
				this.LoadAveraging();
				this.uclSub1.Load();
				this.uclSub2.Load();
				this.uclSub3.Load();

				if (!LOGMODE)
				{
					string sMsg = "Please review the [Config setting] form.";
					clsCommonUtil.showMsg(sMsg, 0);
					configSettingToolStripMenuItem_Click(null, null);
				}
			}
			catch (Exception exc)
			{
				string sMsg = "";
				sMsg = "Err form_load: " + exc.Message;
				CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
			}

			// These fields are cleared after the try whether or not loading failed, so the dark
			// defaults are set only while the Load calls run.
			this._sDefAveDarkCounterNo = "";
			this._sDefAveDarkCounterFile = "";

			return;
		}
		/// <summary>
		/// Runs the same loading sequence as form_load with form updates suspended and a status
		/// message shown. It also refreshes the facility in Sub2 and Sub3, adds a debug suffix to
		/// the title, sets up the menu and creates new image display and image operation objects.
		/// </summary>
		public void ReflectForm()
		{
			try
			{
				clsGuiUtil.BeginUpdate(this);

				tsStatus_SetText("Reflecting the acquired data on the screen...");

				this.SetCommonDataToConfig();
				this.uclSub2.SetFacility();
				this.uclSub3.SetFacility();

				// 【Setting】【Averaging Image Files】DARK 取得
				string sDefDarkCntNo = "";
				this._sDefAveDarkCounterNo = this.m_cCategoryData.DarkData.CounterNo;
				this._sDefAveDarkCounterFile = this.GetCounterFile(this._sDefAveDarkCounterNo, ref sDefDarkCntNo);

				string sDebugStr = "";
				// The suffix is appended to the current title, for example " - DEBUG [PID: 1234]".
				if (m_bDebug) sDebugStr = string.Format(" - DEBUG [PID: {0}]", this._cStartInfo.PID);
				this.Text = this.Text + sDebugStr;

				this.InitControlMenu();

				// The image objects are created before the Load calls because LoadMask and
				// LoadCalibration read CLS_SETUP.CLS_IMG_OPE.ImageObjectList.
				this.PBX_IMG = new clsShowImg(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.ImgMarginWidth, CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.ImgMarginHeight);

				CLS_SETUP.CLS_IMG_OPE = new clsImgAggr(CLS_SETUP.CLS_CONF_PRC, m_bDebug, null);

				this.LoadDetector();
				this.LoadMask();
				this.LoadInput();
				this.LoadCalibration();
				this.LoadAveraging();

				this.uclSub1.Load();
				this.uclSub2.Load();
				this.uclSub3.Load();

				if (!LOGMODE)
				{
					string sMsg = "Please review the [Config setting] form.";
					clsCommonUtil.showMsg(sMsg, 0);
					configSettingToolStripMenuItem_Click(null, null);
				}
			}
			catch (Exception exc)
			{
				string sMsg = "";
				sMsg = "Err form_load: " + exc.Message;
				CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
			}

			// The statements after the catch run on both paths: the status text is cleared, the
			// buttons are set, _cStartInfo is released, _bLoadConf is set and form updates resume.
			this._sDefAveDarkCounterNo = "";
			this._sDefAveDarkCounterFile = "";
			tsStatus_SetText("");
			LockBtn(true, false, false);

			this._cStartInfo = null;
			this._bLoadConf = true;

			clsGuiUtil.EndUpdate(this);

			return;
		}
	}
}
