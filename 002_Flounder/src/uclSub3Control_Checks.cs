/*
 * Validates the entries of a three-way subtraction form and prepares its data. Each Check method
 * clears its error text, runs every test instead of stopping at the first failure, and returns
 * false with one "- ..." line per problem. Dat-file loading writes into the shared CategoryData
 * store. Counter numbers typed in the category grid or picked in cmbSampleCounter are 1-based
 * indexes into CounterFiles, so SetConditionToConfig (which fills CounterFiles) must run before
 * any counter check. Other helpers renumber the sample list, build the settings log from
 * m_cSubtraction and run the subtraction in a modal progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder {
    public partial class uclSub3Control : UserControl {

        /// <summary>
        /// Check category information
        /// </summary>
        /// <param name="emCat">category</param>
        /// <param name="sCounterNo">Counter File No</param>
        /// <param name="retErr">Returns error information.</param>
        /// <returns>process result</returns>
        private bool CheckCategoryInfo(emFileCategory emCat,string sCounterNo, ref string retErr) {

            // Starts true and is only ever set to false, so every problem found below is added to
            // retErr before returning.
            bool bRet = true;
            retErr = "";

            double dFactor = 0d;
            string sFile = "";
            int iRet = 0;
            // Display name of the category, used inside the brackets of every message this method
            // builds.
            string sCategory = CategoryData.GetCategoryStr(emCat,false,true);

            clsCategoryDataInfo clsCatInfo = CategoryData.GetCategoryDataInfo(emCat);

            DataGridView objGridView = null;

            // A category whose stored data already has channel averages (ChAve with ChCount above
            // zero) needs no counter file, so the whole counter-number check is skipped for it.
            bool isCs = false;
            // If there is a counter information for each category, the current counter load will be ignored.
            if (null != clsCatInfo.ChAve) {
                if (clsCatInfo.ChAve.ChCount > 0) {
                    isCs = true;
                }
            }
            if (!isCs) {

                // check Couonter File No
                if( sCounterNo.Length == 0) {
                    // An empty counter number is accepted only for the Cell category; every other
                    // category gets an error.
                    if (!clsCatInfo.Category.Equals(emFileCategory.Cell)) {
                        bRet = false;
                        retErr += string.Format("- Please select the Counter No.[{0}].\r\n", sCategory);
                    }
                }else {

                    // The number must parse and fall within 1..CounterFiles.Count; for example "3"
                    // with two counter files fails and reaches the else branch below.
                    if (CheckCounterFileNo(sCounterNo)) {

                        string sCounterFile = GetCounterFile(sCounterNo);
                        // The returned code is tested flag by flag, so both the no-input and the
                        // wrong-entry messages can be appended for one file.
                        iRet = clsCommonUtil.CheckFileDirEntry(sCounterFile, true);
                        if (0 != iRet) {
                            bRet = false;
                            if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eNoInput)) {
                                retErr += string.Format("- Please entry the Counter file.[{0}].\r\n", sCategory);
                            }
                            if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eExpectWrong)) {
                                retErr += string.Format("- The select Counter file is invalid.[{0}].\r\n", sCategory);
                            }
                        }
                        else {
                            // The counter file can only be matched against an image, so a category
                            // with no image files is reported before any lookup.
                            if (0 == clsCatInfo.FileCount) {
                                bRet = false;
                                retErr += string.Format("- Please entry the Image file.[{0}].\r\n", sCategory);
                            }
                            else {
                                // カウンターのロードファンクションスが未なので、ここで読み込む
                                bool bChkCounter = true;
                                // Looks up the counter information by file path; a null result
                                // means the file is unknown and counts as invalid.
                                clsCounterFileInfo objCounterInfo = CategoryData.GetCounterFileInfo(sCounterFile, emCounterFileSearch.ePath);
                                if (null == objCounterInfo) {
                                    bChkCounter = false;
                                }
                                else {
                                    string fn = clsCatInfo.Files[0];
                                    fn = clsCommonUtil.getFileName(fn);
                                    bChkCounter = objCounterInfo.IsCounterInfo(fn);
                                }
                                if (!bChkCounter) {
                                    bRet = false;
                                    retErr += string.Format("- The select Counter file is invalid.[{0}].\r\n", sCategory);
                                }
                            }
                        }
                    }else {
                        bRet = false;
                        retErr += string.Format("The select Counter file is invalid.[{0}].\r\n", sCategory);
                    }
                }

            }



            // Maps the category to its parameter grid; Air, Cell and Background are the only
            // categories with a grid, so any other category leaves objGridView null.
            switch (emCat) {
                case emFileCategory.Air:
                    objGridView = dgvAirFile;
                    break;
                case emFileCategory.Cell:
                    objGridView = dgvCellFile;
                    break;
                case emFileCategory.Background:
                    objGridView = dgvBackground;
                    break;
            }




            if (null != objGridView) {

                // Only the first row of the grid is read: its Multi value must parse as a double
                // and must not be zero, so "0" and "abc" both give the invalid message.
                if (objGridView.Rows.Count > 0) {

                    // " multi
                    if (!double.TryParse(objGridView.Rows[0].Cells[(int)eViewColumSub.Multi].Value.ToString(), out dFactor)) {
                        // " if incorrect
                        bRet = false;
                        retErr += string.Format("- Input the  [{0} Multi] is invalid.\r\n", sCategory);
                    }
                    else {
                        // " check factor
                        if (0d == dFactor) {
                            // " if incorrect
                            bRet = false;
                            retErr += string.Format("- Input the  [{0} Multi] is invalid.\r\n", sCategory);
                        }
                    }

                    // Concentration is checked only for the Sample category, with the same
                    // parse-and-non-zero rule as Multi.
                    if (emCat.Equals(emFileCategory.Sample)) {
                        // " conc
                        if (!double.TryParse(objGridView.Rows[0].Cells[(int)eViewColumSub.Conc].Value.ToString(), out dFactor)) {
                            // " if incorrect
                            bRet = false;
                            retErr += string.Format("- Input the  [{0} Conc] is invalid.\r\n", sCategory);
                        }
                        else {
                            // " check factor
                            if (0d == dFactor) {
                                // " if incorrect
                                bRet = false;
                                retErr += string.Format("- Input the  [{0} Conc] is invalid.\r\n", sCategory);
                            }
                        }
                    }

                }
                else {
                    // An empty grid is an error only for Background and Sample; an empty Air or
                    // Cell grid passes this check.
                    if( emCat.Equals(emFileCategory.Background) || emCat.Equals(emFileCategory.Sample)) {

                        bRet = false;
                        retErr += string.Format("- Please entry the dat file.[{0}].\r\n", sCategory);
                    }

                }

            }else {

                // With no grid mapped, only Dark passes silently; any other category is reported
                // as unidentified.
                if (!emCat.Equals(emFileCategory.Dark)) {
                    bRet = false;
                    retErr += string.Format("- Category identification error.\r\n");
                }
            }
            return bRet;

        }


        /// <summary>
        /// OK event execute check
        /// </summary>
        /// <returns>true ： okay</returns>
        private bool CheckDatFileEntry(emFileCategory emCat,string sDatFile, ref string retErr) {
            // Loads an average dat file chosen for a category, after checking its access and
            // extension, and stores its contents in CategoryData.
            bool bRet = true;
            string sCategory = "";
            int iRet = 0;
            retErr = "";
            sCategory = CategoryData.GetCategoryStr(emCat,false,true);

            //ファイルのアクセスチェック
            iRet = clsCommonUtil.CheckFileDirEntry(sDatFile, true);
            // A non-zero code means the access check failed; each of the two known flags adds its
            // own message.
            if (0 != iRet) {
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eNoInput)) {
                    bRet = false;
                    retErr += string.Format("- Please entry the [{0} file].\r\n", sCategory);
                }
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eExpectWrong)) {
                    bRet = false;
                    retErr += string.Format("- Input the [{0} file] is invalid.\r\n", sCategory);
                }
            }
            else {

                // The extension must match EXTENSION_DAT before the file is opened at all.
                if (!clsCommonUtil.checkFileExtension(sDatFile, EXTENSION_DAT)) {
                    bRet = false;
                    retErr += string.Format("- Input the [{0} file] extension is different.\r\n", sCategory);

                }else {

                    //dayファイルロード
                    clsDatFile datFile = new clsDatFile();
                    // CategoryData is changed only when the dat file loads; a failed load leaves
                    // the stored category as it was.
                    if (datFile.LoadDatFile(sDatFile)) {
                        //データを保存


                        clsCategoryDataInfo objCategory = CategoryData.GetCategoryDataInfo(emCat);
                        // The stored category takes the dat file's image list, counter file and
                        // channel averages; CounterNo is cleared because the counter now comes
                        // from the dat file, not from a grid number.
                        objCategory.SetFile(datFile.ImageFiles);
                        objCategory.FileLoad = true;
                        objCategory.CounterFile = datFile.CounterFile;
                        objCategory.CounterNo = "";
                        objCategory.SetChAveInfo(datFile.Ch);
                        // Writes the updated object back under the same category so later checks
                        // such as CheckCategoryInfo see the loaded data.
                        CategoryData.SetCategoryDataInfo(emCat, objCategory, 0);
                    }
                    else {
                        // The message ends in a space after the line break, unlike the other
                        // messages.
                        retErr += string.Format("- Failed to load the [{0} file].\r\n ", sCategory);
                        bRet = false;
                    }

                }
            }

            return bRet;
        }



        /// <summary>
        /// OK Methods
        /// </summary>
        /// <param name="retErr">Returns error information.</param>
        /// <returns>true ： okay</returns>
        private bool CheckEntryData(ref string retErr) {

            // Validates the whole form before it is accepted: output path, facility and signal
            // columns, every category row, and the sample list.
            bool blRet = true;
            retErr = "";
            string sErr = "";
            string sFile = "";
            double dFactor = -1d;
            int iRet = 0;
            sFile = txtOutput.Text.Trim();
            // The second argument differs from the dat-file checks (false here, true there).
            iRet = clsCommonUtil.CheckFileDirEntry(sFile, false);
            if (0 != iRet) {
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eNoInput)) {
                    retErr += "- Please enter the [Output path].\r\n";
                    blRet = false;
                }
                if (clsCommonUtil.GetFileDirError(iRet, emFileDirErrCode.eExpectWrong)) {
                    blRet = false;
                    retErr += "- Input the [Output path] is invalid.\r\n";
                }
            }


            //設備と信号をチェック
            sErr = "";
            // The helper fills sErr with its own messages, which are appended as they are.
            if (!clsGuiUtil.checkFacilityColEntry(cmbFacility, cmbColI0, cmbColI1, ref sErr)) {
                retErr += sErr;
                blRet = false;
            }

            // " Category file entry
            sErr = "";
            string sCounterNo = "";
            emFileCategory emCat = emFileCategory.None;
            // Checks one category per grid row, reading its counter number from the CounterNo
            // cell; a null cell becomes an empty string.
            for (int idx = 0; idx < dgvCategory.Rows.Count; idx++) {

                sCounterNo = "";
                emCat = GetFileCategoryToDgvRow(idx);
                if(dgvCategory.Rows[idx].Cells[(int)eViewColum.CounterNo].Value != null) {
                    sCounterNo = dgvCategory.Rows[idx].Cells[(int)eViewColum.CounterNo].Value.ToString();
                }


                // CheckCategoryInfo clears its ref argument on entry, so reusing sErr across rows
                // appends only the current row's messages.
                if (!CheckCategoryInfo(emCat, sCounterNo ,ref sErr)) {
                    blRet = false;
                    retErr += sErr;
                }

            }

            // " acquisition of sample information
            SetSampleCategoryData(m_arrSubSample.ToArray());

            bool isCs = false;
            // The sample list is read right after SetSampleCategoryData is called with
            // m_arrSubSample, so it reflects the current subtraction samples.
            if (m_arrCategorySample.Count == 0) {
                blRet = false;
                retErr += "- Please entry the [Sample file].\r\n";
            }
            else {
                // If any sample has no channel averages (null ChAve or ChCount of zero), a sample
                // counter file is required from cmbSampleCounter.
                for(int i = 0; i < m_arrCategorySample.Count; i++) {
                    if(m_arrCategorySample[i].ChAve == null) {
                        isCs = true;
                    }
                    else {
                        if (m_arrCategorySample[i].ChAve.ChCount == 0) {
                            isCs = true;
                        }
                    }
                }

                // SelectedIndex of -1 means nothing is chosen in the combo box.
                if (isCs) {
                    if(cmbSampleCounter.SelectedIndex == -1) {
                        blRet = false;
                        retErr += "- Please entry the counter file.[Sample].\r\n";
                    }
                }

            }



            return blRet;

        }



        /// <summary>
        /// Check Counter File OK Methods
        /// </summary>
        /// <param name="bCell">true to check the cell category as well</param>
        /// <param name="retErr">Returns error information.</param>
        /// <returns>true ： okay</returns>
        private bool CheckCounterFile(bool bCell,ref string retErr) {

            // Checks that every category lacking channel averages has a usable counter file and
            // reports problems grouped by kind. Per category a code is kept: 0 for fine, 1 for a
            // missing or bad number, 2 for a file that does not exist, and 3 for a counter check
            // failure.
            bool bRet = true;
            retErr = "";
            string sErr = "";
            clsCategoryDataInfo clsCatInfo = null;
            List<string> arrErrNo = new List<string>();
            List<string> arrErrExist = new List<string>();
            List<string> arrErrRange = new List<string>();
            List<int> arrErr = new List<int>();
            string sTmp = "";

            string sCounterFile = "";
            string sCounterNo = "";
            int iNo = -1;
            string sCategory = "";
            int iRet = 0;
            // Row categories are checked first; the sample counter from cmbSampleCounter is
            // checked after the loop under the name "Samp".
            for (int i = 0; i < dgvCategory.Rows.Count; i++) {

                clsCatInfo = GetCategoryDataToDgvRow(i);

                iRet = 0;
                // The Cell row is skipped unless bCell is true.
                if (clsCatInfo.Category.Equals(emFileCategory.Cell) && !bCell) {
                    continue;
                }
                // bExist is true only when ChAve exists and has channels; such a category keeps
                // code 0 and no counter number is read.
                bool bExist = true;
                if (null == clsCatInfo.ChAve ) {
                    bExist = false;
                }
                else {
                    if( 0 == clsCatInfo.ChAve.ChCount) {
                        bExist = false;
                    }
                }
                // sCategory is refreshed only inside this branch, and only codes set here are
                // grouped under it.
                if (!bExist) {

                    sCategory = CategoryData.GetCategoryStr(clsCatInfo.Category, false, true);
                    //Blank
                    if (dgvCategory.Rows[i].Cells[(int)eViewColum.CounterNo].Value == null) {
                        iRet = 1;
                    }
                    else {
                        sCounterNo = dgvCategory.Rows[i].Cells[(int)eViewColum.CounterNo].Value.ToString();
                        if (sCounterNo.Length == 0) {
                            iRet = 1;
                        }
                        else {
                            // A number that is null, empty or not an integer is code 1.
                            if (!int.TryParse(sCounterNo, out iNo)) {
                                iRet = 1;
                            }
                            else {
                                // Converts the 1-based number to a list index: "1" picks
                                // CounterFiles[0], while "0" becomes -1 and is rejected as code 1.
                                iNo -= 1;
                                if (iNo < 0 || iNo >= CounterFiles.Count) {
                                    //setしているのが見つからない
                                    iRet = 1;
                                }
                                else {
                                    //ファイル情報取得
                                    sCounterFile = CounterFiles[iNo];


                                    // A number that points at a listed path whose file is gone is
                                    // code 2.
                                    if (!clsCommonUtil.chkFileExists(sCounterFile)) {
                                        // " file is not exist
                                        iRet = 2;
                                    }
                                    else {
                                        // For rows other than Sample, the final verdict comes from
                                        // CategoryData.CheckCounterFile, which receives the
                                        // original 1-based text; this method itself only assigns
                                        // codes 1 and 2, so code 3 can only come from that call.
                                        if(!clsCatInfo.Category.Equals(emFileCategory.Sample)) {
                                            // " counter チェック
                                            if (null != clsCatInfo) {
                                                iRet = CategoryData.CheckCounterFile(clsCatInfo, sCounterNo);
                                            }

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                // Only codes 1, 2 and 3 are grouped; any other non-zero code from
                // CategoryData.CheckCounterFile produces no message.
                arrErr.Add(iRet);
                switch (iRet) {
                    case 1:
                        arrErrNo.Add(sCategory);
                        break;
                    case 2:
                        arrErrExist.Add(sCategory);
                        break;
                    case 3:
                        arrErrRange.Add(sCategory);
                        break;
                }


            }
            // The sample check uses the fixed name "Samp" in messages and starts from code 0, so
            // samples that all carry channel averages pass.
            sCategory = "Samp";
            iRet = 0;
            bool blRet = false;
            // Stops at the first sample without channel averages, since one such sample is enough
            // to require a counter file.
            for (int i = 0; i < m_arrCategorySample.Count; i++) {
                if(m_arrCategorySample[i].ChAve == null) {
                    blRet = true;
                    break;
                }
                if(m_arrCategorySample[i].ChAve.ChCount == 0) {
                    blRet = true;
                    break;
                }
            }

            // The combo item text is parsed like a grid counter number, with the same 1-based
            // range and existence checks.
            if (blRet) {
                sCounterNo = "";
                if (cmbSampleCounter.SelectedItem != null) {
                    sCounterNo = cmbSampleCounter.SelectedItem.ToString();
                }
                if (sCounterNo.Length == 0) {
                    iRet = 1;
                }
                else {
                    if (!int.TryParse(sCounterNo, out iNo)) {
                        iRet = 1;
                    }
                    else {
                        iNo -= 1;
                        if (iNo < 0 || iNo >= CounterFiles.Count) {
                            //設定しているの見つからない
                            iRet = 1;
                        }
                        else {
                            //ファイル情報取得
                            sCounterFile = CounterFiles[iNo];

                            if (!clsCommonUtil.chkFileExists(sCounterFile)) {
                                // " file is not exist
                                iRet = 2;
                            }
                            else {

                                // The counter is checked against a temporary Sample category built
                                // from the first subtraction sample's dat file; this object is not
                                // stored in CategoryData.
                                if (m_arrSubSample.Count > 0) {

                                    clsCategoryDataInfo clsCatInfoSample = new clsCategoryDataInfo(emFileCategory.Sample);
                                    clsDatFile datFile = new clsDatFile();
                                    // データファイルから情報を取得する
                                    if (datFile.LoadDatFile(m_arrSubSample[0].File)) {
                                        //データを保存
                                        clsCatInfoSample.SetFile(datFile.ImageFiles);
                                        clsCatInfoSample.FileLoad = true;
                                        clsCatInfoSample.CounterFile = datFile.CounterFile;
                                        clsCatInfoSample.CounterNo = "";
                                        clsCatInfoSample.SetChAveInfo(datFile.Ch);
                                    }

                                    // The check runs whether or not the dat file loaded.
                                    iRet = CategoryData.CheckCounterFile(clsCatInfoSample, sCounterNo);


                                }




                            }
                        }
                    }
                }
            }
            arrErr.Add(iRet);
            switch (iRet) {
                case 1:
                    arrErrNo.Add(sCategory);
                    break;
                case 2:
                    arrErrExist.Add(sCategory);
                    break;
                case 3:
                    arrErrRange.Add(sCategory);
                    break;
            }





            // Each group becomes one message line; for example, a code-1 failure for the sample
            // alone gives "- Please entry the counter file.[Samp]", and several categories are
            // joined with ", ".
            sTmp = "";
            if (arrErrNo.Count > 0) {
                sTmp = "- Please entry the counter file.[";
                for (int j = 0; j < arrErrNo.Count; j++) {
                    if (j > 0) {
                        sTmp += ", ";
                    }
                    sTmp += arrErrNo[j];
                }
                sTmp += "]\r\n";
                retErr += sTmp;
                bRet = false;
            }
            sTmp = "";
            if (arrErrExist.Count > 0) {
                sTmp = "- The counter file does not exist.[";
                for (int j = 0; j < arrErrExist.Count; j++) {
                    if (j > 0) {
                        sTmp += ", ";
                    }
                    sTmp += arrErrExist[j];
                }
                sTmp += "]\r\n";
                retErr += sTmp;
                bRet = false;
            }
            sTmp = "";
            if (arrErrRange.Count > 0) {
                sTmp = "- The counter file is invalid.[";
                for (int j = 0; j < arrErrRange.Count; j++) {
                    if (j > 0) {
                        sTmp += ", ";
                    }
                    sTmp += arrErrRange[j];
                }
                sTmp += "]\r\n";
                retErr += sTmp;
                bRet = false;
            }

            // False if any of the three groups had an entry.
            return bRet;

        }


        /// <summary>
        /// Image file information entry check
        /// </summary>
        /// <param name="retErr">Returns error information.</param>
        /// <returns>true ： okay</returns>
        private bool CheckCategoryImageFileEntry(bool bCell, ref string retErr) {

            // Checks that the categories on the first four grid rows have image files and lists
            // all empty ones in one message.
            bool bRet = true;
            retErr = "";

            bool isErr = false;
            string sCategory = "";
            string sTmp = "";
            // The loop count is fixed at four rows rather than dgvCategory.Rows.Count.
            for (int i = 0; i < 4; i++) {

                emFileCategory emCat = GetFileCategoryToDgvRow(i);

                if (emCat.Equals(emFileCategory.Cell) && !bCell) {
                    continue;
                }

                clsCategoryDataInfo objCategory = CategoryData.GetCategoryDataInfo(emCat);
                sCategory = objCategory.GetCategoryStr(false, true);
                // A category with no image files is added to the comma-separated list, e.g. two
                // empty categories give "[first, second]".
                if (0 == objCategory.FileCount) {
                    isErr = true;
                    if( sTmp.Length > 0) {
                        sTmp += ", ";
                    }
                    sTmp += sCategory;
                }
            }
            if (isErr) {
                retErr += "- Please entry the image file.[" + sTmp + "]\r\n";
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Counter File No Check
        /// </summary>
        /// <param name="sNo">Counter File No</param>
        /// <returns>true ： okay</returns>
        private bool CheckCounterFileNo(string sNo) {
            // True only when sNo parses as an integer from 1 to CounterFiles.Count, matching the
            // 1-based numbers used in the grid; "0", "" and "abc" all give false.
            bool blRet = false;
            int iNo = 0;
            if (int.TryParse(sNo, out iNo)) {
                if (0 < iNo && iNo <= CounterFiles.Count) {
                    blRet = true;
                }
            }
            return blRet;
        }



        /// <summary>
        /// Entry Check at File Add
        /// </summary>
        /// <returns>true ： okay</returns>
        private bool CheckAddCategoryFile(ref string retErr) {
            // Before files can be added, the detector setting must supply an image extension; an
            // empty extension means it has not been set.
            bool blRet = true;
            //Set check
            retErr = "";
            if (0 == m_stCalibrationDetector.sImgExtension.Length) {
                blRet = false;
                retErr += "- Please entry the detector setting.\r\n";
            }
            return blRet;
        }

        /// <summary>
        /// Load category information from an average dat file
        /// </summary>
        /// <param name="sFile">dat file</param>
        /// <param name="emCat">category</param>
        /// <param name="retCat">Returns the loaded category information.</param>
        /// <param name="retErr">Returns error information.</param>
        /// <returns>false when the counter information is already known</returns>
        private bool CheckCategoryDataEnableRow(string sFile,emFileCategory emCat, ref clsCategoryDataInfo retCat, ref string retErr) {

            // Starts true; it becomes false only when the loaded average file's counter data is
            // already known. A failed load or a non-average file also returns true, and in those
            // cases retCat is left unchanged.
            bool blRet = true;
            retErr = "";
            clsDatFile objDat = new clsDatFile();
            //データ情報を読み込む
            if (objDat.LoadDatFile(sFile)) {

                // Only average-type dat files are accepted; any other type sets retErr naming the
                // type.
                if (emDatType.Average.Equals(objDat.Type)) { 

                    clsCategoryDataInfo objCategoryInfo = null;
                    objCategoryInfo = CategoryData.GetCategoryDataInfo(emCat);
                    if (null != objCategoryInfo) {
                        // Builds a fresh category object that copies Id, Category and UnitName
                        // from the stored one and takes its files, counter file and channel
                        // averages from the dat file; CategoryData itself is not changed here.
                        retCat = new clsCategoryDataInfo(null);
                        retCat.Id = objCategoryInfo.Id;
                        retCat.Category = objCategoryInfo.Category;
                        retCat.UnitName = objCategoryInfo.UnitName;

                        retCat.FileLoad = true;
                        retCat.SetFile(objDat.ImageFiles);
                        retCat.CounterFile = objDat.CounterFile;
                        //ch取得
                        retCat.SetChAveInfo(objDat.Ch);
                        // The counter number shown for the row comes from looking up the dat
                        // file's counter path; an unknown path leaves it empty.
                        clsCounterFileInfo objInfo = CategoryData.GetCounterFileInfo(objDat.CounterFile, emCounterFileSearch.ePath);
                        if (null == objInfo) {
                            retCat.CounterNo = "";
                        }
                        else {
                            retCat.CounterNo = objInfo.No;
                        }
                        //countigのcounter 情報で設定可能。
                        int iNo = -1;
                        // A counter path that is already in CounterFiles makes the result false.
                        iNo = CounterFiles.IndexOf(objDat.CounterFile);
                        if (iNo >= 0) {
                            blRet = false;
                        }
                        else {
                            // Otherwise channel data inside the dat file also makes the result
                            // false; only a counter path missing from the list together with no
                            // channel data keeps it true.
                            if (null != objDat.Ch) {
                                blRet = false;
                            }
                        }
                    }

                }
                else {
                    // Tells the user which dat type was given, e.g. "This file is [X] dat file."
                    // for type X.
                    retErr = "This file is [" + objDat.Type.ToString() + "] dat file.";
                }
            }
            return blRet;
        }



        /// <summary>
        /// Sets each sample's Id to its current list position, e.g. after the middle one of three
        /// is removed, Ids 0 and 2 become 0 and 1.
        /// </summary>
        private void UpdateArrSubtractSample() {
            for(int i = 0; i < m_arrSubSample.Count; i++) {
                clsSubtractSample buf = m_arrSubSample[i];
                buf.Id = i;
                // Removing and inserting at the same index puts the updated element back in place,
                // so list order and count stay the same.
                m_arrSubSample.RemoveAt(i);
                m_arrSubSample.Insert(i,buf);
            }
        }
        private void SetSubtractionLog(ref List<string> retArrLog) {

            // The list is cleared first, so the caller receives only this run's log lines.
            retArrLog.Clear();
            string sTmp = "";
            //Output
            retArrLog.Add("Subtraction3 Setting.");
            retArrLog.Add( " - Output: " + m_cSubtraction.Output);
            // Air and Cell are logged as dat files only when a dat file is set; otherwise their
            // image files are listed further down.
            if (m_cSubtraction.Air.File.Length > 0) {
                sTmp = " - Air: ";
                retArrLog.Add(sTmp);
                sTmp = " -- File: " + m_cSubtraction.Air.File;
                sTmp += " Multi=" + m_cSubtraction.Air.Multi.ToString(clsCommonUtil.getFormatToString(7));
                retArrLog.Add(sTmp);
                sTmp = " -- CounterFile: " + m_cSubtraction.Air.CounterFile;
                retArrLog.Add(sTmp);
            }
            if (m_cSubtraction.Cell.File.Length > 0) {
                sTmp = " - Cell: ";
                retArrLog.Add(sTmp);
                sTmp = " -- File: " + m_cSubtraction.Cell.File;

                sTmp += " Multi=" + m_cSubtraction.Cell.Multi.ToString(clsCommonUtil.getFormatToString(7));
                retArrLog.Add(sTmp);
                sTmp = " -- CounterFile: " + m_cSubtraction.Cell.CounterFile;
                retArrLog.Add(sTmp);
            }

            sTmp = " - Background: ";
            retArrLog.Add(sTmp);
            sTmp = " -- File: " + m_cSubtraction.Background.File;
            // Background is always logged as a dat file; its Multi uses getFormatToString(5),
            // while Air and Cell use getFormatToString(7).
            sTmp += " Multi=" + m_cSubtraction.Background.Multi.ToString(clsCommonUtil.getFormatToString(5));
            retArrLog.Add(sTmp);
            sTmp = " -- CounterFile: " + m_cSubtraction.Background.CounterFile;
            retArrLog.Add(sTmp);

            // Logs the number of samples, then one line per sample with its file, Conc and Multi.
            retArrLog.Add( " - Sample: " + clsCommonUtil.getFileNumStr(m_cSubtraction.Samples.Length));
            for (int i = 0; i < m_cSubtraction.Samples.Length; i++) {
                sTmp = " -- File: " + m_cSubtraction.Samples[i].File;
                sTmp += " Conc=" + m_cSubtraction.Samples[i].Conc.ToString(clsCommonUtil.getFormatToString(5));
                sTmp += " Multi=" + m_cSubtraction.Samples[i].Multi.ToString(clsCommonUtil.getFormatToString(5));
                retArrLog.Add(sTmp);
            }
            // The sample counter file is read from the first entry of m_arrCategorySample, so that
            // list must not be empty when the log is built.
            sTmp = " -- CounterFile: " + m_arrCategorySample[0].CounterFile;
            retArrLog.Add(sTmp);


            sTmp = " - Facility: " + m_cSubtraction.Facility.Name;
            retArrLog.Add(sTmp);
            sTmp = " - I0: " + m_cSubtraction.ColCounter0.Name + ", I1: " + m_cSubtraction.ColCounter1.Name;

            retArrLog.Add(sTmp);



            // Dark is always logged as an image list with its counter file.
            sTmp = " - Dark: " + clsCommonUtil.getFileNumStr(CategoryData.DarkData.FileCount);
            retArrLog.Add(sTmp);

            for (int i = 0; i < CategoryData.DarkData.FileCount; i++) {
                sTmp = " -- File: " + CategoryData.DarkData.Files[i];
                retArrLog.Add(sTmp);
            }
            sTmp = " -- CounterFile: " + CategoryData.DarkData.CounterFile;
            retArrLog.Add(sTmp);

            // Air and Cell fall back to their image lists here only when no dat file was set
            // above, so each appears in exactly one form.
            if (m_cSubtraction.Air.File.Length == 0) {
                sTmp = " - Air: " + clsCommonUtil.getFileNumStr(CategoryData.AirData.FileCount);
                retArrLog.Add(sTmp);
                for (int i = 0; i < CategoryData.AirData.FileCount; i++) {
                    sTmp = " -- File: " + CategoryData.AirData.Files[i];
                    retArrLog.Add(sTmp);
                }
                sTmp = " -- CounterFile: " + CategoryData.AirData.CounterFile;
                retArrLog.Add(sTmp);
            }

            if (m_cSubtraction.Cell.File.Length == 0) {
                sTmp = " - Cell: " + clsCommonUtil.getFileNumStr(CategoryData.CellData.FileCount);
                retArrLog.Add(sTmp);
                for (int i = 0; i < CategoryData.CellData.FileCount; i++) {
                    sTmp = " -- File: " + CategoryData.CellData.Files[i];
                    retArrLog.Add(sTmp);
                }
                sTmp = " -- CounterFile: " + CategoryData.CellData.CounterFile;
                retArrLog.Add(sTmp);
            }
        }

        /// <summary>
        /// Restores the subtraction settings from the saved configuration into m_cSubtraction and
        /// refills CounterFiles. Parts missing from the configuration keep their current values.
        /// </summary>
        private void SetConditionToConfig() {
            // " output folder get
            m_cSubtraction.Output = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3OutputFolder;

            // " Air
            if (null != CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air) {
                // Air, Cell and Background are replaced only when the configuration holds them.
                m_cSubtraction.Air = new clsSubtractFileInfo(
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Conc,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Multi);
            }
            // " Cell
            if (null != CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell) {
                m_cSubtraction.Cell = new clsSubtractFileInfo(
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Conc,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Multi);
            }
            // " Background
            if (null != CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background) {
                m_cSubtraction.Background = new clsSubtractFileInfo(
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Conc,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Multi);
            }
            // " Sample
            if (null != CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples) {
                // Sample entries with an empty file path are skipped.
                List<clsSubtractSample> lstSample = new List<clsSubtractSample>();
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples.Count > 0) {
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples.Count; i++) {
                        if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].File.Length > 0) {
                            clsSubtractSample clsSample = new clsSubtractSample();

                            // Id is the configuration index, so skipped entries leave gaps, e.g.
                            // non-empty entries 0 and 2 get Ids 0 and 2.
                            clsSample.Id = i;
                            clsSample.File = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].File;
                            emProcessUnit emUnit = clsDatUtil.GetUnitToDatFile(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].File);
                            clsSample.Unit = emUnit;
                            clsSample.Conc = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].Conc;
                            clsSample.Multi = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].Multi;

                            // Output path joins the folder passed through chkPathEnd, the sample's
                            // base name and SubtractFileExtension; a sample "a.dat" gives the
                            // folder part plus "a" plus that extension.
                            clsSample.Output = clsCommonUtil.chkPathEnd(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3OutputFolder)
                            + clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples[i].File))
                            + CLS_SETUP.SubtractFileExtension;
                            lstSample.Add(clsSample);
                        }
                    }
                    // The sample array is replaced only when the configured list has entries; an
                    // empty list keeps the current samples.
                    m_cSubtraction.Samples = lstSample.ToArray();

                }
            }

            // " Counter of Sample
            m_cSubtraction.SampleCounterNo = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3SampleCounterNo;

            m_cSubtraction.ConversionFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor;
            m_cSubtraction.ConversionFactorType = (emAbsBaseType)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType;


            // " Facility
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId.Length > 0) {
                clsFacility clsFac = null;
                // The facility is looked up by its number, and the two signal counters by name,
                // only after the facility is found.
                if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId, emFacilitySearch.eNo, ref clsFac)) {
                    m_cSubtraction.Facility = clsFac;
                    clsCounterFile clsCounter = null;
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0.Length > 0) {
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0, emCounterFileSearch.eName, ref clsCounter)) {
                            m_cSubtraction.ColCounter0 = clsCounter;
                        }
                    }
                    // Cleared so a failed lookup for Col1 cannot reuse the Col0 result.
                    clsCounter = null;
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1.Length > 0) {
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1, emCounterFileSearch.eName, ref clsCounter)) {
                            m_cSubtraction.ColCounter1 = clsCounter;
                        }
                    }
                }
            }
            // " Counter file
            if (null != CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles) {
                // CounterFiles is replaced only by a non-empty configured list, in configuration
                // order, which fixes what each 1-based counter number points to.
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count > 0) {
                    List<string> arrCounterFile = new List<string>();
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++) {
                        arrCounterFile.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File);
                    }
                    m_cSubtraction.SetCounterFiles(arrCounterFile.ToArray());
                    // A new list is built so CounterFiles does not share the list instance passed
                    // to SetCounterFiles.
                    CounterFiles = new List<string>(arrCounterFile);
                }

            }

        }

        /// <summary>
        /// Runs bwSubtract_DoWork inside a modal progress dialog and returns false if the dialog
        /// ends with Cancel or Abort.
        /// </summary>
        private bool prcSubtract() {
            bool blRet = true;
            string sErrMsg = "";

            CLS_LOG.WriteOneLine("-->> Subtraction Start.", true);

            // The dialog owns the run; ShowDialog blocks until the work ends.
            fmProgress objFrmProgress = new fmProgress("", bwSubtract_DoWork);

            objFrmProgress.Text = "Subtraction";
            // Cancel means the user stopped it and Abort carries the dialog's own error text; any
            // other result counts as success.
            DialogResult objRet = objFrmProgress.ShowDialog(this);
            if (objRet == DialogResult.Cancel) {
                sErrMsg = "Subtracting was interrupted.";
                blRet = false;
            }
            else if (objRet == DialogResult.Abort) {
                sErrMsg = objFrmProgress.ErrMsg;
                blRet = false;
            }

            // ErrMsg is read before this Dispose call, so the message is still available after the
            // dialog is released.
            objFrmProgress.Dispose();
            if (!blRet) {
                clsCommonUtil.showMsg(sErrMsg);
                CLS_LOG.WriteOneLine("Err prcSubtract.", true);
                CLS_LOG.WriteOneLine(string.Format("-- {0}", sErrMsg), true);
            }

            // The end line is logged on success and failure alike, pairing with the start line.
            CLS_LOG.WriteOneLine("<<-- Subtraction End.", true);
            return blRet;
        }


    }
}
