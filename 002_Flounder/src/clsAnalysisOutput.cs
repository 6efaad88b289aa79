/*
 * Writes analysis results as tab-separated Shift-JIS text files and saves WinForms controls as
 * images. OutputIndivAnalysisData writes one file for one analysis, and OutputCollectAnalysisData
 * writes one file that places every analysis side by side. Both write '#'-prefixed header lines,
 * then a column description from GetOutputLabelDescription, a header from GetOutputLabel, and one
 * row per data point from GetOutputDataLineOneFile or GetOutputDataLineCollectFile.
 * GetOutputClassIndex maps the plot mode to 0, 1 or 2, which is the shared index into the label
 * and suffix arrays. Each analysis's factor decides, in the same way for header and rows, whether
 * the normalized "_nm" columns appear; text-output failures return false and leave the message in
 * ErrMsg.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using clsImgAggrPrj;


namespace Flounder    //Autorg_plus
{

    /// <summary>
    ///Class for analysis data file output
    /// </summary>
    public class clsAnalysisOutput
    {

        #region "Constant"

        //Analysis
        private const string OUTPUT_LOGLN_NEGATIVE = "0";       //The logarithm will be replaced with "0" if it fails.
        private const string OUTPUT_GUINIER_NOTLINE = "0";      //"Guinier Analysis" does not have a value.
        private const string OUTPUT_GUINIER_RESULT_NON = "";

        //WINDOW SIZE for template form
        private const Int32 FORM_WIDTH = 1280;
        private const Int32 FORM_HEIGHT = 720;
        private const Int32 TOTALMEMORY_UPDATE = 3000;      //update interval at 3 sec

        //Digit
        private const int DIGIT_CONC_FACTOR = 7;
        private const int DIGIT_RANGE = 8;
        private const int DIGIT_SRGLIMIT = 2;
        private const int DIGIT_RG = 2;
        private const int DIGIT_I0 = 5;

        //Data Digit
        public int DigitConcFactor { get { return DIGIT_CONC_FACTOR; } }
        public int DigitRange { get { return DIGIT_RANGE; } }
        public int DigitSrgLimit { get { return DIGIT_SRGLIMIT; } }
        public int DigitRg { get { return DIGIT_RG; } }
        public int DigitI0 { get { return DIGIT_I0; } }

        #endregion

        #region "Structure"

        #region "Constant"

        /// <summary>
        /// AUTORG Application definition
        /// </summary>
        private string[] AUTORG_APP = new string[] { "autorg", "autorg_talvitec" };

        /// <summary>
        /// Analysys file extension 
        /// </summary>
        private readonly string[] ARR_OUTPUT_FILE_CLASS = new string[] { "_log", "_kra", "_gui" };
        /// <summary>
        /// These arrays, and ARR_OUTPUT_FILE_CLASS above, are indexed by GetOutputClassIndex (0
        /// Log, 1 Kratky, 2 Guinier), so their element order must follow that mapping.
        /// </summary>
        private readonly string[] ARR_OUTPUT_X_LABEL = new string[] { "X axis", "X squared", "" };
        /// <summary>
        /// Each entry holds twelve comma-separated column names: the first six describe the
        /// original data and the last six their normalized "_nm" counterparts. GetOutputLabel drops
        /// the second half for a factor of exactly 1.
        /// </summary>
        private readonly string[] OUTPUT_INDIV_LABEL = new string[] { "X, I, SigI, X1, LogI, LogI_Sig, X_nm, I_nm, SigI_nm, X1_nm, LogI_nm, LogI_Sig_nm", "X, I, SigI, X1, I*Q2, I*Q2_Sig, X_nm, I_nm, SigI_nm, X1_nm, I*Q2_nm, I*Q2_Sig_nm", "X, I, SigI, X_sqd, LnI, LnI_Sig, X_nm, I_nm, SigI_nm, X_sqd_nm, LnI_nm, LnI_Sig_nm" };


        #endregion

        /// <summary>
        /// CSetup class
        /// </summary>
        private clsSetup CLS_SETUP;

        /// <summary>
        /// Application name
        /// </summary>
        private string m_sApplication = "";

        /// <summary>
        /// Application version
        /// </summary>
        private string m_sVersion = "";

        /// <summary>
        /// Error messages
        /// </summary>
        private string m_sErrMsg = "";

        /// <summary>
        /// Error messages
        /// </summary>
        public string ErrMsg { get { return m_sErrMsg; } }

        private bool m_bDebug;

        #endregion

        #region "Method - Initialize"

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="cSet">CSetup class</param>
        /// <param name="sAppName">Application name</param>
        /// <param name="sVersion">Application version</param>
        /// <param name="bDebug">Debug mode true:Debug mode false:Normal mode</param>
        public clsAnalysisOutput(clsSetup cSet,  string sAppName, string sVersion, bool bDebug = false)
        {
            // The setup object supplies the output file extension (SAVE_FILE_EXTENSION[0]) and the
            // LinkageAutorg index used for Guinier headers, so it must be set before either output
            // method runs.
            this.CLS_SETUP = cSet;

            this.m_sApplication = sAppName;
            this.m_sVersion = sVersion;
            this.m_bDebug = bDebug;
        }

        /// <summary>
        /// Discarding
        /// </summary>
        ~clsAnalysisOutput()
        {
            CLS_SETUP = null;
        }
        #endregion

        #region "Method - Public"

        /// <summary>
        /// Analysis file output(Collect file)
        /// Output of individual files for the result of the operation between files "Collect."
        /// </summary>
        /// <param name="date">Analysis date</param>
        /// <param name="path">Save directory</param>
        /// <param name="emState">Standard state of analysis</param>
        /// <param name="cData">Analysis result data</param>
        /// <returns>True:Success  False:Failed</returns>
        public bool OutputCollectAnalysisData(string date, string path, emStdState emState, clsAnaOutput cData)
        {
            bool bRet = false;
            m_sErrMsg = "";
            string sErr = "";
            StreamWriter sw = null;

            // Everything that can fail runs inside this try, and the finally block closes the
            // writer on every path. This includes the early return after a failed directory
            // creation, where the writer is still null.
            try
            {
                string sData = "";
                string sFile = "";

                // This is the first access to arrList[0]; an empty list throws here, the catch
                // stores the message, and the method returns false before any file is created.
                int iOffset = GetOutputClassIndex(cData.arrList[0].emClass);

                //Creat filename
                sFile = clsCommonUtil.chkPathEnd(path);
                // The collect file takes its name from sCollectFile without its extension and gets
                // no class suffix, unlike individual files. For example "all.txt" becomes path +
                // "all" + the configured extension.
                sFile = sFile + clsCommonUtil.getFileNameWithoutExtension(cData.sCollectFile);
                sFile = sFile + CLS_SETUP.SAVE_FILE_EXTENSION[0];

                //When the output destination folder does not exist, create it.
                if (!clsCommonUtil.chkDirExists(path))
                {
                    // If the directory cannot be created, the helper's message becomes ErrMsg and
                    // the method returns false before any writer is opened.
                    if (!clsCommonUtil.createDirectory(path, ref sErr)) { m_sErrMsg = sErr; return bRet; }
                }

                //Begin to output Analysis log
                sw = new StreamWriter(sFile, false, Encoding.GetEncoding("shift_jis"));

                //Date
                sw.WriteLine("# Date: " + date);

                //AUTORG_Plus Version
                sw.WriteLine("# " + m_sApplication + " Version: " + m_sVersion);

                //Analysis log
                sw.WriteLine("# Type: Analysis Log");

                //Graph class
                sw.WriteLine("# Plot Type: " + GetClassName(cData.arrList[0].emClass));

                //X axis
                sw.WriteLine("# X axis OutputType: " + cData.arrList[0].sOutputType);

                //Standard status
                sData = GetStateNameStandard(emState);
                sw.WriteLine("# Analysis status: " + sData);

                //Blank line
                sw.WriteLine("");

                //Guinier Analysis - AUTORG
                if (cData.arrList[0].emClass.Equals(emAnaPltMode.Guinier))
                {
                    // LinkageAutorg is used directly as an index into AUTORG_APP, which has two
                    // entries, so only 0 and 1 are valid. Any other value throws, and the
                    // exception ends up in ErrMsg.
                    sw.WriteLine("# Guinier analysis: " + AUTORG_APP[CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.LinkageAutorg]);
                }

                //Header(Outputdirectory)
                sw.WriteLine("# No.\tFile\tFactor\tConc");
                // One line per input file, numbered from 1 through getDisitNumPadding with width
                // 2. This numbering matches the "_NN" suffixes that GetOutputLabel appends to the
                // column names of the same file.
                for (int ii = 0; ii < cData.arrList.Count; ii++)
                { 
                    sData = "# " + clsCommonUtil.getDisitNumPadding((ii + 1).ToString(), clsCommonUtil.NUM_0, 2);
                    sData = sData + "\t" + cData.arrList[ii].sFileName;
                    sData = sData + "\t" + cData.arrList[ii].cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR));
                    sData = sData + "\t" + cData.arrList[ii].cShowData.dConc.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR));
                    sw.WriteLine(sData);
                }

                //Blank line
                sw.WriteLine("");

                //Detail
                sData = GetOutputLabelDescription(cData.arrList[0].emClass, Double.NaN);
                // A NaN factor is passed, and NaN == 1 is false, so the "_nm" note is always
                // included in collect files. The returned text already ends with "\r\n", so
                // WriteLine leaves a blank line after it.
                sw.WriteLine(sData);

                //Blank line
                sw.WriteLine("");

                //Header
                double[] dFactor = new double[cData.arrList.Count];
                // bLine stays all false, so the header never gets LineX/LineY columns. dFactor
                // holds each file's own factor, which decides per file whether its "_nm" columns
                // are listed.
                bool[] bLine = new bool[cData.arrList.Count];
                for(int ii = 0; ii < cData.arrList.Count; ii++)
                {
                    bool bAns = false;
                    bLine[ii] = bAns;
                    dFactor[ii] = cData.arrList[ii].cShowData.dFactor;
                }
                sData = GetOutputLabel(cData.arrList[0].emClass, dFactor, bLine, cData.arrList.Count);
                sw.WriteLine(sData);

                //Data
                for (int ii = 0; ii < cData.arrList[0].cShowData.arrData.Count; ii++)
                {
                    // The row count comes from the first file's cShowData, and each row reads the
                    // same index from every file's cOrgData and cShowData. A shorter file throws,
                    // and the catch returns false with the rows written so far left in the file.
                    sData = GetOutputDataLineCollectFile(ii, cData.arrList[0].emClass,  cData.arrList );
                    sw.WriteLine(sData);

                } //Data
                bRet = true;

            }
            catch (Exception ex)
            {
                // The exception message is the only error detail kept, and bRet is still false
                // because the assignment after the loop was not reached.
                m_sErrMsg = ex.Message;

            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }
            return bRet;
        }  

        /// <summary>
        /// Analysis file output(Individual file) 
        /// </summary>
        /// <param name="path">Save directory</param>
        /// <param name="emState">Standard state of analysis</param>
        /// <param name="cData">Analysis result data</param>
        /// <returns>True:Success  False:Failed</returns>
        public bool OutputIndivAnalysisData(string date, string path, emStdState emState,  clsAnalysisInfo cData)
        {
            // Writes one file for a single analysis, named path + source file name without
            // extension + class suffix + extension. For example "s1.dat" in Guinier mode becomes
            // path + "s1_gui" + the extension.
            bool bRet = false;
            m_sErrMsg = "";
            string sErr = "";
            StreamWriter sw = null;

            try
            {
                string sData = "";
                string sFile = "";
                string sAxis = "";
                string sClass = "";
                double[] dFactor = new double[1];
                dFactor[0] = 0f;

                bool[] bLine = new bool[1];
                bLine[0] = false;
                int iOffset = GetOutputClassIndex(cData.emClass);
                // For a plot mode outside the three known ones, sClass stays empty, so the file
                // gets no suffix. GetOutputLabel then returns an empty header line and each data
                // row is empty.
                if (iOffset != -99)
                {
                    sClass = GetFileClass(cData.emClass);
                    sAxis = ARR_OUTPUT_X_LABEL[iOffset];
                }

                //Creat filename
                sFile = clsCommonUtil.chkPathEnd(path);
                sFile = sFile + clsCommonUtil.getFileNameWithoutExtension(cData.sFileName);
                sFile = sFile + sClass;
                sFile = sFile + CLS_SETUP.SAVE_FILE_EXTENSION[0];

                //When the output destination folder does not exist, create it.
                if (!clsCommonUtil.chkDirExists(path))
                {
                    sErr = "";
                    // sErr is reset before the call so only this call's message can become ErrMsg;
                    // a failure returns false without creating the file.
                    if (!clsCommonUtil.createDirectory(path, ref sErr)) { m_sErrMsg = sErr; return bRet; }
                }

                //Begin to output
                sw = new StreamWriter(sFile, false, Encoding.GetEncoding("shift_jis"));

                //Date
                sw.WriteLine("# Date: " + date);

                //AUTORG_Plus Version
                sw.WriteLine("# " + m_sApplication + " Version: " + m_sVersion);

                //Type
                sw.WriteLine("# Type: Analysis Log");      

                //Graph class
                sw.WriteLine("# Plot Type: " + GetClassName(cData.emClass));

                //X axis
                sw.WriteLine("# X axis OutputType: " + cData.sOutputType);

                //Standard status
                sData = GetStateNameStandard(emState);
                sw.WriteLine("# Analysis status: " + sData);

                //Guinier - AUTORG
                if (cData.emClass.Equals(emAnaPltMode.Guinier))
                {
                    sw.WriteLine("# Guinier analysis: " + AUTORG_APP[CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.LinkageAutorg]);
                }

                //File
                sw.WriteLine("# File: " + cData.sFileName);
                // dFactor[0] must be set before the description and header are built. A factor of
                // exactly 1 removes both the "_nm" note and the "_nm" columns, and
                // GetOutputDataLineOneFile uses the same test for the rows.
                dFactor[0] = cData.cShowData.dFactor;
                sw.WriteLine("# Factor: " + cData.cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR)));
                sw.WriteLine("# Conc: " + cData.cShowData.dConc.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR)));
                sw.WriteLine("");

                //Detail
                sData = GetOutputLabelDescription(cData.emClass, dFactor[0]);
                // Unlike the collect file, the real factor is passed here, so the normalization
                // note is dropped when the factor is a valid number equal to 1.
                sw.WriteLine(sData);

                //Header
                bLine[0] = false;
                sData = GetOutputLabel(cData.emClass, dFactor, bLine, 1);
                sw.WriteLine(sData);

                // The row count comes from cShowData, but each row also reads cOrgData at the same
                // index, so cOrgData must hold at least as many points or an exception ends the
                // write.
                int iMax = cData.cShowData.arrData.Count;
                for (int iLoop = 0; iLoop < iMax; iLoop++)
                { 
                    sData = GetOutputDataLineOneFile(iLoop, cData.emClass, dFactor[0], cData.cOrgData, cData.cShowData);
                    sw.WriteLine(sData);

                } //iLoop
                bRet = true;

            }
            catch (Exception ex)
            {
                m_sErrMsg = ex.Message;
                bRet = false;

            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }
            return bRet;
        }
        #endregion

        #region "Method - Private"

        /// <summary>
        /// File outputs - Get the description of the header section of the output file section 
        /// </summary>
        /// <param name="emCls">Dispered class</param>
        /// <returns>Description</returns>
        private string GetOutputLabelDescription(emAnaPltMode emCls, double dFactor)
        {
            // Builds a multi-line block of "#" lines, each ending in "\r\n", that explains the
            // columns. Log and Kratky add ", X1" to the X line, Guinier adds X_sqd, LnI, LnI_Sig
            // and Line, and the "_nm" note is appended last.
            string sRet = "";
            string sATmp = "";
            string sDenote = "";
            string sNorm = "";

            if (emCls.Equals(emAnaPltMode.Log) || emCls.Equals(emAnaPltMode.Kratky) )
            {
                sDenote = ", X1";
                if (emCls.Equals(emAnaPltMode.Log))
                { 
                    sATmp =  sATmp + "# LogI: The Common logarithm of \"I\".\r\n";
                    sATmp = sATmp + "# LogI_Sig: Standard deviation value of \"LogI\".\r\n";
                }
                else if (emCls.Equals(emAnaPltMode.Kratky))
                { 
                    sATmp = sATmp + "# I*Q2: I * X^2.\r\n";
                    sATmp = sATmp + "# I*Q2_Sig: Standard deviation value of \"I*Q2\".\r\n";
                }
            }
            else if (emCls.Equals(emAnaPltMode.Guinier))
            {
                sATmp = sATmp + "# X_sqd: The value of the X axis squared value.\r\n";
                sATmp = sATmp + "# LnI: The natural logarithm of \"I\".\r\n";
                sATmp = sATmp + "# LnI_Sig: Standard deviation value of \"LnI\".\r\n";
                sATmp = sATmp + "# Line: The result of Guinier analysis.\r\n";
            }
            sNorm = "# * \"_nm\" means the Normalized values.\r\n";
            // The note is dropped only when dFactor is a usable number and exactly 1. The collect
            // file passes NaN, which fails the equality test, so the note stays.
            if (clsCommonUtil.checkDoubleValueEnable(dFactor) && dFactor == 1)
            {
                sNorm = "";
            }
            // For Guinier the result starts "# X: X-axis values.", while for Log or Kratky it
            // starts "# X, X1: X-axis values."; the mode-specific lines follow the SigI line.
            sRet = sRet + "# X" + sDenote + ": X-axis values.\r\n";
            sRet = sRet + "# I: Scattering intensity.\r\n";
            sRet = sRet + "# SigI: Standard deviation value of \"I\".\r\n";
            sRet = sRet + sATmp;
            sRet = sRet + sNorm;

            return sRet;
        }

        /// <summary>
        /// File outputs - Get the column headings
        /// </summary>
        /// <param name="emCls">Dispered class</param>
        /// <param name="dFactor">Factor values for all files</param>
        /// <param name="bLine">Is there result of Guinier analysis.</param>
        /// <param name="iFileMax">File num</param>
        /// <returns>Column headings</returns>
        private string GetOutputLabel(emAnaPltMode emCls, double[] dFactor, bool[] bLine, int iFileMax)
        {
            // Builds one "#"-prefixed, tab-separated header line covering iFileMax files. Each
            // file contributes the label set for the mode, minus the "_nm" half when its factor is
            // 1, plus LineX/LineY in Guinier mode when its bLine flag is set.
            string sRet = "";

            int iOffset = GetOutputClassIndex(emCls);

            string[] sTmpLabelGui = { "LineX", "LineY" }; //Guinier Analysis

            if (iOffset != -99)
            {
                sRet = "# ";
                for(int iFile=0;iFile<iFileMax;iFile++){
                    string sTail = "";
                    if (iFileMax > 1)
                    {
                    // The suffix is added only when more than one file is listed, so individual
                    // files get plain names such as "LogI" and collect files get names such as
                    // "LogI_01".
                    sTail = "_" + clsCommonUtil.getDisitNumPadding((iFile + 1).ToString(), clsCommonUtil.NUM_0, 2);
                    }
                    // Trim is needed because the labels are separated by ", " and the split keeps
                    // the leading space.
                    string[] sLabel = OUTPUT_INDIV_LABEL[iOffset].Split(',');
                    //Value
                    for (int ii = 0; ii < sLabel.Length; ii++)
                    {
                        bool bOn = true;
                        // With twelve labels, indices 6 to 11 are the "_nm" columns. Example: a
                        // Log file with factor 1 yields "# X\tI\tSigI\tX1\tLogI\tLogI_Sig", and
                        // with factor 2 six more "_nm" names follow.
                        if (dFactor[iFile] == 1 && ii >= sLabel.Length / 2)
                        {
                            bOn = false;
                        }
                        if (bOn)
                        {
                            // A tab goes before every label except the very first of the line, so
                            // the header has no leading or trailing tab.
                            if (iFile> 0 || ii > 0)
                            {
                                sRet = sRet + "\t";
                            }

                            sRet = sRet + sLabel[ii].Trim() + sTail;
                        }
                        
                    }
                    //Guinier
                    if (emCls.Equals(emAnaPltMode.Guinier))
                    {
                        // The Line columns follow the file's own data columns, before the next
                        // file's block begins.
                        if (bLine[iFile])
                        {
                        for (int ii = 0; ii < sTmpLabelGui.Length; ii++)
                        {
                            sRet = sRet + "\t" + sTmpLabelGui[ii].Trim() + sTail;
                        }
                        }
                    }

                }
            }
            // An unknown plot mode returns an empty string, which the callers still write as an
            // empty header line.
            return sRet;

        }

        /// <summary>
        /// File outputs-  Gets the individual file data-value
        /// </summary>
        /// <param name="iIdx">Data points</param>
        /// <param name="emCls">Dispered class</param>
        /// <param name="dFactor">Factor value</param>
        /// <param name="cOrg">Original data</param>
        /// <param name="cShow">Calculation Data</param>
        /// <returns>Output data</returns>
        private string GetOutputDataLineOneFile(int iIdx, emAnaPltMode emCls, double dFactor, clsAnalysisData cOrg, clsAnalysisData cShow)
        {
            // Builds one tab-separated row for point iIdx. It holds six values from the original
            // data and, when the factor is not 1, six more from the calculated data, matching the
            // columns GetOutputLabel lists for the same factor.
            string sRet = "";
            stAnalysisData stData;
            switch (emCls)
            {
                case emAnaPltMode.Log:
                    stData = cOrg.arrData[iIdx];
                    // In Log mode X is written twice, once for the X column and again for the X1
                    // column.
                    sRet = stData.dFirst.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dI.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dSigma.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dFirst.ToString() + "\t";
                    // Log values go through getStrNumericDouble with OUTPUT_LOGLN_NEGATIVE as the
                    // replacement text. The plain ToString calls use the current culture's number
                    // format.
                    sRet = sRet + clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                    sRet = sRet + clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE, "");

                    // The test is the inverse of GetOutputLabel's factor == 1 check, so header and
                    // rows have the same column count; a NaN factor gets the extra block in both.
                    if (dFactor != 1)
                    {
                        sRet += "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE, "");
                    }
                    break;
                case emAnaPltMode.Kratky:
                    stData = cOrg.arrData[iIdx];
                    sRet = stData.dFirst.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dI.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dSigma.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dFirst.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    // Kratky's I*Q2 and its sigma are written with plain ToString and no
                    // replacement text.
                    sRet += stData.dIQ2.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dIQ2Sigma.ToString();

                    if (dFactor != 1)
                    {
                        sRet += "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dIQ2.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dIQ2Sigma.ToString();
                    }
                    break;
                case emAnaPltMode.Guinier:
                    stData = cOrg.arrData[iIdx];
                    sRet = stData.dFirst.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dI.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    sRet += stData.dSigma.ToString() + "\t";
                    stData = cOrg.arrData[iIdx];
                    // Guinier's fourth column is the squared X value instead of a repeat of X.
                    sRet += stData.dFirstSq.ToString() + "\t";
                    sRet = sRet + clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                    sRet = sRet + clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE, "");

                    if (dFactor != 1)
                    {
                        sRet += "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cShow.arrData[iIdx];
                        sRet += stData.dFirstSq.ToString() + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE, "");
                    }
                    break;
            }

            return sRet;
        }

        /// <summary>
        /// File outputs-  Gets collect files(one file rows) -value 
        /// </summary>
        /// <param name="iIdx">Data points</param>
        /// <param name="emCls">Dispered class</param>
        /// <param name="cDatas">Analysis information of all files</param>
        /// <returns>Output data</returns>
        private string GetOutputDataLineCollectFile(int iIdx, emAnaPltMode emCls, List<clsAnalysisInfo> cDatas)
        {
            // Builds one row for point iIdx by placing every file's block next to the others, in
            // list order. Each block follows the same rules as GetOutputDataLineOneFile, using
            // that file's own factor.
            string sRet = "";
            stAnalysisData stData;

            switch (emCls)
            {
                case emAnaPltMode.Log:

                    for (int ii = 0; ii < cDatas.Count; ii++)
                    {
                        // Blocks are joined by a single tab, and no tab follows the last value of
                        // a block.
                        if (ii > 0) sRet += "\t";

                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet  +=stData.dFirst.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cOrgData.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cOrgData.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE, "");

                        // Each file's own factor decides its "_nm" block, matching the per-file
                        // decision in GetOutputLabel, so files with different factors still line
                        // up under their headings.
                        if (cDatas[ii].cShowData.dFactor != 1)
                        {
                            sRet += "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirst.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dI.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dSigma.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirst.ToString() + "\t";
                            sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cShowData.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                            sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cShowData.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE, "");
                        }
                    }

                    break;
                case emAnaPltMode.Kratky:

                    for (int ii=0; ii < cDatas.Count; ii++)
                    {
                        if (ii > 0) sRet += "\t";

                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dIQ2.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dIQ2Sigma.ToString();

                        if (cDatas[ii].cShowData.dFactor != 1)
                        {
                            sRet += "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirst.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dI.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dSigma.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirst.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dIQ2.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dIQ2Sigma.ToString();
                        }
                    }

                    break;
                case emAnaPltMode.Guinier:

                    for (int ii=0; ii < cDatas.Count; ii++)
                    {
                        if (ii > 0) sRet += "\t";

                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dFirst.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dI.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dSigma.ToString() + "\t";
                        stData = cDatas[ii].cOrgData.arrData[iIdx];
                        sRet += stData.dFirstSq.ToString() + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cOrgData.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                        sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cOrgData.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE, "");

                        if (cDatas[ii].cShowData.dFactor != 1)
                        {
                            sRet += "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirst.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dI.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dSigma.ToString() + "\t";
                            stData = cDatas[ii].cShowData.arrData[iIdx];
                            sRet += stData.dFirstSq.ToString() + "\t";
                            sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cShowData.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE, "") + "\t";
                            sRet = sRet + clsCommonUtil.getStrNumericDouble(cDatas[ii].cShowData.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE, "");
                        }
                    }

                    break;
            }

            return sRet;
        }


        /// <summary>
        /// Save Control as image(BMP/JPG/PNG)
        /// From part of Flounder Batch image make project
        /// </summary>
        /// <param name="c">Target control class</param>
        /// <param name="bmpInfo">Information bitmap image  null:nothing</param>
        /// <param name="iSpace">null:nothing 0:Before space 1:After Space</param>
        /// <param name="file">File name</param>
        public void SaveControlImage(Control c, Bitmap bmpInfo,  int iSpace, string file)
        {
            //Get size of control class
            int iWidth = c.Size.Width;
            // Renders the control into a bitmap and can add an information image above or below
            // it. The result is saved in a format chosen by the file extension.
            int iHeight = c.Size.Height;

            int iImgW = 0;
            int iImgH = 0;

            //File extension
            System.Drawing.Imaging.ImageFormat imgformat = System.Drawing.Imaging.ImageFormat.Jpeg;
            string fex = clsCommonUtil.getFileExtension(file);
            // Only the exact strings ".jpg", ".png" and ".bmp" are matched; any other extension
            // keeps the JPEG default while the file name stays unchanged.
            switch (fex)
            {
                case ".jpg":
                    imgformat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".png":
                    imgformat = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case ".bmp":
                    imgformat = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
            }

            //Control
            Bitmap bmpTmp = new Bitmap(iWidth, iHeight);
            //Control class to bitmap
            c.DrawToBitmap(bmpTmp, new Rectangle(0, 0, iWidth, iHeight));

            //Output size
            iImgW = bmpTmp.Width;
            // Example: a 800x600 control with a 1000x100 info image gives a 1000x715 canvas, the
            // wider width plus both heights and a 15-pixel gap.
            iImgH = bmpTmp.Height;
            if(bmpInfo != null)
            {
                if (iImgW < bmpInfo.Width)
                    iImgW = bmpInfo.Width;
                iImgH += bmpInfo.Height + 15;
            }


            Bitmap saveBmp = new Bitmap(iImgW, iImgH);
            int Y = 0;

            //Combine subject class and information images
            using (Graphics g = Graphics.FromImage(saveBmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                //Background
                g.FillRectangle(Brushes.White, 0, 0, iImgW, iImgH);
                // With bmpInfo set but iSpace neither 0 nor 1, the info image is not drawn, yet
                // the canvas keeps its extra white area.
                if (bmpInfo != null)
                {
                    //Information images before control image
                    if (iSpace == 0)
                    {
                        g.DrawImage(bmpInfo, 0, Y, bmpInfo.Width, bmpInfo.Height);
                        // In the example the info image fills rows 0 to 100 and the control starts
                        // at 110, so 5 white rows remain at the bottom.
                        Y = bmpInfo.Height + 10;
                    }
                    //Information images after control image
                    else if( iSpace == 1)
                    {
                        // The info image starts 15 rows below the control, and the control stays
                        // at the top.
                        g.DrawImage(bmpInfo, 0, bmpTmp.Height + 15, bmpInfo.Width, bmpInfo.Height);
                        Y = 0;
                    }
                }
                //Drow control class image
                g.DrawImage(bmpTmp, 0, Y, iWidth, iHeight);
            }
            //Save
            saveBmp.Save( file, imgformat);

            bmpTmp.Dispose();
            saveBmp.Dispose();

            bmpTmp = null;
            saveBmp = null;

            //Instance release
            if (bmpInfo != null)
            {
                // The caller's info bitmap is disposed here, so the caller must not use it after
                // this call.
                bmpInfo.Dispose();
                bmpInfo = null;
            }

        }

        /// <summary>
        /// Analysis index of the arrays
        /// </summary>
        /// <param name="emCls">emAnaPltMode Analysis type</param>
        /// <returns>Array index orf analysis type(-99:None)</returns>
        private int GetOutputClassIndex(emAnaPltMode emCls)
        {
            // Unknown modes return -99, and every caller checks for that value before indexing the
            // label and suffix arrays.
            int iRet = -99;
            switch (emCls)
            {
                case emAnaPltMode.Log:
                    iRet = 0;
                    break;
                case emAnaPltMode.Kratky:
                    iRet = 1;
                    break;
                case emAnaPltMode.Guinier:
                    iRet = 2;
                    break;
            }
            return iRet;
        }

        /// <summary>
        ///Get a Graph class name from the enum value
        /// </summary>
        /// <param name="emMode">Graph class</param>
        /// <returns>Graph class name </returns>
        public string GetClassName(emAnaPltMode emMode)
        {
            // Modes other than Log, Kratky and Guinier produce an empty name in the "Plot Type"
            // header.
            string sName = "";
            switch (emMode)
            {
                case emAnaPltMode.Log:
                    sName = "Log";
                    break;
                case emAnaPltMode.Kratky:
                    sName = "Kratky";
                    break;
                case emAnaPltMode.Guinier:
                    sName = "Guinier";
                    break;
            }
            return sName;
        }

        /// <summary>
        /// Get a file extension that implies a graph class
        /// </summary>
        /// <param name="emClass">Graph class</param>
        /// <returns></returns>
        public string GetFileClass(emAnaPltMode emClass)
        {
            // Returns "_log", "_kra" or "_gui", which OutputIndivAnalysisData inserts between the
            // base name and the extension; unknown modes return an empty suffix.
            string sRet = "";
            int iOffset = GetOutputClassIndex(emClass);
            if (iOffset != -99)
            {
                sRet = ARR_OUTPUT_FILE_CLASS[iOffset];
            }
            return sRet;
        }

        /// <summary>
        /// Get a standardized state name from the enum value
        /// </summary>
        /// <param name="emState">Standardized state</param>
        /// <returns>Standardized state name</returns>
        private string GetStateNameStandard(emStdState emState)
        {
            // Any state other than Scale, CNorm or Factor is reported as "None".
            string sRet = "None";
            switch (emState)
            {
                case emStdState.Scale:
                    sRet = "Scale";
                    break;
                case emStdState.CNorm:
                    sRet = "Concentration";
                    break;
                case emStdState.Factor:
                    sRet = "Factor";
                    break;
            }
            return sRet;
        }

        #endregion
    }

    /// <summary>
    /// Structure - For the output of the analysis results
    /// </summary>
    public class clsAnaOutput:ICloneable
    {
        /// <summary>
        /// Holds the output settings and the list of analyses; OutputCollectAnalysisData reads
        /// sCollectFile and arrList, and arrList[0] sets the plot mode for the whole collect file.
        /// </summary>
        public string sPath = "";               //Output path
        public bool bIndiv;                     //Onput individual file mode
        public bool bCollect;                   //Onput collect file mode
        public string sCollectFile = "";        //Collecte output file name
        public List<clsAnalysisInfo> arrList = new List<clsAnalysisInfo>(); //Analysis information
        public clsAnaOutput Clone()
        {
            // The clone gets its own list, but the list holds the same clsAnalysisInfo objects, so
            // changes to an item show through both copies.
            return new clsAnaOutput
            {
                sPath = this.sPath
            ,
                bIndiv = this.bIndiv
            ,
                bCollect = this.bCollect
            ,
                sCollectFile = this.sCollectFile
            ,
                arrList = new List<clsAnalysisInfo>(this.arrList)
            };
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public void Clear()
        {
            //Clear class member value
            sPath = "";
            bIndiv = false;
            bCollect = false;
            sCollectFile = "";
            // The list is emptied in place; clones made earlier keep their own separate lists.
            arrList.Clear();
        }

    }
}
