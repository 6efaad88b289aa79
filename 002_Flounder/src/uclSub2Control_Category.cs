/*
 * Builds text log lines from the current subtraction settings and the category data, and receives
 * settings sent from another control: I0/I1 columns, facility, counter files, category data,
 * category files and row-enable flags. It also stores chosen files into the subtraction settings,
 * opens file selection dialogs and runs category averaging behind a progress dialog. The methods
 * share m_cSubtraction, CategoryData, CounterFiles, m_cCategorySample and m_arrDgvRowEnable. The
 * dgvCategory rows 0 to 4 stand for Dark, Air, Cell, Background and Sample, and column 3 holds a
 * counter number that counts from 1 into CounterFiles. RecieveCounterFileToOtherControl creates
 * the five-entry m_arrDgvRowEnable that the other receivers index into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.IO;    //ディレクトリ検索用
using System.Diagnostics;
using System.ComponentModel;

// 固有宣言
using clsImgAggrPrj;     //common lib


namespace Flounder
{
    public partial class uclSub2Control : UserControl
    {
        /// <summary>
        /// log取得
        /// </summary>
        /// <param name="retArrLog">[OUT]log</param>
        private void SetSubtractionLog(ref List<string> retArrLog)
        {
            // The list is cleared first, so it holds only this call's lines even when the caller
            // reuses one list for several logs.
            retArrLog.Clear();
            string strLog = "";

            retArrLog.Add("Subtraction2 Setting.");
            retArrLog.Add(" - " + "Output: " + m_cSubtraction.Output);
            // The conversion factor is logged here with the format from getFormatToString(5), and
            // again at the end with format 7 and its type.
            retArrLog.Add(" - " + "CF: " + m_cSubtraction.ConversionFactor.ToString(clsCommonUtil.getFormatToString(5)));

            // The Air and Cell subtraction-file blocks are written only when a file is set; when
            // it is empty, the matching category image list is written further down instead, so
            // each category appears once.
            if (m_cSubtraction.Air.File.Length > 0)
            {
                strLog = " - " + "Air: ";
                retArrLog.Add(strLog);
                strLog = " -- " + "File: " + m_cSubtraction.Air.File;
                // Air's multiplier uses format 7, while Cell, Background and the samples use
                // format 5.
                strLog += " Multi=" + m_cSubtraction.Air.Multi.ToString(clsCommonUtil.getFormatToString(7));
                retArrLog.Add(strLog);
                strLog = " -- " + "CounterFile: " + m_cSubtraction.Air.CounterFile;
                retArrLog.Add(strLog);
            }

            if (m_cSubtraction.Cell.File.Length > 0)
            {
                strLog = " - " + "Cell: ";
                retArrLog.Add(strLog);
                strLog = " -- " + "File: " + m_cSubtraction.Cell.File;
                strLog += " Multi=" + m_cSubtraction.Cell.Multi.ToString(clsCommonUtil.getFormatToString(5));
                retArrLog.Add(strLog);
                strLog = " -- " + "CounterFile: " + m_cSubtraction.Cell.CounterFile;
                retArrLog.Add(strLog);
            }

            // Background is written unconditionally, even when its File is an empty string.
            strLog = " - " + "Background: ";
            retArrLog.Add(strLog);
            strLog = " -- " + "File: " + m_cSubtraction.Background.File;
            strLog += " Multi=" + m_cSubtraction.Background.Multi.ToString(clsCommonUtil.getFormatToString(5));
            retArrLog.Add(strLog);
            strLog = " -- " + "CounterFile: " + m_cSubtraction.Background.CounterFile;
            retArrLog.Add(strLog);

            //Sample
            retArrLog.Add(" - " + "Sample: " + clsCommonUtil.getFileNumStr(m_cSubtraction.Samples.Length));
            // Writes one line per sample with its concentration and multiplier; with zero samples
            // only the "Sample:" header line is written.
            for(int iCnt = 0; iCnt < m_cSubtraction.Samples.Length; iCnt++)
            {
                string strMsg = " -- " + "File: " + m_cSubtraction.Samples[iCnt].File;
                strMsg += " Conc=" + m_cSubtraction.Samples[iCnt].Conc.ToString(clsCommonUtil.getFormatToString(5));
                strMsg += " Multi=" + m_cSubtraction.Samples[iCnt].Multi.ToString(clsCommonUtil.getFormatToString(5));
                retArrLog.Add(strMsg);
            }
            // The sample counter file comes from m_cCategorySample, not from m_cSubtraction, so
            // m_cCategorySample must be non-null when this log is built.
            strLog = " -- " + "CounterFile: " + m_cCategorySample.CounterFile;
            retArrLog.Add(strLog);

            strLog = " - " + "Facility: " + m_cSubtraction.Facility.Name;
            retArrLog.Add(strLog);
            strLog = " - " + "I0: " + m_cSubtraction.ColCounter0.Name + ", I1: " + m_cSubtraction.ColCounter1.Name;
            retArrLog.Add(strLog);

            // Dark always comes from CategoryData: a count line, one line per file, then its
            // counter file.
            strLog = " - " + "Dark: " + clsCommonUtil.getFileNumStr(CategoryData.DarkData.FileCount);
            retArrLog.Add(strLog);

            for (int iCnt = 0; iCnt < CategoryData.DarkData.FileCount; iCnt++)
            {
                strLog = " -- " + "File: " + CategoryData.DarkData.Files[iCnt];
                retArrLog.Add(strLog);
            }
            strLog = " -- " + "CounterFile: " + CategoryData.DarkData.CounterFile;
            retArrLog.Add(strLog);

            // This is the complement of the earlier Air check: with no Air subtraction file, the
            // Air category's own image files are listed.
            if (m_cSubtraction.Air.File.Length == 0)
            {
                strLog = " - " + "Air: " + clsCommonUtil.getFileNumStr(CategoryData.AirData.FileCount);
                retArrLog.Add(strLog);

                for (int iCnt = 0; iCnt < CategoryData.AirData.FileCount; iCnt++)
                {
                    strLog = " -- " + "File: " + CategoryData.AirData.Files[iCnt];
                    retArrLog.Add(strLog);
                }
                strLog = " -- " + "CounterFile: " + CategoryData.AirData.CounterFile;
                retArrLog.Add(strLog);
            }

            // This is the complement of the earlier Cell check: with no Cell subtraction file, the
            // Cell category's image files are listed.
            if (m_cSubtraction.Cell.File.Length == 0)
            {
                strLog = " - " + "Cell: " + clsCommonUtil.getFileNumStr(CategoryData.CellData.FileCount);
                retArrLog.Add(strLog);

                for (int iCnt = 0; iCnt < CategoryData.CellData.FileCount; iCnt++)
                {
                    strLog = " -- " + "File: " + CategoryData.CellData.Files[iCnt];
                    retArrLog.Add(strLog);
                }
                strLog = " -- " + "CounterFile: " + CategoryData.CellData.CounterFile;
                retArrLog.Add(strLog);
            }

            // When PsvFlg is set, SetPhi runs before Phi is read, so the logged Phi is the value
            // SetPhi leaves; building this log therefore also changes m_cSubtraction.
            if (m_cSubtraction.PsvFlg)
            {
                m_cSubtraction.SetPhi();
                strLog = " - " + "Psv=" + m_cSubtraction.Psv.ToString(clsCommonUtil.getFormatToString(3));
                strLog += ", Phi=" + m_cSubtraction.Phi.ToString(clsCommonUtil.getFormatToString(5));
            }
            else
            {
                strLog = " - " + "Phi=" + m_cSubtraction.Phi.ToString(clsCommonUtil.getFormatToString(5));
            }
            retArrLog.Add(strLog);
            // Produces a line like " - ConversionFactor: <value>[<type>]", with the value in
            // format 7.
            strLog = String.Format(" - " + "ConversionFactor: {0}[{1}]", m_cSubtraction.ConversionFactor.ToString(clsCommonUtil.getFormatToString(7)), m_cSubtraction.ConversionFactorType);
            retArrLog.Add(strLog);
        }
        /// <summary>
        /// 未指定CounterFile配列クリア
        /// </summary>
        private void SetClearNoCounterFileListCategoryAll()
        {
            // Covers the five fixed dgvCategory rows from Dark to Sample, and resets the no-file
            // list through SetNoFileList(null) only for rows that currently have entries.
            for (int iCnt = 0; iCnt < 5; iCnt++)
            {
                clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(iCnt);
                if (cCategory.NoFiles.Length != 0)
                {
                    cCategory.SetNoFileList(null);
                }
            }
        }
        /// <summary>
        /// Sample CategoryInfo設定
        /// </summary>
        /// <param name="sDatFile">Sampleファイル</param>
        private void SetCategorySample(string sDatFile)
        {
            // A new sample category is built on every call, so files, counter and channel data
            // from an earlier sample never carry over; the cast picks the constructor overload
            // that takes a clsCategoryDataInfo.
            m_cCategorySample = new clsCategoryDataInfo((clsCategoryDataInfo)null);
            m_cCategorySample.Category = emFileCategory.Sample;

            //Datファイル読込結果
            clsDatFile cDatFile = new clsDatFile();
            // If the dat file fails to load, m_cCategorySample keeps only its Sample category and
            // holds no files or counter data.
            if (cDatFile.LoadDatFile(sDatFile))
            {
                //ファイル設定
                m_cCategorySample.SetFile(cDatFile.ImageFiles);

                //カウンタファイル存在チェック
                clsCounterFileInfo info = CategoryData.GetCounterFileInfo(cDatFile.CounterFile, clsImgAggrPrj.emCounterFileSearch.Name);
                // The dat file's counter file is looked up by name in CategoryData's counter list;
                // when found, its No and FileName are used directly.
                if (info != null)
                {
                    m_cCategorySample.CounterNo = info.No;
                    m_cCategorySample.CounterFile = info.FileName;
                }
                else
                {
                    // Fallback path: the counter number typed in row 4 (Sample), column 3, is used
                    // as a 1-based index into CounterFiles. For example, "3" becomes index 2 and
                    // selects CounterFiles[2]; "0", a number past the count, or non-numeric text
                    // leaves the file empty.
                    string strCnt = "";
                    string strFile = "";

                    //カウンタファイル存在しない場合は、Categoryテーブルを参照する。
                    if (dgvCategory.Rows[4].Cells[3].Value != null)
                    {
                        strCnt = dgvCategory.Rows[4].Cells[3].Value.ToString();
                        //int型
                        int iCntIndex = -1;
                        if (int.TryParse(strCnt, out iCntIndex))
                        {
                            iCntIndex -= 1;
                            if ((iCntIndex >= 0) && (iCntIndex < CounterFiles.Count))
                            {
                                strFile = CounterFiles[iCntIndex];
                            }
                        }
                    }
                    // CounterNo gets the raw cell text even when it failed to parse or was out of
                    // range, so a non-empty number can be paired with an empty CounterFile.
                    m_cCategorySample.CounterNo = strCnt;
                    m_cCategorySample.CounterFile = strFile;
                }

                //カウント動的計測
                if (cDatFile.Ch != null)
                {
                    // Channel counts stored in the dat file take priority and are used only when
                    // at least one channel exists; a present but empty Ch sets nothing.
                    if (cDatFile.Ch.ChCount > 0)
                    {
                        stChCount[] arrAllCh = cDatFile.Ch.GetChAll();
                        m_cCategorySample.SetAverageChInfo(arrAllCh);
                    }
                }
                else
                {
                    // CategoryData.SetChCount is used only when the dat file has no Ch object and
                    // a facility is set; the instance it returns replaces m_cCategorySample.
                    if (CategoryData.CheckFacility())
                    {
                        m_cCategorySample = CategoryData.SetChCount(m_cCategorySample);
                    }
                }
            }
        }
        #region Subtract2からの情報Receive
        /// <summary>
        /// Col情報Receive
        /// </summary>
        /// <param name="iColFlg"></param>
        /// <param name="sColName"></param>
        public void RecieveColToOtherControl(int iColFlg, string sColName)
        {
            ComboBox cmbCol = null;
            // iColFlg 0 selects the I0 combo and 1 selects the I1 combo.
            switch (iColFlg)
            {
                case 0: cmbCol = cmbColI0; break;
                case 1: cmbCol = cmbColI1; break;
                default: break;
            }
            // Searches the items by their displayed text; with no match, -1 is assigned, which
            // clears the combo's selection.
            int iIndex = -1;
            for (int iCnt = 0; iCnt < cmbCol.Items.Count; iCnt++)
            {
                if (sColName.Equals(cmbCol.Items[iCnt].ToString()))
                {
                    iIndex = iCnt;
                    break;
                }
            }
            cmbCol.SelectedIndex = iIndex;
            cmbCol = null;
        }
        /// <summary>
        /// Facility情報Receive
        /// </summary>
        /// <param name="cFacility"></param>
        public void RecieveFacilityToOtherControl(clsImgAggrPrj.clsFacility cFacility)
        {
            // A null facility changes nothing at all.
            if (cFacility != null)
            {
                //ComboFacility
                int iIndex = -1;
                for (int iCnt = 0; iCnt < cmbFacility.Items.Count; iCnt++)
                {
                    // Facility names are compared by exact, case-sensitive string equality against
                    // each item's text.
                    if (cFacility.Name.Equals(cmbFacility.Items[iCnt].ToString()))
                    {
                        iIndex = iCnt;
                        break;
                    }
                }
                // With no matching name, iIndex is -1, which clears the facility selection, and
                // the column repopulation below is then skipped.
                if(cmbFacility.SelectedIndex != iIndex)
                {
                    cmbFacility.SelectedIndex = iIndex;
                }

                //clear cmbCol
                cmbColI0.SelectedIndex = -1;
                cmbColI1.SelectedIndex = -1;
                // Both column combos are cleared first; only when a facility is selected are they
                // refilled through CLS_SETUP.cmbCol_SetItem for that facility name and set to
                // their first item.
                if (cmbFacility.SelectedIndex != -1)
                {
                    String sFacility = cmbFacility.SelectedItem.ToString();
                    CLS_SETUP.cmbCol_SetItem(cmbColI0, sFacility, true);
                    CLS_SETUP.cmbCol_SetItem(cmbColI1, sFacility, true);
                    cmbColI0.SelectedIndex = 0;
                    cmbColI1.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// CounterFile受信
        /// </summary>
        /// <param name="retCounterFile"></param>
        public void RecieveCounterFileToOtherControl(List<string> retCounterFile)
        {
            // All five row flags are reset to true before the loop below recomputes each one.
            m_arrDgvRowEnable = new bool[] { true, true, true, true, true };
            // The caller's list object is stored, not a copy, so later changes the caller makes to
            // that list show up in CounterFiles.
            CounterFiles = retCounterFile;

            //CounterFile格納
            CategoryData.SetCounterFileInfo(CounterFiles.ToArray());

            //CounterFiles
            SetCounterFileInTtp();
            // The counter-file label shows CounterFiles.Count.
            lblFileNum_SetText(lblCounterFileNum, CounterFiles.Count, false);

            //Counter Setting
            dgvCategory_CounterFileSet();

            //DgvCategory更新
            dgvCategory_SetAll(true);
            // The grid is refreshed from CategoryData before the per-row enable check, so the
            // check sees the new counter assignments.
            SetControlToCounterFileData();

            //dgvEnable
            for (int iCnt = 0; iCnt < m_arrDgvRowEnable.Length; iCnt++)
            {
                string sErr = "";
                clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(iCnt);
                bool bFlg = true;

                // Each row is checked against the file set in m_cSubtraction for its category;
                // Dark has no subtraction file and is checked with "", and Sample uses only the
                // first sample.
                string sFile = "";
                switch (cCategory.Category)
                {
                    case emFileCategory.Air:
                        if (m_cSubtraction.Air != null)
                        {
                            sFile = m_cSubtraction.Air.File;
                        }
                        break;
                    case emFileCategory.Cell:
                        if (m_cSubtraction.Cell != null)
                        {
                            sFile = m_cSubtraction.Cell.File;
                        }
                        break;
                    case emFileCategory.Background:
                        if (m_cSubtraction.Background != null)
                        {
                            sFile = m_cSubtraction.Background.File;
                        }
                        break;
                    case emFileCategory.Sample:
                        if (m_cSubtraction.Samples.Length > 0)
                        {
                            sFile = m_cSubtraction.Samples[0].File;
                        }
                        break;
                    default:
                        break;
                }
                // cCategory is passed by reference, so the check may replace it; the result is
                // stored in the row flag and applied to the grid row.
                bFlg = CheckCategoryDataEnableRow(sFile, cCategory.Category, ref cCategory, ref sErr);
                m_arrDgvRowEnable[iCnt] = bFlg;
                dgvCategory_SetEnable(iCnt, m_arrDgvRowEnable[iCnt]);
            }
        }
        /// <summary>
        /// Categoryデータ受信
        /// </summary>
        /// <param name="retCatAll">[IN]Categoryデータ</param>
        public void RecieveCategoryDataToOtherControl(clsCategoryDataAll retCatAll)
        {
            // dgvCategory_SetAll gets false only when the main form's selected tab index is 5, and
            // true otherwise.
            bool bChecking = true;
            if (FORM_MAIN.SelectTabIndex.Equals(5))
            {
                //Averageの場合はlock–は行わない
                bChecking = false;
            }

            // The received object replaces CategoryData by reference, so later grid and averaging
            // code works on the sender's instance.
            CategoryData = retCatAll;

            //DgvCategory更新
            dgvCategory_SetAll(bChecking);
            // The image list is emptied and its count label set to 0, so no files from the
            // previous category data stay on screen.
            lstImageFile.Items.Clear();
            lblFileNum_SetText(lblImageFileNum, lstImageFile, 0, true);
            dgvCategory_SetEnable();
        }
        /// <summary>
        /// Categoryファイル受信
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="emCategory"></param>
        public void RecieveCategoryFileToOtherControl(string sFile, emFileCategory emCategory)
        {
            //情報
            DataGridView dgv = null;
            // The category picks its detail grid and its dgvCategory row, 1 to 4; Dark or any
            // other value leaves dgv null and the index at -1, so the flag update below is
            // skipped.
            int iIndex = -1;
            switch (emCategory)
            {
                case emFileCategory.Air: dgv = dgvAirFile; iIndex = 1; break;
                case emFileCategory.Cell: dgv = dgvCellFile; iIndex = 2; break;
                case emFileCategory.Background: dgv = dgvBackgroundFile; iIndex = 3; break;
                case emFileCategory.Sample: dgv = dgvSampleFile; iIndex = 4; break;
                default: break;
            }

            //情報登録
            SetCategoryFile(sFile, emCategory);

            //Sample選択時、ファイル登録時、
            if (emCategory.Equals(emFileCategory.Sample))
            {
                // For a Sample, the dat file is also loaded into m_cCategorySample (files, counter
                // and channels) after m_cSubtraction.Samples has been rebuilt from the same file.
                SetCategorySample(sFile);
            }
            //選択したSubtractionファイル表示
            dgvCategoryFile_Set(dgv, emCategory, m_cSubtraction);

            // The bounds check filters out the -1 left by categories that have no row here.
            if (iIndex >= 0 && iIndex < m_arrDgvRowEnable.Length)
            {
                string sErr = "";
                // The check starts from a null category; only the stored flag changes here, and
                // dgvCategory_SetEnable is not called.
                clsCategoryDataInfo cCategory = null;
                bool bFlg = CheckCategoryDataEnableRow(sFile, emCategory, ref cCategory, ref sErr);
                m_arrDgvRowEnable[iIndex] = bFlg;
            }
        }

        /// <summary>
        /// Maps the category to its dgvCategory row (Dark 0 through Sample 4), stores the flag and
        /// applies it to that row at once; an unmapped category is ignored.
        /// </summary>
        public void RecieveDgvRowEnable(emFileCategory emCat, bool bEnable)
        {
            int index = -1;
            switch (emCat)
            {
                case emFileCategory.Dark: index = 0; break;
                case emFileCategory.Air: index = 1; break;
                case emFileCategory.Cell: index = 2; break;
                case emFileCategory.Background: index = 3; break;
                case emFileCategory.Sample: index = 4; break;
                default: break;
            }
            if (index >= 0 && index < m_arrDgvRowEnable.Length)
            {
                m_arrDgvRowEnable[index] = bEnable;
                dgvCategory_SetEnable(index, m_arrDgvRowEnable[index]);
            }
        }
        #endregion

        /// <summary>
        /// CounterFiles情報設定
        /// </summary>
        private void SetCounterFileInTtp()
        {
            // Builds the tooltip with one line per counter file, CRLF between lines; each line
            // starts with the 1-based position from getDisitNumPadding with "0" and 2 in brackets,
            // followed by the path. An empty CounterFiles gives an empty tooltip.
            string sFileList = "";
            for (int iCnt = 0; iCnt < CounterFiles.Count; iCnt++)
            {
                if(sFileList.Length > 0)
                {
                    sFileList += "\r\n";
                }
                sFileList += "[" + clsCommonUtil.getDisitNumPadding((iCnt + 1).ToString(), "0", 2) + "] ";
                sFileList += CounterFiles[iCnt];
            }
            ttpCounterFile.SetToolTip(btnCounterFile, sFileList);
        }
        /// <summary>
        /// CounterFileのセット
        /// </summary>
        /// <returns></returns>
        private string[] SetCounterFile()
        {
            // Collects the distinct counter file paths referenced by column 3 across all
            // dgvCategory rows, in first-seen row order. For example, with three counter files,
            // rows "1","1","2","","x" give [CounterFiles[0], CounterFiles[1]].
            string[] arrCounterFile = null;

            string strCounter = "";
            int iIndex;
            List<string> listCounterFile = new List<string>();
            listCounterFile.Clear();
            for (int iCnt = 0; iCnt < dgvCategory.Rows.Count; iCnt++)
            {
                strCounter = "";
                if (dgvCategory.Rows[iCnt].Cells[3].Value != null)
                {
                    strCounter = dgvCategory.Rows[iCnt].Cells[3].Value.ToString();
                    // Trimming lets entries such as " 2 " still parse.
                    strCounter = strCounter.Trim();
                }
                if (strCounter.Length > 0)
                {
                    //int型
                    if (int.TryParse(strCounter, out iIndex))
                    {
                        // Cell numbers count from 1, so they are shifted to a 0-based index before
                        // the range check against CounterFiles.
                        iIndex -= 1;
                        if ((iIndex >= 0) && (iIndex < CounterFiles.Count))
                        {
                            strCounter = CounterFiles[iIndex];
                            // Duplicates are dropped by exact string match, so rows sharing a
                            // counter number add its path only once.
                            int iNoIndex = listCounterFile.IndexOf(strCounter);
                            if (iNoIndex < 0)
                            {
                                listCounterFile.Add(strCounter);
                            }
                        }
                    }
                }
            }
            arrCounterFile = new string[listCounterFile.Count];
            listCounterFile.ToArray().CopyTo(arrCounterFile, 0);
            return arrCounterFile;
        }
        /// <summary>
        /// 入力ファイル情報をm_cSubtractionに格納
        /// </summary>
        /// <param name="sFile">[IN]ファイル</param>
        /// <param name="emCategory">[IN]カテゴリ</param>
        private void SetCategoryFile(string sFile, emFileCategory emCategory)
        {
            // Every category gets a multiplier of 1.0, and only Sample gets a concentration of
            // 1.0; an unlisted category keeps 0.0 for both, and SetCategoryFileData ignores it.
            double dConc = 0.0;
            double dMulti = 0.0;
            switch (emCategory)
            {
                case emFileCategory.Air: dConc = 0.0; dMulti = 1.0; break;
                case emFileCategory.Cell: dConc = 0.0; dMulti = 1.0; break;
                case emFileCategory.Background: dConc = 0.0; dMulti = 1.0; break;
                case emFileCategory.Sample: dConc = 1.0; dMulti = 1.0; break;
                default: break;
            }
            SetCategoryFileData(emCategory, sFile, dConc, dMulti);
        }
        /// <summary>
        /// Subtractionデータ設定
        /// </summary>
        /// <param name="emCat">[IN]カテゴリー</param>
        /// <param name="sFile">[IN]ファイル</param>
        /// <param name="dConc">[IN]Conc</param>
        /// <param name="dMulti">[IN]Multi</param>
        private void SetCategoryFileData(emFileCategory emCat, string sFile, double dConc, double dMulti)
        {
            // Air, Cell and Background each replace their single entry; Sample replaces the whole
            // Samples array with at most one entry.
            switch (emCat)
            {
                case emFileCategory.Air:
                    m_cSubtraction.SetAir(sFile, dMulti);
                    break;
                case emFileCategory.Cell:
                    m_cSubtraction.SetCell(sFile, dMulti);
                    break;
                case emFileCategory.Background:
                    m_cSubtraction.SetBackground(sFile, dMulti);
                    break;
                case emFileCategory.Sample:
                    List<clsSubtractSample> arrSample = new List<clsSubtractSample>();
                    arrSample.Clear();

                    // An empty sFile leaves the list empty, so Samples becomes a zero-length array
                    // and earlier samples are dropped.
                    if(sFile.Length > 0)
                    {
                        // The output path is the trimmed output-folder text run through
                        // chkPathEnd, followed by the sample's file name without extension,
                        // followed by CLS_SETUP.SubtractFileExtension.
                        string strPath = clsCommonUtil.chkPathEnd(txtOutput.Text.Trim());

                        clsSubtractSample cSample = new clsSubtractSample();
                        // The list was just created, so the single sample always gets Id 0.
                        cSample.Id = arrSample.Count;
                        cSample.File = sFile;
                        cSample.Output = strPath + clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(sFile)) + CLS_SETUP.SubtractFileExtension;
                        cSample.Conc = dConc;
                        cSample.Multi = dMulti;
                        arrSample.Add(cSample);
                    }
                    m_cSubtraction.Samples = arrSample.ToArray();
                    break;
                default: break;
            }
        }
        /// <summary>
        /// 指定CountFile情報No、File
        /// </summary>
        /// <param name="retNo">[IN/OUT]CntrNo</param>
        /// <param name="retFile">[IN/OUT]CntrFile</param>
        /// <returns>成功/FALSE=失敗</returns>
        private bool GetCounterFileInfoToArray(ref string retNo, ref string retFile)
        {
            // Fills whichever of number or file is missing from the other, using a number that
            // counts from 1, and returns true only when both end up non-empty. For example,
            // ("3","") gives file CounterFiles[2]; ("", CounterFiles[0]) gives number "01";
            // ("","") stays empty and returns false.
            bool bRet = false;

            //Fileが空白かつ、NoWがある場合検索
            if (retFile.Length == 0 && retNo.Length > 0)
            {
                int iIndex = -1;
                if (int.TryParse(retNo, out iIndex))
                {
                    if (iIndex > 0 && iIndex <= CounterFiles.Count)
                    {
                        retFile = CounterFiles[iIndex - 1];
                    }
                }
            }
            //Noが空白かつ、Fileがある場合検索
            if (retFile.Length > 0 && retNo.Length == 0)
            {
                // The file is matched exactly against CounterFiles, and the derived number is
                // formatted with at least two digits, so position 0 becomes "01".
                int iNoIndex = Array.IndexOf(CounterFiles.ToArray(), retFile);
                if (iNoIndex >= 0)
                {
                    retNo = string.Format("{0:00}", iNoIndex + 1);
                }
            }
            // When both values come in already filled, they are accepted as they are, without
            // checking that they refer to the same entry.
            if (retFile.Length > 0 && retNo.Length > 0)
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// CounterFile情報設定
        /// </summary>
        /// <param name="cCategory"></param>
        private clsCategoryDataInfo EntryCounterFile(clsCategoryDataInfo cCategory)
        {
            // Works on a clone, so the caller's object is never changed; the clone is returned,
            // and it gets new values only when the lookup succeeds and yields something different.
            clsCategoryDataInfo cBuff = cCategory.Clone();

            string strNo = "";
            string strCounter = "";
            // Null number or file is treated as "", so the lookup can fill it in.
            if(cCategory.CounterNo != null)
            {
                strNo = cCategory.CounterNo;
            }
            if(cCategory.CounterFile != null)
            {
                strCounter = cCategory.CounterFile;
            }
            if (GetCounterFileInfoToArray(ref strNo, ref strCounter))
            {
                // A null original field never equals the looked-up string, so a value filled in
                // for a null field is always written to the clone.
                if (!strNo.Equals(cCategory.CounterNo) || !strCounter.Equals(cCategory.CounterFile))
                {
                    cBuff.CounterNo = strNo;
                    cBuff.CounterFile = strCounter;
                }
            }

            return cBuff;
        }
        /// <summary>
        /// Opens the image selection dialog preloaded with the category's current files; on OK the
        /// selection replaces retCat's files and retChange becomes true, and otherwise retCat is
        /// unchanged and false is returned.
        /// </summary>
        private bool EntryImageFile(ref bool retChange, ref clsCategoryDataInfo retCat)
        {
            bool bRet = false;
            retChange = false;

            //選択前画像ファイル
            List<String> listBuff = new List<string>();

            //選択前ファイル
            string sPath = "";
            // Only the first file's directory is used as the starting path; with no files, or an
            // empty first entry, the path stays "".
            if ((retCat.Files != null) && (retCat.Files.Length > 0)) {
                if (retCat.Files[0].Length > 0)
                {
                    sPath = clsCommonUtil.getDirectoryName(retCat.Files[0]);
                }
            }

            bRet = EntryCategoryFile(retCat.Category, sPath, retCat.Files, true, ref listBuff);
            if (bRet)
            {
                retCat.SetFile(listBuff.ToArray());
                retChange = true;
            }
            return bRet;
        }
        /// <summary>
        /// File選択
        /// </summary>
        /// <param name="emCat">[IN]FILE選択Form</param>
        /// <param name="sPath">[IN]開始パス</param>
        /// <param name="arrFiles">[IN]リスト</param>
        /// <param name="bPathChange">[IN]パス移動可否</param>
        /// <param name="retFiles">[OUT]選択lf</param>
        /// <returns>成功/FALSE=失敗</returns>
        private bool EntryCategoryFile(emFileCategory emCat, string sPath, string[] arrFiles, bool bPathChange, ref List<string> retFiles)
        {
            bool bRet = false;

            // Clear runs on the list object the caller passed in, before retFiles may be rebound
            // to a new copy of arrFiles.
            retFiles.Clear();
            if (arrFiles != null)
            {
                if (arrFiles.Length > 0)
                {
                    retFiles = new List<string>(arrFiles);
                }
            }

            // The dialog offers a single extension, the calibration detector's image extension.
            string[] arrExtension = new string[]{
                        m_stCalibrationDetector.sImgExtension,  //Calibration時
                        };

            //file選択
            fmFileList fmFileList = new fmFileList(CLS_LOG, emDatType.Abs, FORM_MAIN.COLOR_BACKGROUND, sPath, arrExtension, m_bDebug, bPathChange);
            // The dialog title comes from the enum name, for example "Air image file select".
            string sCat = emCat.ToString();
            fmFileList.Text = sCat + " image file select";
            // The current files are handed to the dialog so they show as already chosen.
            fmFileList.SetInitOther(retFiles);
            DialogResult drRet = fmFileList.ShowDialog(this);
            if (drRet == DialogResult.OK)
            {
                // On OK the selection is copied from ARR_LIST_ENTRY into a new list; the dialog is
                // disposed after its result has been read.
                retFiles = new List<string>(fmFileList.ARR_LIST_ENTRY);
                bRet = true;
            }
            fmFileList.Dispose();
            fmFileList = null;

            return bRet;
        }
        /// <summary>
        /// Phiを計算
        /// </summary>
        /// <param name="dConc">[IN]Conc</param>
        /// <param name="dPsv">[IN]Psv</param>
        /// <returns></returns>
        private double GetPhi(double dConc, double dPsv)
        {
            // Computes phi = 1 − Conc × Psv / 1000. For example, Conc 10 and Psv 0.73 give 7.3 /
            // 1000 = 0.0073, so phi is 0.9927; Conc 0 gives 1.0.
            double dPhi = 0.0;
            double dPsvBuff = dConc * dPsv;
            double dBuff = dPsvBuff / 1000.0;
            dPhi = 1.0 - dBuff;

            return dPhi;
        }
        /// <summary>
        /// 未指定CounterFile配列取得
        /// </summary>
        /// <returns></returns>
        private string[] GetNoCounterFileListCategoryAll()
        {
            // Joins the NoFiles lists of all five rows in row order (Dark to Sample); a name
            // missing in several rows is listed once per row.
            List<string> list = new List<string>();
            for (int iCnt = 0; iCnt < 5; iCnt++)
            {
                clsCategoryDataInfo cCategory = GetCategoryDataToDgvRow(iCnt);
                if (cCategory.NoFiles.Length != 0)
                {
                    list.AddRange(cCategory.NoFiles);
                }
            }

            return list.ToArray();
        }
        /// <summary>
        /// CategoryInfo実体平均値取得
        /// </summary>
        /// <param name="iIndex">[IN]検出器青赤idx</param>
        /// <returns></returns>
        private double GetAverage(int iIndex)
        {
            // Index 0 uses the I0 column index and 1 uses the I1 column index; any other value
            // passes -1 to GetCh.
            double dBuff = double.NaN;
            int index = -1;

            if (iIndex == 0)
            {
                index = m_stCategoryAverage.iCol0Index;
            }
            else if (iIndex == 1)
            {
                index = m_stCategoryAverage.iCol1Index;
            }
            // Only the Dark category's channel averages are read here.
            dBuff = CategoryData.DarkData.ChAve.GetCh(index).dCh;
            // Rounds to a whole number, with halves away from zero: 2.5 becomes 3 and −2.5 becomes
            // −3.
            dBuff = Math.Round(dBuff, 0, MidpointRounding.AwayFromZero);
            return dBuff;
        }
        /// <summary>
        /// CounterFiles情報取得
        /// </summary>
        /// <param name="sNo">[IN]No</param>
        /// <returns>ファイル/NULL=情報無し</returns>
        private string GetCounterFile(string sNo)
        {
            // sNo counts from 1: "2" gives CounterFiles[1], while non-numeric, zero or too-large
            // values give "".
            string strFile = "";
            int iIndex = -1;
            if (int.TryParse(sNo, out iIndex))
            {
                iIndex -= 1;
                if ((iIndex >= 0) && (iIndex < CounterFiles.Count))
                {
                    strFile = CounterFiles[iIndex];
                }
            }
            return strFile;
        }
        /// <summary>
        /// Dat選択
        /// </summary>
        /// <param name="sPath">[IN]開始path</param>
        /// <param name="bMulti">[IN]複数選択</param>
        /// <param name="retFiles">[OUT]選択ファイル</param>
        /// <param name="retErr">[OUT]Error</param>
        /// <returns>成功/FALSE</returns>
        private bool GetDatFileToDialogBox(string sPath, bool bMulti, ref string[] retFiles, ref string retErr)
        {
            // retFiles is reset to null first, so it stays null when the dialog is cancelled or
            // fails; the dialog shows only .dat files.
            bool bRet = false;
            string filter = "dat file(*.dat)|*.dat";
            retFiles = null;

            bRet = SelectFile(filter, sPath, bMulti, ref retFiles);
            return bRet;
        }
        /// <summary>
        /// ファイル選択
        /// </summary>
        /// <param name="filter">[IN]FilterType</param>
        /// <param name="path">[IN]選択Path</param>
        /// <param name="multi">[IN]複数設定</param>
        /// <param name="retFiles">[OUT]選択ファイル</param>
        /// <returns>成功/FALSE</returns>
        private bool SelectFile(string filter, string path, bool multi, ref string[] retFiles)
        {
            // The dialog is created outside the try block, so the finally block can always dispose
            // it.
            OpenFileDialog ofd = new OpenFileDialog();
            bool bRet = false;

            try
            {
                ofd.Filter = filter;
                ofd.Title = "select the file.";
                ofd.Multiselect = multi;

                // An empty path leaves the dialog's default starting directory in place.
                if (path.Length > 0)
                {
                    ofd.InitialDirectory = path;
                }
                // Both checks make the dialog accept only existing files in existing folders.
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;

                // On OK, every selected file name is returned, one entry even when multiselect is
                // off; on cancel, retFiles is left as it was.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    bRet = true;
                    retFiles = ofd.FileNames;
                }
            }
            catch (Exception err)
            {
                // Any exception is logged through CLS_LOG and the method returns false instead of
                // throwing.
                string strMsg = "Err selectFile: " + err.Message;
                CLS_LOG.HandleMessage(strMsg, true, true, true);

            }
            finally
            {
                if (ofd != null)
                {
                    ofd.Dispose();
                    ofd = null;
                }
            }

            return bRet;
        }
        /// <summary>
        /// Avg設定取得
        /// </summary>
        /// <param name="retArrLog">[OUT]配列log</param>
        private void SetAveragingLog(ref List<string> retArrLog)
        {
            // Clears the list, then writes the averaging counter files, the facility and column
            // IDs, and one line per category that has image files.
            retArrLog.Clear();
            string strLog = "";

            retArrLog.Add("Subtract_2 Averaging.");
            retArrLog.Add(" - CounterFile:");
            for (int iCnt = 0; iCnt < m_stCategoryAverage.arrCounterFile.Length; iCnt++)
            {
                retArrLog.Add(" -- " + m_stCategoryAverage.arrCounterFile[iCnt]);
            }

            retArrLog.Add(" - FacislityID: " + m_stCategoryAverage.sFacilityId);
            retArrLog.Add(" - I0ID: " + m_stCategoryAverage.sCol0Id + " I1ID:" + m_stCategoryAverage.sCol1Id);

            // Each category line holds its ID letters, its category text and its image count; null
            // categories and categories without files are skipped.
            if (CategoryData.DarkData != null && CategoryData.DarkData.Files.Length > 0)
            {
                strLog = " - " + CategoryData.DarkData.GetIdAlphabetStr(true) + " " + CategoryData.DarkData.GetCategoryStr(false, false);
                strLog += " Image: " + clsCommonUtil.getFileNumStr(CategoryData.DarkData.Files.Length) + ".";
                retArrLog.Add(strLog);
            }
            if (CategoryData.AirData != null && CategoryData.AirData.Files.Length > 0)
            {
                strLog = " - " + CategoryData.AirData.GetIdAlphabetStr(true) + " " + CategoryData.AirData.GetCategoryStr(false, false);
                strLog += " Image: " + clsCommonUtil.getFileNumStr(CategoryData.AirData.Files.Length) + ".";
                retArrLog.Add(strLog);
            }
            if (CategoryData.CellData != null && CategoryData.CellData.Files.Length > 0)
            {
                strLog = " - " + CategoryData.CellData.GetIdAlphabetStr(true) + " " + CategoryData.CellData.GetCategoryStr(false, false);
                strLog += " Image: " + clsCommonUtil.getFileNumStr(CategoryData.CellData.Files.Length) + ".";
                retArrLog.Add(strLog);
            }
            if (CategoryData.BackgroundData != null && CategoryData.BackgroundData.Files.Length > 0)
            {
                strLog = " - " + CategoryData.BackgroundData.GetIdAlphabetStr(true) + " " + CategoryData.BackgroundData.GetCategoryStr(false, false);
                strLog += " Image: " + clsCommonUtil.getFileNumStr(CategoryData.BackgroundData.Files.Length) + ".";
                retArrLog.Add(strLog);
            }
            // Sample comes from m_cCategorySample, the object built from the sample dat file, not
            // from CategoryData.
            if (m_cCategorySample != null)
            {
                clsCategoryDataInfo cCat = m_cCategorySample;
                if(cCat.Files.Length > 0)
                {
                    strLog = " - " + cCat.GetIdAlphabetStr(true) + " " + cCat.GetCategoryStr(false, false);
                    strLog += " Image: " + clsCommonUtil.getFileNumStr(cCat.Files.Length) + ".";
                    retArrLog.Add(strLog);
                }
            }
        }
        /// <summary>
        /// Average処理
        /// </summary>
        /// <returns>成功/FALSE=失敗</returns>
        private bool prcAverage()
        {
            // Runs bwAverage_DoWork inside the modal fmProgress dialog; Cancel and Abort count as
            // failure, and any other result as success.
            bool bRet = true;
            string strErrMsg = "";
            // logging
            CLS_LOG.WriteOneLine("-->> Subtract2 Averaging Start.", true);

            //ProgressDialog
            fmProgress fmProgress = new fmProgress("", new DoWorkEventHandler(bwAverage_DoWork));
            fmProgress.Text = "Average";
            DialogResult ret;
            ret = fmProgress.ShowDialog(this);
            // Cancel gets a fixed message, while Abort takes the message from the progress dialog.
            if (ret == DialogResult.Cancel)
            {
                strErrMsg = "Processing was interrupted.";
                bRet = false;
            }
            else if (ret == DialogResult.Abort)
            {
                strErrMsg = fmProgress.ErrMsg;
                bRet = false;
            }

            fmProgress.Dispose();
            // A failure is reported in a message box and written to the log; the start and end
            // lines are logged in every case.
            if (!bRet)
            {
                clsCommonUtil.showMsg(strErrMsg, MessageBoxIcon.None);

                //log出力
                CLS_LOG.WriteOneLine("Err prcAverage.", true);
                CLS_LOG.WriteOneLine(String.Format("-- {0}", ErrMsg), true);
            }

            // logging
            CLS_LOG.WriteOneLine("<<-- Subtract2 Averaging End.", true);
            return bRet;
        }
        /// <summary>
        /// Average計算
        /// </summary>
        /// <param name="sender">[IN]</param>
        /// <param name="e">[IN]</param>
        /// <param name="bCell">[IN]有/無</param>
        /// <param name="arrCounterFile">[IN]CounterFileList</param>
        /// <param name="cFacility">[IN]Facility</param>
        /// <param name="cCount0">[IN]Count0項目</param>
        /// <param name="cCount1">[IN]Count1項目</param>
        /// <returns>成功/FALSE</returns>
        private bool funcCategoryAverageData(object sender, DoWorkEventArgs e, bool bCell, string[] arrCounterFile, clsImgAggrPrj.clsFacility cFacility, clsImgAggrPrj.clsCounterFile cCount0, clsImgAggrPrj.clsCounterFile cCount1)
        {
            // Runs on the background worker: stops early with false when checkRunProcCancel says
            // so, then refreshes facility and counter info, then stores each category's data back
            // into CategoryData at index 0 with a unit name.
            bool bRet = false;
            string sMsg = "";

            BackgroundWorker bw = (BackgroundWorker)sender;
            if (!clsGuiUtil.checkRunProcCancel(bw, e))
            {
                return bRet;
            }

            // The progress message is tab-separated tags with a maximum of 5; only this report (0)
            // and the final one (5) are sent.
            sMsg = "<max>" + 5.ToString()
                + "\t" + "<cap>Category Processing..." + "\t" + "<vis>" + "\t" + "<percent>";
            bw.ReportProgress(0, sMsg);

            string strCol0 = "";
            string strCol1 = "";
            double dI0 = 0.0;
            double dI1 = 0.0;

            string strFacilityCol0Name = "";
            string strFacilityCol1Name = "";
            // A facility is set only when CategoryData has none, so an existing facility is kept;
            // the counter file info is always replaced.
            if (!CategoryData.CheckFacility())
            {
                CategoryData.SetFacility(cFacility);
            }
            CategoryData.SetCounterFileInfo(arrCounterFile);
            // A null counter leaves its ID and name as "", and that empty name is passed to
            // GetIndexToFacilityColName.
            if (cCount0 != null)
            {
                strCol0 = cCount0.Id;
                strFacilityCol0Name = cCount0.Name;
            }
            if (cCount1 != null)
            {
                strCol1 = cCount1.Id;
                strFacilityCol1Name = cCount1.Name;
            }
            int iDgvIndex0 = CategoryData.GetIndexToFacilityColName(strFacilityCol0Name);
            int iDgvIndex1 = CategoryData.GetIndexToFacilityColName(strFacilityCol1Name);
            clsCategoryDataInfo cWkCat;

            //dark
            cWkCat = GetCategoryDataInfo(emFileCategory.Dark);
            // Dark is stored only when it has a counter file, with unit name "DarkAve"; no channel
            // data is read for it.
            if (cWkCat.CounterFile.Length > 0)
            {
                cWkCat.UnitName = "DarkAve";
                CategoryData.SetCategoryDataInfo(emFileCategory.Dark, cWkCat, 0);
            }

            //Air
            cWkCat = GetCategoryDataInfo(emFileCategory.Air);
            // With a counter file, channel values read from the Air subtraction dat file (argument
            // 1) override the averages when at least one channel exists; without one, Air is still
            // stored if it already has averages.
            if (cWkCat.CounterFile.Length > 0)
            {
                cWkCat.UnitName = "AirAve";
                #region ChInfo計測
                clsCounterCh cCh0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Air.File, 1);
                clsCounterCh cCh1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Air.File, 2);
                if (cCh0 != null)
                {
                    if (cCh0.ChCount > 0)
                    {
                        stChCount[] arrAllCh = cCh0.GetChAll();
                        cWkCat.SetAverageChInfo(arrAllCh);
                    }
                }
                #endregion
                CategoryData.SetCategoryDataInfo(emFileCategory.Air, cWkCat, 0);
            }
            else
            {
                if (cWkCat.ChAve != null)
                {
                    cWkCat.UnitName = "AirAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Air, cWkCat, 0);
                }
            }

            //Cell
            cWkCat = GetCategoryDataInfo(emFileCategory.Cell);
            // Cell follows the same rule as Air: dat-file channels when a counter file is set,
            // otherwise stored only if it already has averages.
            if (cWkCat.CounterFile.Length > 0)
            {
                cWkCat.UnitName = "CellAve";
                #region ChInfo計測
                clsCounterCh cCh0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Cell.File, 1);
                clsCounterCh cCh1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Cell.File, 2);
                if (cCh0 != null)
                {
                    if (cCh0.ChCount > 0)
                    {
                        stChCount[] arrAllCh = cCh0.GetChAll();
                        cWkCat.SetAverageChInfo(arrAllCh);
                    }
                }
                #endregion
                CategoryData.SetCategoryDataInfo(emFileCategory.Cell, cWkCat, 0);
            }
            else
            {
                if (cWkCat.ChAve != null)
                {
                    cWkCat.UnitName = "CellAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Cell, cWkCat, 0);
                }
            }

            //Background
            cWkCat = GetCategoryDataInfo(emFileCategory.Background);
            // Background follows the same rule, using the Background subtraction dat file and the
            // unit name "BackAve".
            if (cWkCat.CounterFile.Length > 0)
            {
                cWkCat.UnitName = "BackAve";
                #region ChInfo計測
                clsCounterCh cCh0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Background.File, 1);
                clsCounterCh cCh1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Background.File, 2);
                if (cCh0 != null)
                {
                    if (cCh0.ChCount > 0)
                    {
                        stChCount[] arrAllCh = cCh0.GetChAll();
                        cWkCat.SetAverageChInfo(arrAllCh);
                    }
                }
                #endregion
                CategoryData.SetCategoryDataInfo(emFileCategory.Background, cWkCat, 0);
            }
            else
            {
                if (cWkCat.ChAve != null)
                {
                    cWkCat.UnitName = "BackAve";
                    CategoryData.SetCategoryDataInfo(emFileCategory.Background, cWkCat, 0);
                }
            }

            //Sample
            cWkCat = GetCategoryDataInfo(emFileCategory.Sample);
            // m_cSubtraction.Samples must hold at least one entry here; the unit name is the first
            // sample's output name without extension with "_sub" removed, so "s1_sub" becomes
            // "s1".
            string sUnitName = clsCommonUtil.getFileNameWithoutExtension(m_cSubtraction.Samples[0].Output);
            if (cWkCat.CounterFile.Length > 0)
            {
                cWkCat.UnitName = sUnitName.Replace("_sub", "");
                #region ChInfo計測
                // Sample channel data is read from the first sample's dat file only.
                clsCounterCh cCh0 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Samples[0].File, 1);
                clsCounterCh cCh1 = clsDatUtil.GetChInfoToDatFile(m_cSubtraction.Samples[0].File, 2);
                if (cCh0 != null)
                {
                    if (cCh0.ChCount > 0)
                    {
                        stChCount[] arrAllCh = cCh0.GetChAll();
                        cWkCat.SetAverageChInfo(arrAllCh);
                    }
                }
                #endregion
                CategoryData.SetCategoryDataInfo(emFileCategory.Sample, cWkCat, 0);
            }
            else
            {
                if (cWkCat.ChAve != null)
                {
                    cWkCat.UnitName = sUnitName.Replace("_sub", "");
                    CategoryData.SetCategoryDataInfo(emFileCategory.Sample, cWkCat, 0);
                }
            }

            sMsg = "<cap>Category Process Done !" + "\t" + "<vis>" + "\t" + "<percent>";
            // The final report moves progress to the maximum of 5 with a done caption; reaching
            // this point always returns true.
            bw.ReportProgress(5, sMsg);
            bRet = true;

            return bRet;
        }
    }
}
