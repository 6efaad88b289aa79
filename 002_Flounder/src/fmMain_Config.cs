/*
 * Copies settings in both directions between the form's working records and the shared
 * configuration object CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO, and builds the confirmation text shown
 * before an autorun. The autorun record m_stAutorunInfo and averaging record m_stAveragingInfo are
 * filled from the configuration by the two SetConditionToConfig methods, or the autorun record is
 * replaced wholesale by SetAverageAutorunInfo. SetSubtraction1Data and SetSubtraction3Data read
 * the autorun record, so they must run after it is filled. SetConfAutorunData writes the records
 * and subtraction conditions back into the configuration. SetConfDetector and SetConfigControl
 * write detector and calibration values from the form into the configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;

using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// Replaces the whole autorun record with a fresh one from the given values. dAirMulti,
        /// dCellMulti and dBackgroundMulti are reset to 1. Any multipliers
        /// read earlier from the configuration are therefore dropped.
        /// </summary>
        private void SetAverageAutorunInfo(emAutorunMode emMode, double dPoint, string sOutput,
			        string sAirFile     , string sCellFile       , string sBackgroundFile		,
                    emAbsBaseType emCfType,    double dConversionFactor,string sPrefix,
			        string sFacilityId  , string sCol0Id         , string sCol1Id       )
        {
            // sSampleCounterNo is not assigned here, so after this call it holds whatever a new
            // record starts with. Any value read by SetConditionToConfigAutorun is lost, and that
            // affects the sample counter line of SetAutorunConfirmMsg.
            m_stAutorunInfo = new stAverageAutorunInfo();
            m_stAutorunInfo.emMode = emMode;
            m_stAutorunInfo.dPoint = dPoint;
            m_stAutorunInfo.sOutputPath = sOutput;
            m_stAutorunInfo.sAirFile = sAirFile;
            m_stAutorunInfo.dAirMulti = 1;
            m_stAutorunInfo.sCellFile = sCellFile;
            m_stAutorunInfo.dCellMulti = 1;
            m_stAutorunInfo.sBackgroundFile = sBackgroundFile;
            m_stAutorunInfo.dBackgroundMulti = 1;
            m_stAutorunInfo.emConversionFactorType = emCfType;
            m_stAutorunInfo.dConversionFactor = dConversionFactor;
            m_stAutorunInfo.sPrefix = sPrefix;
            m_stAutorunInfo.sFacilityId = sFacilityId;
            m_stAutorunInfo.sCol0Id = sCol0Id;
            m_stAutorunInfo.sCol1Id = sCol1Id;
        }

        /// <summary>
        /// Builds the background-only subtraction condition from the autorun record. It takes the
        /// background file and multiplier, the output folder and the conversion factor, and adds
        /// one sample entry for each path in arrSample, in array order.
        /// </summary>
        private void SetSubtraction1Data(string[] arrSample)
        {
            m_cAutoSubtract1Cond = new clsSubtractCondition1Info();
            m_cAutoSubtract1Cond.Output = m_stAutorunInfo.sOutputPath;
            m_cAutoSubtract1Cond.ConversionFactor = m_stAutorunInfo.dConversionFactor;
            m_cAutoSubtract1Cond.ConversionFactorType = m_stAutorunInfo.emConversionFactorType;
            m_cAutoSubtract1Cond.SetBackground(m_stAutorunInfo.sBackgroundFile,
                                         m_stAutorunInfo.dBackgroundMulti);
            m_cAutoSubtract1Cond.Samples = null;
            List<clsSubtractSample> arrSubtractSample = new List<clsSubtractSample>();
            arrSubtractSample.Clear();
            for (int i = 0; i < arrSample.Length; i++)
            {
                clsSubtractSample cSubtractSample = new clsSubtractSample();
                // Id is the position in arrSample, so the third path gets Id 2.
                cSubtractSample.Id = i;
                cSubtractSample.File = arrSample[i];
                // The sample's file name without its extension, plus
                // CLS_SETUP.SubtractFileExtension, forms the output file name.
                string sOutFile = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(cSubtractSample.File)) + CLS_SETUP.SubtractFileExtension;
                // The folder and the name are joined by plain concatenation, so sOutputPath must
                // already end with a path separator. Otherwise the separator is missing and the
                // name is glued onto the folder text.
                cSubtractSample.Output = m_stAutorunInfo.sOutputPath + sOutFile;
                // Every sample starts with concentration and multiplier 1. SetConfAutorunData
                // later copies these values into the configuration.
                cSubtractSample.Conc = 1;
                cSubtractSample.Multi = 1;
                arrSubtractSample.Add(cSubtractSample);
            }
            m_cAutoSubtract1Cond.Samples = arrSubtractSample.ToArray();
        }

        /// <summary>
        /// Builds the three-component subtraction condition. It uses optional air and cell files,
        /// the background, counter files, a facility and two column counters, then adds the same
        /// per-sample entries as SetSubtraction1Data. sAirFile and sCellFile must be non-null,
        /// because their Length is read directly.
        /// </summary>
        private void SetSubtraction3Data(string[] arrSample)
        {
            m_cAutoSubtract3Cond = new clsSubtractCondition3Info();
            m_cAutoSubtract3Cond.Output = m_stAutorunInfo.sOutputPath;
            m_cAutoSubtract3Cond.ConversionFactor = m_stAutorunInfo.dConversionFactor;
            m_cAutoSubtract3Cond.ConversionFactorType = m_stAutorunInfo.emConversionFactorType;
            // An empty air path means no air component is set, and the condition keeps whatever it
            // starts with.
            if ((m_stAutorunInfo.sAirFile.Length > 0)) 
            {
                m_cAutoSubtract3Cond.SetAir(m_stAutorunInfo.sAirFile, m_stAutorunInfo.dAirMulti);
            }
            if ((m_stAutorunInfo.sCellFile.Length > 0)) {
                m_cAutoSubtract3Cond.SetCell(m_stAutorunInfo.sCellFile, m_stAutorunInfo.dCellMulti);
            }
            m_cAutoSubtract3Cond.SetBackground(m_stAutorunInfo.sBackgroundFile, m_stAutorunInfo.dBackgroundMulti);

            // The counter file paths come from the configuration's CounterFiles list in list
            // order, not from m_arrCounterFile. CounterFiles must therefore be non-null here.
            string[] arrCounterFile = new string[CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count];
            for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
            {
                arrCounterFile[i] = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File;
            }
            m_cAutoSubtract3Cond.SetCounterFiles(arrCounterFile);
            clsFacility cFacility = new clsFacility();
            // The facility is looked up by sFacilityId. The boolean result is not checked, so
            // Facility receives cFacility in whatever state getFacilityInfo leaves it.
            CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(
                m_stAutorunInfo.sFacilityId, emFacilitySearch.BY_FACILITY_ID, ref cFacility);
            m_cAutoSubtract3Cond.Facility = cFacility;

            clsCounterFile cCounter0 = new clsCounterFile();
            clsCounterFile cCounter1 = new clsCounterFile();
            // Both column counters are looked up by counter number (emCounterFileSearch.NO), using
            // the two column ids from the autorun record.
            CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stAutorunInfo.sCol0Id, emCounterFileSearch.NO, ref cCounter0);
            CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stAutorunInfo.sCol1Id, emCounterFileSearch.NO, ref cCounter1);
            m_cAutoSubtract3Cond.ColCounter0 = cCounter0;
            m_cAutoSubtract3Cond.ColCounter1 = cCounter1;
            m_cAutoSubtract3Cond.Samples = null;
            List<clsSubtractSample> arrSubtractSample = new List<clsSubtractSample>();
            arrSubtractSample.Clear();
            for (int i = 0; i < arrSample.Length; i++)
            {
                clsSubtractSample cSubtractSample = new clsSubtractSample();
                cSubtractSample.Id = i;
                cSubtractSample.File = arrSample[i];
                string sOutFile = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(cSubtractSample.File)) + CLS_SETUP.SubtractFileExtension;
                // As in SetSubtraction1Data, the output path is the folder string concatenated
                // directly with the derived file name.
                cSubtractSample.Output = m_stAutorunInfo.sOutputPath + sOutFile;
                cSubtractSample.Conc = 1;
                cSubtractSample.Multi = 1;
                arrSubtractSample.Add(cSubtractSample);
            }
            m_cAutoSubtract3Cond.Samples = arrSubtractSample.ToArray();

        }

        /// <summary>
        /// Reads the detector tab's controls into the fields used for detector output. The target
        /// file list is gathered first from the trimmed input folder, using the calibration
        /// detector's image extension.
        /// </summary>
        private void SetDetcOutputImageInfo()
        {
            GetDetcTargetFile(txtDetcInput.Text.Trim(), m_stCalibrationDetector.sImgExtension);
            _sDetcOutputPath = txtDetcOutput.Text.Trim();
            // SelectedItem must be non-null, or ToString throws.
            _sDetcOutputImageExtention = cmbDetcOutputFileType.SelectedItem.ToString();
            // The output type stays None unless one of the two radio buttons is checked. Because
            // of the else-if, Ave wins if both are checked.
            _emDetcOutputType = emDetcOutputType.None;
            if (rdbDetcAve.Checked)
            {
                _emDetcOutputType = emDetcOutputType.Ave;
            }
            else if (rdbDetcAdd.Checked)
            {
                _emDetcOutputType = emDetcOutputType.Add;
            }
        }

        /// <summary>
        /// Writes the autorun record, the counter file list, category data and any existing
        /// subtraction conditions back into the shared configuration.
        /// </summary>
        private void SetConfAutorunData()
        {
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Mode = (int)m_stAutorunInfo.emMode;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Point = m_stAutorunInfo.dPoint;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.RefinePrefix = m_stAutorunInfo.sPrefix;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.OutputFolder = m_stAutorunInfo.sOutputPath;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = m_stAutorunInfo.dConversionFactor;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType = (int)m_stAutorunInfo.emConversionFactorType;
            // A new List is built from the result, so the configuration does not share a list with
            // m_arrCounterFile.
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles = new List<clsCounterFileItem>(GetCounterFileList(m_arrCounterFile.ToArray()));
            SetConfigCategoryData();
            // Sub1 values are written only when SetSubtraction1Data has created a condition.
            // Otherwise the configuration keeps its previous Sub1 values.
            if (m_cAutoSubtract1Cond != null)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1OutputFolder = m_cAutoSubtract1Cond.Output;
                if (m_cAutoSubtract1Cond.Background != null)
                {
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1Background =
                        new clsSubtractFile(m_cAutoSubtract1Cond.Background.File, m_cAutoSubtract1Cond.Background.Conc, m_cAutoSubtract1Cond.Background.Multi);
                }
                if (m_cAutoSubtract1Cond.Samples != null)
                {
                    // The sample list is replaced only when the condition has samples. Only File,
                    // Conc and Multi are stored, so each sample's Id and Output are not kept in
                    // the configuration.
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1Samples = new List<clsSubtractFile>();
                    for (int i = 0; i < m_cAutoSubtract1Cond.Samples.Length; i++)
                    {
                        clsSubtractFile cSubtractFile = new clsSubtractFile(m_cAutoSubtract1Cond.Samples[i].File, m_cAutoSubtract1Cond.Samples[i].Conc, m_cAutoSubtract1Cond.Samples[i].Multi);
                        CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub1Samples.Add(cSubtractFile);
                    }
                }
            }
            // For the three-component condition, only the output folder, samples and
            // SampleCounterNo are written here. Air, cell and background are not copied back by
            // this method.
            if (m_cAutoSubtract3Cond != null)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3OutputFolder = m_cAutoSubtract3Cond.Output;
                if (m_cAutoSubtract3Cond.Samples != null)
                {
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples = new List<clsSubtractFile>();
                    for (int i = 0; i < m_cAutoSubtract3Cond.Samples.Length; i++)
                    {
                        clsSubtractFile cSubtractFile = new clsSubtractFile(m_cAutoSubtract3Cond.Samples[i].File, m_cAutoSubtract3Cond.Samples[i].Conc, m_cAutoSubtract3Cond.Samples[i].Multi);
                        CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples.Add(cSubtractFile);
                    }
                }
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3SampleCounterNo = m_cAutoSubtract3Cond.SampleCounterNo;
            }
        }

        /// <summary>
        /// Loads the averaging record, the category data and m_arrCounterFile from the shared
        /// configuration. Several integer flags become booleans, true only when the stored value is
        /// above zero, so 0 and negative values both mean off. Normalize must be non-null, since it
        /// is read without a check.
        /// </summary>
        private void SetConditionToConfigAveraging()
        {
            m_stAveragingInfo.sInputPath = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder;
            m_stAveragingInfo.sOutputPath = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder;
            m_stAveragingInfo.emOutputType = (emOutputType)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputType;

            bool bMask = false;
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg > 0)
            {
                bMask = true;
            }
            m_stAveragingInfo.bMaskFlg = bMask;
            m_stAveragingInfo.sMaskFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile;

            m_stAveragingInfo.iProcessAll = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAll;
            m_stAveragingInfo.sPrcAllAveName = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAllName;

            // Range list
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range != null)
            {
                List<clsRangeSpecification> arrRange = new List<clsRangeSpecification>();
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range.Count; i++)
                {
                    if (!CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range[i].Process.Equals(0))
                    {
                        arrRange.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range[i]);
                    }
                }
                m_stAveragingInfo.arrRange = arrRange.ToArray();
            }
            
            clsFacility cFacility = null;
            // The facility is assigned only when the lookup succeeds. On failure, the record keeps
            // the facility it already had.
            if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId, emFacilitySearch.BY_FACILITY_ID, ref cFacility))
            {
                m_stAveragingInfo.cFacility = cFacility;
            }
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories != null)
            {
                m_cCategoryData.SetAllDataToConfig(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Categories.ToArray());
            }
            // The list is cleared first, so if CounterFiles is null it stays empty.
            // GetCounterFilePath then returns an empty path for every number.
            m_arrCounterFile.Clear();
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles != null)
            {
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
                {
                    m_arrCounterFile.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File);
                }
                // The first counter whose No equals the normalization sample counter number
                // supplies sCounterFile. If none matches, sCounterFile keeps its previous value.
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
                {
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleCounterNo.Equals(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].No))
                    {
                        m_stAveragingInfo.sCounterFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File;
                        break;
                    }
                }
                // The averaging facility is pushed into the category data only when the category
                // data does not already report one, so a facility already there is not
                // overwritten.
                if (!m_cCategoryData.CheckFacility() && m_stAveragingInfo.cFacility != null)
                {
                    m_cCategoryData.SetFacility(m_stAveragingInfo.cFacility);
                }
                
                m_cCategoryData.SetCounterFileInfo(m_arrCounterFile.ToArray());
            }

            // bMask is reused for each normalization flag and reset to false before each test, so
            // one flag's value cannot carry over to the next.
            bMask = false;
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.NormFlg > 0)
            {
                bMask = true;
            }
            m_stAveragingInfo.bNormlize = bMask;

            bMask = false;
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseFactor > 0)
            {
                bMask = true;
            }
            m_stAveragingInfo.bUseFactor = bMask;
            bMask = false;

            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SubDark > 0)
            {
                bMask = true;
            }
            m_stAveragingInfo.bSubtractDark = bMask;

            bMask = false;
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseDarkCount > 0)
            {
                bMask = true;
            }
            m_stAveragingInfo.bDarkCount = bMask;

            m_stAveragingInfo.sColNo = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.NormCol;
            // dNormalizeFactor and dMultiplier are both taken from Normalize.Multiplier.
            m_stAveragingInfo.dNormalizeFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.Multiplier;
            m_stAveragingInfo.dMultiplier = (double)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.Multiplier;
            m_stAveragingInfo.dSampleThickness = (double)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleThickness;
            m_stAveragingInfo.dDarkFactor = (double)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.DarkFactor;
        }

        /// <summary>
        /// Loads the autorun record and the form's Air, Cell, Background and conversion factor
        /// properties from the configuration. It does this only when the Autorun section exists;
        /// otherwise nothing changes. Air, Cell and Background must be non-null when Autorun is
        /// present.
        /// </summary>
        private void SetConditionToConfigAutorun()
        {
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun != null)
            {
                m_stAutorunInfo.emMode = (emAutorunMode)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Mode;
                m_stAutorunInfo.dPoint = (double)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.Point;
                m_stAutorunInfo.sOutputPath = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.OutputFolder;
                // The record keeps only each file and its multiplier. The matching form property
                // gets a separate clsSubtractFile that also carries the concentration.
                m_stAutorunInfo.sAirFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.File;
                m_stAutorunInfo.dAirMulti = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Multi;
                this.Air = new clsSubtractFile(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.File, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Conc,  CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Multi);
                m_stAutorunInfo.sCellFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.File;
                m_stAutorunInfo.dCellMulti = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Multi;
                this.Cell = new clsSubtractFile(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.File, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Conc,  CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Multi);
                m_stAutorunInfo.sBackgroundFile = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.File;
                m_stAutorunInfo.dBackgroundMulti = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Multi;
                this.Background = new clsSubtractFile(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.File, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Conc, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Multi);

                m_stAutorunInfo.dConversionFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor;
                this.ConversionFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor;
                m_stAutorunInfo.emConversionFactorType = (emAbsBaseType)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType;
                this.ConversionFactorType = (emAbsBaseType)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType;
                m_stAutorunInfo.sPrefix = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.RefinePrefix;
                m_stAutorunInfo.sSampleCounterNo = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Autorun.SampleCounterNo;
            }
        }

        /// <summary>
        /// Builds the CRLF-separated summary shown before an autorun starts. It reads the averaging
        /// record, the autorun record, the category data and m_arrCounterFile. It only reads state.
        /// </summary>
        private string SetAutorunConfirmMsg()
        {
            string sMsg = "";
            string	sData = "";
            string	sMask = "None.";
            if (m_stAveragingInfo.bMaskFlg){
                sMask = m_stAveragingInfo.sMaskFile;
            }
            string sNorm  = "None.";
            string sDist   = ""	;
            // With normalization off, the line reads "None.". With a factor, it shows the
            // multiplier. Otherwise it shows the sample counter file path, plus an extra line with
            // the counter name, dark factor, sample thickness and multiplier.
            if (m_stAveragingInfo.bNormlize){
                if (m_stAveragingInfo.bUseFactor){
                    sNorm = m_stAveragingInfo.dMultiplier.ToString();
                }else{
                    clsCounterFile cCounterFile = new clsCounterFile();
                    string sId = m_stAveragingInfo.sColNo;
                    // The counter is looked up by number. If that fails, the raw sColNo text is
                    // shown in the brackets instead of a name.
                    if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(sId, emCounterFileSearch.NO, ref cCounterFile))
                    {
                        sId = cCounterFile.Name;
                    }
                    sNorm = m_stAveragingInfo.sCounterFile;
                    sDist = " -- [" + sId + "]";
                    sDist += "-" + m_stAveragingInfo.dDarkFactor.ToString(clsCommonUtil.getFormatToString(7));
                    sDist += " St: " + m_stAveragingInfo.dSampleThickness.ToString(clsCommonUtil.getFormatToString(7));
                    sDist += " Multiplier: " + m_stAveragingInfo.dMultiplier.ToString(clsCommonUtil.getFormatToString(7));
                }
            }
            sMsg = "Autorun-mode start with the following settings.\r\n\r\n";
            sData = " - Input: " + m_stAveragingInfo.sInputPath;
            sMsg += sData + "\r\n";
            sData   = " - Mask: " + sMask + "";
            sMsg += sData + "\r\n";
            sData = " - Output: " + m_stAveragingInfo.sOutputPath;
            sMsg += sData + "\r\n";
            sData	= " - Normalization: " + sNorm;
            sMsg += sData + "\r\n";
            if (sDist.Length > 0)
            {
                sMsg += sDist + "\r\n";
            }
            sData = " - OutputType: " + CLS_SETUP.CLS_CONF_PRC.getOutputType(m_stAveragingInfo.emOutputType);
            sMsg += sData + "\r\n";
            sData = "";
            // The first switch picks the processing kind and the second appends the viewer kind.
            // For example, PickSubtract3 gives " - Mode: Average + Subtract3 [PointPickViewer]". A
            // mode in neither switch gives " - Mode: " with nothing after it.
            switch (m_stAutorunInfo.emMode)
            {
                case emAutorunMode.NoPickAverage:
                case emAutorunMode.PickAverage:
                    sData = "Average ";
                    break;
                case emAutorunMode.NoPickSubtract1:
                case emAutorunMode.PickSubtract1:
                    sData = "Average + Subtract1 ";
                    break;
                case emAutorunMode.NoPickSubtract3:
                case emAutorunMode.PickSubtract3:
                    sData = "Average + Subtract3 ";
                    break;
            }
            switch (m_stAutorunInfo.emMode)
            {
                case emAutorunMode.NoPickAverage:
                case emAutorunMode.NoPickSubtract1:
                case emAutorunMode.NoPickSubtract3:
                    sData += "[NoPointPickViewer]";
                    break;
                case emAutorunMode.PickAverage:
                case emAutorunMode.PickSubtract1:
                case emAutorunMode.PickSubtract3:
                    sData += "[PointPickViewer]";
                    break;
            }
            sData = " - Mode: " + sData;
            sMsg += sData + "\r\n";
            // The picking point is listed only for the three Pick modes.
            if ((m_stAutorunInfo.emMode == emAutorunMode.PickAverage) || (m_stAutorunInfo.emMode == emAutorunMode.PickSubtract1) || (m_stAutorunInfo.emMode == emAutorunMode.PickSubtract3))
            {
                sData = " - PickingPoint: " + m_stAutorunInfo.dPoint.ToString(clsCommonUtil.getFormatToString(7));
                sMsg += sData + "\r\n";
            }
            // Subtraction details are listed only for the four subtract modes. Empty air and cell
            // paths are left out, but the background line is always written in this block.
            if ((m_stAutorunInfo.emMode == emAutorunMode.NoPickSubtract1)
                                    || (m_stAutorunInfo.emMode == emAutorunMode.NoPickSubtract3)
                                    || (m_stAutorunInfo.emMode == emAutorunMode.PickSubtract1) ||
                                    (m_stAutorunInfo.emMode == emAutorunMode.PickSubtract3))
            {
                if ((m_stAutorunInfo.sAirFile.Length > 0))
                {
                    sData = " - Air file: " + m_stAutorunInfo.sAirFile;
                    sMsg += sData + "\r\n";
                }
                if ((m_stAutorunInfo.sCellFile.Length > 0))
                {
                    sData = " - Cell file: " + m_stAutorunInfo.sCellFile;
                    sMsg += sData + "\r\n";
                }
                sData	= " - Background file: " + m_stAutorunInfo.sBackgroundFile;
                sMsg += sData + "\r\n";
                sData = " - OutputPath: " + m_stAutorunInfo.sOutputPath;
                sMsg += sData + "\r\n";
                // Category counts appear only for three-component subtraction, and only for
                // categories with at least one file.
                if ((m_stAutorunInfo.emMode == emAutorunMode.NoPickSubtract3) || (m_stAutorunInfo.emMode == emAutorunMode.PickSubtract3))
                {
                    if ((m_cCategoryData.DarkData.FileCount > 0))
                    {
                        sData = " - Dark: " + clsCommonUtil.getFileNumStr(m_cCategoryData.DarkData.FileCount) + " CounterFile: " + m_cCategoryData.DarkData.CounterFile;
                        sMsg += sData + "\r\n";
                    }
                    if ((m_cCategoryData.AirData.FileCount > 0))
                    {
                        sData = " - Air: " + clsCommonUtil.getFileNumStr(m_cCategoryData.AirData.FileCount) + " CounterFile: " + m_cCategoryData.AirData.CounterFile;
                        sMsg += sData + "\r\n";
                    }
                    if ((m_cCategoryData.CellData.FileCount > 0))
                    {
                        sData = " - Cell: " + clsCommonUtil.getFileNumStr(m_cCategoryData.CellData.FileCount) + " CounterFile: " + m_cCategoryData.CellData.CounterFile;
                        sMsg += sData + "\r\n";
                    }
                    if ((m_cCategoryData.BackgroundData.FileCount > 0))
                    {
                        sData = " - Background: " + clsCommonUtil.getFileNumStr(m_cCategoryData.BackgroundData.FileCount) + " CounterFile: " + m_cCategoryData.BackgroundData.CounterFile;
                        sMsg += sData + "\r\n";
                    }
                    // sSampleCounterNo is a 1-based number resolved against m_arrCounterFile. An
                    // unknown number shows an empty path.
                    string sPath = GetCounterFilePath(m_stAutorunInfo.sSampleCounterNo);
                    sData	= " - Sample CounterFile: " + sPath;
                    sMsg += sData + "\r\n";
                }
                sData = " - ConversionFactor: " + m_stAutorunInfo.dConversionFactor.ToString(clsCommonUtil.getFormatToString(7));
                sMsg += sData + "\r\n";
            }
            sData = " - Refine: ";
            if (m_stAutorunInfo.sPrefix.Length > 0)
            {
                sData += m_stAutorunInfo.sPrefix;
            }
            else
            {
                sData += "None.";
            }
            sMsg += sData + "\r\n";
            sData = " - Threshold: ";
            // A threshold of zero or less is shown as "None.".
            if (m_stAveragingInfo.dThreshold > 0)
            {
                sData += m_stAveragingInfo.dThreshold.ToString();
            }
            else
            {
                sData += "None.";
            }
            sMsg += sData + "\r\n";
            return sMsg;
        }

        /// <summary>
        /// Turns a 1-based counter number string into a position in m_arrCounterFile. For example,
        /// "2" becomes index 1 and returns the second path. "0", non-numeric text, or a number past
        /// the list's end return "". The position is used, not the counter's No field, so this
        /// relies on m_arrCounterFile keeping the configuration's list order.
        /// </summary>
        private string GetCounterFilePath(string sCounterNo)
        {
            string sPath = "";
            int iCounterNo = -1;
            if (int.TryParse(sCounterNo, out iCounterNo))
            {
                iCounterNo--;
                if (iCounterNo >= 0 && iCounterNo < m_arrCounterFile.Count)
                {
                    sPath = m_arrCounterFile[iCounterNo];
                }
            }
            return sPath;
        }

        /// <summary>
        /// Unpacks the detector record into the overload below, with sId going to FileType.
        /// </summary>
        private void SetConfDetector(stSetDetector stDetector)
        {
            this.SetConfDetector(stDetector.sId, stDetector.sModel, stDetector.sImgExtension, stDetector.lWidth, stDetector.lHeight, stDetector.dPxWidth, stDetector.dPxHeight);
        }

        /// <summary>
        /// Writes the detector's name, model, image extension, size and pixel size directly into
        /// the live configuration object, without cloning.
        /// </summary>
        private void SetConfDetector(string sName, string sModel, string sImgExtension, long lWidth, long lHeight, double dPxWidth, double dPxHeight)
        {
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType = sName;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension = sImgExtension;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth = dPxWidth;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight = dPxHeight;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType = sModel;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth = lWidth;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight = lHeight;
        }

        /// <summary>
        /// Copies calibration settings from the form into a clone of the configuration, then
        /// replaces CONFIG_INFO with a new clsConfig built from that clone. Fields not set here
        /// keep the values they had before.
        /// </summary>
        private void SetConfigControl()
        {
            clsConfig cClone = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Clone();
            // The numeric controls hold decimal values, which are converted to double for the
            // configuration.
            double dWaveLength = decimal.ToDouble(ntbWaveLength.Value);
            cClone.WaveLength = dWaveLength;
            double dDistance = decimal.ToDouble(ntbDistance.Value);
            cClone.Distance = dDistance;
            // SelectedIndex must be a valid index into CALIBRANT_INFO.Calibrant. With no selection
            // it is -1, and the indexer throws.
            cClone.Calibrant = CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant[cmbCalibrant.SelectedIndex].Id;
            // The centre is stored as a PointF, so both coordinates are narrowed to float.
            cClone.Center = new PointF((float)ntbCenterX.Value, (float)ntbCenterY.Value);
            // The detector values come from m_stCalibrationDetector, not from the detector tab's
            // controls.
            cClone.FileType = m_stCalibrationDetector.sId;
            cClone.ImgExtension = m_stCalibrationDetector.sImgExtension;
            cClone.PixWidth = m_stCalibrationDetector.dPxWidth;
            cClone.PixHeight = m_stCalibrationDetector.dPxHeight;
            cClone.DetectorType = m_stCalibrationDetector.sModel;
            long lWidth = m_stCalibrationDetector.lWidth;
            long lHeight = m_stCalibrationDetector.lHeight;
            cClone.ImgWidth = lWidth;
            cClone.ImgHeight = lHeight;
            double dH = decimal.ToDouble(ntbHorizontal.Value);
            double dV = decimal.ToDouble(ntbVertical.Value);
            cClone.SlopeH = dH;
            cClone.SlopeV = dV;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO = new clsConfig(cClone);
        }
    }
}
