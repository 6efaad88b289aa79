/*
 * Validates the subtraction screen's inputs and, once they pass, copies them into the subtraction
 * settings, CategoryData and the shared configuration. Each Check method clears its ref error
 * string first, appends one "- ...\r\n" line per problem and returns false if any was found, so
 * CheckSubtractEntry and CheckEntryData can join the messages of several checks into one report.
 * The category grid dgvCategory has one row per category, with a 1-based counter number in column
 * 3 that selects an entry of CounterFiles. Each per-category file grid keeps its data in row 0:
 * the path in column 2, Conc in column 3 and Multi in column 4. CheckDatFileEntry loads dat files
 * into the category data but keeps the sample apart in m_cCategorySample. SetSubtractionData and
 * SetAverageInfo read the same grids and combo boxes into m_cSubtraction, CategoryData and
 * m_stCategoryAverage, and SetConfigToCondition then reads the values that SetSubtractionData
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using clsImgAggrPrj;
using System.Drawing;

namespace Flounder
{
    public partial class uclSub2Control : UserControl
    {
        #region：方法（プライベート）
        /// <summary>
        /// カウンタファイルNO判定
        /// </summary>
        /// <param name="sNo">カウンターファイルNo</param>
        /// <returns></returns>
        private bool CheckCounterFileNo(string sNo)
        {
            // Accepts only text that parses as an integer from 1 to CounterFiles.Count, i.e. a
            // 1-based position in the counter file list; with three files "3" passes, while "0",
            // "4", "" and "abc" all return false.
            bool bRet = false;
            int iTmp = 0;

            if (int.TryParse(sNo, out iTmp))
            {
                if (iTmp > 0 && iTmp <= CounterFiles.Count)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 追加時のカテゴリ判定
        /// </summary>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckAddCategoryFile(ref string retErr)
        {
            bool bRet = true;
            // The error text is reset first, so the caller receives only this check's message and
            // can append it to its own report.
            retErr = "";

            // An empty image extension in m_stCalibrationDetector counts as detector settings not
            // entered; SetDetectorInfo is what fills that structure.
            if (m_stCalibrationDetector.sImgExtension.Length == 0)
            {
                bRet = false;
                retErr += "- Please entry the detector setting.\r\n";
            }

            return bRet;
        }

        /// <summary>
        /// コンディションのカウンタファイル判定
        /// </summary>
        /// <param name="bCell">セルフラグ</param>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckCounterFile(bool bCell, ref string retErr)
        {
            // Walks every row of dgvCategory and gives each row a code: 0 for no problem, 1 for a
            // missing, empty, non-numeric or out-of-range counter number, 2 for a listed file that
            // is not on disk, otherwise the value from CategoryData.CheckCounterFile. Category
            // labels are grouped by code so each kind of problem becomes one message line naming
            // every affected category.
            bool bRet = true;
            retErr = "";
            string sTar = "";
            clsCategoryDataInfo cData = null;
            List<string> lNull = new List<string>();
            List<string> lNothing = new List<string>();
            List<string> lInvalid = new List<string>();
            List<int> lResult = new List<int>();

            string sName = "";
            string sNo = "";
            int iNo = -1;
            string sType = "";
            int iErr = 0;

            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                // Reset per row so that a code from the previous row never carries over to a
                // skipped or passing row.
                iErr = 0;
                cData = GetCategoryDataToDgvRow(i);
                // The Cell row is checked only when the caller reports a cell file (bCell), and
                // then without looking at ChAve; any other row is skipped when its data already
                // has ChAve with a ChCount above zero, so such rows add no message.
                if (cData.Category.Equals(emFileCategory.Cell))
                {
                    if (!bCell)
                    {
                        continue; //セルの時はチェックをしない
                    }
                }
                else
                {
                    bool bCh = true;
                    if (cData.ChAve == null)
                    {
                        bCh = false;
                    }
                    else
                    {
                        if ((cData.ChAve.ChCount == 0))
                        {
                            bCh = false;
                        }
                    }

                    if (bCh)
                    {
                        continue; //設定の値が存在したら処理をしない
                    }
                }

                // Label used in the messages: the Sample row uses the fixed text "Samp", every
                // other row the category string from CategoryData.
                if (cData.Category.Equals(emFileCategory.Sample))
                {
                    sType = "Samp";
                }
                else
                {
                    sType = CategoryData.GetCategoryStr(cData.Category, false, true);
                }

                // Column 3 holds the counter number as text; a null or empty cell is code 1.
                if (dgvCategory.Rows[i].Cells[3].Value == null)
                {
                    iErr = 1;
                }
                else
                {
                    sNo = dgvCategory.Rows[i].Cells[3].Value.ToString();
                    if (sNo.Length == 0)
                    {
                        iErr = 1;
                    }
                    else
                    {
                        if (int.TryParse(sNo, out iNo))
                        {
                            // The entry is 1-based while CounterFiles is 0-based, so "1" selects
                            // CounterFiles[0]; a number outside the list falls to code 1 just like
                            // a missing one.
                            iNo--;
                            if (iNo >= 0 && iNo < CounterFiles.Count)
                            {
                                sName = CounterFiles[iNo];

                                // A counter file that is listed but no longer exists on disk is
                                // code 2.
                                if (!clsCommonUtil.chkFileExists(sName))
                                {
                                    iErr = 2;
                                }
                                else
                                {
                                    //対象サンプルデータ再確認
                                    if(cData.Category.Equals(emFileCategory.Sample))
                                    {
                                        // For the Sample row the content check uses
                                        // m_cCategorySample, the sample data that
                                        // CheckDatFileEntry keeps outside CategoryData; if it is
                                        // still null, iErr stays 0 and the row passes.
                                        cData = m_cCategorySample;
                                    }

                                    if(cData != null)
                                    {
                                        // The check receives the original 1-based text sNo, not
                                        // the decremented index.
                                        iErr = CategoryData.CheckCounterFile(cData, sNo);
                                    }
                                    
                                }
                            }
                            else
                            {
                                iErr = 1;
                            }

                        }
                        else
                        {
                            iErr = 1;
                        }
                    }
                }

                lResult.Add(iErr);
                // Only codes 1, 2 and 3 are put into a list; each list becomes its own message
                // line below.
                switch (iErr)
                {
                    case 1: lNull.Add(sType); break;
                    case 2: lNothing.Add(sType); break;
                    case 3: lInvalid.Add(sType); break;
                }

            }

            // One line per non-empty list, labels joined with ", ": two rows with code 1 labelled
            // A and B give "- Please entry the counter file.[A, B]" followed by CR LF.
            sTar = "";
            if (lNull.Count > 0)
            {
                sTar = "- Please entry the counter file.[";
                for (int i = 0; i < lNull.Count; i++)
                {
                    if (i > 0)
                    {
                        sTar += ", ";
                    }
                    sTar += lNull[i];
                }
                sTar += "]\r\n";
                retErr += sTar;
                // Each non-empty list clears the result on its own, so up to three lines can be
                // returned together.
                bRet = false;
            }

            sTar = "";
            if (lNothing.Count > 0)
            {
                sTar = "- The counter file does not exist.[";
                for (int i = 0; i < lNothing.Count; i++)
                {
                    if (i > 0)
                    {
                        sTar += ", ";
                    }
                    sTar += lNothing[i];
                }
                sTar += "]\r\n";
                retErr += sTar;
                bRet = false;
            }

            sTar = "";
            if (lInvalid.Count > 0)
            {
                sTar = "- The counter file is invalid.[";
                for (int i = 0; i < lInvalid.Count; i++)
                {
                    if (i > 0)
                    {
                        sTar += ", ";
                    }
                    sTar += lInvalid[i];
                }
                sTar += "]\r\n";
                retErr += sTar;
                bRet = false;
            }

            return bRet;

        }

        /// <summary>
        /// コンディションのカテゴリイメージファイル判定
        /// </summary>
        /// <param name="bCell"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckCategoryImageFileEntry(bool bCell, ref string retErr)
        {
            // Checks that every category has at least one image file, with Cell included only when
            // bCell is true, and collects the labels of all empty categories into a single message
            // line.
            bool bRet = true;
            retErr = "";
            bool bResult = false;
            string sTar = "";
            string sList = "";
            // The loop uses the fixed row indexes 0 to 4, each mapped to a category by
            // GetFileCategoryToDgvRow.
            for (int i = 0; i < 5; i++)
            {
                emFileCategory emCat = GetFileCategoryToDgvRow(i);

                if (emCat.Equals(emFileCategory.Cell))
                {
                    // Cell is skipped unless the caller reports a cell file.
                    if (!bCell) continue;
                }

                clsCategoryDataInfo cData = GetCategoryDataInfo(emCat);
                sTar = cData.GetCategoryStr(false, true);
                // A FileCount of zero means no image file is set; labels are joined with ", ", so
                // two empty categories A and B give "[A, B]".
                if (cData.FileCount == 0)
                {
                    bResult = true;

                    if (sList.Length > 0) sList += ", ";
                    sList += sTar;
                }

            }

            // bResult records that at least one category was empty; the labels were already
            // gathered in sList.
            if (bResult)
            {
                retErr += "- Please entry the image file.[" + sList + "]\r\n";
                bRet = false;
            }

            return bRet;

        }

        /// <summary>
        /// コンディション＆Averageの項目入力判定
        /// </summary>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckAverageEntry(ref string retErr)
        {
            bool bRet = true;
            retErr = "";
            string sTar = "";

            return bRet;
        }

        /// <summary>
        /// 解析条件共通入力検査
        /// </summary>
        /// <param name="emCat">カテゴリ</param>
        /// <param name="sCounterNo"></param>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckCategoryInfo(emFileCategory emCat, string sCounterNo, ref string retErr)
        {
            // Validates one category: first its counter number and counter file, unless the
            // category already has channel info, then row 0 of its own file grid, where Multi (and
            // for Sample also Conc) must be a nonzero number.
            bool bRet = true;
            retErr = "";
            double dNum = 0.0;
            string sCounterNull = "";
            int iCheckCounter = 0;

            string sCon = CategoryData.GetCategoryStr(emCat, false, true);
            clsCategoryDataInfo cData = GetCategoryDataInfo(emCat);

            // This local shadows the dgvCategory grid; it is set below to the per-category file
            // grid chosen by emCat.
            System.Windows.Forms.DataGridView dgvCategory = null;

            // bCh is true only when ChAve exists with ChCount above zero; in that case all counter
            // checks are skipped.
            bool bCh = false;
            if (cData.ChAve != null)
            {
                if (cData.ChAve.ChCount > 0)
                {
                    bCh = true;
                }

            }
            if (!bCh)
            {
                // An empty counter number is an error for every category except Cell.
                if (sCounterNo.Length == 0)
                {
                    if (!cData.Category.Equals(emFileCategory.Cell))
                    {
                        bRet = false;
                        retErr += string.Format("- Please select the Counter No.[{0}].\r\n", sCon);
                    }
                }
                else
                {
                    if (CheckCounterFileNo(sCounterNo))
                    {
                        string sCounter = GetCounterFile(sCounterNo);
                        // CheckFileDirEntry returns 0 when the entry is usable; a nonzero result
                        // is tested against single error codes with GetFileDirError, so one result
                        // can add both the empty-entry and the file-missing message.
                        iCheckCounter = clsCommonUtil.CheckFileDirEntry(sCounter, true);
                        if (iCheckCounter != 0)
                        {
                            bRet = false;
                            if (clsCommonUtil.GetFileDirError(iCheckCounter, emFileDirErrCode.Enty))
                            {
                                retErr += string.Format("- Please entry the Counter file.[{0}].\r\n", sCon);
                            }
                            if (clsCommonUtil.GetFileDirError(iCheckCounter, emFileDirErrCode.FileNothing))
                            {
                                retErr += string.Format("- The select Counter file is invalid.[{0}].\r\n", sCon);
                            }
                        }
                        else
                        {
                            //追加チェック
                            if (cData.FileCount == 0)
                            {
                                bRet = false;
                                retErr += string.Format("- Please entry the Image file.[{0}].\r\n", sCon);
                            }
                            else
                            {
                                //カウンターファイル情報と選択された画像のカウンターコードが一致しているかを確認する
                                bool bCheck = true;
                                // The counter file info is looked up by full path; the name
                                // (without directory) of the first image file must be recognised
                                // by IsCounterInfo, otherwise the counter file is reported
                                // invalid, as it also is when no info is found.
                                clsCounterFileInfo cCounterFile = CategoryData.GetCounterFileInfo(sCounter, emCounterFileSearch.FullPath);
                                if (cCounterFile == null)
                                {
                                    bCheck = false;
                                }
                                else
                                {
                                    //ファイルは存在しているが正常な読み方をしていない場合は失敗とする
                                    string sMark = cData.Files[0];
                                    sMark = clsCommonUtil.getFileName(sMark);
                                    bCheck = cCounterFile.IsCounterInfo(sMark);
                                }

                                if (!bCheck)
                                {
                                    bRet = false;
                                    retErr += string.Format("- The select Counter file is invalid.[{0}].\r\n", sCon);
                                }

                            }
                        }
                    }
                    else
                    {
                        bRet = false;
                        retErr += string.Format("The select Counter file is invalid.[{0}].\r\n", sCon);
                    }

                }
            }

            // Dark has no file grid here, so dgvCategory stays null for it and no error is added;
            // any other category that is not listed below gives the identification error.
            switch (emCat)
            {
                case emFileCategory.Air:
                    dgvCategory = dgvAirFile; break;
                case emFileCategory.Cell:
                    dgvCategory = dgvCellFile; break;
                case emFileCategory.Background:
                    dgvCategory = dgvBackgroundFile; break;
                case emFileCategory.Sample:
                    dgvCategory = dgvSampleFile; break;
            }

            if (dgvCategory != null)
            {
                // Only row 0 is checked; Multi in column 4 must parse as a number and not be zero,
                // so both "0" and "abc" give the invalid message.
                if (dgvCategory.Rows.Count > 0)
                {
                    //非表示項目は判定しない
                    if (!double.TryParse(dgvCategory.Rows[0].Cells[4].Value.ToString(), out dNum))
                    {
                        bRet = false;
                        retErr += string.Format("- Input the  [{0} Multi] is invalid.\r\n", sCon);
                    }
                    else
                    {
                        if (dNum == 0.0)
                        {
                            bRet = false;
                            retErr += string.Format("- Input the  [{0} Multi] is invalid.\r\n", sCon);
                        }
                    }

                    // Sample also needs a nonzero Conc in column 3, checked the same way as Multi.
                    if (emCat.Equals(emFileCategory.Sample))
                    {
                        //Dgvにデータが存在した場合はすでにファイルを設定した場合は上書きなのでチェックしない
                        if (!double.TryParse(dgvCategory.Rows[0].Cells[3].Value.ToString(), out dNum))
                        {
                            //こちらは非表示にはない。・・・設定を変えない場合はこちらで判定・・・・ファイル新規論理を見ないと判定できない。
                            bRet = false;
                            retErr += string.Format("- Input the  [{0} Conc] is invalid.\r\n", sCon);
                        }
                        else
                        {
                            if (dNum == 0.0)
                            {
                                bRet = false;
                                retErr += string.Format("- Input the  [{0} Conc] is invalid.\r\n", sCon);
                            }
                        }
                    }
                }
                else
                {
                    // An empty grid is an error only for Background and Sample; Air and Cell may
                    // be left empty.
                    if (emCat.Equals(emFileCategory.Background) || emCat.Equals(emFileCategory.Sample))
                    {
                        bRet = false;
                        retErr += string.Format("- Please entry the dat file.[{0}].\r\n", sCon);
                    }
                }
            }
            else
            {
                if (!emCat.Equals(emFileCategory.Dark))
                {
                    bRet = false;
                    retErr += string.Format("- Category identification error.\r\n");
                }
            }

            return bRet;

        }

        /// <summary>
        /// コンディションのdatファイル判定
        /// </summary>
        /// <param name="sDatFile"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckDatFileEntry(emFileCategory emCat, string sDatFile, ref string retErr)
        {
            // Validates a dat file path and, when the file loads, copies its contents into the
            // category's data: image files, counter file and channel info.
            bool bRet = true;
            string sCheck = "";
            int iCheck = 0;
            retErr = "";

            string sCat = CategoryData.GetCategoryStr(emCat, false, true);
            //ファイルの判定
            iCheck = clsCommonUtil.CheckFileDirEntry(sDatFile, true);
            // CheckFileDirEntry is called with true here, as for the counter file; a nonzero
            // result is decoded with GetFileDirError and nothing is loaded.
            if (iCheck != 0)
            {
                if (clsCommonUtil.GetFileDirError(iCheck, emFileDirErrCode.Enty))
                {
                    bRet = false;
                    retErr += string.Format("- Please entry the [{0} file].\r\n", sCat);
                }

                if (clsCommonUtil.GetFileDirError(iCheck, emFileDirErrCode.FileNothing))
                {
                    bRet = false;
                    retErr += string.Format("- Input the [{0} file] is invalid.\r\n", sCat);
                }
            }
            else
            {
                //拡張子確認
                if (!clsCommonUtil.checkFileExtension(sDatFile, EXTENSION_DAT))
                {
                    bRet = false;
                    retErr += string.Format("- Input the [{0} file] extension is different.\r\n", sCat);
                }
                else
                {
                    //ファイル反映
                    clsDatFile cDat = new clsDatFile();
                    // A failed load or a category without data both give the same "Failed to load"
                    // message and a false result.
                    if (cDat.LoadDatFile(sDatFile))
                    {
                        clsCategoryDataInfo cInfo = GetCategoryDataInfo(emCat);
                        if (cInfo != null)
                        {
                            //ファイル&印象ファイル
                            cInfo.SetFile(cDat.ImageFiles);
                            cInfo.FileLoad = true;
                            //カウンタファイル
                            cInfo.CounterFile = cDat.CounterFile;
                            // CounterNo is cleared; the counter file taken from the dat file is
                            // stored by path instead.
                            cInfo.CounterNo = "";

                            //CH数
                            cInfo.SetChAveInfo(cDat.Ch);

                            //CategoryDataにサンプルのみ代入しない
                            if (emCat.Equals(emFileCategory.Sample))
                            {
                                //サンプルデータは2次元で取り扱っているため、対象ファイル処理で再度処理する
                                m_cCategorySample = cInfo;
                            }
                            else
                            {
                                //設定
                                CategoryData.SetCategoryDataInfo(emCat, cInfo, 0);
                            }

                        }
                        else
                        {
                            retErr += string.Format("- Failed to load the [{0} file].\r\n ", sCat);
                            bRet = false;
                        }

                    }
                    else
                    {
                        retErr += string.Format("- Failed to load the [{0} file].\r\n ", sCat);
                        bRet = false;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// 解析条件入力判定
        /// </summary>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckEntryData(ref string retErr)
        {
            // Validates the analysis inputs: the output folder, the facility and column choices,
            // every category row through CheckCategoryInfo, and the PSV or Factor choice; messages
            // are appended in that order so every problem is reported at once.
            bool bRet = true;
            retErr = "";
            string sTar = "";
            double dVal = -1.0;
            int iCheck = 0;
            string sCounterNull = "";

            //出力先フォルダ入力
            sTar = txtOutput.Text.Trim();
            // Called with false here and with true for counter and dat files; a nonzero result is
            // decoded into the empty-entry and invalid-path messages.
            iCheck = clsCommonUtil.CheckFileDirEntry(sTar, false);
            if (iCheck != 0)
            {
                if (clsCommonUtil.GetFileDirError(iCheck, emFileDirErrCode.Enty))
                {
                    retErr += "- Please enter the [Output path].\r\n";
                    bRet = false;
                }

                if (clsCommonUtil.GetFileDirError(iCheck, emFileDirErrCode.FileNothing))
                {
                    bRet = false;
                    retErr += "- Input the [Output path] is invalid.\r\n";
                }
            }

            //センサモードとm_Cは不要（2D不要のため）

            //各項目判定
            sCounterNull = "";
            // checkFacilityColEntry writes its own message text into sCounterNull, which is
            // appended unchanged.
            if (!clsGuiUtil.checkFacilityColEntry(cmbFacility, cmbColI0, cmbColI1, ref sCounterNull))
            {
                retErr += sCounterNull;
                bRet = false;
            }

            //項目入力判定
            sCounterNull = "";
            emFileCategory emCat = emFileCategory.None;
            string sNo = "";
            // A null counter cell is passed on as an empty string, so CheckCategoryInfo reports it
            // as not selected unless the category is Cell or already has channel info.
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                sNo = "";
                emCat = GetFileCategoryToDgvRow(i);

                if (dgvCategory.Rows[i].Cells[3].Value != null)
                {
                    sNo = dgvCategory.Rows[i].Cells[3].Value.ToString();
                }

                // CheckCategoryInfo resets sCounterNull itself, so each row's messages are
                // appended exactly once.
                if (!CheckCategoryInfo(emCat, sNo, ref sCounterNull))
                {
                    bRet = false;
                    retErr += sCounterNull;
                }
            }

            //PSV　or Factor

            //rdbUsePsv
            //rdbUseFactor
            if ((!rdbUsePsv.Checked) && (!rdbUseFactor.Checked))
            {
                // Choosing neither option is one error; otherwise the chosen option's value must
                // be nonzero, and a zero in the box of the other option is ignored.
                bRet = false;
                retErr += "- Please select \"Use PSV\" or \"Use Factor\".\r\n";
            }
            else
            {
                if (rdbUsePsv.Checked)
                {
                    if (ntbPsv.Value == 0)
                    {
                        retErr += "- Please enter the PSV.\r\n";
                        bRet = false;
                    }
                }
                if (rdbUseFactor.Checked)
                {
                    if (ntbFactor.Value == 0)
                    {
                        bRet = false;
                        retErr += "- Please enter the Factor.\r\n";
                    }
                }


            }

            return bRet;
        }


        /// <summary>
        /// 差分（コンディション）入力判定
        /// </summary>
        /// <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckSubtractEntry(ref string retErr)
        {
            // Validates the subtraction inputs by reading row 0 of each file grid directly: Air
            // and Cell are optional, Background and Sample are required, and each present file
            // must exist with a nonzero Multi, Sample also with a nonzero Conc.
            retErr = "";
            bool bRet = true;
            string sTar = "";
            double dVal = -1.0;
            string sCounterNull = "";

            //出力先フォルダ入力
            sTar = txtOutput.Text.Trim();
            // Here the output folder is tested with chkDirExists directly instead of
            // CheckFileDirEntry.
            if (sTar.Length == 0)
            {
                retErr += "- Please enter the [Output path].\r\n";
                bRet = false;
            }
            else
            {
                if (!clsCommonUtil.chkDirExists(sTar))
                {
                    bRet = false;
                    retErr += "- Input the [Output path] is invalid.\r\n";
                }

            }

            //Air
            if (dgvAirFile.Rows.Count > 0)
            {
                // Column 2 of the file grid holds the full file path.
                sTar = dgvAirFile.Rows[0].Cells[2].Value.ToString();
                if (!clsCommonUtil.chkFileExists(sTar))
                {
                    bRet = false;
                    retErr += "- Input the [Air file] is invalid.\r\n";
                }

                // Multi in column 4 must parse and must not be zero; "0" and "abc" both give the
                // same message.
                if (!double.TryParse(dgvAirFile.Rows[0].Cells[4].Value.ToString(), out dVal))
                {
                    bRet = false;
                    retErr += "- Input the  [Air Multi] is invalid.\r\n";
                }
                else
                {
                    if (dVal == 0.0)
                    {
                        bRet = false;
                        retErr += "- Input the  [Air Multi] is invalid.\r\n";
                    }
                }

            }

            //Cell
            bool bCell = false;
            // bCell records whether a cell file is present; it decides below whether
            // CheckCounterFile and CheckCategoryImageFileEntry include the Cell row.
            if (dgvCellFile.Rows.Count > 0)
            {
                bCell = true;
            }

            if (bCell)
            {
                sTar = dgvCellFile.Rows[0].Cells[2].Value.ToString();
                if (!clsCommonUtil.chkFileExists(sTar))
                {
                    bRet = false;
                    retErr += "- Input the [Cell file] is invalid.\r\n";
                }

                if (!double.TryParse(dgvCellFile.Rows[0].Cells[4].Value.ToString(), out dVal))
                {
                    bRet = false;
                    retErr += "- Input the  [Cell Multi] is invalid.\r\n";
                }
                else
                {
                    if (dVal == 0.0)
                    {
                        bRet = false;
                        retErr += "- Input the  [Cell Multi] is invalid.\r\n";
                    }
                }
            }


            //Back
            if (dgvBackgroundFile.Rows.Count == 0)
            {
                // An empty Background grid is an error, unlike Air and Cell.
                bRet = false;
                retErr += "- Please entry the [Background file].\r\n";
            }
            else
            {
                sTar = dgvBackgroundFile.Rows[0].Cells[2].Value.ToString();
                if (!clsCommonUtil.chkFileExists(sTar))
                {
                    bRet = false;
                    retErr += "- Input the [Background file] is invalid.\r\n";
                }

                if (!double.TryParse(dgvBackgroundFile.Rows[0].Cells[4].Value.ToString(), out dVal))
                {
                    bRet = false;
                    retErr += "- Input the  [Background Multi] is invalid.\r\n";
                }
                else
                {
                    if (dVal == 0.0)
                    {
                        bRet = false;
                        retErr += "- Input the  [Background Multi] is invalid.\r\n";
                    }
                }
            }

            //Sample
            if (dgvSampleFile.Rows.Count == 0)
            {
                bRet = false;
                retErr += "- Please entry the [Sample file].\r\n";
            }
            else
            {
                sTar = dgvSampleFile.Rows[0].Cells[2].Value.ToString();
                if (!clsCommonUtil.chkFileExists(sTar))
                {
                    bRet = false;
                    retErr += "- Input the [Sample file] is invalid.\r\n";
                }

                // For Sample, column 3 is Conc and column 4 is Multi; both must be nonzero
                // numbers.
                if (!double.TryParse(dgvSampleFile.Rows[0].Cells[3].Value.ToString(), out dVal))
                {
                    bRet = false;
                    retErr += "- Input the  [Sample Conc] is invalid.\r\n";
                }
                else
                {
                    if (dVal == 0.0)
                    {
                        bRet = false;
                        retErr += "- Input the  [Sample Conc] is invalid.\r\n";
                    }
                }

                if (!double.TryParse(dgvSampleFile.Rows[0].Cells[4].Value.ToString(), out dVal))
                {
                    bRet = false;
                    retErr += "- Input the  [Sample Multi] is invalid.\r\n";
                }
                else
                {
                    if (dVal == 0.0)
                    {
                        bRet = false;
                        retErr += "- Input the  [Sample Multi] is invalid.\r\n";
                    }
                }
            }

            //施設　コラム
            sCounterNull = "";
            if (!clsGuiUtil.checkFacilityColEntry(cmbFacility, cmbColI0, cmbColI1, ref sCounterNull))
            {
                retErr += sCounterNull;
                bRet = false;
            }

            //カウンタファイルの入力判定
            sCounterNull = "";
            // The counter file and image file checks run after the grid checks, so their lines
            // follow the file messages in retErr.
            if (!CheckCounterFile(bCell, ref sCounterNull))
            {
                bRet = false;
                retErr += sCounterNull;
            }

            //カテゴリイメージファイルが設定されているかの判定
            {
                sCounterNull = "";
                if (!CheckCategoryImageFileEntry(bCell, ref sCounterNull))
                {
                    bRet = false;
                    retErr += sCounterNull;
                }
            }

            //PSV　or Factor

            //rdbUsePsv
            //rdbUseFactor
            if ((!rdbUsePsv.Checked) && (!rdbUseFactor.Checked))
            {
                // Same rule as in CheckEntryData: one of the two options must be chosen and its
                // value must be nonzero.
                bRet = false;
                retErr += "- Please select \"Use PSV\" or \"Use Factor\".\r\n";
            }
            else
            {
                if (rdbUsePsv.Checked)
                {
                    if (ntbPsv.Value == 0)
                    {
                        retErr += "- Please enter the V.\r\n";
                        bRet = false;
                    }
                }
                if (rdbUseFactor.Checked)
                {
                    if (ntbFactor.Value == 0)
                    {
                        bRet = false;
                        retErr += "- Please enter the Factor.\r\n";
                    }
                }


            }

            return bRet;
        }



        /// <summary>
        /// 対象ファイルの情報判定
        /// </summary>
        /// <param name="sFile">ファイル名（フルパス）</param>
        /// <param name="emCat"></param>
        /// <param name="retCat">返却クラス</param>
        ///  <param name="retErr">エラー情報</param>
        /// <returns></returns>
        private bool CheckCategoryDataEnableRow(string sFile, emFileCategory emCat, ref clsCategoryDataInfo retCat, ref string retErr)
        {
            // Loads the dat file and, for an Average dat file of a category that has data, builds
            // a new clsCategoryDataInfo in retCat from the current category's Id, Category and
            // UnitName plus the dat file's image files, counter file and channel info.
            bool bRet = true;
            retErr = "";
            // retCat stays null unless an Average dat file is loaded for a category with data; if
            // the load fails the method returns true with an empty error.
            retCat = null;

            clsDatFile cDat = new clsDatFile();
            if (cDat.LoadDatFile(sFile))
            {
                if (cDat.Type.Equals(emDatType.Average))
                {
                    clsCategoryDataInfo cNow = GetCategoryDataInfo(emCat);
                    if (cNow != null)
                    {
                        retCat = new clsCategoryDataInfo(null);
                        retCat.Id = cNow.Id;
                        retCat.Category = cNow.Category;
                        retCat.UnitName = cNow.UnitName;
                        //ファイル&印象ファイル
                        retCat.FileLoad = true;
                        retCat.SetFile(cDat.ImageFiles);
                        //カウンタファイル
                        retCat.CounterFile = cDat.CounterFile;

                        //チャンネル数
                        retCat.SetChAveInfo(cDat.Ch);


                        //カウンタNo
                        clsCounterFileInfo cCount = CategoryData.GetCounterFileInfo(cDat.CounterFile, emCounterFileSearch.FullPath);
                        // CounterNo comes from the counter info found by the dat file's counter
                        // file path, or is empty when none is found.
                        if (cCount == null)
                        {
                            retCat.CounterNo = "";
                        }
                        else
                        {
                            retCat.CounterNo = cCount.No;
                        }

                        //カウンタ判定*増えることも想定
                        int iCount = -1;
                        // The result becomes false when the dat file's counter file is already in
                        // CounterFiles, or, when it is not, when the dat file has channel info; it
                        // stays true only for an unlisted counter file with no channel info.
                        iCount = CounterFiles.IndexOf(cDat.CounterFile);
                        if (iCount >= 0)
                        {
                            bRet = false;
                        }
                        else
                        {
                            //Chは無説明としてる
                            if (cDat.Ch != null)
                            {
                                bRet = false;
                            }
                        }

                    }
                }
                else
                {
                    // A dat file of another type sets a message naming that type; the result
                    // itself stays true.
                    retErr = "This file is [" + cDat.Type.ToString() + "] dat file.";
                }
            }

            return bRet;
        }

        /// <summary>
        /// 検出器情報のセット
        /// </summary>
        /// <param name="stDetecInfo"></param>
        public void SetDetectorInfo(stSetDetector stDetecInfo)
        {
            // Stored for CheckAddCategoryFile, which needs a non-empty image extension in it.
            m_stCalibrationDetector = stDetecInfo;
        }
        /// <summary>
        /// 平均解析情報のセット
        /// </summary>
        /// <returns></returns>
        private bool SetAverageInfo()
        {
            // Fills m_stCategoryAverage from the category grid and the facility and column combo
            // boxes; the average value is reset to NaN at the start.
            bool bRes = true;
            m_stCategoryAverage.dAverage = System.Double.NaN;
            m_stCategoryAverage.arrCounterFile = SetCounterFile();
            string sNo = "";
            string sCf = "";
            // Each row's counter number (column 3) and the file it selects through GetCounterFile
            // are stored into CategoryData for that row's category.
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                emFileCategory emTmp = GetFileCategoryToDgvRow(i);
                sNo = dgvCategory.Rows[i].Cells[3].Value.ToString();
                sCf = GetCounterFile(sNo);
                CategoryData.SetCounterFile(emTmp, sNo, sCf);
            }

            clsFacility cf = null;
            // The facility is looked up by its displayed name; its Id is then used to resolve both
            // column selections.
            string sInf = cmbFacility.SelectedItem.ToString();
            if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(sInf, emFacilitySearch.Name, ref cf))
            {
                m_stCategoryAverage.sFacilityId = cf.Id;
            }
            else
            {
                bRes = false;
            }

            //2次元
            string sI0 = cmbColI0.SelectedItem.ToString();
            string sI1 = cmbColI1.SelectedItem.ToString();

            string sIdCol0 = "";
            string sIdCol1 = "";

            // A column is accepted only when the configuration returns a non-empty counter file id
            // for that facility and column name; its index comes from CategoryData.
            sIdCol0 = CLS_SETUP.CLS_CONF_PRC.getCounterFileId(m_stCategoryAverage.sFacilityId, sI0);
            sIdCol1 = CLS_SETUP.CLS_CONF_PRC.getCounterFileId(m_stCategoryAverage.sFacilityId, sI1);
            int iCol0 = CategoryData.GetIndexToFacilityColName(sI0);
            int iCol1 = CategoryData.GetIndexToFacilityColName(sI1);
            if (sIdCol0.Length > 0)
            {
                m_stCategoryAverage.sCol0Id = sIdCol0;
                m_stCategoryAverage.sCol0Name = sI0;
                m_stCategoryAverage.iCol0Index = iCol0;
            }
            else
            {
                bRes = false;
            }

            if (sIdCol1.Length > 0)
            {
                m_stCategoryAverage.sCol1Id = sIdCol1;
                m_stCategoryAverage.sCol1Name = sI1;
                m_stCategoryAverage.iCol1Index = iCol1;
            }
            else
            {
                bRes = false;
            }

            // On any failure the counter file array, facility id and both column fields are
            // cleared, with indexes set to -1, so no partial result is left; the NaN average stays
            // as it is.
            if (!bRes)
            {
                //処理失敗の場合は完全クリア
                m_stCategoryAverage.arrCounterFile = null;
                m_stCategoryAverage.sFacilityId = "";
                m_stCategoryAverage.sCol0Id = "";
                m_stCategoryAverage.sCol0Name = "";
                m_stCategoryAverage.iCol0Index = -1;
                m_stCategoryAverage.sCol1Id = "";
                m_stCategoryAverage.sCol1Name = "";
                m_stCategoryAverage.iCol1Index = -1;
            }

            return bRes;
        }

        /// <summary>
        /// 差分ファイル関連データセット
        /// </summary>
        private void SetSubtractionData()
        {
            // Copies the screen into m_cSubtraction and CategoryData, reading the same grid cells
            // that CheckSubtractEntry validates.
            double dNum = 0.0;
            double dSam = 0.0;
            string sData = "";
            string sTar = "";
            string sOu = clsCommonUtil.chkPathEnd(txtOutput.Text.Trim());

            clsFacility cFwork = null;
            clsCounterFile cCfLeft = null;
            clsCounterFile cCfRight = null;

            string sCol0 = "";
            string sCol1 = "";
            string sFacility = cmbFacility.SelectedItem.ToString();

            // If the facility or a chosen column's counter file cannot be resolved, the method
            // returns early; the facility, and possibly the first column, may already have been
            // stored, and all later settings keep their old values.
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(sFacility, emFacilitySearch.Name, ref cFwork))
            {
                return;
            }
            m_cSubtraction.Facility = cFwork;

            // Index 0 of each column combo box counts as no choice, leaving the column name empty
            // and the matching ColCounter unset.
            if (cmbColI0.SelectedIndex > 0) sCol0 = cmbColI0.SelectedItem.ToString();
            if (cmbColI1.SelectedIndex > 0) sCol1 = cmbColI1.SelectedItem.ToString();

            if (sCol0.Length > 0)
            {
                if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfoToColName(cFwork.Id, sCol0, ref cCfLeft))
                {
                    return;
                }

                m_cSubtraction.ColCounter0 = cCfLeft;
            }

            if (sCol1.Length > 0)
            {
                if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfoToColName(cFwork.Id, sCol1, ref cCfRight))
                {
                    return;
                }

                m_cSubtraction.ColCounter1 = cCfRight;
            }


            //基本設定
            //ここから
            m_cSubtraction.Output = clsCommonUtil.chkPathEnd(txtOutput.Text.Trim());
            //PsvFlg
            m_cSubtraction.PsvFlg = rdbUsePsv.Checked;
            double dPsv = 0.0;
            double dFa = 0.0;
            // Only the chosen option's value is stored and the other becomes 0: with Use PSV
            // checked and 0.73 in its box, Psv is 0.73 and Phi is 0.
            if (m_cSubtraction.PsvFlg)
            {
                dPsv = Convert.ToDouble(ntbPsv.Value);
            }
            else
            {
                dFa = Convert.ToDouble(ntbFactor.Value);
            }
            //Psv
            m_cSubtraction.Psv = dPsv;

            //Factor
            m_cSubtraction.Phi = dFa;
            //ConversionFactor
            m_cSubtraction.ConversionFactor = 1.0;
            //ConversionFactorType
            m_cSubtraction.ConversionFactorType = emAbsBaseType.Thickness;

            //ここまで


            //Air
            if (dgvAirFile.RowCount > 0)
            {
                sTar = dgvAirFile.Rows[0].Cells[2].Value.ToString().Trim();
                // double.TryParse sets dNum to 0 when the text does not parse, so an invalid Multi
                // is passed as 0.
                double.TryParse(dgvAirFile.Rows[0].Cells[4].Value.ToString(), out dNum);
                m_cSubtraction.SetAir(sTar, dNum);
            }

            //Cell
            bool bCell = false;
            // Cell is always passed to SetCell, with an empty path and 0 when no cell file is
            // present; that is why both values are reset here.
            sTar = "";
            dNum = 0.0;
            if (dgvCellFile.Rows.Count > 0)
            {
                bCell = true;
            }

            if (bCell)
            {
                sTar = dgvCellFile.Rows[0].Cells[2].Value.ToString().Trim();
                double.TryParse(dgvCellFile.Rows[0].Cells[4].Value.ToString(), out dNum);
            }
            m_cSubtraction.SetCell(sTar, dNum);


            //Back
            if (dgvBackgroundFile.RowCount > 0)
            {
                sTar = dgvBackgroundFile.Rows[0].Cells[2].Value.ToString().Trim();
                double.TryParse(dgvBackgroundFile.Rows[0].Cells[4].Value.ToString(), out dNum);
                m_cSubtraction.SetBackground(sTar, dNum);
            }

            //Samples
            sTar = dgvSampleFile.Rows[0].Cells[2].Value.ToString().Trim();
            double.TryParse(dgvSampleFile.Rows[0].Cells[4].Value.ToString(), out dNum); //multi
            double.TryParse(dgvSampleFile.Rows[0].Cells[3].Value.ToString(), out dSam); //conc
            m_cSubtraction.Samples = null;

            // A single sample with Id 0 is built; its output path joins sOu, the sample file name
            // without extension and CLS_SETUP.SubtractFileExtension, so a sample "s1.dat" gives a
            // name starting "s1".
            List<clsSubtractSample> lSam = new List<clsSubtractSample>();
            lSam.Clear();
            clsSubtractSample cSamTmp = new clsSubtractSample();
            cSamTmp.Id = 0;
            cSamTmp.File = sTar;
            cSamTmp.Conc = dSam;
            cSamTmp.Multi = dNum;
            cSamTmp.Output = sOu + clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(sTar)) + CLS_SETUP.SubtractFileExtension;
            lSam.Add(cSamTmp);
            m_cSubtraction.Samples = lSam.ToArray();


            //カウンタファイル
            m_cSubtraction.SetCounterFiles(SetCounterFile());

            //AveDarkに施設とカウンターファイルの情報を持たせる
            if (!CategoryData.CheckFacility())
            {
                // The facility is only set on CategoryData when it has none yet, while the counter
                // file list is replaced every time.
                CategoryData.SetFacility(cFwork);
            }
            CategoryData.SetCounterFileInfo(CounterFiles.ToArray());

            //各データセット
            sData = "";
            sTar = "";
            emFileCategory emCatWok = emFileCategory.None;
            // Stores the counter number and file of each category row into CategoryData and, for
            // Sample, into m_cCategorySample.
            for (int i = 0; i < dgvCategory.Rows.Count; i++)
            {
                emCatWok = GetFileCategoryToDgvRow(i);
                sData = "";
                sTar = "";

                //Active判定をDark Darkで見ていたので
                if (emCatWok.Equals(emFileCategory.Dark))
                {
                    sData = dgvCategory.Rows[i].Cells[3].Value.ToString();
                    sTar = GetCounterFile(sData);
                }
                else
                {
                    //セルやサンプルの場合
                    if (emCatWok.Equals(emFileCategory.Cell))
                    {
                        if (!bCell)
                        {
                            continue; //処理圧縮
                        }
                    }

                    // Other categories store their grid counter number and file in CategoryData
                    // only when they have no channel info, the same rule CheckCategoryInfo uses.
                    bool bCh = false;
                    clsCategoryDataInfo cData = GetCategoryDataInfo(emCatWok);
                    if (cData.ChAve != null)
                    {
                        if (cData.ChAve.ChCount > 0)
                        {
                            bCh = true;
                        }
                    }

                    if (!bCh)
                    {
                        int iIndex = GetIndexToDgvRow(emCatWok);
                        sData = dgvCategory.Rows[iIndex].Cells[3].Value.ToString();
                        sTar = GetCounterFile(sData);

                        //切り分け
                        CategoryData.SetCounterFile(emCatWok, sData, sTar);
                    }
                }

                //サンプルの場合
                if (emCatWok.Equals(emFileCategory.Sample))
                {
                    // The Sample row also writes the counter number and file into
                    // m_cCategorySample and then replaces it with the object returned by
                    // CategoryData.SetChCount, so m_cCategorySample must already be set, as by
                    // loading a sample dat file through CheckDatFileEntry.
                    int iIndex = GetIndexToDgvRow(emCatWok);
                    sData = dgvCategory.Rows[iIndex].Cells[3].Value.ToString();
                    sTar = GetCounterFile(sData);

                    m_cCategorySample.CounterNo = sData;
                    m_cCategorySample.CounterFile = sTar;

                    //サンプルデータはChのオーナーチェック
                    m_cCategorySample = CategoryData.SetChCount(m_cCategorySample);

                }

            }

        }

        /// <summary>
        /// コンディションの情報を保持情報に反映
        /// </summary>
        private void SetConfigToCondition()
        {
            // Each of Air, Cell and Background is copied as a new clsSubtractFile only when set,
            // so an unset one keeps its previous configuration value; at the end the facility name
            // and both column names, empty when not chosen, go to the main form, which needs
            // Facility set by SetSubtractionData.
            if (m_cSubtraction.Air != null)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air = new clsSubtractFile(m_cSubtraction.Air.File, m_cSubtraction.Air.Conc, m_cSubtraction.Air.Multi);
            }
            if (m_cSubtraction.Cell != null)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell = new clsSubtractFile(m_cSubtraction.Cell.File, m_cSubtraction.Cell.Conc, m_cSubtraction.Cell.Multi);
            }
            if (m_cSubtraction.Background != null)
            {
                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background = new clsSubtractFile(m_cSubtraction.Background.File, m_cSubtraction.Background.Conc, m_cSubtraction.Background.Multi);
            }
            
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub2OutputFolder = m_cSubtraction.Output;


            //ここから


            int idx = 0;
            // UsePsv is stored as an integer: 1 when Use PSV was chosen, 0 otherwise.
            if (m_cSubtraction.PsvFlg)
            {
                idx = 1;
            }
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.UsePsv = idx;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Psv = m_cSubtraction.Psv;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Phi = m_cSubtraction.Phi;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = m_cSubtraction.ConversionFactor;
            CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType = (int)m_cSubtraction.ConversionFactorType;

            //ここまで
            FORM_MAIN.SetConfigToCommonToControl(m_cSubtraction.Facility.Name, (m_cSubtraction.ColCounter0 != null) ? m_cSubtraction.ColCounter0.Name : "", (m_cSubtraction.ColCounter1 != null) ? m_cSubtraction.ColCounter1.Name : "");

        }

        #endregion

    }
}
