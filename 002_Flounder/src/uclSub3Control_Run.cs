/*
 * Runs a batch subtraction on a BackgroundWorker thread. It averages the counter-file categories,
 * loads the optional cell file and the required background file, subtracts each usable sample,
 * writes one output file per sample and passes each result to the plot control. The rest of the
 * partial class keeps the category grids (Air, Cell, Background), the facility and column combo
 * boxes, and the row-enable flags in m_arrDgvRowEnable in step with m_cSubtraction and
 * CategoryData. It does this when the user browses for, drops or clears a file, and when another
 * control pushes counter files, category data, a facility or a column. Most UI setters go through
 * FORM_MAIN.Invoke when called off the UI thread, so the worker and the event handlers can share
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    public partial class uclSub3Control : UserControl
    {
        #region Subtract

        /// <summary>
        /// 減算処理実施
        /// </summary>
        /// <param name="sender">起動したオブジェクト情報</param>
        /// <param name="e">イベント引数情報</param>
        private bool funcSubtract(object sender, DoWorkEventArgs e)
        {
            // bSuccess stays false on every early return, and only the path that finishes the
            // sample loop sets it true. bwSubtract_DoWork discards this value, so the outcome the
            // worker leaves behind is ErrMsg together with e.Cancel.
            bool bSuccess = false;
            // ErrMsg is a control-level field, and clearing it first keeps a message from an
            // earlier run from being reported for this one.
            ErrMsg = "";
            // The sender is the worker that runs this method, and ReportProgress on it is how
            // status text leaves this thread.
            BackgroundWorker bgWorker = (BackgroundWorker)sender;

            // Progress strings are tab-separated tagged fields such as "<max>N", "<cap>text" and
            // "<vis>", passed as the user state of ReportProgress.
            string sProgress = "";                                      // カレントのメッセージ取得

            // 出力する一覧データ初期化
            string sPreamble = "";
            List<string> arrListData = new List<string>();
            List<clsPlotParam> arrPlotData = new List<clsPlotParam>();
            arrListData.Clear();

            // ログ＋プログレスバー表示
            sPreamble = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " --> Subtraction Start";

            // 気体の取得
            bool bUseCell = false;
            // The cell file is optional. A non-empty path in m_cSubtraction.Cell.File switches on
            // every cell step below, and an empty path skips all of them.
            if (m_cSubtraction.Cell.File.Length > 0)
            {
                bUseCell = true;
            }
            // Category averages are built from all counter files for the chosen facility and the
            // two counter columns before any file is loaded. If this fails, the run stops before
            // any file progress is reported and nothing is written.
            if (!funcCategoryAverageData(sender, e, bUseCell, CounterFiles.ToArray(), m_cSubtraction.Facility, m_cSubtraction.ColCounter0, m_cSubtraction.ColCounter1))
            {
                ErrMsg = string.Format("Failed to retrieve the category average data.");
                // Setting e.Cancel marks the worker's result as cancelled, which is how this
                // failure reaches the completion side along with ErrMsg.
                e.Cancel = true;
                return bSuccess;
            }

            // 減算条件読み込み
            clsSubtractCondition3Info clsSubtractCondition = new clsSubtractCondition3Info();

            // Cell ロード
            clsSubtractFileInfo clsSubtractFileCell = null;
            if (bUseCell)
            {
                // The percentage is 0 here because the bar's maximum is only announced later with
                // the "<max>" tag.
                sProgress = "<cap>CellFile Loading...\t";
                bgWorker.ReportProgress(0, sProgress);
                // SetCell loads the file with its multiplier into a temporary condition object. An
                // empty Data array counts as a failed load and ends the run.
                clsSubtractCondition.SetCell(m_cSubtraction.Cell.File, m_cSubtraction.Cell.Multi);
                if (clsSubtractCondition.Cell.Data.Length==0)
                {
                    ErrMsg = string.Format("No data in cell file.");
                    clsSubtractCondition = null;
                    e.Cancel = true;
                    return bSuccess;
                }
                // The cell is cloned so that it outlives clsSubtractCondition, which is dropped
                // once both files are read.
                clsSubtractFileCell = clsSubtractCondition.Cell.Clone();
            }

            // Background ロード
            sProgress = "<cap>BackgroundFile Loading...\t";
            bgWorker.ReportProgress(0, sProgress);
            // The background is required. An empty Data array after loading stops the run even
            // when no cell is used.
            clsSubtractCondition.SetBackground(m_cSubtraction.Background.File, m_cSubtraction.Background.Multi);
            if (clsSubtractCondition.Background.Data.Length == 0)
            {
                ErrMsg = string.Format("No data in background file.");
                clsSubtractCondition = null;
                e.Cancel = true;
                return bSuccess;
            }
            // Like the cell, the background is cloned before the condition object is released, and
            // this copy is the source for every sample below.
            clsSubtractFileInfo clsSubtractFileBack = clsSubtractCondition.Background.Clone();

            //　減算実施後、解析条件リセット
            clsSubtractCondition = null;
            
            // 減算処理実施
            sProgress = "<max>" + m_cSubtraction.Samples.Length.ToString() + "\t<cap>Subtracting...\t<vis>";
            // "<max>" announces the sample count as the bar maximum. For example, 12 samples give
            // 12, which matches the final report of Samples.Length after the loop.
            bgWorker.ReportProgress(0, sProgress);
            // The mismatch list is rebuilt for each run, so it only names samples from this run
            // whose data count differed.
            m_arrSubtractSampeErr.Clear();
            
            // Both counter column names are turned into facility column indices once. Every
            // transmittance and category result below uses this same pair.
            int iCol0 = CategoryData.GetIndexToFacilityColName(m_cSubtraction.ColCounter0.Name);
            int iCol1 = CategoryData.GetIndexToFacilityColName(m_cSubtraction.ColCounter1.Name);

            // m_arrCategorySample is read by the same index as m_cSubtraction.Samples, so entry i
            // of each must describe the same sample.
            for (int i = 0; i < m_cSubtraction.Samples.Length; i++)
            {
                // A sample whose NoFiles array has entries is skipped entirely: it gets no
                // subtraction, no output, no progress report and no cancel check for that index.
                if (m_arrCategorySample[i].NoFiles.Length > 0)
                {
                    // NG試料
                }
                else
                {
                    // clsSubtract stays null when the transmittance is unusable, so the code after
                    // the branch only clears it and never reads it.
                    clsSubtract3Func clsSubtract = null;

                    // 透過率計算（参照チャンネル割算可能ならば減算実施）
                    double dTransmittance = CategoryData.GetTransmittance(m_arrCategorySample[i], iCol0, iCol1);
                    // Only a transmittance accepted by checkDoubleValueEnable leads to
                    // subtraction. Any other value leaves the sample out with no message and no
                    // list entry.
                    if (clsCommonUtil.checkDoubleValueEnable(dTransmittance))
                    {
                        // 開始日時取得
                        string sDateBefore = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                        
                        // 減算実施
                        clsSubtract = new clsSubtract3Func(m_cSubtraction.ConversionFactorType, clsSubtractFileBack.OutputType, m_cSubtraction.ConversionFactor);
                        // Each sample gets its own Clone of the background, and below its own
                        // clone of the cell, instead of the loaded copies shared across the loop.
                        clsSubtract.Background = clsSubtractFileBack.Clone();
                        // The background transmittance uses the same column pair. It is looked up
                        // again for every sample even though it depends only on the Background
                        // category.
                        clsSubtract.TransmittanceBack = CategoryData.GetTransmittance(emFileCategory.Background, iCol0, iCol1);
                        
                        // clsSubtractFileCell is non-null exactly when bUseCell was true and the
                        // cell loaded, so this test agrees with the later bUseCell checks.
                        if (clsSubtractFileCell != null)
                        {
                            clsSubtract.UseCell = true;
                            clsSubtract.Cell = clsSubtractFileCell.Clone();
                            clsSubtract.TransmittanceCell = CategoryData.GetTransmittance(emFileCategory.Cell, iCol0, iCol1); 
                        }
                        else
                        {
                            clsSubtract.UseCell = false;
                            // With no cell, UseCell is false and TransmittanceCell is given 0.0
                            // instead of a category value.
                            clsSubtract.TransmittanceCell = 0.0d;
                        }

                        // SubtractSample receives the sample file, its concentration, its
                        // multiplier and the transmittance worked out above. Its Sample and Data
                        // results are read afterwards for output.
                        if (clsSubtract.SubtractSample(m_cSubtraction.Samples[i].File,
                                                m_cSubtraction.Samples[i].Conc,
                                                m_cSubtraction.Samples[i].Multi,
                                                dTransmittance))
                        {
                            // A data count mismatch makes SubtractSample return false, and the
                            // failure path lists the sample; no file is written for it.
                            if (clsSubtract.ErrMsg.Equals("The number of data is different."))
                            {
                                // A data-count mismatch reported in ErrMsg on this branch also
                                // lists the sample in m_arrSubtractSampeErr and writes no output
                                // for it.
                                m_arrSubtractSampeErr.Add(m_cSubtraction.Samples[i].File);
                            }
                            else
                            {
                                // 出力処理
                                clsOutputSubtract3 clsResult = new clsOutputSubtract3(FORM_MAIN.AppName,FORM_MAIN.Version);

                                // 解析情報を設定
                                clsResult.SetCategoryCondition(emFileCategory.Cell,
                                                                    m_cSubtraction.Cell.File,
                                                                    m_cSubtraction.Cell.Multi,
                                                                    -1);
                                clsResult.SetCategoryCondition(emFileCategory.Background,
                                                                    m_cSubtraction.Background.File,
                                                                    m_cSubtraction.Background.Multi,
                                                                    -1);
                                clsResult.SetCategoryCondition(emFileCategory.Sample,
                                                                    m_cSubtraction.Samples[i].File,
                                                                    m_cSubtraction.Samples[i].Multi,
                                                                    m_cSubtraction.Samples[i].Conc);
                                // 出力ファイル名を設定
                                clsResult.SetOutputFile(m_cSubtraction.Output, m_cSubtraction.Samples[i].File);

                                // 単位法換算
                                clsResult.ConversionFactor = m_cSubtraction.ConversionFactor;
                                clsResult.ConversionFactorType = m_emConversionFactorType;
                                clsResult.OutputType = clsSubtract.Sample.OutputType;

                                // 解析結果を出力クラスに設定
                                clsResult.SetData(clsSubtract.Data);
                                clsResult.SetFacilityInfo(m_cSubtraction.Facility.Id, m_cSubtraction.Facility.Name);
                                clsResult.SetColInfo(true,m_cSubtraction.ColCounter0.Id, m_cSubtraction.ColCounter0.Name);
                                clsResult.SetColInfo(false,m_cSubtraction.ColCounter1.Id, m_cSubtraction.ColCounter1.Name);

                                // ファイルカテゴリ毎の出力結果クラスのデータの設定
                                stCategoryOutputResult info  = new stCategoryOutputResult();
                                // Every category result and transmittance is looked up with the
                                // same iCol0/iCol1 pair. The last argument is 0 for the fixed
                                // categories and i for the sample.
                                info = CategoryData.GetOutputCategoryResult(emFileCategory.Dark, iCol0, iCol1);
                                clsResult.SetOutputCategoryResult(emFileCategory.Dark, info, 0);
                                info = CategoryData.GetOutputCategoryResult(emFileCategory.Air, iCol0, iCol1);
                                clsResult.SetOutputCategoryResult(emFileCategory.Air, info, 0);
                                clsResult.TransmittanceAir = CategoryData.GetTransmittance(emFileCategory.Air, iCol0, iCol1);
                                // The Cell result and TransmittanceCell are added only when a cell
                                // file was set, which matches the hidden cell row below.
                                if (bUseCell)
                                {
                                    info = CategoryData.GetOutputCategoryResult(emFileCategory.Cell, iCol0, iCol1);
                                    clsResult.SetOutputCategoryResult(emFileCategory.Cell, info, 0);
                                    clsResult.TransmittanceCell = CategoryData.GetTransmittance(emFileCategory.Cell, iCol0, iCol1);
                                }
                                info = CategoryData.GetOutputCategoryResult(emFileCategory.Background, iCol0, iCol1);
                                clsResult.SetOutputCategoryResult(emFileCategory.Background, info, 0);
                                clsResult.TransmittanceBackground = CategoryData.GetTransmittance(emFileCategory.Background, iCol0, iCol1);
                                info = CategoryData.GetOutputCategoryResult(m_arrCategorySample[i], iCol0, iCol1);
                                clsResult.SetOutputCategoryResult(emFileCategory.Sample, info, i);
                                clsResult.TransmittanceSample = CategoryData.GetTransmittance(m_arrCategorySample[i], iCol0, iCol1);

                                // OutputData writes the file. A false return stops the whole run
                                // at this sample, so later samples are not processed and ErrMsg
                                // names the sample file.
                                bool bRet = clsResult.OutputData();
                                clsResult = null;

                                if (!bRet)
                                {
                                    ErrMsg = string.Format("Failed to output.[{0}]", m_cSubtraction.Samples[i].File);
                                    e.Cancel = true;
                                    return bSuccess;
                                }

                                // 一覧データ表示
                                string sFilePreamble = "";
                                string sData = "";
                                if (bUseCell)
                                {   // 出力ファイルのうちCell使用結果のみ結果を表示する
                                    // m_arrDgvRowResultVisible holds one flag per category row in
                                    // Dark, Air, Cell, Background order. Only the Cell flag
                                    // varies, following bUseCell, and it is set again with the
                                    // same value for each written sample.
                                    m_arrDgvRowResultVisible = new bool[] {true,    // Dark
                                                                          true,     // Air
                                                                          true,     // cell
                                                                          true  };  // Background
                                }
                                else
                                {
                                    m_arrDgvRowResultVisible = new bool[] {true,    // Dark
                                                                          true,     // Air
                                                                          false,    // cell
                                                                          true  };  // Background
                                }

                                // 入力ファイル + 透過率情報取得
                                UCL_PLOT.SetPlotFile(m_cSubtraction.Samples[i].Output,
                                                     ref arrPlotData,
                                                     ref sFilePreamble,
                                                     ref sData);

                                // The plot is reinitialised only when SetPlotFile returned data
                                // text.
                                if (sData.Length > 0)
                                {
                                    UCL_PLOT.InitPlotData();
                                }

                                // グラフデータ一覧追加
                                if (arrPlotData.Count > 0)
                                {
                                    // 初期化されていればLoadされた状態
                                    UCL_PLOT.SetPlotDataParam(arrPlotData.ToArray());
                                }
                                // The excerpt parameters are refreshed only when the plot reports
                                // the Subtract excerpt type.
                                if (UCL_PLOT.CheckExcerptValueType(emPlotType.Subtract))
                                {
                                    UCL_PLOT.SetExcerptPlotParam();
                                }
                            }
                        }
                        else
                        {
                            // When SubtractSample returns false, only the mismatch message lists
                            // the sample. Any other failure message is dropped and the run goes on
                            // to the next sample.
                            if (clsSubtract.ErrMsg.Equals("The number of data is different."))
                            {
                                m_arrSubtractSampeErr.Add(m_cSubtraction.Samples[i].File);
                            }
                        }
                    }
                    else
                    {
                        // エラー
                    }

                    // キャンセルはここに来る
                    if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
                    {
                        // The cancel check runs after each processed sample. When it returns
                        // false, the method ends here with false and no later sample is touched.
                        return bSuccess;
                    }

                    sProgress = "<cap>Subtracting...\t<vis>";
                    // The value reported is the zero-based index of the sample just finished. For
                    // example, after the third sample the value is 2.
                    bgWorker.ReportProgress(i, sProgress);

                    clsSubtract = null;
                }
            }
            sProgress = "<cap>All Complete!";
            // The final report sends the full count, for example 12 for 12 samples. This brings
            // the bar to its maximum even when skipped samples never reported.
            bgWorker.ReportProgress(m_cSubtraction.Samples.Length, sProgress);
            // The 250 ms pause comes after the "All Complete!" report and before the worker
            // returns true.
            Thread.Sleep(250);
            bSuccess = true;

            return bSuccess;
        }

        /// <summary>
        /// 減算処理
        /// </summary>
        /// <param name="sender">起動したオブジェクト情報</param>
        /// <param name="e">イベント引数情報</param>
        private void bwSubtract_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgWorker = (BackgroundWorker)sender;

            // The boolean result is discarded. Failure reaches the BackgroundWorker completion
            // only through e.Cancel, and the message only through ErrMsg.
            funcSubtract(sender, e);
        }
        #endregion

        #region Data

        /// <summary>
        /// 番号に紐づくファイルを取得
        /// </summary>
        /// <param name="sNo">番号</param>
        /// <returns>ファイル</returns>
        private string GetCounterFile(string sNo)
        {
            string sRet = "";

            int iNo = -1;
            // Counter numbers are one-based. "3" gives CounterFiles[2], while "0", a number past
            // the list, or text that is not an integer gives an empty string.
            if (int.TryParse(sNo, out iNo))
            {
                // The decrement turns the one-based number into a list index before the range
                // check.
                iNo--;
                if (iNo >= 0 && iNo < CounterFiles.Count)
                {
                    sRet = CounterFiles[iNo];
                }
            }

            return sRet;
        }
        
        /// <summary>
        /// NOを含む全ファイルリストを作成
        /// </summary>
        /// <returns></returns>
        private string[] GetNoCounterFileListCategoryAll()
        {
            // The result lists the NoFiles of the four fixed category rows first and then those of
            // every sample, in that order, with duplicates kept.
            List<string> lstFile = new List<string>();

            // 気体情報
            for (int i = 0; i < 4; i++)
            {
                // Rows 0 to 3 map through GetFileCategoryToDgvRow to the category data held by
                // CategoryData.
                clsCategoryDataInfo cCat = GetCategoryDataToDgvRow(i);
                if (cCat.NoFiles.Length > 0)
                {
                    lstFile.AddRange(cCat.NoFiles);
                }
            }

            // Sample entries are read in list order after the fixed categories.
            for (int i = 0; i < m_arrCategorySample.Count; i++)
            {
                if (m_arrCategorySample[i].NoFiles.Length > 0)
                {
                    lstFile.AddRange(m_arrCategorySample[i].NoFiles);
                }
            }

            return lstFile.ToArray();
        }
        #endregion

        /// <summary>
        /// dgvアイテム識別ンデックスからデータ取得
        /// </summary>
        /// <param name="iIndex">加算平均データ情報一覧Index</param>
        /// <returns></returns>
        private clsCategoryDataInfo GetCategoryDataToDgvRow(int iIndex)
        {
            emFileCategory emCategory = emFileCategory.None;
            // The grid row is mapped to a category first, and CategoryData is then asked for that
            // category's info. A row that maps to None is passed on as None.
            emCategory = GetFileCategoryToDgvRow(iIndex);

            clsCategoryDataInfo cRet = null;
            cRet = CategoryData.GetCategoryDataInfo(emCategory);
            return cRet;
        }

        /// <summary>
        /// dgvアイテム識別ンデックスからファイルカテゴリ取得
        /// </summary>
        /// <param name="iIndex">加算平均データ情報一覧Index</param>
        /// <returns>ファイルカテゴリ</returns>
        private emFileCategory GetFileCategoryToDgvRow(int iIndex)
        {
            emFileCategory emCategory = emFileCategory.None;

            // Rows 0 to 2 cast directly to the enum value with the same number. Rows from 3 up are
            // shifted by one, so row 3 gives enum value 4 and value 3 is never produced here.
            // Negative rows give None.
            if (iIndex >= 0 && iIndex < 3)
            {
                emCategory = (emFileCategory)iIndex;
            }
            else if (iIndex >= 3)
            {
                emCategory = (emFileCategory)(iIndex + 1);
            }

            return emCategory;
        }

        /// <summary>
        /// VGFから呼出
        /// </summary>
        /// <param name="retCounterFile">取得したカウンタファイル</param>
        public void RecieveCounterFileToOtherControl(List<string> retCounterFile)
        {
            // All four rows start enabled, and each entry is overwritten by the check loop below,
            // so every row ends with a freshly computed flag.
            m_arrDgvRowEnable = new bool[] { true,      // Dark
                                              true,     // Air
                                              true,     // cell
                                              true  };  // Background

            // The list is kept by reference, and its array copy goes into CategoryData before the
            // refresh calls that follow.
            CounterFiles = retCounterFile;
            CategoryData.SetCounterFileInfo(CounterFiles.ToArray());

            // カウンタファイルをTTP連携
            SetCounterFileInTtp();

            // カウンタファイル連携
            lblFileNum_SetText(lblCounterFileNum, CounterFiles.Count, false);
            
            // カウンタファイルで加算平均再計算
            dgvCategory_CounterFileSet();

            // カウンタファイル
            dgvCategory_SetAll(true);

            // カウンタ情報から制御
            SetControlToCounterFileData();

            // Each row is checked against the file m_cSubtraction holds for its category. A row
            // whose category is not Air, Cell or Background, or whose condition entry is null, is
            // checked with an empty path.
            for (int i = 0; i < m_arrDgvRowEnable.Length; i++)
            {
                string sMsg = "";
                clsCategoryDataInfo cCat = GetCategoryDataToDgvRow(i);

                bool bEnable = true;

                string sFile = "";
                switch (cCat.Category)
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
                }
                
                // CheckCategoryDataEnableRow can replace cCat and fill sMsg through ref. The
                // message is not shown here; only the flag is stored and applied to the grid row.
                bEnable = CheckCategoryDataEnableRow(sFile, cCat.Category, ref cCat, ref sMsg);
                m_arrDgvRowEnable[i] = bEnable;

                // Enable再設定
                dgvCategory_SetEnable(i, m_arrDgvRowEnable[i]);

            }
        }

        /// <summary>
        /// VGFから呼出
        /// </summary>
        /// <param name="retCatAll">加算平均情報一覧情報</param>
        public void RecieveCategoryDataToOtherControl(clsCategoryDataAll retCatAll)
        {
            // Trace以外の場合はTrue
            bool bEnable = true;
            // The grid stays disabled while the main form's Trace tab is selected and is enabled
            // on any other tab.
            if (FORM_MAIN.SelectTabIndex.Equals((int)emFormMainTab.Trace))
            {
                bEnable = false;
            }

            // The category data is replaced as a whole, the image list is emptied, and its count
            // label returns to the default text.
            CategoryData = retCatAll;
            dgvCategory_SetAll(bEnable);
            lstImageFile.Items.Clear();
            lblFileNum_SetText(lblFileNum, 0, true);

            // 再閲覧時はEnableを再設定
            for (int i = 0; i < m_arrDgvRowEnable.Length; i++)
            {
                // The flags from the last counter-file or category-file update are reapplied, so a
                // row disabled earlier stays disabled after the refresh above.
                dgvCategory_SetEnable(i, m_arrDgvRowEnable[i]);
            }
        }

        /// <summary>
        /// 測定装置連携メッセージ受信
        /// </summary>
        /// <param name="cFacility">取得した測定装置</param>
        public void RecieveFacilityToOtherControl(clsFacility cFacility)
        {
            // A null facility is ignored and leaves both the facility and column combos unchanged.
            if (cFacility == null) return;

            int iIndex = -1;

            for (int i = 0; i < cmbFacility.Items.Count; i++)
            {
                // Items are matched by their ToString text against the facility name. No match
                // leaves iIndex at -1, which clears the facility selection.
                if (cFacility.Name.Equals(cmbFacility.Items[i].ToString()))
                {
                    iIndex = i;
                    break;
                }
            }

            // The facility is reselected only when it differs, but both column combos are cleared
            // either way.
            if (cmbFacility.SelectedIndex != iIndex)
            {
                cmbSelectIndex(cmbFacility, iIndex);
            }

            // コンボボックスクリア
            cmbSelectIndex(cmbColI0, -1);
            cmbSelectIndex(cmbColI1, -1);

            // With no facility selected, the column combos stay cleared. Otherwise they are
            // refilled for that facility and both set to the first column.
            if (cmbFacility.SelectedIndex == -1)
            {
                return;
            }

            // 測定装置に紐づくカラムを取得
            string sFacilityName = cmbFacility.SelectedItem.ToString();
            CLS_SETUP.cmbCol_SetItem(cmbColI0, sFacilityName, true);
            CLS_SETUP.cmbCol_SetItem(cmbColI1, sFacilityName, true);

            // 初期設定
            cmbSelectIndex(cmbColI0, 0);
            cmbSelectIndex(cmbColI1, 0);
        }

        /// <summary>
        /// カラム切替連携メッセージ受信
        /// </summary>
        /// <param name="iColFlg">0:Counter0 1:Counter1 </param>
        /// <param name="sColName">取得したカラム名</param>
        public void RecieveColToOtherControl(int iColFlg, string sColName)
        {
            ComboBox cmb = null;

            // iColFlg 0 picks the Counter0 combo and 1 picks the Counter1 combo.
            switch (iColFlg)
            {
                case 0:
                    cmb = cmbColI0;
                    break;
                case 1:
                    cmb = cmbColI1;
                    break;
            }

            int iIndex = -1;
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                // The lookup is by display text. A name not in the list leaves -1, which clears
                // the combo's selection.
                if (sColName.Equals(cmb.Items[i].ToString()))
                {
                    iIndex = i;
                    break;
                }
            }

            cmbSelectIndex(cmb, iIndex);

            cmb = null;
        }

        /// <summary>
        /// VGFから呼出
        /// </summary>
        /// <param name="sFile">取得したファイル</param>
        /// <param name="emCategory">ファイルカテゴリ</param>
        public void RecieveCategoryFileToOtherControl(string sFile, emFileCategory emCategory)
        {
            DataGridView dgv = null;
            // iFlg is the row index in m_arrDgvRowEnable, which runs Dark, Air, Cell, Background.
            // Any other category leaves it at -1, so the flag update below is skipped.
            int iFlg = -1;  // 1:Air 2:Cell 3:Background

            switch (emCategory)
            {
                case emFileCategory.Air:
                    dgv = dgvAirFile;
                    iFlg = 1;
                    break;
                case emFileCategory.Cell:
                    dgv = dgvCellFile;
                    iFlg = 2;
                    break;
                case emFileCategory.Background:
                    dgv = dgvBackground;
                    iFlg = 3;
                    break;
            }

            // The file is stored before the grid is rebuilt from m_cSubtraction.
            SetCategoryFile(sFile, emCategory);
            dgvCategoryFile_Set(dgv, emCategory, m_cSubtraction);

            // Enable更新
            if (iFlg >= 0 && iFlg < m_arrDgvRowEnable.Length)
            {
                string sMsg = "";
                clsCategoryDataInfo cCat = null;
                // cCat starts null here and the returned message goes unused. Only the stored flag
                // changes; the grid's enable state is not reapplied in this method.
                bool bEnable = CheckCategoryDataEnableRow(sFile, emCategory, ref cCat, ref sMsg);
                m_arrDgvRowEnable[iFlg] = bEnable;

                if (sMsg.Length > 0)
                {
                }
            }
        }
        /// <summary>
        /// Control Enter
        /// </summary>
        private void ControlEnter(object sender, System.EventArgs e)
        {
            // The focused control turns LemonChiffon, marshalled through FORM_MAIN when needed,
            // and ControlLeave sets it back to SystemColors.Window.
            Control ctr = (Control)sender;

            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => ctr.BackColor = Color.LemonChiffon));
            }
            else
            {
                // Invokeが不要な場合
                ctr.BackColor = Color.LemonChiffon;
            }
        }

        /// <summary>
        /// Control Leave
        /// </summary>
        private void ControlLeave(object sender, System.EventArgs e)
        {
            Control ctr = (Control)sender;

            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => ctr.BackColor = SystemColors.Window));
            }
            else
            {
                // Invokeが不要な場合
                ctr.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// NumericUpDown Leave
        /// </summary>
        private void NudLeave(object sender, System.EventArgs e)
        {
            // タイプ判定
            Type objType = sender.GetType();
            // The exact type name is compared, so only a plain NumericUpDown is handled. Any other
            // sender returns before its color is reset.
            if (!objType.Name.Equals("NumericUpDown"))
            {
                return;
            }

            NumericUpDown nud = (NumericUpDown)sender;

            // A blank box is refilled with the current Value when focus leaves. For example, with
            // Value 5 and the text erased, it shows "5" again.
            if (nud.Text.Trim().Length == 0)
            {
                string sText = string.Format("{0}", nud.Value);
                if (FORM_MAIN.InvokeRequired)
                {
                    // Invokeが必要な場合
                    FORM_MAIN.Invoke((MethodInvoker)(() => nud.Text = sText));
                }
                else
                {
                    // Invokeが不要な場合
                    nud.Text = sText;
                }
                nud.Text = nud.Value.ToString();
            }

            // The color reset runs for every NumericUpDown, whether or not its text was blank.
            ControlLeave(sender, e);
        }

        private void DgvClear(DataGridView dgv)
        {
            // A null grid or one with no rows is left untouched.
            if (dgv != null)
            {
                if (dgv.Rows.Count > 0)
                {
                    if (FORM_MAIN.InvokeRequired)
                    {
                        // Invokeが必要な場合
                        FORM_MAIN.Invoke((MethodInvoker)(() => dgv.Rows.Clear()));
                    }
                    else
                    {
                        // Invokeが不要な場合
                        dgv.Rows.Clear();
                    }
                }
            }
        }
        private void DgvClearSelection(DataGridView dgv)
        {
            if (dgv != null)
            {
                // Off the UI thread, selection and current cell are cleared in two separate Invoke
                // calls.
                if (FORM_MAIN.InvokeRequired)
                {
                    // Invokeが必要な場合
                    FORM_MAIN.Invoke((MethodInvoker)(() => dgv.ClearSelection()));
                    FORM_MAIN.Invoke((MethodInvoker)(() => dgv.CurrentCell = null));
                }
                else
                {
                    // Invokeが不要な場合
                    dgv.ClearSelection();
                    // With CurrentCell null, dgvCategoryFile_CellValueChanged ignores value
                    // changes until a cell is current again.
                    dgv.CurrentCell = null;
                }
            }
        }
        private void DgvLeave(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // Leaving a grid drops its selection, so no row stays highlighted.
            DgvClearSelection(dgv);
        }

        private void cmbSelectIndex(ComboBox cmb, int iIndex)
        {
            // Indices at or past the item count are ignored, while -1 passes and clears the
            // selection. With 3 items, for example, 3 is ignored and 2 is set.
            if (cmb.Items.Count <= iIndex)
            {
                return;
            }

            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => cmb.SelectedIndex = iIndex));
            }
            else
            {
                // Invokeが不要な場合
                cmb.SelectedIndex = iIndex;
            }
        }

        private void lstFile_SetItem(ListBox lst, string[] arrFile, bool bPath)
        {
            // A null array leaves the list as it is, while an empty array clears it.
            if (arrFile == null)
            {
                return;
            }
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => lst.Items.Clear()));
            }
            else
            {
                // Invokeが不要な場合
                lst.Items.Clear();
            }

            string sFile = "";
            for (int i = 0; i < arrFile.Length; i++)
            {
                sFile = arrFile[i];

                // フォルダ名無し
                if (!bPath)
                {
                    // Without bPath, each entry shows only the file name and not its folder.
                    sFile = clsCommonUtil.getFileName(sFile);
                }
                if (FORM_MAIN.InvokeRequired)
                {
                    // Invokeが必要な場合
                    FORM_MAIN.Invoke((MethodInvoker)(() => lst.Items.Add(sFile)));
                }
                else
                {
                    // Invokeが不要な場合
                    lst.Items.Add(sFile);
                }
            }
        }

        private void ControlSetText(object sender, string str)
        {
            Control ctr = (Control)sender;
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => ctr.Text = str));
            }
            else
            {
                // Invokeが不要な場合
                ctr.Text = str;
            }
        }

        private void ControlSetLeft(object sender, int left)
        {
            Control ctr = (Control)sender;
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => ctr.Left = left));
            }
            else
            {
                // Invokeが不要な場合
                ctr.Left = left;
            }
        }

        private void lblFileNum_SetText(Label lbl, int iFileNum, bool bDef)
        {
            // When bDef is set, the label shows DEF_STR and ignores iFileNum. Otherwise the count
            // is formatted by getFileNumStr.
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = clsCommonUtil.getFileNumStr(iFileNum);
            }
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => lbl.Text = sText));
            }
            else
            {
                // Invokeが不要な場合
                lbl.Text = sText;
            }
        }

        private void lblFileNum_SetText(Label lbl, int iLeftEnd, int iFileNum, bool bDef)
        {
            lblFileNum_SetText(lbl, iFileNum, bDef);

            // Once its text is set, the label is right-aligned to iLeftEnd. With iLeftEnd 300 and
            // a 60-pixel-wide label, Left becomes 240.
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => lbl.Left = iLeftEnd - lbl.Width));
            }
            else
            {
                // Invokeが不要な場合
                lbl.Left = iLeftEnd - lbl.Width;
            }
        }

        private void lblFileNum_SetText(Label lbl, Control ctrlLeftEnd, int iFileNum, bool bDef)
        {
            // The right edge of ctrlLeftEnd becomes the alignment point. Left 100 and Width 80
            // give 180.
            int iLeftEnd = ctrlLeftEnd.Left + ctrlLeftEnd.Width;
            lblFileNum_SetText(lbl, iLeftEnd, iFileNum, bDef);
        }

        private void lblConversionFactorFlg_setText(Label lbl, emAbsBaseType emMode)
        {
            // The label shows the enum's name and is hidden only for None.
            bool bVisible = true;
            if (emMode.Equals(emAbsBaseType.None))
            {
                bVisible = false;
            }

            string sText = emMode.ToString();
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => lbl.Text = sText));
            }
            else
            {
                // Invokeが不要な場合
                lbl.Text = sText;
            }

            lblConversionFactorFlg_setVisible(lbl, bVisible);
        }
        private void lblConversionFactorFlg_setVisible(Label lbl, bool bVisible)
        {
            if (FORM_MAIN.InvokeRequired)
            {
                // Invokeが必要な場合
                FORM_MAIN.Invoke((MethodInvoker)(() => lbl.Visible = bVisible));
            }
            else
            {
                // Invokeが不要な場合
                lbl.Visible = bVisible;
            }
        }

        // IO
        private void btnFolderBrowse_Click(object sender, EventArgs e)
        {
            // フォルダのフルパス取得
            string sFolder = "";
            string sFile = "";
            // The folder dialog starts in the directory part of the current output text. An empty
            // text starts it from an empty path.
            sFolder = txtOutput.Text.Trim();

            if (sFolder.Length > 0)
            {
                sFolder = clsCommonUtil.getDirectoryName(sFolder);
            }

            // 出力先
            clsGuiUtil.selectFolder(sFolder, ref sFile);
            // Whatever selectFolder returns in sFile replaces the output text, and focus then
            // moves back to the box.
            txtOutput.Text = sFile;

            txtOutput.Focus();
        }

        private void btnCategoryFileClear_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            emFileCategory emCategory = emFileCategory.None;
            DataGridView dgv = null;
            string sCategory = "";
            string sMsg = "";

            // The button name picks both the category and the grid. An unknown name leaves dgv
            // null, and the method returns before asking anything.
            switch (btn.Name)
            {
                case "btnAirFileClear":
                    emCategory = emFileCategory.Air;
                    dgv = dgvAirFile;
                    break;
                case "btnCellFileClear":
                    emCategory = emFileCategory.Cell;
                    dgv = dgvCellFile;
                    break;
                case "btnBackgroundClear":
                    emCategory = emFileCategory.Background;
                    dgv = dgvBackground;
                    break;
            }

            sCategory = CategoryData.GetCategoryStr(emCategory, false, false);

            if (dgv == null)
            {
                return;
            }
            // An empty grid means there is nothing to clear, so no confirmation is shown.
            if (dgv.Rows.Count==0)
            {
                return;
            }
            sMsg = sCategory + " file clear?";

            // Only a Yes answer goes on to clear anything.
            if (clsCommonUtil.showMsg(sMsg, 3) == DialogResult.Yes)
            {
                // Cell and Background are reset in m_cSubtraction here with an empty path and
                // multiplier 0. Air has no case, and all three categories then go through
                // SetCategoryDataAndSendMainForm with an empty path and 0.
                switch (emCategory)
                {
                    case emFileCategory.Cell:
                        m_cSubtraction.SetCell("", 0);
                        break;
                    case emFileCategory.Background:
                        m_cSubtraction.SetBackground("", 0);
                        break;
                }

                // 一覧クリア
                SetCategoryDataAndSendMainForm("", 0, emCategory);
            }
        }
        private void btnCategoryFileBrowse_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string sMsg = "";
            string[] arrFile = null;
            string sPath = "";
            DataGridView dgv = null;
            emFileCategory emCategory = emFileCategory.None;

            // The dialog is called with false, and only the first returned path is used. The grid
            // and category come from the button name.
            if (GetDatFileToDialogBox(sPath, false, ref arrFile, ref sMsg))
            {
                switch (btn.Name)
                {
                    case "btnAirFileBrowse":
                        dgv = dgvAirFile;
                        emCategory = emFileCategory.Air;
                        break;
                    case "btnCellFileBrowse":
                        dgv = dgvCellFile;
                        emCategory = emFileCategory.Cell;
                        break;
                    case "btnBackgroundBrowse":
                        dgv = dgvBackground;
                        emCategory = emFileCategory.Background;
                        break;
                }

                // 気体設定
                m_sBeforeEnter = "";
                if (dgv.Rows.Count > 0)
                {
                    // The file already in row 0, column 2 is compared with the chosen one, so
                    // choosing the same file again does nothing.
                    m_sBeforeEnter = dgv.Rows[0].Cells[2].Value.ToString();
                }

                if (!m_sBeforeEnter.Equals(arrFile[0]))
                {
                    // A new file is validated for its category and then added with multiplier 1. A
                    // failed check shows its message and adds nothing.
                    if (CheckDatFileEntry(emCategory, arrFile[0], ref sMsg))
                    {
                        // 行追加
                        SetCategoryDataAndSendMainForm(arrFile[0], 1, emCategory);
                    }
                    else
                    {
                        clsCommonUtil.showMsg(sMsg, 0);
                    }
                }
                // m_sBeforeEnter is cleared again, so it holds a value only during this
                // comparison.
                m_sBeforeEnter = "";
            }
        }

        /// <summary>
        ///  Sample ファイル選択
        /// </summary>
        private void btnSampleBrowse_Click(object sender, EventArgs e)
        {
            // 選択ダイアログ表示
            string[] arrFile = null;
            string sMsg = "";
            string sCurFile = "";

            // Sample selection passes true, hands every returned file to EntryDatFileSampleList,
            // and then focuses the sample grid.
            if (GetDatFileToDialogBox(sCurFile, true, ref arrFile, ref sMsg))
            {
                // 試料リスト書き込み
                EntryDatFileSampleList(arrFile);

                // 事後処理
                dgvSample.Focus();
            }
        }
        #region DGV
        /// <summary>
        /// ドラッグドロップ(気体設定）
        /// </summary>
        private void dgvCategoryFile_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while CLS_SETUP.AUTORUN_ON is set.
            if (CLS_SETUP.AUTORUN_ON)
            {
                return;
            }

            DataGridView dgv = (DataGridView)sender;
            emFileCategory emCategory = emFileCategory.None;
            List<string> arrNewFile = new List<string>();
            arrNewFile.Clear();

            // Only file drops are handled. Other data formats are ignored with no message.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // コピーされたファイル一覧をstring配列として取得
                string[] aryFilePath;
                string sMsg = "";
                aryFilePath = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // Only one file may be dropped onto a category grid. Two or more paths are
                // rejected with a message before anything changes.
                if (aryFilePath.Length > 1)
                {
                    sMsg = "- Multiple file has been specified.\r\n";
                    clsCommonUtil.showMsg(sMsg, 0);
                    return;
                }

                foreach (string sFolderPath in aryFilePath)
                {
                    // 気体設定
                    m_sBeforeEnter = "";
                    if (dgv.Rows.Count > 0)
                    {
                        m_sBeforeEnter = dgv.Rows[0].Cells[2].Value.ToString();
                    }

                    // Dropping the file already shown in row 0 does nothing.
                    if (!m_sBeforeEnter.Equals(sFolderPath))
                    {
                        // The target category comes from the grid's name, matching the names used
                        // by the browse and clear buttons.
                        switch (dgv.Name)
                        {
                            case "dgvAirFile":
                                emCategory = emFileCategory.Air;
                                break;
                            case "dgvCellFile":
                                emCategory = emFileCategory.Cell;
                                break;
                            case "dgvBackground":
                                emCategory = emFileCategory.Background;
                                break;
                        }

                        // A file that fails the check shows its message and leaves the loop
                        // without being added.
                        if (!CheckDatFileEntry(emCategory, sFolderPath, ref sMsg))
                        {
                            clsCommonUtil.showMsg(sMsg, 0);
                            break;
                        }

                        // Gridに行追加
                        SetCategoryDataAndSendMainForm(sFolderPath, 1, emCategory);
                    }
                    m_sBeforeEnter = "";
                }
            }
        }

        /// <summary>
        /// Dgv Set.
        /// </summary>
        /// <param name="dgv">DataGridView</param>
        /// <param name="emCat">Category</param>
        /// <param name="cSub">Condition</param>
        private void dgvCategoryFile_Set(DataGridView dgv, emFileCategory emCat, clsSubtractCondition3Info cSub)
        {
            // 全体Clear
            DgvClear(dgv); ;

            // After clearing, the grid is rebuilt as at most one row taken from cSub, so it
            // reflects the condition object rather than earlier grid contents.
            string sFile = "";
            string sTrans = "";
            string sMulti = "";
            emProcessUnit emUnit = emProcessUnit.None;

            switch (emCat)
            {
                case emFileCategory.Air:
                    sFile = cSub.Air.File;
                    emUnit = cSub.Air.Unit;
                    sTrans = DEF_STR;
                    // The multiplier is formatted with getFormatToString(5), and the transmittance
                    // column shows DEF_STR for all three categories.
                    sMulti = cSub.Air.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;
                case emFileCategory.Cell:
                    sFile = cSub.Cell.File;
                    emUnit = cSub.Cell.Unit;
                    sTrans = DEF_STR;
                    sMulti = cSub.Cell.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;
                case emFileCategory.Background:
                    sFile = cSub.Background.File;
                    emUnit = cSub.Background.Unit;
                    sTrans = DEF_STR;
                    sMulti = cSub.Background.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;
            }

            // A 13x13 bitmap is passed to GetUnitIcon, and the bitmap it returns is used as the
            // icon for the file's unit.
            Bitmap bt = new Bitmap(13, 13);

            // 行追加（ブランクの場合は追加しない）
            if (sFile.Length > 0)
            {
                bt = FORM_MAIN.GetUnitIcon(bt, emUnit);

                //Grid行追加
                dgv.Rows.Add();
                // Row 0 holds a fixed "000" in column 0, the unit icon in 1, the file path in 2,
                // transmittance in 3 and the editable multiplier in 4. Column 2 is read back by
                // the browse, drop and edit handlers.
                dgv.Rows[0].Cells[0].Value = "000";
                dgv.Rows[0].Cells[1].Value = bt;
                dgv.Rows[0].Cells[2].Value = sFile;
                dgv.Rows[0].Cells[3].Value = sTrans;
                dgv.Rows[0].Cells[4].Value = sMulti;
            }
        }

        /// <summary>
        /// Dgv CellChange (気体設定のマルチを変更する場合）
        /// </summary>
        private void dgvCategoryFile_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            emFileCategory emCategory = emFileCategory.None;

            // Changes made while no cell is current, such as after DgvClearSelection, are ignored.
            if (dgv.CurrentCell == null)
            {
                return;
            }

            // 気体設定 col:2 気体ファイル名 col:4 倍率
            if (e.ColumnIndex == 4)
            {
                double dMulti = 0;
                // Text that does not parse leaves dMulti at 0, and that 0 is stored if it differs
                // from the current multiplier.
                double.TryParse(Convert.ToString(dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), out dMulti);

                // The file is read from row 0, column 2 rather than from the edited row, because
                // each of these grids holds a single row.
                string sFile = dgvCategoryFile_getData(dgv, 0, 2);

                switch (dgv.Name)
                {
                    case "dgvAirFile":
                        // The multiplier is written back only when the grid still shows the stored
                        // file and the value changed. Editing 1 to 2.5 calls SetAir with 2.5,
                        // while re-entering 1 changes nothing.
                        if (m_cSubtraction.Air.File.Equals(sFile))
                        {
                            // 値が変わってたら設定
                            if (m_cSubtraction.Air.Multi != dMulti)
                            {
                                m_cSubtraction.SetAir(m_cSubtraction.Air.File, dMulti);
                            }
                        }
                        break;
                    case "dgvCellFile":
                        if (m_cSubtraction.Cell.File.Equals(sFile))
                        {
                            // 値が変わってたら設定
                            if (m_cSubtraction.Cell.Multi != dMulti)
                            {
                                m_cSubtraction.SetCell(m_cSubtraction.Cell.File, dMulti);
                            }
                        }
                        break;

                    case "dgvBackground":
                        if (m_cSubtraction.Background.File.Equals(sFile))
                        {
                            // 値が変わってたら設定
                            if (m_cSubtraction.Background.Multi != dMulti)
                            {
                                m_cSubtraction.SetBackground(m_cSubtraction.Background.File, dMulti);
                            }
                        }
                        break;
                }
            }
            else if (e.ColumnIndex == 2)
            {
            }
        }
        private string dgvCategoryFile_getData(DataGridView dgv, int row, int col)
        {
            string sData = "";
            // A row or column past the end gives an empty string instead of an index error.
            if (dgv.Rows.Count <= row)
            {
                return sData;
            }
            if (dgv.Columns.Count <= col)
            {
                return sData;
            }
            sData = dgv.Rows[row].Cells[col].Value.ToString();
            return sData;
        }

        private void dgvCategoryFile_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Pressing Delete on a category grid acts like its clear button, confirmation
            // included. The null EventArgs is never read by that handler.
            if (e.KeyCode == Keys.Delete)
            {
                DataGridView dgv = (DataGridView)sender;
                Button btn = null;
                switch (dgv.Name)
                {
                    case "dgvAirFile":
                        btn = btnAirFileClear;
                        break;
                    case "dgvCellFile":
                        btn = btnCellFileClear;
                        break;
                    case "dgvBackground":
                        btn = btnBackgroundClear;
                        break;
                }
                if (btn != null)
                {
                    btnCategoryFileClear_Click(btn, null);
                }
            }
        }

        #endregion
    }
}
