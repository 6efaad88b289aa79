/*
 * Runs the second subtraction tab of a WinForms user control: event handlers collect the Air,
 * Cell, Background and Sample files, the facility and the counter files, then start an averaging
 * run or a subtraction run. Each run validates the entries and asks for confirmation, logs the
 * conditions, locks the main form's buttons and then calls prcAverage or prcSubtract, unlocking
 * afterwards. funcAverage and funcSubtract do the worker-side steps: they report progress through
 * the BackgroundWorker and signal failure by setting ErrMsg and e.Cancel before returning false.
 * The handlers and workers share state: m_cSubtraction holds the run conditions, CategoryData and
 * m_cCategorySample hold per-category averages, and m_arrDgvRowEnable and m_arrDgvRowResultVisible
 * hold grid row flags. Category averages are recomputed by funcCategoryAverageData before any
 * transmittance or output result is read from CategoryData.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Flounder
{
    public partial class uclSub2Control : UserControl
    {
        // 平均化 
        private bool funcAverage(object sender, DoWorkEventArgs e)
        {
            // Starts as false so every early return reports failure; only the last step sets it
            // true. ErrMsg is cleared so that a caller reading it after a cancellation sees only
            // this run's message.
            bool bRet = false;
            ErrMsg = "";

            // BackgroundWorkerオブジェクトの取得
            BackgroundWorker bw = (BackgroundWorker)sender;

            // 「OK」ボタンのアクションを実行
            string stReport = "";
            string sLogText = "";
            List<clsPlotParam> arrPlotParam = new List<clsPlotParam>();

            // 出力ログ
            sLogText = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " -->> Subtract_2 Averaging start.";

            List<string> arrCategoryFile = new List<string>();
            // The flag is true exactly when a cell file path is set, so an empty path turns it
            // off. It is passed on to funcCategoryAverageData unchanged.
            bool usingInitCell = false;
            if (m_cSubtraction.Cell.File.Length > 0) usingInitCell = true;

            //-------------------------------------------------------------
            if (!clsGuiUtil.checkRunProcCancel(bw, e))
            {
                // When the cancel check fails, the method returns false with ErrMsg still empty,
                // so the caller gets a failure with no message text.
                return bRet;
            }

            // カウンタファイル読込
            stReport = "<cap>CounterFile load...";
            // Progress stays at 0 for the loading steps; only the final report below uses a
            // different value.
            bw.ReportProgress(0, (object)stReport);

            // The facility is looked up by the ID kept in m_stCategoryAverage, whereas
            // funcSubtract uses the facility object already stored in m_cSubtraction.
            clsFacility cFacilityHead = null;
            if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(m_stCategoryAverage.sFacilityId
                , emFacilitySearch.ID
                , ref cFacilityHead))
            {
                // Each lookup failure sets a message and e.Cancel before returning false, so the
                // progress owner sees a cancelled run with a reason.
                ErrMsg = string.Format("Failed to retrieve the facility information.");
                e.Cancel = true;
                return bRet;
            }

            // Both counter-file records, for column 0 and column 1, must resolve by ID. The first
            // one that fails aborts the run, and its ID is quoted in the message.
            clsCounterFile ccf0 = null;
            clsCounterFile ccf1 = null;
            if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stCategoryAverage.sCol0Id
                , emCounterFileSearch.ID
                , ref ccf0))
            {
                ErrMsg = string.Format("Failed to retrieve the counter file[{0}] information.", m_stCategoryAverage.sCol0Id);
                e.Cancel = true;
                return bRet;
            }
            if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(m_stCategoryAverage.sCol1Id
                , emCounterFileSearch.ID
                , ref ccf1))
            {
                ErrMsg = string.Format("Failed to retrieve the counter file[{0}] information.", m_stCategoryAverage.sCol1Id);
                e.Cancel = true;
                return bRet;
            }

            // Runのカテゴリデータ平均
            bRet = funcCategoryAverageData(sender, e
                , usingInitCell
                , CounterFiles.ToArray()
                , cFacilityHead
                , ccf0, ccf1);
            // A failure in the averaging replaces ErrMsg with this generic text, so any message
            // set inside funcCategoryAverageData is lost.
            if (!bRet)
            {
                ErrMsg = string.Format("Failed to retrieve the category average data.");
                e.Cancel = true;
                return bRet;
            }

            // 出力ログ
            sLogText = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " <<-- Subtract_2 Averaging End.";

            // The last report uses progress 5 and a caption that includes the "<vis>" marker. The
            // 250 ms sleep delays the worker's return after that report.
            stReport = "<cap>All Complete !\t<vis>";
            bw.ReportProgress(5, (object)stReport);
            System.Threading.Thread.Sleep(250);

            bRet = true;
            return bRet;
        }

        /// <summary>
        /// 差分実行
        /// </summary>
        private bool prcSubtract()
        {
            // Starts as true, and only a Cancel or Abort result from the dialog turns it false; OK
            // or any other result counts as success.
            bool bRet = true;
            string sMsg = "";

            // 出力ログ
            CLS_LOG.WriteOneLine("-->> Subtraction_2 Start.", true);

            // The progress dialog is given bwSubtraction_DoWork as its work handler, and
            // ShowDialog blocks this UI method until the dialog closes.
            fmProgress dlg = new fmProgress("", new DoWorkEventHandler(bwSubtraction_DoWork));
            dlg.Text = "Subtraction";

            DialogResult cRet = dlg.ShowDialog(this);

            // Cancel produces a fixed interruption message, while Abort takes the dialog's own
            // ErrMsg as the text to show.
            if (cRet == DialogResult.Cancel)
            {
                sMsg = "Subtracting was interrupted.";
                bRet = false;
            }
            else if (cRet == DialogResult.Abort)
            {
                sMsg = dlg.ErrMsg;
                bRet = false;
            }
            // The dialog is disposed only after its ErrMsg has been read in the Abort branch.
            dlg.Dispose();

            if (!bRet)
            {
                // The user sees sMsg, but the log records this control's ErrMsg, which can differ
                // from the dialog's message.
                clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.OK);
                CLS_LOG.WriteOneLine("Err prcSubtraction.", true);
                CLS_LOG.WriteOneLine(string.Format("-- {0}", ErrMsg), true);
            }

            // 出力ログ
            CLS_LOG.WriteOneLine("<<-- Subtraction_2 End.", true);

            return bRet;
        }

        /// <summary>
        /// 差分実行中
        /// </summary>
        private bool funcSubtract(object sender, DoWorkEventArgs e)
        {
            // Starts false, and only the final step sets it true. ErrMsg is reset so that a
            // message from a previous run cannot leak into this one.
            bool bRet = false;
            ErrMsg = "";

            // BackgroundWorkerオブジェクトの取得
            BackgroundWorker bw = (BackgroundWorker)sender;

            // 「OK」ボタンのアクションを実行
            string stReport = "";
            string sLogText = "";
            List<string> arrSampleFileList = new List<string>();
            List<clsPlotParam> arrPlotParam = new List<clsPlotParam>();

            //-------------------------------------------------------------
            arrSampleFileList.Clear();

            // 出力ログ
            sLogText = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " --> Subtraction_2 Start";

            // Both column indexes come from the counter names held in m_cSubtraction. They are
            // reused for every transmittance and output-result lookup in this method.
            int iColC0 = CategoryData.GetIndexToFacilityColName(m_cSubtraction.ColCounter0.Name);
            int iColC1 = CategoryData.GetIndexToFacilityColName(m_cSubtraction.ColCounter1.Name);

            // セル透過率算出時、初期値セルの使用フラグ
            bool usingInitCell = false;
            // A non-empty cell path turns the cell correction on; with an empty path, cCell stays
            // null further down.
            if (m_cSubtraction.Cell.File.Length > 0) usingInitCell = true;

            // The averages are recomputed with the subtraction's own facility and counter files
            // before any file is loaded. A failure cancels the run immediately.
            if (!funcCategoryAverageData(sender, e
                , usingInitCell
                , CounterFiles.ToArray()
                , m_cSubtraction.Facility
                , m_cSubtraction.ColCounter0, m_cSubtraction.ColCounter1))
            {
                ErrMsg = string.Format("Failed to retrieve the category average data.");
                e.Cancel = true;
                return bRet;
            }

            // 実験条件
            clsSubtractCondition2Info cSubConditionInfo = new clsSubtractCondition2Info();
            // These stay null until their files load; a null cCell later selects the no-cell
            // branch of the calculator.
            clsSubtractFileInfo cCell = null;
            clsSubtractFileInfo cBackground = null;
            if (usingInitCell)
            {
                //-------------------------------------------------------------
                // セル読込
                stReport = "<cap>CellFile Loading...\t";
                bw.ReportProgress(0, (object)stReport);

                // The cell file is loaded together with its multiplier. If the load yields an
                // empty Data array, the run aborts before the background is touched.
                cSubConditionInfo.SetCell(m_cSubtraction.Cell.File, m_cSubtraction.Cell.Multi);
                if (cSubConditionInfo.Cell.Data.Length == 0)
                {
                    ErrMsg = string.Format("No data in cell file.");
                    cSubConditionInfo = null;
                    e.Cancel = true;
                    return bRet;
                }
                // A clone is kept so that the condition object can be released while the cell data
                // stays available.
                cCell = cSubConditionInfo.Cell.Clone();
            }

            //-------------------------------------------------------------
            // バック読込
            stReport = "<cap>BackgroundFile Loading...\t";
            bw.ReportProgress(0, (object)stReport);

            // The background file is required in every run, unlike the cell file, and an empty
            // result aborts the run.
            cSubConditionInfo.SetBackground(m_cSubtraction.Background.File, m_cSubtraction.Background.Multi);
            if (cSubConditionInfo.Background.Data.Length == 0)
            {
                ErrMsg = string.Format("No data in background file.");
                cSubConditionInfo = null;
                e.Cancel = true;
                return bRet;
            }
            cBackground = cSubConditionInfo.Background.Clone();
            // The condition object is dropped here; only the cloned cell and background data are
            // carried forward.
            cSubConditionInfo = null;

            // A second cancel check runs after both files have loaded and before the subtraction
            // itself starts.
            if (!clsGuiUtil.checkRunProcCancel(bw, e))
            {
                return bRet;
            }

            //-------------------------------------------------------------
            // 差分実行
            stReport = "<cap>Subtracting...\t";
            bw.ReportProgress(0, (object)stReport);

            // 異数サンプルの初期化
            m_arrSubtractSampeErr.Clear();

            string sDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");

            // The calculator takes the conversion-factor type, the background file's OutputType,
            // the factor, the PSV flag and the PSV and Phi values.
            clsSubtract2Func cSub = new clsSubtract2Func(m_cSubtraction.ConversionFactorType
                , cBackground.OutputType
                , m_cSubtraction.ConversionFactor
                , m_cSubtraction.PsvFlg
                , m_cSubtraction.Psv, m_cSubtraction.Phi);

            // The calculator receives a further clone, so changes it makes to its background do
            // not touch cBackground.
            cSub.Background = cBackground.Clone();
            // Transmittances are read per category from CategoryData using the same pair of
            // counter column indexes.
            cSub.TransmittanceBack = CategoryData.GetTransmittance(emFileCategory.Background
                , iColC0, iColC1);
            // With a cell file, the calculator gets the cell data and its transmittance. Without
            // one, UseCell is false and the cell transmittance is set to 0.
            if (cCell != null)
            {
                cSub.UseCell = true;
                cSub.Cell = cCell.Clone();
                cSub.TransmittanceCell = CategoryData.GetTransmittance(emFileCategory.Cell
                    , iColC0, iColC1);
            }
            else
            {
                cSub.UseCell = false;
                cSub.TransmittanceCell = 0.0f;
            }

            // The sample's transmittance is taken from m_cCategorySample rather than from a
            // category key. The clear handler likewise keeps the Sample data outside CategoryData.
            double dTransmittanceSample = CategoryData.GetTransmittance(m_cCategorySample
                , iColC0, iColC1);

            // 差分実行
            if (cSub.SubtractSample(m_cSubtraction.Samples[0].File
                , m_cSubtraction.Samples[0].Conc
                , m_cSubtraction.Samples[0].Multi
                , dTransmittanceSample))
            {
                // A data-count mismatch makes SubtractSample return false with this exact message
                // in ErrMsg; a mismatched sample is only listed and no output file or plot is
                // produced for it.
                if (cSub.ErrMsg.Equals("The number of data is different."))
                {
                    // The sample path is recorded so that btnSubtract_Click can pass the list to
                    // FORM_MAIN.SetInformation after the run.
                    m_arrSubtractSampeErr.Add(m_cSubtraction.Samples[0].File);
                }
                else
                {
                    //--------------------------------
                    // 出力
                    clsOutputSubtract2 cOutput = new clsOutputSubtract2(FORM_MAIN.AppName, FORM_MAIN.Version);
                    // The file condition for each category is recorded on the output object; the
                    // sample also carries its concentration. The cell entry is set even when its
                    // path is empty.
                    cOutput.SetCategoryCondition(emFileCategory.Cell
                        , m_cSubtraction.Cell.File, m_cSubtraction.Cell.Multi);
                    cOutput.SetCategoryCondition(emFileCategory.Background
                        , m_cSubtraction.Background.File, m_cSubtraction.Background.Multi);
                    cOutput.SetCategoryCondition(emFileCategory.Sample
                        , m_cSubtraction.Samples[0].File, m_cSubtraction.Samples[0].Multi, m_cSubtraction.Samples[0].Conc);

                    cOutput.PSV = m_cSubtraction.Psv;
                    cOutput.Phi = m_cSubtraction.Phi;
                    cOutput.OutputType = cSub.Sample.OutputType;                // InputDataSet.OutputType = RAW/ABS/TRANS
                    cOutput.CalbrationFactor = m_cSubtraction.ConversionFactor;

                    // The output file is set from the output folder and the first sample's file,
                    // and the subtracted data comes straight from the calculator.
                    cOutput.SetOutputFile(m_cSubtraction.Output, m_cSubtraction.Samples[0].File);
                    cOutput.SetData(cSub.Data);

                    cOutput.SetFacilityInfo(m_cSubtraction.Facility.Id, m_cSubtraction.Facility.Name);
                    // The boolean picks the counter slot: true for counter 0 and false for counter
                    // 1.
                    cOutput.SetColInfo(true, m_cSubtraction.ColCounter0.Id, m_cSubtraction.ColCounter0.Name);
                    cOutput.SetColInfo(false, m_cSubtraction.ColCounter1.Id, m_cSubtraction.ColCounter1.Name);

                    // Outputを分けたので、それぞれの設定をしないと、出力できない。
                    // Condition
                    stCategoryOutputResult stData = new stCategoryOutputResult();
                    // The results are added in this order: Dark, then Air, then Cell (only with a
                    // cell file), then Background, then Sample. Dark gets no transmittance value
                    // here.
                    stData = CategoryData.GetOutputCategoryResult(emFileCategory.Dark
                        , iColC0, iColC1);
                    cOutput.SetOutputCategoryResult(emFileCategory.Dark, stData);

                    stData = CategoryData.GetOutputCategoryResult(emFileCategory.Air
                        , iColC0, iColC1);
                    cOutput.SetOutputCategoryResult(emFileCategory.Air, stData);
                    cOutput.TransmittanceAir = CategoryData.GetTransmittance(emFileCategory.Air
                         , iColC0, iColC1);

                    // The cell result and its transmittance are written only when a cell file was
                    // used, so a run without a cell file omits them from the output.
                    if (usingInitCell)
                    {
                        stData = CategoryData.GetOutputCategoryResult(emFileCategory.Cell
                            , iColC0, iColC1);
                        cOutput.SetOutputCategoryResult(emFileCategory.Cell, stData);
                        cOutput.TransmittanceCell = CategoryData.GetTransmittance(emFileCategory.Cell
                            , iColC0, iColC1);
                    }

                    stData = CategoryData.GetOutputCategoryResult(emFileCategory.Background
                        , iColC0, iColC1);
                    cOutput.SetOutputCategoryResult(emFileCategory.Background, stData);
                    cOutput.TransmittanceBackground = CategoryData.GetTransmittance(emFileCategory.Background
                        , iColC0, iColC1);

                    // The sample result again comes from m_cCategorySample. Its transmittance
                    // reuses the value already passed to SubtractSample, so the output matches the
                    // calculation.
                    stData = CategoryData.GetOutputCategoryResult(m_cCategorySample
                        , iColC0, iColC1);
                    cOutput.SetOutputCategoryResult(emFileCategory.Sample, stData);
                    cOutput.TransmittanceSample = dTransmittanceSample;

                    // If the file cannot be written, the run is cancelled and the plot update
                    // below is skipped.
                    if (!cOutput.OutputData())
                    {
                        ErrMsg = string.Format("Failed to output.");
                        e.Cancel = true;
                        return bRet;
                    }
                    cOutput = null;

                    //--------------------------------
                    // 両対数グラフ
                    string sErrParam = "";
                    // The five visibility flags set next follow the grid row numbers used in
                    // SetCategoryDataAndSendMainForm (Air 1, Cell 2, Background 3, Sample 4).
                    // Without a cell file, row 2 is hidden.
                    string sErrMsg = "";

                    // 角度によるプロット抜粋範囲の表示/非表示
                    if (usingInitCell) m_arrDgvRowResultVisible = new bool[] { true, true, true, true, true };
                    else m_arrDgvRowResultVisible = new bool[] { true, true, false, true, true };

                    // 結果プロット設定
                    UCL_PLOT.SetPlotFile(m_cSubtraction.Samples[0].Output
                        , ref arrPlotParam
                        , ref sErrParam
                        , ref sErrMsg);

                    // These two checks are independent: a plot-file error resets the plot data,
                    // and any parameters that were returned are still applied afterwards.
                    if (sErrMsg.Length > 0)
                    {
                        UCL_PLOT.InitPlotData();
                    }
                    if (arrPlotParam.Count > 0)
                    {
                        UCL_PLOT.SetPlotDataParam(arrPlotParam.ToArray());
                    }

                    // 角度値取込
                    if (UCL_PLOT.CheckExcerptValueType(emPlotType.Subtract))
                    {
                        // The excerpt range is applied only when the plot reports the subtraction
                        // value type.
                        UCL_PLOT.SetExcerptPlotParam();
                    }
                }
            }
            else
            {
                // When SubtractSample returns false, only the data-count mismatch is recorded. Any
                // other failure leaves no trace, and the method still returns true.
                if (cSub.ErrMsg.Equals("The number of data is different."))
                {
                    m_arrSubtractSampeErr.Add(m_cSubtraction.Samples[0].File);
                }
            }

            // OK
            stReport = "<cap>All Complete!";
            // The final progress value equals the number of samples, for example 1 when a single
            // sample is set, even though only Samples[0] is processed.
            bw.ReportProgress(m_cSubtraction.Samples.Length, (object)stReport);
            System.Threading.Thread.Sleep(250);

            bRet = true;
            return bRet;
        }

        /// <summary>
        /// コンフィグファイルから開始画面用変数にセットする
        /// </summary>
        private void SetConditionToConfig()
        {
            // Copies the saved configuration into m_cSubtraction, starting with the output folder.
            m_cSubtraction.Output = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub2OutputFolder;

            // PSV
            bool bPsv = false;
            // Any UsePsv value above zero enables PSV; zero or a negative value leaves it off.
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.UsePsv > 0) bPsv = true;

            m_cSubtraction.PsvFlg = bPsv;
            m_cSubtraction.Psv = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Psv;
            m_cSubtraction.Phi = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Phi;

            // ファイル条件
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air != null)
            {
                // Each file condition is replaced only when its configuration entry is not null.
                // Otherwise the value already in m_cSubtraction stays.
                m_cSubtraction.Air = new clsSubtractFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Conc, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air.Multi);
            }
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell != null)
            {
                m_cSubtraction.Cell = new clsSubtractFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Conc, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell.Multi);
            }
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background != null)
            {
                m_cSubtraction.Background = new clsSubtractFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.File,
                    CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Conc, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background.Multi);
            }

            m_cSubtraction.ConversionFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor;
            // The stored integer is cast straight to emAbsBaseType.
            m_cSubtraction.ConversionFactorType = (emAbsBaseType)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType;

            // 設備名
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId.Length > 0)
            {
                // Counter files are looked up only when the facility ID is set and the facility is
                // found. A failed lookup leaves the previous facility or counter in place.
                clsFacility cFacilityRet = null;
                if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId
                    , emFacilitySearch.ID
                    , ref cFacilityRet))
                {
                    m_cSubtraction.Facility = cFacilityRet;
                    clsCounterFile ccf = null;
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0.Length > 0)
                    {
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col0
                            , emCounterFileSearch.ID
                            , ref ccf))
                        {
                            m_cSubtraction.ColCounter0 = ccf;
                        }
                    }
                    // ccf is reset between the two lookups so that a failed column-1 lookup cannot
                    // pick up the column-0 record.
                    ccf = null;
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1.Length > 0)
                    {
                        if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Col1
                            , emCounterFileSearch.ID
                            , ref ccf))
                        {
                            m_cSubtraction.ColCounter1 = ccf;
                        }
                    }
                }
            }

            // Dark補正
            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles != null)
            {
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count > 0)
                {
                    // Only the file paths of the configured counter entries are passed on. A null
                    // or empty list leaves the current counter files unchanged.
                    List<string> arrCounterFile = new List<string>();
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles.Count; i++)
                    {
                        arrCounterFile.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.CounterFiles[i].File);
                    }
                    m_cSubtraction.SetCounterFiles(arrCounterFile.ToArray());
                }
            }
        }

        #region Event
        /// <summary>
        /// 出力ファイルフォルダ参照
        /// </summary>
        private void btnOutputFileBrowse_Click(object sender, EventArgs e)
        {
            string sFolderPath = "";

            // The folder dialog starts from the trimmed current text, and the text box then gets
            // whatever path selectFolder returned.
            clsGuiUtil.selectFolder(txtOutput.Text.Trim(), ref sFolderPath);

            txtOutput.Text = sFolderPath;
            txtOutput.Focus();
        }

        /// <summary>
        /// 種別データクリア
        /// </summary>
        private void btnCategoryClear_Click(object sender, EventArgs e)
        {
            // Clearing happens only after the user confirms with Yes.
            if (clsCommonUtil.showMsg("Clear data all?", (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // For each category index below Total, a blank data object keeps the row's Id and
            // Category. Sample goes to m_cCategorySample and the other categories go into
            // CategoryData.
            for (int i = 0; i < (int)emFileCategory.Total; i++)
            {
                clsCategoryDataInfo cRow = GetCategoryDataToDgvRow(i);
                clsCategoryDataInfo cData = new clsCategoryDataInfo(null);
                cData.Id = cRow.Id;
                cData.Category = cRow.Category;

                if (cRow.Category.Equals(emFileCategory.Sample))
                {
                    m_cCategorySample = cData;
                }
                else
                {
                    CategoryData.SetCategoryDataInfo(cRow.Category, cData);
                }
            }

            // All five rows are re-enabled, and every result-visibility flag is reset to false.
            m_arrDgvRowEnable = new bool[] { true, true, true, true, true };
            m_arrDgvRowResultVisible = new bool[(int)emFileCategory.Total];

            // Each file category is cleared with an empty path and multiplier 1. The same call
            // also propagates the change to the other tabs through the main form.
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Air);
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Cell);
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Background);
            SetCategoryDataAndSendMainForm("", 1, emFileCategory.Sample);

            // The grid redraw is wrapped in a BeginUpdate/EndUpdate pair so all rows are refreshed
            // in one pass.
            clsGuiUtil.BeginUpdate(dgvCategory);
            dgvCategory_SetAll(true);
            dgvCategory_SetEnable();
            clsGuiUtil.EndUpdate(dgvCategory);

            lstImageFile.Items.Clear();
            // The image file list is emptied and its count label is set to 0.
            this.lblFileNum_SetText(lblImageFileNum, lstImageFile.Left + lstImageFile.Width, 0, true);
            DgvClearSelection(dgvCategory);
            this.Refresh();
        }

        /// <summary>
        /// 種別データ削除
        /// </summary>
        private void btnCategoryDelete_Click(object sender, EventArgs e)
        {
            // A negative index means no grid row has been entered yet, and a disabled row cannot
            // be deleted.
            if (m_iBeforeEnterIndex < 0) return;
            if (!m_arrDgvRowEnable[m_iBeforeEnterIndex])
            {
                return;
            }

            int iIndex = m_iBeforeEnterIndex;
            // The index must be a valid category row, from 0 to Total - 1.
            if (iIndex < 0 || iIndex >= (int)emFileCategory.Total)
            {
                return;
            }

            clsCategoryDataInfo cData = null;
            cData = GetCategoryDataToDgvRow(iIndex);

            string sCategory = cData.GetCategoryStr(false, false);
            string sMsg = "Detelte the [" + sCategory + "] data?";
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // The category is reset inside CategoryData, then read back and redrawn in the same
            // row.
            CategoryData.InitCategoryDataInfo(cData.Category);
            cData = GetCategoryDataInfo(cData.Category);

            dgvCategory_Set(iIndex, cData, true);
            lstImageFile.Items.Clear();
            this.lblFileNum_SetText(lblImageFileNum, lstImageFile, 0, true);
            this.Refresh();
        }

        /// <summary>
        /// CategoryFile[Cat＋/Clear]ボタンイベント
        /// </summary>
        private void btnCategoryFileClear_Click(object sender, EventArgs e)
        {

            Button btn = (Button)sender;
            emFileCategory category = emFileCategory.None;
            DataGridView dgv = null;
            string sCategory = "";
            string sMsg = "";
            // The button name picks the category and its grid. An unknown name leaves dgv null,
            // and the method returns below.
            switch (btn.Name)
            {
                case "btnAirFileClear":
                    category = emFileCategory.Air;
                    dgv = dgvAirFile;
                    break;
                case "btnCellFileClear":
                    category = emFileCategory.Cell;
                    dgv = dgvCellFile;
                    break;
                case "btnBackgroundFileClear":
                    category = emFileCategory.Background;
                    dgv = dgvBackgroundFile;
                    break;
                case "btnSampleFileClear":
                    category = emFileCategory.Sample;
                    dgv = dgvSampleFile;
                    break;
                default:
                    break;
            }

            sCategory = CategoryData.GetCategoryStr(category, false, false);

            if (dgv == null)
            {
                return;
            }
            // An empty grid means there is nothing to clear, so no prompt is shown.
            if (dgv.Rows.Count == 0)
            {
                return;
            }
            sMsg = sCategory + " file clear?";
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.YES_NO) == DialogResult.Yes)
            {
                // カテゴリクリア
                switch (category)
                {
                    // Cell and Background are reset with an empty path and multiplier 0, and
                    // Sample drops its whole array. Air has no case, so m_cSubtraction.Air is
                    // unchanged, but the grid update below still runs.
                    case emFileCategory.Cell:
                        m_cSubtraction.SetCell("", 0);
                        break;
                    case emFileCategory.Background:
                        m_cSubtraction.SetBackground("", 0);
                        break;
                    case emFileCategory.Sample:
                        m_cSubtraction.Samples = null;
                        break;
                    default:
                        break;
                }
                // The cleared category is sent to the other tabs with an empty path and multiplier
                // 0.
                SetCategoryDataAndSendMainForm("", 0, category);
            }
        }

        /// <summary>
        /// ファイル参照
        /// </summary>
        private void btnCategoryFileBrowse_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string sMsg = "";
            string[] sFileList = null;
            string sFileFilter = "";
            DataGridView dgv = null;
            emFileCategory category = emFileCategory.None;

            // The filter passed is empty, and only the first selected file is used.
            if (GetDatFileToDialogBox(sFileFilter, false, ref sFileList, ref sMsg))
            {
                switch (btn.Name)
                {
                    case "btnAirFileBrowse":
                        category = emFileCategory.Air;
                        dgv = dgvAirFile;
                        break;
                    case "btnCellFileBrowse":
                        category = emFileCategory.Cell;
                        dgv = dgvCellFile;
                        break;
                    case "btnBackgroundFileBrowse":
                        category = emFileCategory.Background;
                        dgv = dgvBackgroundFile;
                        break;
                    case "btnSampleFileBrowse":
                        // Any existing sample list is discarded before a new sample is chosen.
                        if (m_cSubtraction.Samples.Length != 0)
                        {
                            m_cSubtraction.Samples = null;
                        }
                        category = emFileCategory.Sample;
                        dgv = dgvSampleFile;
                        break;
                    default:
                        break;
                }

                m_sBeforeEnter = "";
                // The path currently shown in column 2 of the first grid row is kept, so choosing
                // the same file again changes nothing.
                if (dgv.Rows.Count > 0) m_sBeforeEnter = dgv.Rows[0].Cells[2].Value.ToString();

                if (!m_sBeforeEnter.Equals(sFileList[0]))
                {
                    // A new file is accepted only if CheckDatFileEntry passes; it is then set with
                    // multiplier 1. Otherwise the check's message is shown.
                    if (CheckDatFileEntry(category, sFileList[0], ref sMsg))
                    {
                        SetCategoryDataAndSendMainForm(sFileList[0], 1f, category);
                    }
                    else
                    {
                        clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.OK);
                    }
                }
                m_sBeforeEnter = "";
            }
        }

        /// <summary>
        /// カウンタファイルボタンクリック
        /// </summary>
        private void btnCounterFile_Click(object sender, EventArgs e)
        {
            string sExt = "";
            // SelectedIndex -1 means no facility is chosen, and the dialog is not opened.
            if (cmbFacility.SelectedIndex == -1)
            {
                string sMsg = "Please select the Facility.";
                clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.OK);
            }
            else
            {
                clsFacility cFacility = new clsFacility();
                // Here the facility is looked up by its displayed NAME rather than by ID. Its file
                // extension is passed to the counter-file dialog.
                if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(cmbFacility.SelectedItem.ToString()
                    , emFacilitySearch.NAME
                    , ref cFacility))
                {
                    return;
                }
                sExt = cFacility.Extension;

                fmCounterFile fm = new fmCounterFile(sExt, CounterFiles.ToArray(), FORM_MAIN.COLOR_BACKGROUND, m_bDebug);

                fm.Text = "Counter file select";
                DialogResult dRet;

                // ダイアログを表示
                dRet = fm.ShowDialog(this);
                if (dRet == DialogResult.OK)
                {
                    // Only an OK result sends the chosen counter files through the main form,
                    // tagged with this tab's index.
                    FORM_MAIN.SendCounterFileToOtherControl(fm.CounterFiles, emTabMainIndex.Subtract_2);
                }

                // The dialog is disposed whatever the result.
                fm.Dispose();
                fm = null;
            }
        }

        /// <summary>
        /// 平均化ボタンクリック
        /// </summary>
        private void btnAverage_Click(object sender, EventArgs e)
        {
            // 設定条件チェック
            List<string> arrLOGFile = new List<string>();
            string sErrMsg = "";

            // 実行条件チェック
            if (!CheckAverageEntry(ref sErrMsg))
            {
                // Averaging does not start when the entry check fails; the check's message is
                // shown instead.
                clsCommonUtil.showMsg(sErrMsg, (int)emMessageChoice.OK);
                return;
            }

            // 画面内の取込条件 データセット作成開始
            if (clsCommonUtil.showMsg("Averaging?", (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // 警告メッセージ表示の為
            this.Refresh();

            // Run内全ファイルの平均化を取る
            if (!SetAverageInfo())
            {
                // SetAverageInfo must succeed before the averaging starts; otherwise the run stops
                // before any log is written or any button is locked.
                clsCommonUtil.showMsg("Err: setAverageInfo", (int)emMessageChoice.OK);
                return;
            }

            FORM_MAIN.SetStatuslbl("Averaging...");

            arrLOGFile.Clear();
            DgvClearSelection(dgvCategory);
            // All log lines are collected first and then written together.
            SetAveragingLog(ref arrLOGFile);

            CLS_LOG.Write(arrLOGFile.ToArray());

            // 各ボタン ロック
            FORM_MAIN.LockBtn(false, false, true);

            // The buttons are locked before this call and unlocked after it, whether or not the
            // averaging succeeds. The grid and the counter-file notice are updated only on
            // success.
            if (prcAverage())
            {
                clsGuiUtil.BeginUpdate(dgvCategory);
                dgvCategory_SetAll(false);
                clsGuiUtil.EndUpdate(dgvCategory);
                this.Refresh();

                // Categories without a counter file are reported to the main form, and the list is
                // cleared afterwards so the same entries are not reported twice.
                string[] arrNoCounterFile = GetNoCounterFileListCategoryAll();
                if (arrNoCounterFile.Length > 0)
                {
                    FORM_MAIN.SetInformation(emInformationMode.CounterFile, "", arrNoCounterFile);
                    SetClearNoCounterFileListCategoryAll();
                }
            }

            // 各ボタン ロック解除
            FORM_MAIN.LockBtn(true, false, true);
            FORM_MAIN.SetStatusDone();
        }

        /// <summary>
        /// 差分ボタンクリック
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            // 設定条件チェック
            List<string> arrLOGFile = new List<string>();
            string sErrMsg = "";

            // 実行条件チェック
            if (!CheckEntryData(ref sErrMsg))
            {
                // Subtraction does not start when the entry check fails.
                clsCommonUtil.showMsg(sErrMsg, (int)emMessageChoice.OK);
                return;
            }

            // 画面内の取込条件 データセット作成開始
            string sMsg = "Do you want to start the Subtraction process?";
            if (clsCommonUtil.showMsg(sMsg, (int)emMessageChoice.YES_NO) == DialogResult.No)
            {
                return;
            }

            // SetSubtractionData runs before the log is built and before prcSubtract starts the
            // work.
            SetSubtractionData();

            FORM_MAIN.SetStatuslbl("Subtraction...");

            // Result visibility is reset to all false before the run; funcSubtract sets its own
            // flags when a result is produced.
            m_arrDgvRowResultVisible = new bool[(int)emFileCategory.Total];

            arrLOGFile.Clear();
            SetSubtractionLog(ref arrLOGFile);

            CLS_LOG.Write(arrLOGFile.ToArray());

            FORM_MAIN.LockBtn(false, false, true);

            this.Refresh();

            if (prcSubtract())
            {
                // After a successful run, the configuration, plot colours, plot list, grid and
                // counter-file notice are updated in turn. The mismatched-sample list is then sent
                // even when it is empty.
                SetConfigToCondition();

                UCL_PLOT.SetPlotColor();
                UCL_PLOT.DrawPlotFileList(UCL_PLOT.PlotTabSelectIndex, false);

                clsGuiUtil.BeginUpdate(dgvCategory);
                dgvCategory_SetAll(false);
                clsGuiUtil.EndUpdate(dgvCategory);

                string[] arrNoCounterFile = GetNoCounterFileListCategoryAll();
                if (arrNoCounterFile.Length > 0)
                {
                    FORM_MAIN.SetInformation(emInformationMode.CounterFile, "", arrNoCounterFile);
                    SetClearNoCounterFileListCategoryAll();
                }

                FORM_MAIN.SetInformation(emInformationMode.Subtraction, "", m_arrSubtractSampeErr.ToArray());
            }

            // The buttons are unlocked and the status is set to done whether or not the
            // subtraction succeeded.
            FORM_MAIN.LockBtn(true, false, true);
            FORM_MAIN.SetStatusDone();
        }

        private void SetCategoryDataAndSendMainForm(string sFile, double dMulti, emFileCategory emCat)
        {
            bool bAvgCountFlg = true;
            bool bResultVisibleFlg = false;

            // Each category maps to its grid row: Air 1, Cell 2, Background 3, Sample 4. Row 0 is
            // not set through this method.
            int iRow = -1;
            switch (emCat)
            {
                case emFileCategory.Air:
                    iRow = 1;
                    break;
                case emFileCategory.Cell:
                    iRow = 2;
                    break;
                case emFileCategory.Background:
                    iRow = 3;
                    break;
                case emFileCategory.Sample:
                    iRow = 4;
                    break;
                default:
                    break;
            }

            clsCategoryDataInfo cData = GetCategoryDataInfo(emCat);
            // A path is checked only if the file exists and has the DAT extension;
            // CheckCategoryDataEnableRow then decides the row's enable flag. If the check returns
            // an error message, it is shown and nothing is sent. A missing file or a wrong
            // extension keeps the flag true and still sends the path.
            if (sFile.Length > 0)
            {
                if (clsCommonUtil.chkFileExists(sFile) &&
                        clsCommonUtil.checkFileExtension(sFile, EXTENSION_DAT))
                {
                    string sErrMsg = "";
                    bAvgCountFlg = CheckCategoryDataEnableRow(sFile, emCat, ref cData, ref sErrMsg);
                    if (sErrMsg.Length > 0)
                    {
                        clsCommonUtil.showMsg(sErrMsg, (int)emMessageChoice.OK);
                        return;
                    }
                }
            }
            else
            {
                // An empty path marks the category data as not loaded and re-enables the row.
                if (cData != null)
                {
                    cData.FileLoad = false;
                    bAvgCountFlg = true;
                }
            }
            // The row's result-visibility flag is set to false on every call that gets this far.
            m_arrDgvRowEnable[iRow] = bAvgCountFlg;
            m_arrDgvRowResultVisible[iRow] = bResultVisibleFlg;

            // The file and its multiplier are sent first, then the category data, both tagged with
            // this tab's index.
            FORM_MAIN.SendCategoryFileToOtherControl(sFile, dMulti, emCat, emTabMainIndex.Subtract_2);
            FORM_MAIN.SendCategoryDataToOtherControl(cData, emTabMainIndex.Subtract_2);
        }

        /// <summary>
        /// 種別データセルエリアデータ変更
        /// </summary>
        private void dgvCategoryFile_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Cell edits are ignored while AUTORUN_ON is set.
            if (CLS_SETUP.AUTORUN_ON) return;

            DataGridView dgv = (DataGridView)sender;
            emFileCategory emCat = emFileCategory.None;

            if (dgv.CurrentCell == null)
            {
                return;
            }

            if (e.ColumnIndex == (int)emDgvCategory.MULTI)
            {
                // If the cell text does not parse, TryParse leaves dMulti at 0, so a non-numeric
                // entry becomes a multiplier of 0.
                double dMulti = 0;
                double.TryParse(Convert.ToString(dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), out dMulti);

                // ファイルカラム
                string sCategoryPath = Convert.ToString(dgv.Rows[e.RowIndex].Cells[(int)emDgvCategory.FILE].Value);

                // The multiplier is updated only when the grid's file matches the stored file and
                // the value has changed. For example, with Air set to a.dat at 1, typing 2.5 calls
                // SetAir(a.dat, 2.5). The Sample grid has no case, so its edits are not stored.
                switch (dgv.Name)
                {
                    case "dgvAirFile":
                        if (m_cSubtraction.Air.File.Equals(sCategoryPath))
                        {
                            if (m_cSubtraction.Air.Multi != dMulti)
                            {
                                m_cSubtraction.SetAir(m_cSubtraction.Air.File, dMulti);
                            }
                        }
                        break;
                    case "dgvCellFile":
                        if (m_cSubtraction.Cell.File.Equals(sCategoryPath))
                        {
                            if (m_cSubtraction.Cell.Multi != dMulti)
                            {
                                m_cSubtraction.SetCell(m_cSubtraction.Cell.File, dMulti);
                            }
                        }
                        break;
                    case "dgvBackgroundFile":
                        if (m_cSubtraction.Background.File.Equals(sCategoryPath))
                        {
                            if (m_cSubtraction.Background.Multi != dMulti)
                            {
                                m_cSubtraction.SetBackground(m_cSubtraction.Background.File, dMulti);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Event
    }
}
