/*
 * Enables and disables groups of form controls on the calibration, mask, detector and averaging
 * tabs, using Invoke to marshal the changes onto the UI thread when a call comes from another
 * thread. The validation methods check the calibration, ring-drawing, refinement and averaging
 * inputs. Each one appends a "- ..." line to a ref error string for every problem it finds and
 * returns false if any check failed, so a caller can show all problems at once. The autorun helper
 * copies the autorun state and the subtract-file settings into the shared CLS_SETUP configuration
 * and then calls SetConfigCategoryData. SaveMaskData runs inside a BackgroundWorker and writes the
 * mask of the first loaded image to a text file row by row, reporting progress and stopping early
 * on cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using clsImgAggrPrj;
using clsImgAggrPrj.Math;
using System.Xml.Serialization;

using FileTypeInfo = clsImgAggrPrj.clsFileTypeInfo;
using Detector = clsImgAggrPrj.clsDetector;
using CLS_DLG = clsImgAggrPrj.clsDialogs;
using Rangespec = clsImgAggrPrj.clsRangeSpecification;
using Scale = clsImgAggrPrj.emCalibrantScale;
using NormParam = clsImgAggrPrj.clsNormalizationParam;
using FacilitySearch = clsImgAggrPrj.emFacilitySearch;
using clsImgAggrPrj;
using ScaleCvt = clsImgAggrPrj.clsScaleUnit.emUnit;


namespace Flounder
{
	public partial class fmMain : clsInvisibleForm
	{
		//===================================================================
		//  For AutoRun [EI]
		//===================================================================
		private void SetConfigAutorunSetting(string[] arrCounterFile
				, string sFacilityId, string sCol0Id, string sCol1Id)
		{
			// The three NoPick modes do not use a point, so dPoint is forced to 0.0 before it is
			// copied into the configuration below. The other modes keep the point as it was set.
			if ( m_stAutorunInfo.emMode.Equals( emAutorunMode.NoPickAverage )
					|| m_stAutorunInfo.emMode.Equals( emAutorunMode.NoPickSubtract1 ) 
					|| m_stAutorunInfo.emMode.Equals( emAutorunMode.NoPickSubtract3 ) )
			{
				m_stAutorunInfo.dPoint = 0.0;
			}

			// In both average modes the output folder and conversion factor are cleared, so the
			// configuration receives "" and 0.0 for them whatever was entered.
			if ( m_stAutorunInfo.emMode.Equals( emAutorunMode.NoPickAverage )
				|| m_stAutorunInfo.emMode.Equals( emAutorunMode.PickAverage ) )
			{
				m_stAutorunInfo.sOutputPath = "";
				m_stAutorunInfo.dConversionFactor = 0.0;
			}

			// The mode and the conversion factor type are stored as their integer enum values, so
			// reading them back needs the matching cast.
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Mode = (int)m_stAutorunInfo.emMode;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Point = m_stAutorunInfo.dPoint;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.RefinePrefix = m_stAutorunInfo.sPrefix;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.OutputFolder = m_stAutorunInfo.sOutputPath;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.SampleCounterNo = m_stAutorunInfo.sSampleCounterNo;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = m_stAutorunInfo.dConversionFactor;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType = (int)m_stAutorunInfo.emConversionFactorType;

			// Each subtract entry is rebuilt as a new clsSubtractFile from the File, Conc and
			// Multi of the Air, Cell and Background members. The configuration therefore holds its
			// own objects, not the members themselves.
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air = new clsSubtractFile(Air.File, Air.Conc, Air.Multi);
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell = new clsSubtractFile(Cell.File, Cell.Conc, Cell.Multi);
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background = new clsSubtractFile(Background.File, Background.Conc, Background.Multi);

			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId = sFacilityId;
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0 = sCol0Id;			//VP999.08.330
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1 = sCol1Id;

			//---- COUNTER FILE ----
			CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles = new List<clsCounterFileItem>(GetCounterFileList(m_arrCounterFile.ToArray()));
			// This runs only after the counter files, facility and column IDs have been assigned
			// above.
			SetConfigCategoryData();
		}

		//===================================================================
		//  COMMON FUNCTION GROUP
		//===================================================================
		//*******************************************************************
		// Mold Control - Lock       [CalibInfo]
		//*******************************************************************
		private void LockCalControl(bool bEnable)
		{
			// When called off the UI thread, each property change goes through its own synchronous
			// Invoke; otherwise the controls are set directly. Both branches touch the same ten
			// controls, plus btnRegist in debug mode. A control added to one branch must also be
			// added to the other.
			if (this.InvokeRequired)
			{
				Invoke((MethodInvoker)(() => grpCalBC.Enabled = bEnable));		//VP00AB.11.520
				Invoke((MethodInvoker)(() => ckbRefBC.Enabled = bEnable));
				Invoke((MethodInvoker)(() => grpCalWLSD.Enabled = bEnable));
				Invoke((MethodInvoker)(() => ckbRefWL.Enabled = bEnable));
				Invoke((MethodInvoker)(() => grpRefTilts.Enabled = bEnable));		//VP00AB.11.520
				Invoke((MethodInvoker)(() => ckbRefTilts.Enabled = bEnable));
				Invoke((MethodInvoker)(() => grpCalCalibrant.Enabled = bEnable));		//VP00AB.11.520
				Invoke((MethodInvoker)(() => pnlRefine.Enabled = bEnable));
				Invoke((MethodInvoker)(() => pnlParamHistory.Enabled = bEnable));
				Invoke((MethodInvoker)(() => btnCalSave.Enabled = bEnable));
				// btnRegist is touched only when m_bDebug is set. In normal runs its state is left
				// unchanged.
				if (m_bDebug)
				{
					Invoke((MethodInvoker)(() => btnRegist.Enabled = bEnable));
				}
			}
			else
			{
				grpCalBC.Enabled = bEnable;									//VP00AB.11.520
				ckbRefBC.Enabled = bEnable;
				grpCalWLSD.Enabled = bEnable;
				ckbRefWL.Enabled = bEnable;
				grpRefTilts.Enabled = bEnable;								//VP00AB.11.520
				ckbRefTilts.Enabled = bEnable;
				grpCalCalibrant.Enabled = bEnable;							//VP00AB.11.520
				pnlRefine.Enabled = bEnable;
				pnlParamHistory.Enabled = bEnable;
				if (m_bDebug)
				{
					btnRegist.Enabled = bEnable;
				}
				btnCalSave.Enabled = bEnable;
			}
		}


		//*******************************************************************
		// Mold Control - Lock
		//*******************************************************************
		public void LockBtn(bool flg, bool auto, bool other)
		{
			if (m_bDebug)
			{
			}

			if (CLS_SETUP.CLS_IMG_OPE != null)
			{
				if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null)
				{
					if (this.InvokeRequired)
					{
						Invoke((MethodInvoker)(() => btnMskSave.Enabled = flg));
					}
					else
					{
						btnMskSave.Enabled = flg;
					}
				}
			}


			// flg sets the enabled state of the detector, mask, calibration file/setting/detector,
			// refine, history and averaging controls together. The auto and other parameters only
			// affect the steps after this block.
			if (this.InvokeRequired)
			{
				Invoke((MethodInvoker)(() => grpDetc.Enabled = flg));
				Invoke((MethodInvoker)(() => btnDetcSet.Enabled = flg));
				Invoke((MethodInvoker)(() => btnMskSave.Enabled = flg));
				Invoke((MethodInvoker)(() => grpMsk.Enabled = flg));
				Invoke((MethodInvoker)(() => btnCalSave.Enabled = flg));
				Invoke((MethodInvoker)(() => grpCalFile.Enabled = flg));
				Invoke((MethodInvoker)(() => grpCalSetting.Enabled = flg));
				Invoke((MethodInvoker)(() => grpCalDetector.Enabled = flg));
				Invoke((MethodInvoker)(() => pnlRefine.Enabled = flg));
				Invoke((MethodInvoker)(() => pnlParamHistory.Enabled = flg));
				if (m_bDebug)
				{
					Invoke((MethodInvoker)(() => btnRegist.Enabled = flg));
				}

				//-------------------------
				//  Averaging
				//-------------------------
				Invoke((MethodInvoker)(() => btnAveRun.Enabled = flg));
				Invoke((MethodInvoker)(() => grpAveInput.Enabled = flg));
				Invoke((MethodInvoker)(() => grpAveOutput.Enabled = flg));
				Invoke((MethodInvoker)(() => grpI_pUnit.Enabled = flg));
				Invoke((MethodInvoker)(() => uclSub1.Enabled = flg));
				Invoke((MethodInvoker)(() => uclSub2.Enabled = flg));
				Invoke((MethodInvoker)(() => uclSub3.Enabled = flg));
			}
			else
			{
				grpDetc.Enabled = flg;
				btnDetcSet.Enabled = flg;
				btnMskSave.Enabled = flg;
				grpMsk.Enabled = flg;
				btnCalSave.Enabled = flg;
				grpCalFile.Enabled = flg;
				grpCalSetting.Enabled = flg;
				grpCalDetector.Enabled = flg;
				pnlRefine.Enabled = flg;
				pnlParamHistory.Enabled = flg;
				if (m_bDebug)
				{
					btnRegist.Enabled = flg;
				}

				//-------------------------
				//  Averaging
				//-------------------------
				btnAveRun.Enabled = flg;
				grpAveInput.Enabled = flg;
				grpAveOutput.Enabled = flg;
				grpI_pUnit.Enabled = flg;//VP999.17.320
				uclSub1.Enabled = flg;
				uclSub2.Enabled = flg;
				uclSub3.Enabled = flg;


			}

			if (m_bDebug)
			{
				if (this.InvokeRequired)
				{
					Invoke((MethodInvoker)(() => btnRegist.Enabled = flg));
				}
				else
				{
					btnRegist.Enabled = flg;
				}
			}

			//---- average ----
			dgvCategory_SetEnable(flg);
			lstImageFile_SetEnable(flg);
			ctrlAveDark_SetEnabled();

			// When other is false, the category data is pushed to the averaging tab only if
			// rdbUseDark is checked and GetDarkCountAverage returns true. When other is true, it
			// is pushed unconditionally. Both paths pass null as the first argument.
			if (other == false)
			{
				bool bWk = false;
				//--- Average Dark ---
				if (rdbUseDark.Checked)
				{
					//--- chk ---
					if (GetDarkCountAverage() == true)
					{
						bWk = true;
					}
				}

				if (bWk == true)
				{
					SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
				}
			}
			else
			{
				SendCategoryDataToOtherControl(null, emTabMainIndex.Averaging);
			}

			// When auto is true, btnAveAuto keeps its current state while the rest of the controls
			// follow flg.
			if (auto == false)
			{
				//---- button ----
				if (this.InvokeRequired)
				{
					Invoke((MethodInvoker)(() => btnAveAuto.Enabled = flg));
				}
				else
				{
					btnAveAuto.Enabled = flg;
				}
			}
		}

		//*******************************************************************
		// Range List Panel Control
		//*******************************************************************
		private void LockPnlAverage(bool active)
		{
			// Only the colours of the add-range button change here; its Enabled property is not
			// touched.
			btn_SetActive(btnAddRange, active);
		}


		//*******************************************************************
		// Btn Active
		//*******************************************************************
		private void btn_SetActive(Button btn, bool bActive)
		{
			Color clrBtnBack = Color.Empty;
			Color clrBtnFore = Color.Empty;

			Color clrBtnBackActive = Color.Tomato;
			Color clrBtnBackInActive = Color.Transparent;

			Color clrBtnForeActive = Color.White;
			Color clrBtnForeInActive = Color.Black;

			// Active gives a Tomato background with white text; inactive gives a Transparent
			// background with black text.
			if (bActive)
			{
				clrBtnBack = clrBtnBackActive;
				clrBtnFore = clrBtnForeActive;

			}
			else
			{
				clrBtnBack = clrBtnBackInActive;
				clrBtnFore = clrBtnForeInActive;
			}

			// Both colours are computed before the lambdas capture them. Each Invoke blocks until
			// the UI thread has applied its change.
			if (this.InvokeRequired)
			{
				Invoke((MethodInvoker)(() => 
					btn.BackColor = clrBtnBack));
				Invoke((MethodInvoker)(() => 
					btn.ForeColor = clrBtnFore));
			}
			else
			{
				btn.BackColor = clrBtnBack;
				btn.ForeColor = clrBtnFore;
			}

		}


		//===================================================================
		//  Validating Check - Calibration [CalibInfo]
		//===================================================================
		private bool CheckRegistCalibration(ref string retErr)
		{
			// Every check runs even after an earlier one has failed, so retErr collects all
			// problems, each ending in CRLF. bRet only ever moves from true to false. For example,
			// no loaded image plus a wavelength of 0 yields two lines and false.
			retErr = "";
			bool bRet = true;

			if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList == null)
			{
				bRet = false;
				retErr += "- Load an image data.\r\n";
			}

			//---- Detector Name ----
			if (m_stCalibrationDetector.sId == null)
			{
				bRet = false;
				retErr += "- Please select the detector name.\r\n";
			}
			else
			{
				// A null sId and an empty sId produce the same message.
				if (m_stCalibrationDetector.sId.Length == 0)
				{
					bRet = false;
					retErr += "- Please select the detector name.\r\n";
				}
			}

			//---- Detector Modle ----
			if (m_stCalibrationDetector.sModel == null)
			{
				bRet = false;
				retErr += "- Please select the detector model.\r\n";
			}
			else
			{
				if (m_stCalibrationDetector.sModel.Length == 0)
				{
					bRet = false;
					retErr += "- Please select the detector model.\r\n";
				}
				else
				{
					// Width and height are checked only once a model is chosen, so while the model
					// is missing the size messages do not appear.
					if (m_stCalibrationDetector.lWidth == 0)
					{
						bRet = false;
						retErr += "- Please enter the image width.\r\n";
					}
					if (m_stCalibrationDetector.lHeight == 0)
					{
						bRet = false;
						retErr += "- Please enter the image height.\r\n";
					}
				}
			}

			//---- FileExtension ----
			if (m_stCalibrationDetector.sImgExtension == null)
			{
				bRet = false;
				retErr += "- Please select the file tyle.\r\n";
			}
			else
			{
				if (m_stCalibrationDetector.sImgExtension.Length == 0)
				{
					bRet = false;
					retErr += "- Please select the file tyle.\r\n";
				}
			}

			//---- WaveLength ----
			if (ntbWaveLength.Value <= 0)
			{
				// Wavelength and distance fail when they are zero or negative. The sector check
				// below fails only when the value equals zero.
				bRet = false;
				retErr += "- Please enter the wavelength.\r\n";
			}

			//---- Distance ----
			if (ntbDistance.Value <= 0)
			{
				bRet = false;
				retErr += "- Please enter the camera distance.\r\n";
			}

			//---- Calibrant ----
			if (cmbCalibrant.SelectedIndex == -1)
			{
				// SelectedIndex is -1 when nothing in the combo box is selected.
				bRet = false;
				retErr += "- Please select the calibrant.\r\n";
			}

			//---- NumSector ---
			if (ntbSector.Value == 0)
			{
				bRet = false;
				retErr += "- Please enter the num sector.\r\n";
			}


			return bRet;
		}


		//===================================================================
		//  Validating Check - Draw Ring [CalibDrawRing]
		//===================================================================
		private bool CheckCalibDrawRing(ref string retErr)
		{
			retErr = "";
			bool bRet = true;

			// Drawing rings needs nothing more than a loaded image list.
			if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList == null)
			{
				bRet = false;
				retErr += "- Load an image data.\r\n";
			}

			return bRet;
		}

		//===================================================================
		//  Validating Check - CalibRefine [CalibRefine]
		//===================================================================
		private bool CheckRefineCalibration(bool bStart, ref string retErr)
		{
			retErr = "";
			bool bRet = true;
			bool bChkData = false;

			// bChkData folds a missing image-operation object and a missing image list into one
			// message. CLS_IMG_OPE is null-checked before its list is read.
			if (CLS_SETUP.CLS_IMG_OPE == null)
			{
				bChkData = true;

			}
			else
			{
				if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList == null)
				{
					bChkData = true;
				}
			}

			if (bChkData)
			{
				bRet = false;
				retErr += "- Load an image data.\r\n";
			}


			//---- START ? ----
			if (bStart == true)
			{
				//---- Get Refine Item ----
				if ((ckbRefBC.Checked == false)
					&& (ckbRefTilts.Checked == false)
					&& (ckbRefWL.Checked == false))
				{
					// The refine-item checks run only when bStart is true. At least one of
					// ckbRefBC, ckbRefTilts and ckbRefWL must be ticked. If ckbRefWL is ticked,
					// either rdbDistance or rdbWavelength must also be chosen.
					bRet = false;
					retErr += "- Refine item has not been selected.\r\n";
				}
				else
				{
					if (ckbRefWL.Checked == true)
					{
						if ((rdbDistance.Checked == false) && (rdbWavelength.Checked == false))
						{
							bRet = false;
							retErr += "- Please select one or the other.[WaveLength/Camera distance]\r\n";
						}
					}
				}
			}

			//---- Calibrant ----
			if (cmbCalibrant.SelectedIndex == -1)
			{
				bRet = false;
				retErr += "- Calibrant has not been selected.\r\n";
			}
			else
			{
				//---- Get Calibrant Item ----
				int iChk = 0;
				// The loop walks the calibrant rows in order and stops at the first row that is
				// ticked with a positive width and value. iChk counts the rows passed before that.
				// With four rows, if row 2 qualifies the loop breaks with iChk = 2 and the check
				// passes. If no row qualifies, iChk ends at 4 and the error is added unless ckbAdd
				// is ticked. myD_Ckbs, myD_Widths and myD_Values share the same index.
				for (int iBack = 0; iBack < myD_Backs.Count(); iBack++)
				{
					if (myD_Ckbs[iBack].Checked == true)
					{
						if ((myD_Widths[iBack].Value > 0) && (myD_Values[iBack].Value > 0))
						{
							break;
						}
					}

					++iChk;
				}
				if ((iChk >= myD_Backs.Count()) && (ckbAdd.Checked == false))
				{
					bRet = false;
					retErr += "- Please select and setting Calibrant item.\r\n";
				}
				// When ckbAdd is ticked, both of its width and value must be non-zero, even if a
				// calibrant row already qualified.
				if (ckbAdd.Checked == true)
				{
					if ((ntbD_AddW.Value == 0) || (ntbD_Add.Value == 0))
					{
						bRet = false;
						retErr += "- Please check the inputed Calibrant setting.\r\n";
					}
				}

			}

			//---- Detector Name ----
			if (m_stCalibrationDetector.sId.Length == 0)
			{
				bRet = false;
				retErr += "- FileType has not been selected.\r\n";
			}
			else
			{
				//---- Detector Model ----
				if (m_stCalibrationDetector.sModel.Length == 0)
				{
					bRet = false;
					retErr += "- DetectorType has not been selected.\r\n";
				}
			}


			//---- WaveLength ----
			if (ntbWaveLength.Value <= 0)
			{
				bRet = false;
				retErr += "- Please enter the Wevelength.\r\n";
			}

			//---- CameraDistance ----
			if (ntbDistance.Value <= 0)
			{
				bRet = false;
				retErr += "- Please enter the Camera distance.\r\n";
			}

			//---- Sector ----
			if (ntbSector.Value == 0)
			{
				bRet = false;
				retErr += "- Please specify Sector.\r\n";
			}

			return (bRet);
		}


		//===================================================================
		//  Validating Check - Process Parameters [Averaging]
		//===================================================================
		private bool CheckProcessParam(bool auto, ref string retErr)
		{
			// auto switches on the autorun rules for the process unit and lets an empty input
			// folder pass the counter-file check.
			retErr = "";
			bool bRet = true;
			string fileName = "";
			string fileExt = "";
			string dirNam = "";
			string usefactor = "";

			//---- Image Extension ----
			if (m_stCalibrationDetector.sImgExtension == null)
			{
				retErr += "- Please select the [Image extension].\r\n";
				bRet = false;
			}
			else
			{
				fileExt = m_stCalibrationDetector.sImgExtension;
				if (fileExt.Length == 0)
				{
					retErr += "- Please select the [image extension].\r\n";
					bRet = false;
				}
			}

			//---- Input DataPath ----
			dirNam = txtAveInputPath.Text.Trim();
			dirNam = clsCommonUtil.chkPathEnd(dirNam);

			// The trimmed path after chkPathEnd is reused later. It is compared with each range's
			// folder, which goes through chkPathEnd too, and it is the folder searched for image
			// files.
			if (dirNam.Length == 0)
			{
				retErr += "- Please enter the [InputDataPath].\r\n";
				bRet = false;
			}
			else
			{
				if (!clsCommonUtil.chkDirExists(dirNam))
				{
					retErr += "- Directory does not exist.[InputDataPath]\r\n";
					bRet = false;
				}
			}

			//---- Mask ----
			if (ckbAveMask.Checked)
			{
				fileName = txtAveMaskFile.Text.Trim();

				if (fileName.Length == 0)
				{
					retErr += "- Please enter the [MaskFile].\r\n";
					bRet = false;
				}
				else
				{
					if (!clsCommonUtil.chkFileExists(fileName))
					{
						retErr += "- Input file does not exist.[MaskFile]\r\n";
						bRet = false;
					}
				}
			}

			//---- Process unit ----
			int height = GetValidRangeListData();

			// GetValidRangeListData returns the number of valid range rows. At least one of
			// all-individual, all-average or a valid range row is required. In autorun, choosing
			// all-average or having any valid range row is rejected.
			if ((!ckbPrcAllIndiv.Checked) && (!ckbPrcAllAve.Checked) && (height == 0))
			{
				retErr += "- Please specify the [ProcessUnit].\r\n";
				bRet = false;
			}
			else
			{
				if (auto)
				{
					if (ckbPrcAllAve.Checked || GetValidRangeListData() > 0)
					{
						retErr += "- In Auto-run mode, You can only select All-individual.\r\n";
						bRet = false;
					}
				}
				else
				{
					//---- ALL Range Ave ----
					if (ckbPrcAllAve.Checked == true)
					{
						fileName = txtPrcAllAve.Text.Trim();
						string chkErr = "";

						if (fileName.Length == 0)
						{
							retErr += "- Please enter the [ProcessUnit/OutputName]\r\n";
							bRet = false;
						}
						else
						{
							if (!clsCommonUtil.chkSaveFile(fileName, ref chkErr))
							{
								retErr += "- " + chkErr + "[ProcessUnit/OutputName]\r\n";
								bRet = false;
							}
						}
					}

					if (height > 0)
					{
						// Each range's first item must sit in the input folder. The loop stops at
						// the first mismatched range, or at the first averaging range with an
						// empty name, so it adds at most one of these messages.
						for (int lv = 0; lv < ARR_RANGE_LIST.Count; lv++)
						{
							Rangespec cRangeSpec = ARR_RANGE_LIST[lv];
							string folderPathWk = clsCommonUtil.getDirectoryName(cRangeSpec.RangeItem[0].FileName);
							folderPathWk = clsCommonUtil.chkPathEnd(folderPathWk);

							//---- ---- ----
							if (dirNam.Equals(folderPathWk) == false)
							{
								retErr += "- There is no designated image data in the specified folder.[RangeList/ImageFile]\r\n";
								bRet = false;
								break;
							}

							//---- Ave Name ----
							if (CLS_SETUP.CLS_CONF_PRC.getPrcAverage(cRangeSpec.Process) == true)
							{
								if (cRangeSpec.Name.Length == 0)
								{
									retErr += "- Please enter the average name.[RangeList/AverageName]\r\n";
									bRet = false;
									break;
								}
							}
						}
					}
				}
			}

			//---- Output DataPath ----
			fileName = txtAveOutputPath.Text.Trim();

			// The output path must already exist as a directory; it is not created here.
			if (fileName.Length == 0)
			{
				retErr += "- Please enter the [OutputDataPath].\r\n";
				bRet = false;
			}
			else
			{
				if (!clsCommonUtil.chkDirExists(fileName))
				{
					retErr += "- Directory does not exist.[OutputDataPath]\r\n";
					bRet = false;
				}
			}

			//---- ---- ----
			if (ckbNormlize.Checked == true)
			{
				// stFacility starts as a new object and is filled by getFacilityInfo when a
				// facility is selected. It stays non-null unless that call replaces it with null.
				clsFacility stFacility = new clsFacility();

				//---- use Factor ----
				if (rdbUseFactor.Checked == true)
				{
					// With rdbUseFactor, only a non-zero factor is required. All the remaining
					// normalization checks apply only to rdbUseFile.
					if (ntbUseFactor.Value == 0)
					{
						retErr += "- Please enter the [NormalizationFactor].\r\n";
						bRet = false;
					}
				}
				//---- use file ----
				else if (rdbUseFile.Checked == true)
				{
					//---- ---- ----
					if (cmbFacility.SelectedIndex == -1)
					{
						retErr += "- Please select the [Facility].\r\n";
						bRet = false;
					}
					else
					{
						if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString()
									, FacilitySearch.Name, ref stFacility))
						{
							retErr += "- Failed to get the configuration file. [Facility].\r\n";
							bRet = false;
						}
					}

					//---------
					// counter file
					//---------
					string counterFile = "";
					if (cmbAveCounterFile.SelectedIndex == -1)
					{
						retErr += "- Please select the [CounterFile].\r\n";
						bRet = false;
					}
					else
					{
						//---- contaner type chk ----
						string stFacilityID = cmbAveCounterFile.SelectedItem.ToString();
						usefactor = "";
						List<string> imageFiles = new List<string>();

						counterFile = GetCounterFile(stFacilityID, ref usefactor);
						// An empty path from GetCounterFile means the lookup failed. In that case
						// usefactor holds the error text, which is appended as it is.
						if (counterFile.Length == 0)
						{
							bRet = false;
							retErr += usefactor;
						}
						else
						{
							bool retChk = false;

							//--------
							// image file
							//--------
							if (stFacility != null)
							{
								// The name looked up in the counter file is the first range
								// entry's file name. If there are no ranges, it is the first image
								// in the input folder with the detector extension. In autorun, a
								// folder with no images counts as a pass.
								string stCheckFile = "";
								if (ARR_RANGE_LIST.Count > 0)
								{
									stCheckFile = clsCommonUtil.getFileName(ARR_RANGE_LIST[0].RangeItem[0].FileName);
								}
								else
								{
									string err = "";

									string[] fileExts = new string[] { m_stCalibrationDetector.sImgExtension };
									if (clsCommonUtil.getFileList(dirNam, fileExts, true, ref imageFiles, ref err))
									{
										if (imageFiles.Count > 0)
										{
											stCheckFile = imageFiles[0];
										}
										else
										{
											//---- non use file ----
											if (auto)
											{
												retChk = true;
											}
										}
									}
								}

								//---------
								// Check Counter File
								//---------
								if (stCheckFile.Length > 0)
								{
									retChk = CheckCounterFileEntry(stFacility, counterFile, stCheckFile, auto);
								}
							}

							//---- ERROR ----
							if (retChk == false)
							{
								// The message depends on whether imageFiles is non-empty. When the
								// range list supplied the name, imageFiles stays empty, so the
								// second message is used.
								if (imageFiles.Count > 0)
								{
									retErr += "- The selected counter file is invalid [CounterFile].\r\n";
								}
								else
								{
									retErr += "- There is no data for the specified image in the counter file you selected. [ImageFile/CounterFile].\r\n";
								}
								bRet = false;
							}
						}
					}

					//---- Air/Cell/Back ----
					if (cmbSubDark.SelectedIndex == -1)
					{
						// This builds the list of choices. With items A and B it gives "A" or "B",
						// producing the message - Please select "A" or "B" . followed by CRLF.
						string compVal = "";

						for (int idx = 0; idx < CMBITEM_SUBDARK.Length; idx++)
						{
							if (compVal.Length > 0)
							{
								compVal += "or ";
							}
							compVal += ("\"" + CMBITEM_SUBDARK[idx] + "\" ");
						}
						retErr += "- Please select " + compVal + ".\r\n";
						bRet = false;
					}

					//---- Column ----
					if (cmbNormCol.SelectedIndex == -1)
					{
						retErr += "- Please select the [Column].\r\n";
						bRet = false;
					}

					//---- Use Dark ? ----
					if ((!rdbUseDark.Checked)
						&& (!rdbNonDark.Checked))
					{
						retErr += "- Please select \"Dark_counts\" or DarkFactor.\r\n";
						bRet = false;
					}

					// With rdbUseDark, the first dark file name must be found in the counter file
					// named in cell 3 of the first dgvCategory row. CheckEntryCounterFile supplies
					// the error text through usefactor.
					if (rdbUseDark.Checked == true)
					{
						//---------
						// Check Dark Image File
						//---------
						usefactor = "";
						if (m_cCategoryData.DarkData.Files == null)
						{
							retErr += "- Please select the [Dark ImageFile].\r\n";
							bRet = false;
						}
						else
						{
							if (m_cCategoryData.DarkData.Files.Length == 0)
							{
								retErr += "- Please select the [Dark ImageFile].\r\n";
								bRet = false;
							}
							else
							{

								//---- Get Value ----
								if (dgvCategory.Rows[0].Cells[3].Value != null)
								{
									counterFile = dgvCategory.Rows[0].Cells[3].Value.ToString();
									string chkStr = m_cCategoryData.DarkData.Files[0];
									chkStr = clsCommonUtil.getFileName(chkStr);
									if (!CheckEntryCounterFile(stFacility, counterFile, chkStr, ref usefactor))
									{
										retErr += usefactor;
										bRet = false;
									}
								}
								else
								{
									retErr += "- Please select the [Dark CounterFile].\r\n";
									bRet = false;
								}

							}
						}
					}
					// A zero multiple factor and a zero sample thickness each add their own
					// message.
					if (ntbMultipleFactor.Value == 0)
					{
						retErr += "- Please enter the [NormalizationFactor].\r\n";
						bRet = false;
					}

					//---- SampleThickness ----
					if (ntbSampleThickness.Value == 0)
					{
						retErr += "- Please enter the [SampleThickness].\r\n";
						bRet = false;
					}
				}
				else
				{
					// Normalization is ticked but neither rdbUseFactor nor rdbUseFile is chosen.
					retErr += "- Please select the setting method of Normalization.[Normalization]\r\n";
					bRet = false;
				}
			}


			//---- Output Column ----
			if (cmbAveOutCol.SelectedIndex == -1)
			{
				// Both output combo boxes must have a selection, whatever the other settings are.
				retErr += "- Please enter the [1stColumn].\r\n";
				bRet = false;
			}

			//---- Output Column ----
			if (cmbAveMulti.SelectedIndex == -1)
			{
				retErr += "- Please enter the [PixelPitch].\r\n";
				bRet = false;
			}

			return bRet;
		}

		public bool CheckCounterFileEntry(clsFacility cFacility
									, string sCounterFile
									, string sCheckFileName
									, bool bAutorun) 

		{
			// Returns true only when cFacility is non-null, the counter file loads for it, and the
			// check name is non-empty and is either found under the facility's first counter-file
			// Id or bAutorun is set. An empty check name returns false even in autorun. The
			// elapsed time is logged whenever cFacility is non-null.
			bool bRet = false;

			if (cFacility != null)
			{
				string strWk = "";
				Stopwatch sw = new Stopwatch();
				sw.Start();

				clsCounterFileInfo cCounterFile = new clsCounterFileInfo();
				cCounterFile.FileName = sCounterFile;

					if (cCounterFile.LoadFile(cFacility))
					{
						//---- IMG FileName----
						if (sCheckFileName.Length > 0)
						{
							double wkD = 0;

							// wkD receives the looked-up value, but only whether the entry was
							// found is used.
							if (cCounterFile.GetCounterInfoPlus(sCheckFileName, cFacility.CounterFile[0].Id, ref wkD) == true)
							{
								bRet = true;
							}
							else
							{
								if (bAutorun)
								{
									bRet = true;
								}
							}
						}
					}

				sw.Stop();
				// The log line includes the current thread ID, because this check can run on a
				// worker thread.
				stThreadInfo thwk = clsThreadInfoUtil.GetThreadInfo();
				strWk = string.Format("-->[{0}] CheckCounterFileEntry: {1}ms", thwk.ThreadId, sw.ElapsedMilliseconds);
				CLS_LOG.HandleMessage(strWk, false, true, m_bDebug);
				sw = null;
			}


			return bRet;
		}


		//===================================================================
		//  Save MASK file
		//===================================================================
		private bool SaveMaskData(object sender, DoWorkEventArgs e)
		{
			// sender must be the BackgroundWorker running this method. An empty MSK_SAVE_FILE
			// returns false before anything is opened or logged.
			bool bRet = false;
			StreamWriter sw = null;
			BackgroundWorker worker = (BackgroundWorker)sender;

			List<string> logarry = new List<string>();

			string strInfo = "";

			try
			{
				if (MSK_SAVE_FILE.Length == 0)
				{
					return bRet;
				}

				// Size and name come from the first image, read as clsImgData. If that entry is
				// not a clsImgData, the property access throws, and the catch below logs it and
				// returns false.
				long hei = (CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0] as clsImgData).Height;
				long wide = (CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0] as clsImgData).Width;
				string imgFile = (CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0] as clsImgData).FileName;
				// A jagged array of hei rows by wide columns, which GetMaskData fills in below.
				int[][] maskData = new int[hei][];
				for ( int iRow = 0; iRow < hei; iRow++ )
				{
					maskData[iRow] = new int[wide];
				}

				string errWk = "";

				// The progress text is made of tab-separated tagged fields; this first report
				// starts at 0 percent.
				strInfo = "<cap>Saving...\t<max>100\t<percent>";
				worker.ReportProgress(0, strInfo);

				//---- save start ----
				logarry.Add("-->> MaskSave Start.");
				logarry.Add(" - MaskFile: " + MSK_SAVE_FILE);
				logarry.Add(" - ImgFile: " + imgFile);
				logarry.Add(" - Size: W=" + wide.ToString() + " H=" + hei.ToString());
				CLS_LOG.Write(logarry.ToArray(), true);

				//---- Open File ----
				sw = new StreamWriter(MSK_SAVE_FILE, false, Encoding.GetEncoding("shift_jis"));

				if ( m_bDebug )
				{
				}

				//---- HEADER START ---
				string stWk = "";

				// The file is created or overwritten in shift_jis. It starts with three "#
				// key=value" header lines giving the image file, width and height.
				stWk = "# ImageFile=" + imgFile;
				sw.WriteLine(stWk);
				stWk = "# Width=" + wide.ToString();
				sw.WriteLine(stWk);
				stWk = "# Height=" + hei.ToString();
				sw.WriteLine(stWk);

				// If GetMaskData fails, the header has already been written, so the finally block
				// closes a file with no mask rows, and false is returned.
				if (uclPict.GetMaskData(ref maskData, ref errWk) == false)
				{
					CLS_LOG.HandleMessage(errWk, false, true, m_bDebug);

					return bRet;
				}

				double doneVal = 0;
				for (long iRow = 0; iRow < hei; iRow++)
				{
					//---- キャンセルされたら終了 ----
					if (CheckRunProcCancel(worker, e) == false)
					{
						// On cancellation the rows written so far stay in the file and false is
						// returned.
						return bRet;
					}

					// Each row's points are written as "X Y" pairs separated by tabs. For example,
					// points (3,0) and (4,0) give "3 0\t4 0". A row with no points writes no line,
					// so the line count can be smaller than hei.
					int iPlot = 0;
					System.Drawing.Point[] dataWk = uclPict.GetMaskData1Line(maskData, (int)iRow);
					stWk = "";
					for (int idx = 0; idx < dataWk.Length; idx++)
					{
						if (iPlot > 0)
						{
							stWk += "\t";
						}
						stWk += dataWk[idx].X.ToString() + " " + dataWk[idx].Y.ToString();
						iPlot++;
					}


					if (stWk.Length > 0)
					{
						sw.WriteLine(stWk);
					}

					//---------
					// progress
					//---------
					doneVal = (((double)iRow + 1) / hei) * (double)100;
					doneVal = Math.Round(doneVal, 0, MidpointRounding.AwayFromZero);
					strInfo = "<cap>Saving...\t<percent>\t<vis>";
					worker.ReportProgress((int)doneVal, strInfo);
				}


				strInfo = "<cap>All Complete !\t<vis>\t<percent>";
				worker.ReportProgress((int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight, strInfo);
				Thread.Sleep(250);

				if ( m_bDebug )
				{
				}

				CLS_LOG.WriteOneLine("<<-- MaskSave End.", true);
				bRet = true;
			}
			catch (Exception ex)
			{
				// The exception is logged and bRet stays false.
				string strWk = "Err fSaveMaskData: " + ex.Message;
				CLS_LOG.HandleMessage(strWk, false, false, m_bDebug);
			}
			finally
			{
				// The finally block closes the writer on every path, including the early returns
				// inside the try.
				if (sw != null)
				{
					sw.Close();
					sw.Dispose();
					sw = null;
				}
			}

			// bRet is set to true only after all rows are written, so callers receive false on
			// any early return or error.
			return bRet;
		}
	}
}
