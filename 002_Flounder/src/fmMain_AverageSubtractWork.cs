/*
 * Runs the main form's long jobs on a BackgroundWorker: averaging image data into processed files
 * and plotting them, subtracting a background from a list of samples and writing and plotting each
 * result, and linking Dark, Air, Cell and Background category data to counter files. Averaging
 * goes through fixed stages: it builds process units in CLS_SETUP, prepares the mask and
 * normalization mode, computes coordinates, aggregates dark data, runs individual then collect
 * averaging, merges and sorts the produced file names, and plots each one. The jobs share form
 * state such as ErrMsg, the uclPlt plot control, m_cCategoryData and the autorun file lists.
 * Cancellation is checked between stages; when it is seen, the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;

using clsImgAggrPrj;
using System.Windows.Forms;
using System.IO;

namespace Flounder
{
    /// <summary>
    /// Mainフォーム
    /// </summary>
    public partial class fmMain : clsInvisibleForm
    {
        #region "AVERAGE"
        /// <summary>
        /// funcAveraging: 関数, Averaging
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool funcAveraging(object sender, DoWorkEventArgs e)
        {
            // Stays false on every early exit and is set true only at the end, so any failure or
            // cancellation hands false back to the DoWork caller.
            bool functionReturnValue = false;
            // Cleared so that a message from an earlier run does not show after this one; failure
            // paths that explain themselves set it just before returning.
            this.ErrMsg = "";

            // The sender must be the BackgroundWorker running this job, because the cast throws
            // for any other object.
            BackgroundWorker bgWorker = (BackgroundWorker)sender;
            string strMsg = "";
            string strLogMsg = "";
            List<string> arrFileGroup = new List<string>();
            arrFileGroup.Clear();
            string strPath = "";

            List<clsPlotParam> arrPlotParam = new List<clsPlotParam>();

            Stopwatch sw, sw1, sw2;
            sw = new Stopwatch();
            sw1 = new Stopwatch();
            sw2 = new Stopwatch();
            // sw2 times the whole run, sw is reset and restarted for each stage, and sw1 spans
            // both averaging stages together.
            sw2.Start();
            sw.Start();

            strLogMsg = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " -->> Averaging start.";
            List<string> arrValuePath = new List<string>();
            string strStopWatchMsg = "";
            // Emptied at the start so the plot list holds only files produced by this run; names
            // are merged into it after each averaging stage.
            this._arrProcessedPlot.Clear();
            // checkRunProcCancel returns false once cancellation is seen; the method then returns
            // false without setting ErrMsg.
            if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
            {
                return functionReturnValue;
            }


            strMsg = "<cap>Preparing[TargetFile]...\t<vis>";
            bgWorker.ReportProgress(0, strMsg);

            // The two process-unit lists that are counted and averaged below are read after this
            // call. A failure sets ErrMsg and e.Cancel, so RunWorkerCompleted reports the run as
            // cancelled.
            if (!this.CLS_SETUP.MakeArrProcessUnit(m_stAveragingInfo, this.m_cCategoryData.DarkData, this.m_stAutorunInfo.sPrefix))
            {
                this.ErrMsg = string.Format("Failed to create ProcessUnit.");
                e.Cancel = true;
                return functionReturnValue;
            }

            strLogMsg = " - Preparing[TargetFile]...OK";
            this.CLS_LOG.WriteOneLine(strLogMsg, true);
            sw.Stop();
            strStopWatchMsg = string.Format(" --> Preparing...{0}ms", sw.ElapsedMilliseconds);
            if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
            {
                return functionReturnValue;
            }

            // Total number of units. For example, 3 individual and 1 collect unit give 4, which is
            // also the progress value sent at the end. When it is 0, the "Averaging" and "All
            // Complete" messages are skipped.
            int ProcNum = CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Count + CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.Count;

            strMsg = "<cap>Complete[TargetFile].\t<vis>";
            bgWorker.ReportProgress(0, strMsg);

            sw.Reset();
            sw.Start();

            //2012/01/04
            string MaskPath = "";

            this.CLS_SETUP.MaskData = null;
            // The mask is a jagged array indexed [row][column]. For example, an image 1024 high
            // and 512 wide gives 1024 rows of 512 ints each, all allocated before InitMaskData
            // runs.
            this.CLS_SETUP.MaskData = new int[CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight][];
            for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight; i++)
            {
                this.CLS_SETUP.MaskData[i] = new int[CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth];
            }
            this.CLS_SETUP.InitMaskData((int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight);            

            // Mask Setting---------
            if (m_stAveragingInfo.bMaskFlg)
            {
                strMsg = "<cap>loading[MaskData]...\t<notvis>";
                bgWorker.ReportProgress(0, strMsg);

                MaskPath = m_stAveragingInfo.sMaskFile;

                if (!this.CLS_SETUP.LoadMaskData(MaskPath, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight))
                {
                    e.Cancel = true;
                    return functionReturnValue;
                }
            }
            sw.Stop();
            strStopWatchMsg = string.Format(" --> Mask loading...{0}ms", sw.ElapsedMilliseconds);
            string DarkPath = "";
            string AirPath = "";

            // The mode is reset to 0 on every run. It stays 0 when normalization is off, and also
            // when a fixed multiplier is used.
            this.CLS_SETUP.SetNormlizeMode(0);
            if (m_stAveragingInfo.bNormlize)
            {
                sw.Reset();
                sw.Start();
                strMsg = "<cap>Preparing[Normlization]...\t<notvis>";
                bgWorker.ReportProgress(0, strMsg);

                // multiplier
                if (m_stAveragingInfo.bUseFactor)
                {
                    this.CLS_SETUP.SetNormlizeFactor((double)m_stAveragingInfo.dMultiplier);
                }
                else
                {
                    int iMode = 0;
                    if (m_stAveragingInfo.bDarkCount)
                    {
                        iMode = 1;
                    }
                    else
                    {
                        iMode = 2;                        
                    }
                    this.CLS_SETUP.SetNormlizeMode(iMode);
                    if (m_stAveragingInfo.bDarkCount || m_stAveragingInfo.bSubtractDark)
                    {   //--- 2019/10/16
                        // A facility already held by the category data is kept; the one from the
                        // averaging settings is used only when none is set and it is not null.
                        if (!this.m_cCategoryData.CheckFacility() && m_stAveragingInfo.cFacility != null)
                        {
                            this.m_cCategoryData.SetFacility(m_stAveragingInfo.cFacility);
                        }                        
                    }
                    if (m_stAveragingInfo.bDarkCount || m_stAveragingInfo.bSubtractDark)
                    {
                        // The form's counter-file list is handed to the category data; the call's
                        // result is not checked here.
                        this.m_cCategoryData.SetCounterFileInfo(this.m_arrCounterFile.ToArray());
                    }
                }
                strMsg = "<cap>Complete[Standardization].\t<notvis>";
                bgWorker.ReportProgress(0, strMsg);
                sw.Stop();
                strStopWatchMsg = string.Format(" --> Preparing[Normlization]...{0}ms", sw.ElapsedMilliseconds);
            }


            sw.Reset();
            sw.Start();
            //Coordinat

            stCalibrationParam stCalibration = this.GetAggPrcParam();

            // Unlike most failures in this method, this path returns false without setting
            // e.Cancel.
            if (!this.funcMakeCoordinate(bgWorker, e,stCalibration))
            {
                this.ErrMsg = string.Format("Failed to get coordinates.");
                return false;
            }
            sw.Stop();
            stThreadInfo stInfo = clsThreadInfoUtil.GetThreadInfo();
            strStopWatchMsg = string.Format(" -->[{0}] funcMakeCoordinate...{1}ms", stInfo.ThreadId, sw.ElapsedMilliseconds);

            List<string> arrValuePath0 = new List<string>();
            List<string> arrValuePath1 = new List<string>();

            sw.Reset();
            sw.Start();
            clsImgAggr cClsImgAggr = null;
            // cClsImgAggr is filled by reference. Whatever funcAggregateDark leaves in it is
            // passed to both the individual and the collect averaging stages.
            if (!funcAggregateDark(bgWorker, e, ref cClsImgAggr))
            {
                this.ErrMsg = string.Format("Failed to aggregate Dark information.");
                e.Cancel = true;
                functionReturnValue = false;
                return functionReturnValue;
            }
            sw.Stop();
            strStopWatchMsg = string.Format(" -->[{0}] funcAggregateDark...{1}ms", stInfo.ThreadId, sw.ElapsedMilliseconds);

            sw.Reset();
            sw.Start();
            this.SetCategorySample();
            sw.Stop();
            strStopWatchMsg = string.Format(" -->[{0}] SetCategorySample...{1}ms", stInfo.ThreadId, sw.ElapsedMilliseconds);

            arrPlotParam.Clear();

            if (ProcNum > 0)
            {
                strMsg = "<cap>Averaging...\t<novis>";
                bgWorker.ReportProgress(0, strMsg);
            }


            clsCategoryDataInfo[] arrCategory;
            arrCategory = m_arrCategorySample.ToArray();

            sw.Reset();
            sw.Start();
            sw1.Start();
            // Individual units start at index 0, and collect units start at the individual count
            // so numbering runs on. For example, 3 individual units put the first collect unit at
            // index 3.
            if (CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Count > 0)
            {
                // With autorun on, a failed individual stage does not stop the run: its file names
                // are still gathered and the collect stage still runs. Without autorun, it returns
                // false.
                if (!funcAveragingIndiv(sender, e, 0, cClsImgAggr)) //--- version up 2020/02/10
                {
                    if (!CLS_SETUP.AUTORUN_ON)
                    {
                        this.ErrMsg = string.Format("Individual averaging failed.");
                        functionReturnValue = false;
                        return functionReturnValue;
                    }
                }

                string[] arrValuePathTemp = null;
                // In autorun, names come from both the individual units and AUTORUN_PRCED_FILE;
                // otherwise they come from the units alone.
                if (CLS_SETUP.AUTORUN_ON)
                {
                    arrValuePathTemp = this.SetProcessedFileNameToAutorun(
                         this.CLS_SETUP.ARR_PROCESS_UNIT_INDIV.ToArray(),
                         this.CLS_SETUP.AUTORUN_PRCED_FILE.ToArray());
                }
                else
                {
                    arrValuePathTemp = this.SetProcessedFileName(this.CLS_SETUP.ARR_PROCESS_UNIT_INDIV.ToArray());
                }
                
                // Only names not already listed are appended, so a file produced twice is plotted
                // once.
                this._arrProcessedPlot = new List<string>(this.GetArrAddRange(this._arrProcessedPlot.ToArray(), arrValuePathTemp));
            }

            sw.Stop();
            // Integer division truncates, so 2999 ms is logged as 2s.
            strMsg = string.Format("----indiv: {0}s", sw.ElapsedMilliseconds / 1000);
            CLS_LOG.HandleMessage(strMsg, false, m_bDebug, m_bDebug);
            Application.DoEvents();

            sw.Reset();
            sw.Start();
            if (CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.Count > 0)
            {
                // A failed collect stage always returns false, whether or not autorun is on.
                if (!this.funcAveragingCollect(
                     sender, e,
                     this.CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Count,
                     cClsImgAggr))
                {
                    this.ErrMsg = string.Format("All averaging failed.");
                    functionReturnValue = false;
                    return functionReturnValue;
                }

                string[] arrValueTemp = this.SetProcessedFileName(
                     this.CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.ToArray());
                
                this._arrProcessedPlot = new List<string>(this.GetArrAddRange(this._arrProcessedPlot.ToArray(), arrValueTemp));
            }
            sw.Stop();
            strMsg = string.Format("----Collect: {0}s", sw.ElapsedMilliseconds / 1000);
            CLS_LOG.HandleMessage(strMsg, false, m_bDebug, m_bDebug);

            sw1.Stop();
            strMsg = string.Format("----TotalAnalysis: {0}ms", sw1.ElapsedMilliseconds);
            CLS_LOG.HandleMessage(strMsg, false, m_bDebug, m_bDebug);

            string[] arrValuePlot = _arrProcessedPlot.ToArray();
            //並び替え
            Array.Sort(arrValuePlot, new LogicalStringComparer());  //--- 2019/10/16
            _arrProcessedPlot = new List<string>(arrValuePlot);

            sw.Reset();
            sw.Start();
            strMsg = "<cap>Draw plot...\t<novis>";
            bgWorker.ReportProgress(0, strMsg);
            for (int i = 0; i < this._arrProcessedPlot.Count; i++)
            {

                //*******画面にプロファイル表示***********
                string strFile, strErrMsg;
                
                // Every plotted name is also appended to m_arrAutoAveFile. No duplicate check is
                // made here, unlike the merge into _arrProcessedPlot.
                m_arrAutoAveFile.Add(_arrProcessedPlot[i]);
                strFile = strErrMsg = "";
                // arrPlotParam is passed by reference and reused for every file. When error text
                // comes back, the plot data is reset, but the loop still goes on to the next file.
                this.uclPlt.SetPlotFile(_arrProcessedPlot[i], ref arrPlotParam, ref strFile, ref strErrMsg);
                if (strErrMsg.Length > 0) this.uclPlt.InitPlotData();    //--- 2019/10/16
                if (arrPlotParam.Count > 0) this.uclPlt.SetPlotDataParam(arrPlotParam.ToArray());
                //***** 2021/04/22 ilst追加のexcerptで処理した平均データ一覧表に結果表示
                if (this.uclPlt.CheckExcerptValueType(emPlotType.ImgAverage))
                {
                    this.uclPlt.SetExcerptPlotParam();
                }
            }

            sw.Stop();
            strMsg = string.Format("----Draw: {0}s", sw.ElapsedMilliseconds / 1000);
            CLS_LOG.HandleMessage(strMsg, false, m_bDebug, m_bDebug);
            sw = null;

            // Both unit lists are emptied only after their files have been plotted, since the name
            // lists above were built from them.
            this.CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Clear();
            this.CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.Clear();
            string[] arrNoFile = GetNoCounterFile();
            // ARR_NO_STANDARD_INFO is replaced, not extended, with the names GetNoCounterFile
            // returns.
            CLS_SETUP.ARR_NO_STANDARD_INFO = new List<string>(arrNoFile);
            SetAggPrcParam(stCalibration);  //--- ver2020/10/26


            strLogMsg = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " <<-- Averaging End.";

            if (ProcNum > 0)
            {
                strMsg = "<cap>All Complete !\t<vis>";
                // The final report carries ProcNum as its progress value, and the short sleep
                // holds the worker for 250 ms after it.
                bgWorker.ReportProgress(ProcNum, strMsg);
                System.Threading.Thread.Sleep(250);
            }

            if (this.CLS_DEBUG != null)
            {
                // The debug object, when present, is closed, disposed and set to null, so a later
                // run starts without it.
                CLS_DEBUG.Close();
                CLS_DEBUG.Dispose();
                CLS_DEBUG = null;
            }
            GC.Collect();
            sw2.Stop();
            strStopWatchMsg = string.Format(" <-- Total: {0}ms", sw2.ElapsedMilliseconds);

            sw = null;
            sw1 = null;
            sw2 = null;

            functionReturnValue = true;
            return functionReturnValue;
        }

        /// <summary>
        /// Keeps arrBase in its original order, including any duplicates already in it, and appends
        /// each arrAdd item not yet present. Items appended earlier in the same call count as
        /// present, so base {a,b} plus {b,c,c} gives {a,b,c}. A null arrAdd throws at its Length.
        /// </summary>
        private string[] GetArrAddRange(string[] arrBase, string[] arrAdd)
        {
            List<string> values = new List<string>(arrBase);
            for (int i = 0; i < arrAdd.Length; i++)
            {
                // The list is copied again on each pass, so the search also sees items appended
                // during this loop. Each check is linear, so the cost grows with the square of the
                // sizes.
                int nIndex = Array.IndexOf<string>(values.ToArray(), arrAdd[i]);
                if (nIndex < 0)
                {
                    values.Add(arrAdd[i]);
                }
            }

            return values.ToArray();

        }

        #endregion


        #region "SUBTRACT"
        /// <summary>
        /// funcAutoSubtract1(Subtractイベントハンドラ実行)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool funcAutoSubtract1(object sender, DoWorkEventArgs e)
        {
            // False is returned on every early exit; only a full pass over all samples returns
            // true.
            bool functionReturnValue = false;
            this.ErrMsg = "";

            BackgroundWorker bgWorker = (BackgroundWorker)sender;
            string strMsg = "";
            string strLogMsg = "";
            List<string> arrFileGroup = new List<string>();
            arrFileGroup.Clear();
            List<clsPlotParam> arrPlotParam = new List<clsPlotParam>();
            
            strLogMsg = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " --> Subtraction Start";

            strMsg = "<cap>BackgroundFile Loading...";
            bgWorker.ReportProgress(0, strMsg);

            // 2019/09/26 clsSubtractCondition1Infoを使ってみる
            //     Backgroundファイルの確認とset.
            clsSubtractCondition1Info tInfo = new clsSubtractCondition1Info();
            clsSubtractFileInfo clsBack = null;
            // The temporary condition object is used only to load the background file with its
            // multiplier. Empty background data sets ErrMsg and cancels; otherwise a clone is kept
            // and the object is dropped.
            tInfo.SetBackground(m_cAutoSubtract1Cond.Background.File, m_cAutoSubtract1Cond.Background.Multi);
            if (tInfo.Background.Data.Length == 0)
            {
                this.ErrMsg = string.Format("No data in background file.");
                tInfo = null;
                e.Cancel = true;
                return functionReturnValue;
            }
            clsBack = tInfo.Background.Clone();
            tInfo = null;


            if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
            {
                return functionReturnValue;
            }

            // The sample count is announced before the loop; later reports use the zero-based
            // sample index, then the full count at the end.
            strMsg = "<max>" + m_cAutoSubtract1Cond.Samples.Length.ToString() + "\t<cap>Subtracting...\t<vis>";
            bgWorker.ReportProgress(0, strMsg);
            
            
            // Cleared on each run. It collects every sample whose subtraction reports the
            // data-count mismatch text, whether SubtractSample returned true or false.
            m_arrAutoSubSampleErr.Clear();
            for (int i = 0; i < m_cAutoSubtract1Cond.Samples.Length; i++)
            {
                string strWorkDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                clsSubtract1Func cOp;

                // Each sample gets a new operator and its own clone of the background, so clsBack
                // is passed to each operator as a fresh copy.
                cOp = new clsSubtract1Func(m_cAutoSubtract1Cond.ConversionFactorType, clsBack.OutputType, m_cAutoSubtract1Cond.ConversionFactor);
                cOp.Background = clsBack.Clone();
                                
                if (cOp.SubtractSample(m_cAutoSubtract1Cond.Samples[i].File, m_cAutoSubtract1Cond.Samples[i].Conc, m_cAutoSubtract1Cond.Samples[i].Multi))
                {
                    // Success with the mismatch message is still treated as an error: the sample
                    // is listed and nothing is written or plotted. The test is an exact string
                    // comparison.
                    if (cOp.ErrMsg.Equals("The number of data is different."))
                    {
                        // エラーカウント
                        m_arrAutoSubSampleErr.Add(m_cAutoSubtract1Cond.Samples[i].File);
                    }
                    else
                    {   // Output
                        clsOutputSubtract clsOut = new clsOutputSubtract(this.AppName, this.Version);

                        // The background is recorded with concentration -1, and the sample with
                        // its own concentration; both use their multipliers.
                        clsOut.SetCategoryCondition(emFileCategory.Background, m_cAutoSubtract1Cond.Background.File, m_cAutoSubtract1Cond.Background.Multi, -1);
                        clsOut.SetCategoryCondition(emFileCategory.Sample, m_cAutoSubtract1Cond.Samples[i].File, m_cAutoSubtract1Cond.Samples[i].Multi, m_cAutoSubtract1Cond.Samples[i].Conc);
                        clsOut.SetOutputFile(m_cAutoSubtract1Cond.Output, m_cAutoSubtract1Cond.Samples[i].File);
                        clsOut.ConversionFactor = m_cAutoSubtract1Cond.ConversionFactor;
                        clsOut.OutputType = cOp.Sample.OutputType ;    // Sampleは何を設定してもOutputTypeは同じ値になる
                        clsOut.SetData(cOp.Data);

                        // A failed write sets ErrMsg, cancels and ends the whole loop. Files
                        // already written for earlier samples remain.
                        if (!clsOut.OutputData())
                        {
                            // out出来なかった
                            ErrMsg = string.Format("Failed to output.[{0}]", m_cAutoSubtract1Cond.Samples[i].File);
                            e.Cancel = true;
                            return functionReturnValue;
                        }

                        clsOut = null;

                        string strFile = "";
                        string strErrMsg = "";
                        if (CLS_SETUP.AUTORUN_ON)
                        {
                            // In autorun, each sample's output path is recorded once; a path
                            // already in m_arrAutoSubFile is not added again.
                            int iIndex = -1;
                            if (m_arrAutoSubFile.Count > 0)
                            {
                                iIndex = Array.IndexOf<string>(m_arrAutoSubFile.ToArray(), m_cAutoSubtract1Cond.Samples[i].Output);
                            }
                            if (iIndex < 0) m_arrAutoSubFile.Add(m_cAutoSubtract1Cond.Samples[i].Output);
                        }

                        // The plot is loaded from the sample's Output path, not from the file name
                        // given to SetOutputFile.
                        this.uclPlt.SetPlotFile(m_cAutoSubtract1Cond.Samples[i].Output, ref arrPlotParam, ref strFile, ref strErrMsg);
                        if (strErrMsg.Length > 0) this.uclPlt.InitPlotData();    //--- 2019/10/16
                        if (arrPlotParam.Count > 0) this.uclPlt.SetPlotDataParam(arrPlotParam.ToArray());
                        //***** 2021/04/22 ilst追加のexcerptで処理した平均データ一覧表に結果表示
                        if (this.uclPlt.CheckExcerptValueType(emPlotType.Subtract))
                        {
                            this.uclPlt.SetExcerptPlotParam();
                        }
                    }
                }
                else
                {
                    // 画像ファイルがない場合等のActファイルのエラー
                    if (cOp.ErrMsg.Equals("The number of data is different."))
                    {
                        m_arrAutoSubSampleErr.Add(m_cAutoSubtract1Cond.Samples[i].File);
                    }
                }
                               

                // Cancellation is checked once per sample, so it takes effect between samples.
                if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
                {
                    return functionReturnValue;
                }

                strMsg = "<cap>Subtracting...\t<vis>";
                // The value is the index of the sample just finished, so after the first sample it
                // is 0.
                bgWorker.ReportProgress(i, strMsg);

                cOp = null;
            }

            strMsg = "<cap>All Complete!";
            // The final report uses the sample count, then the worker pauses for 250 ms before
            // returning true.
            bgWorker.ReportProgress(m_cAutoSubtract1Cond.Samples.Length, strMsg);
            System.Threading.Thread.Sleep(250);


            clsBack = null;

            functionReturnValue = true;
            return functionReturnValue;

        }
        #endregion

        /// <summary>
        /// funcCategoryAverage: DarkとCounterFileの関連付を行う
        /// </summary>
        private bool funcCategoryAverageData(object sender, DoWorkEventArgs e, bool bCell, string[] arrCounterFile, clsFacility cFacility,
            clsCounterFile cCount0, clsCounterFile cCount1)
        {
            // Stays false when cancelled, when counter-file setup fails, or when an exception is
            // caught; it is set true only after all four categories are handled.
            bool ret = false;
            string strMsg = "";
            string strID = "";

            BackgroundWorker bgWorker = (BackgroundWorker)sender;
            if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
            {
                return ret;
            }

            string strAirConcID;
            string strConc0Name, strConc1Name;
            double dDarkConc, dAirConc;

            strID = strAirConcID = "";
            strConc0Name = strConc1Name = "";
            dDarkConc = dAirConc = 0.0;

            // The given facility is used only when the category data has none, so one that is
            // already set is kept.
            if (!this.m_cCategoryData.CheckFacility())
            {
                this.m_cCategoryData.SetFacility(cFacility);
            }
            // If the counter files cannot be set, the method returns false without a message or
            // log entry.
            if (!this.m_cCategoryData.SetCounterFileInfo(arrCounterFile))
            {
                return ret;
            }

            // A null counter leaves its ID and name as empty strings. The names are then used for
            // the facility column lookups below.
            if (cCount0 != null)
            {
                strID = cCount0.Id;     // Condition_1CounterFileにセットされたCounterのIDが入る
                strConc0Name = cCount0.Name;
            }
            if (cCount1 != null)
            {
                strAirConcID = cCount1.Id;
                strConc1Name = cCount1.Name;
            }

            if (!clsGuiUtil.checkRunProcCancel(bgWorker, e))
            {
                return ret;
            }

            strMsg = "<cap>Category Processing...\t<novis>";
            bgWorker.ReportProgress(0, strMsg);

            // LightConditionが空白の場合はclsCounterFileInfoは取得できない
            int iIndex0;
            int iIndex1;
            iIndex0 = this.m_cCategoryData.GetIndexToFacilityColName(strConc0Name);
            iIndex1 = this.m_cCategoryData.GetIndexToFacilityColName(strConc1Name);
            clsCounterFileInfo cCounterInfo = null;
            // Any exception in the category steps is logged with its message and stack trace, and
            // the method returns false.
            try
            {
                // Dark
                clsCategoryDataInfo cDataInfo = this.m_cCategoryData.GetCategoryDataInfo(emFileCategory.Dark);
                // When Dark data exists, its counter file is looked up by ID. It is stored as
                // "DarkAve" at index 0 only when the file name is not empty.
                if (cDataInfo != null)
                {
                    cCounterInfo = this.m_cCategoryData.GetCounterFileInfo(cDataInfo.CounterNo, emCounterFileSearch.ID);
                    cDataInfo.CounterFile = cCounterInfo.FileName;
                    if (cDataInfo.CounterFile.Length > 0)
                    {
                        cDataInfo.UnitName = "DarkAve";
                        this.m_cCategoryData.SetCategoryDataInfo(emFileCategory.Dark, cDataInfo, 0);
                    }
                }
                else
                {
                }
                // Air
                cDataInfo = this.m_cCategoryData.GetCategoryDataInfo(emFileCategory.Air);
                if (cDataInfo != null)
                {
                    // Air is optional; it is stored as "AirAve" only when counter info is found
                    // and has a non-empty file name.
                    cCounterInfo = this.m_cCategoryData.GetCounterFileInfo(cDataInfo.CounterNo, emCounterFileSearch.ID);
                    if (cCounterInfo != null)
                    {
                        cDataInfo.CounterFile = cCounterInfo.FileName;
                        if (cDataInfo.CounterFile.Length > 0)
                        {
                            cDataInfo.UnitName = "AirAve";
                            this.m_cCategoryData.SetCategoryDataInfo(emFileCategory.Air, cDataInfo, 0);
                        }
                    }
                }
                else
                {
                    // Airは無い時も有る
                }
                // 測定チャンネル
                cDataInfo = this.m_cCategoryData.GetCategoryDataInfo(emFileCategory.Cell);
                if (cDataInfo != null)
                {
                    // countを足し合わせてAverageを作成する

                    // 2020/01/15
                    if (cDataInfo.FileCount > 0 && cDataInfo.CounterNo.Length > 0)
                    {
                        cCounterInfo = this.m_cCategoryData.GetCounterFileInfo(cDataInfo.CounterNo, emCounterFileSearch.ID);
                        if (cCounterInfo != null)
                        {
                            cDataInfo.CounterFile = cCounterInfo.FileName;
                            if (cDataInfo.CounterFile.Length > 0)
                            {
                                cDataInfo.UnitName = "CellAve";
                                // Autorunで自動で代表値を決める時は、reportのchannel1,2から代表を引っ張ってくる
                                clsCounterCh cChAuto1 = clsDatUtil.GetChInfoToDatFile(m_stAutorunInfo.sCellFile, 1);
                                clsCounterCh cChAuto2 = clsDatUtil.GetChInfoToDatFile(m_stAutorunInfo.sCellFile, 2);
                                if (cChAuto1 != null)
                                {
                                    if (cChAuto1.ChCount > 0)
                                    {
                                        stChCount[] stChAuto1 = cChAuto1.GetChAll();
                                        cDataInfo.SetAverageChInfo(stChAuto1);
                                    }
                                }

                                this.m_cCategoryData.SetCategoryDataInfo(emFileCategory.Cell, cDataInfo, 0);
                            }
                        }
                    }
                }
                else
                {
                }
                // Back
                cDataInfo = this.m_cCategoryData.GetCategoryDataInfo(emFileCategory.Background);
                if (cDataInfo != null)
                {
                    // Background follows the same steps as Cell, stored as "BackAve", with channel
                    // info read from the autorun background file.
                    cCounterInfo = this.m_cCategoryData.GetCounterFileInfo(cDataInfo.CounterNo, emCounterFileSearch.ID);
                    if (cCounterInfo != null)
                    {
                        cDataInfo.CounterFile = cCounterInfo.FileName;
                        if (cDataInfo.CounterFile.Length > 0)
                        {
                            cDataInfo.UnitName = "BackAve";
                            // Autorunで自動で代表値を決める時は、reportのchannel1,2から代表を引っ張ってくる
                            clsCounterCh cChAuto1 = clsDatUtil.GetChInfoToDatFile(m_stAutorunInfo.sBackgroundFile, 1);
                            clsCounterCh cChAuto2 = clsDatUtil.GetChInfoToDatFile(m_stAutorunInfo.sBackgroundFile, 2);
                            if (cChAuto1 != null)
                            {
                                if (cChAuto1.ChCount > 0)
                                {
                                    stChCount[] stChAuto1 = cChAuto1.GetChAll();
                                    cDataInfo.SetAverageChInfo(stChAuto1);
                                }
                            }

                            this.m_cCategoryData.SetCategoryDataInfo(emFileCategory.Background, cDataInfo, 0);
                        }
                    }
                }
                else
                {
                }

                strMsg = "<cap>Category Process Done !\t<vis>";
                // The completion report uses the number of category samples as its progress value.
                bgWorker.ReportProgress(m_arrCategorySample.Count, strMsg);

                ret = true;

            }
            catch (Exception ex)
            {
                string strErr = string.Format("funcCategoryAverageData Err: {0}\r\nStackTrace: {1}",
                    ex.Message, ex.StackTrace);
                this.CLS_LOG.HandleMessage(strErr, true, true, m_bDebug);
            }


            return ret;
        }

    }
}
