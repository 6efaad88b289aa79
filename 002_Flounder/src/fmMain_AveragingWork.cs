/*
 * Runs the averaging job's background stages on a BackgroundWorker: building per-radius coordinate
 * tables, averaging dark frames, and averaging each sample unit either one at a time or through
 * Parallel.For. Each stage reports through ReportProgress with tab-separated tagged strings such
 * as <cap>, <max>, <vis> and <percent>. Each stage also polls clsGuiUtil.checkRunProcCancel so
 * that a cancel request can end it early. Coordinates land in CLS_SETUP.ARR_COORDINATE. The dark
 * aggregate handed back by funcAggregateDark is a clsImgAggr, the same type both averaging
 * callbacks take as their dark input and pass on to clsAveragingFunc. Averaging results collect in
 * the shared lists _arrProcessedPlot and _arrErrItems, with _syncLock guarding additions, and the
 * configured MaxParallelism chooses between serial and parallel paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using clsImgAggrPrj;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region UIイベント関係

        #region コールバック関数
        /// <summary>
        /// Builds one coordinate entry per radius step from the configured center out to the image
        /// edge and publishes them in CLS_SETUP.ARR_COORDINATE. It returns false on a cancel before
        /// the coordinate stage, on a cancel inside the serial loop, or when the coordinate work
        /// throws. Otherwise it returns true, including when CheckAggPrcParam rejects the
        /// parameters and no table is built.
        /// </summary>
        private bool funcMakeCoordinate(object sender, DoWorkEventArgs e, clsImgAggrPrj.stCalibrationParam stNowParam)
        {
            bool bRet = false;
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker bw = (BackgroundWorker)sender;
            string sSend = "";
            string sDebug = "";
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            sSend = "<cap>Preparing[Distance]...\t<notvis>";
            bw.ReportProgress(0, sSend);

            //倍率補正対象の半径を求める
            long lMaxDist = CLS_SETUP.CLS_IMG_OPE.GetCenterEdge(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X
                                                             , CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y
                                                             , CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth
                                                             , CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight);

            //誤差対処
            double Zurasu = (double)lMaxDist / m_stAveragingInfo.dPixPitch;
            // The edge radius is converted into steps of dPixPitch and floored, so a partial last
            // step is dropped. For example, 1000 / 2.5 gives 400 steps, and 1001 / 2.5 = 400.4
            // also gives 400.
            lMaxDist = (long)(Math.Floor(Zurasu));

            // iMaxRange sizes arrCoord and bounds every loop below. When it is zero, the loops do
            // nothing and the published list stays empty.
            int iMaxRange = (int)lMaxDist;
            double slopeH = 0;
            double slopeV = 0;
            double radianSlopeH = 0;
            double radianSlopeV = 0;
            double l_center_distance = 0;
            double pix_width = 0;
            double pix_height = 0;

            // First cancellation check, made before any coordinate work; a cancel here returns
            // false and leaves ARR_COORDINATE as it was.
            if (!clsGuiUtil.checkRunProcCancel(bw, e))
            {
                return bRet;
            }
            sDebug = " - Range: 0-" + lMaxDist.ToString();
            CLS_LOG.WriteOneLine(sDebug, true);

            sSend = "<cap>Complete[Distance].\t<notvis>";
            bw.ReportProgress(0, sSend);

            double dParcent = 0.0;

            // When CheckAggPrcParam fails, the whole coordinate block is skipped, ARR_COORDINATE
            // is not touched, and the method still reports completion and returns true.
            if (CheckAggPrcParam(stNowParam))
            {

                // The <max> token carries 100, matching the 0 to 100 percentages the loops below
                // report.
                sSend = "<max>" + 100 + "\t<cap>Preparing[Coordinate]...\t<vis>\t<percent>";
                bw.ReportProgress(0, sSend);

                CLS_LOG.WriteOneLine("-->> Preparing[Coordinate] Start.", true);

                // The shared list is replaced before computing, so coordinates from an earlier run
                // never mix with this one. It stays empty until the copy at the end of the try
                // block.
                CLS_SETUP.ARR_COORDINATE = null;
                CLS_SETUP.ARR_COORDINATE = new List<Point[]>();

                //H 傾き倍率
                slopeH = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH;

                //V 傾き倍率
                slopeV = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV;

                radianSlopeH = clsSettingUtil.getRadianFromDegree(slopeH);
                radianSlopeV = clsSettingUtil.getRadianFromDegree(slopeV);

                //倍率補正で用いるパラメータ(計算用)(10nmにしてから使用する)
                l_center_distance = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance * Math.Pow(10, 7);
                // All three lengths are scaled by the same factor 10^7, which keeps their ratios
                // unchanged; a configured 0.05, for example, becomes 500000.
                pix_width = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth * Math.Pow(10, 7);
                pix_height = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight * Math.Pow(10, 7);

                // A single clsSlopeCoordinate gets the center, the three scaled lengths, the pitch
                // and the slopes in degrees, and it is shared by every loop iteration, serial or
                // parallel.
                clsImgAggrPrj.clsSlopeCoordinate cSlope = new clsImgAggrPrj.clsSlopeCoordinate(
                                                                                                CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center
                                                                                                , l_center_distance
                                                                                                , pix_width
                                                                                                , pix_height
                                                                                                , m_stAveragingInfo.dPixPitch
                                                                                                , slopeH
                                                                                                , slopeV);
                // One entry per radius step. In this method only ParallelCoordinate writes to it,
                // receiving the step index and the array by reference.
                Point[][] arrCoord = new Point[iMaxRange][];

                int iPrc = 0;
                try
                {
                    // MaxParallelism selects the path. A value of 1 runs serially, 0 uses
                    // Parallel.For with default options, a value above 1 caps the degree of
                    // parallelism, and a negative value runs with -1, meaning no limit.
                    if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == 1)
                    {
                        // Serial mode walks the full iMaxRange, the same count the parallel
                        // branches walk as lMaxDist, so every slot of arrCoord is filled.
                        for (int iAveRange = 0; iAveRange < iMaxRange; iAveRange++)
                        {
                            if (!clsGuiUtil.checkRunProcCancel(bw, e))
                            {
                                return bRet;
                            }
                            iPrc = iAveRange;
                            ParallelCoordinate(cSlope, iPrc, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight, m_stAveragingInfo.dPixPitch, ref arrCoord);
                            // Progress is taken against iMaxRange, so the bar ends at 100 percent.
                            dParcent = Math.Round((((double)iAveRange + 1) / (double)iMaxRange) * 100, 0, MidpointRounding.AwayFromZero);
                            sSend = "<cap>Preparing[Coordinate]...\t<vis>\t<percent>";
                            bw.ReportProgress((int)dParcent, sSend);
                        }
                    }
                    else
                    {
                        int iCounter = 0;
                        if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == 0)
                        {
                            // Default Parallel.For leaves the thread count to the runtime.
                            // Iterations finish in no fixed order, so progress counts finished
                            // iterations instead of using the index.
                            System.Threading.Tasks.Parallel.For(0
                                                                , (int)lMaxDist
                                                                , (i, loopState) =>
                                                                {
                                                                    ParallelCoordinate(cSlope, i, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight, m_stAveragingInfo.dPixPitch, ref arrCoord);
                                                                    // Cancellation is checked after the step's
                                                                    // coordinates are computed. Break stops iterations
                                                                    // above the current index from starting, while
                                                                    // lower-index iterations may still run.
                                                                    if (!clsGuiUtil.checkRunProcCancel(bw, e))
                                                                    {
                                                                        bRet = false;
                                                                        // Break
                                                                        loopState.Break();
                                                                    }
                                                                    else
                                                                    {
                                                                        int count = iCounter + 1;
                                                                        iCounter = count;
                                                                        // The count of finished iterations is divided by
                                                                        // lMaxDist, which equals iMaxRange, so the bar ends
                                                                        // at 100 here as well.
                                                                        dParcent = Math.Round((((double)count) / (double)lMaxDist) * 100, 0, MidpointRounding.AwayFromZero);
                                                                        sSend = "<cap>Preparing[Coordinate]...\t<vis>\t<percent>";
                                                                        bw.ReportProgress((int)dParcent, sSend);
                                                                    }
                                                                });
                        }
                        else
                        {
                            System.Threading.Tasks.ParallelOptions optionParallel = new ParallelOptions();
                            // Only values above 1 become a real cap; the else branch is reached
                            // only by negative values, since 0 and 1 were taken earlier.
                            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism > 1)
                            {
                                optionParallel.MaxDegreeOfParallelism = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism;
                            }
                            else
                            {
                                // A MaxDegreeOfParallelism of -1 means no limit, so negative
                                // settings behave like the default path.
                                optionParallel.MaxDegreeOfParallelism = -1;
                            }

                            System.Threading.Tasks.Parallel.For(0
                                                                , (int)lMaxDist
                                                                , optionParallel
                                                            , (i, loopState) =>
                                                            {
                                                                ParallelCoordinate(cSlope, i, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth, (int)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight, m_stAveragingInfo.dPixPitch, ref arrCoord);
                                                                if (!clsGuiUtil.checkRunProcCancel(bw, e))
                                                                {
                                                                    bRet = false;
                                                                    // Break
                                                                    loopState.Break();
                                                                }
                                                                else
                                                                {
                                                                    int count = iCounter + 1;
                                                                    iCounter = count;
                                                                    dParcent = Math.Round((((double)count) / (double)lMaxDist) * 100, 0, MidpointRounding.AwayFromZero);
                                                                    sSend = "<cap>Preparing[Coordinate]...\t<vis>\t<percent>";
                                                                    bw.ReportProgress((int)dParcent, sSend);
                                                                }
                                                            });
                        }

                    }

                    // The array is copied into ARR_COORDINATE in its own order, so position n in
                    // the list matches position n in arrCoord.
                    for (int iCoord = 0; iCoord < arrCoord.Length; iCoord++)
                    {
                        CLS_SETUP.ARR_COORDINATE.Add(arrCoord[iCoord]);
                    }
                }
                catch (System.Exception ex)
                {
                    // The message and stack trace go to the console and the method returns false.
                    // Because the copy is the last step in the try block, a failure during
                    // computation leaves ARR_COORDINATE as the empty list created above.
                    string sMsg = ex.Message + "\r\n" + ex.StackTrace;
                    Console.WriteLine(sMsg);
                    return bRet;
                }
                CLS_LOG.WriteOneLine("<<-- Preparing[Coordinate] End.", true);
            }

            stopWatch.Stop();

            if (m_bDebug)
            {
                // ElapsedMilliseconds is a long, so dividing by 1000 truncates to whole seconds;
                // 2500 ms is logged as 2 s.
                string sd = string.Format("--- Coordinate: {0} s", (stopWatch.ElapsedMilliseconds / 1000));

                CLS_LOG.HandleMessage(sd, false, true, m_bDebug);
            }
            stopWatch = null;

            sSend = "<cap>Complete[Coordinate].\t<vis>";
            bw.ReportProgress(0, sSend);

            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Averages the dark frames when m_stAveragingInfo.bSubtractDark is set and hands back a
        /// copy through retDark. retDark is set to null first, so callers get null when dark
        /// subtraction is off, when the run is cancelled, or when MakeDarkAggrData fails. The
        /// return value is false only in the last two cases.
        /// </summary>
        private bool funcAggregateDark(object sender, DoWorkEventArgs e, ref clsImgAggrPrj.clsImgAggr retDark)
        {
            bool bRet = false;
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker bw = (BackgroundWorker)sender;
            string sSend = "";
            string sLogMsg = "";
            List<string> arrLogMsg = new List<string>();

            retDark = null;

            if (m_stAveragingInfo.bSubtractDark)
            {
                if (!clsGuiUtil.checkRunProcCancel(bw, e))
                {
                    return bRet;
                }

                arrLogMsg.Clear();
                sSend = "<cap>Dark File Averaging...\t<notvis>";
                bw.ReportProgress(0, sSend);

                // The helper gets null for its dark input and false for its parallel flag. The
                // averaging callbacks below instead pass a dark aggregate in.
                clsAveragingFunc cAve = new clsAveragingFunc(CLS_SETUP
                                                            , CLS_LOG
                                                            , m_cCategoryData
                                                            , m_stAveragingInfo
                                                            , null
                                                            , Flounder.fmMain.APPLICATION
                                                            , Flounder.fmMain.VERSION
                                                            , _iTotalLogicalProcessor
                                                            , false
                                                            , m_bDebug);

                cAve.DarkUnit = CLS_SETUP.DARK_UNIT;

                // A failed MakeDarkAggrData returns false with retDark still null and nothing
                // logged.
                if (!cAve.MakeDarkAggrData())
                {
                    return bRet;
                }

                // Clone keeps the dark aggregate usable after cAve is dropped on the next line;
                // the caller holds the only reference to the clone.
                retDark = cAve.DarkAggr.Clone();
                cAve = null;

                sSend = "<cap>Dark File Averaging...\t<notvis>";
                bw.ReportProgress(0, sSend);

                sLogMsg = "Dark File Averaging " + "...OK.";
                arrLogMsg.Add(sLogMsg);
                CLS_LOG.Write(arrLogMsg.ToArray(), true);
            }


            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Averages one process unit with its own clsAveragingFunc and is the body each
        /// funcAveragingIndiv iteration runs, possibly on several threads at once. It returns true
        /// when AveragingProcess succeeds. It also merges the unit's error items into _arrErrItems
        /// and applies the autorun bookkeeping.
        /// </summary>
        private bool parallelAverage(int iIndex, stAveragingProcess stAveProc, clsImgAggrPrj.clsImgAggr cDark, clsCategoryDataInfo cSample, bool bParallel)
        {
            ///<summary>
            /// 並列処理で
            /// 平均化を実施・ファイル書き出しを行う
            /// </summary>
            bool isSuccess = false;
            List<clsPlotParam> nowParam;
            try
            {
                nowParam = new List<clsPlotParam>();
                stErrItem[] arrErrItems = null;

                clsAveragingFunc cAve = new clsAveragingFunc(CLS_SETUP
                                                            , CLS_LOG
                                                            , m_cCategoryData
                                                            , m_stAveragingInfo
                                                            , cDark
                                                            , Flounder.fmMain.APPLICATION
                                                            , Flounder.fmMain.VERSION
                                                            , _iTotalLogicalProcessor
                                                            , bParallel
                                                            , m_bDebug);
                cAve.AveUnit = stAveProc;
                cAve.DarkUnit = CLS_SETUP.DARK_UNIT;
                bool bPlot = false;
                List<string> arrLogMsg = new List<string>();
                // AveragingProcess fills arrLogMsg and arrErrItems by reference. bParallel is
                // passed both here and to the constructor.
                if (cAve.AveragingProcess(cSample, bParallel, ref arrLogMsg, ref arrErrItems))
                {
                    if (arrErrItems != null)
                    {
                        if (arrErrItems.Length > 0)
                        {
                            // The lock serializes additions to the shared _arrErrItems, since
                            // several parallel iterations can reach this point together.
                            lock (_syncLock)
                            {
                                for (int iErr = 0; iErr < arrErrItems.Length; iErr++)
                                {
                                    // Looks for an entry with the same File, and only files not
                                    // yet listed are added. If the list holds a.tif and the unit
                                    // reports a.tif and b.tif, only b.tif is added, and a file
                                    // repeated within one report is added once.
                                    var matchIndex = _arrErrItems.Select((item, index) => new { Item = item, Index = index }).Where(ano => ano.Item.File == arrErrItems[iErr].File).Select(ano => ano.Index);
                                    List<int> itemindex = matchIndex.ToList();

                                    int iExistedIndex = -1;
                                    if (itemindex.Count == 0)
                                    {
                                        iExistedIndex = -1;
                                    }
                                    else
                                    {
                                        if (itemindex[0] < 0)
                                        {
                                            iExistedIndex = -1;
                                        }
                                        else
                                        {
                                            iExistedIndex = itemindex[0];
                                        }
                                    }
                                    if (iExistedIndex < 0)
                                    {
                                        _arrErrItems.Add(arrErrItems[iErr]);
                                    }
                                }
                            }

                        }
                    }

                    bPlot = true;

                    // The image aggregate is disposed only on the success path, after
                    // AveragingProcess has finished with it.
                    cAve.ImgAggr.Dispose();
                    cAve = null;

                    isSuccess = true;
                }
                else
                {
                    isSuccess = false;
                }


                // Under autorun, a successful Individual unit records its first file in
                // AUTORUN_PRCED_FILE, and a unit with an empty file list records nothing. Without
                // autorun, m_arrAutoAveFile is cleared for every unit.
                if (CLS_SETUP.AUTORUN_ON)
                {
                    if (bPlot)
                    {
                        if (stAveProc.emUnit.Equals(emProcessUnit.Individual))
                        {
                            if (stAveProc.arrFile.Length > 0)
                            {
                                CLS_SETUP.AUTORUN_PRCED_FILE.Add(stAveProc.arrFile[0]);
                            }
                        }
                    }
                }
                else
                {
                    m_arrAutoAveFile.Clear();
                }

                // Logs the messages AveragingProcess collected for this unit.
                CLS_LOG.HandleMessage(arrLogMsg.ToArray(), false, true, m_bDebug);
            }
            catch (System.Exception)
            {
            }


            // Exceptions above are swallowed, so the result is whatever isSuccess held when one
            // was thrown; a throw during logging after a successful average still returns true.
            return isSuccess;
        }

        /// <summary>
        /// Averages every Individual process unit, pairing arrProcess[i] with
        /// m_arrCategorySample[i] by position, so the sample list needs at least as many entries as
        /// ARR_PROCESS_UNIT_INDIV. The method returns false only after a cancellation. Its finished
        /// unit names end up sorted in _arrProcessedPlot.
        /// </summary>
        private bool funcAveragingIndiv(object sender, DoWorkEventArgs e, int iStartIndex, clsImgAggrPrj.clsImgAggr cDarkArr)
        {
            bool bRet = true;
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker bw = (BackgroundWorker)sender;
            string sSend = "";
            string sDebug = "";
            string sLog = "";
            string sUnit = "";

            List<string> arrLogMsg = new List<string>();

            stAveragingProcess[] arrProcess = null;
            // Both this array and cSample below are ToArray snapshots, so changes to the source
            // lists during the run do not affect it.
            arrProcess = CLS_SETUP.ARR_PROCESS_UNIT_INDIV.ToArray();
            sUnit = "Individual";

            int iMax = arrProcess.Length;
            int iPrc = 0;
            clsCategoryDataInfo[] cSample = m_arrCategorySample.ToArray();

            List<clsPlotParam> nowParam = new List<clsPlotParam>();

            SynchronizationContext mainUIContext = SynchronizationContext.Current;
            int iCounter = 0;

            // <max> is the unit count, matching the progress values below, which count units.
            sSend = "<max>" + iMax.ToString() + "\t<cap>Averaging " + sUnit + "...\t<vis>";
            bw.ReportProgress(0, sSend);
            // Units run in parallel when MaxParallelism is 0 (no limit, via -1) or above 1 (capped
            // at that value). A value of 1 or a negative value takes the serial loop.
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism > 1 || CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == 0)
            {
                System.Threading.Tasks.ParallelOptions optionParallel = new ParallelOptions();
                if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism > 1)
                {
                    optionParallel.MaxDegreeOfParallelism = CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism;
                }
                else if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == 0)
                {
                    optionParallel.MaxDegreeOfParallelism = -1;
                }
                stThreadPoolInfo cThreadPoolInfo = clsThreadInfoUtil.GetThreadPoolInfo();
                String strThreadPoolInfo = clsThreadInfoUtil.GetStrThreadPoolInfo(cThreadPoolInfo);
                System.Threading.Tasks.Parallel.For(0, arrProcess.Length
                                                    , optionParallel
                                                    , (i, loopState) =>
                                                    {

                                                        stAveragingProcess proc = arrProcess[i];
                                                        // Each iteration passes false as bParallel, so units
                                                        // run side by side while each unit's own averaging
                                                        // gets the non-parallel flag. The names of
                                                        // successful units go into _arrProcessedPlot under
                                                        // _syncLock.
                                                        if (parallelAverage(i, arrProcess[i], cDarkArr, cSample[i], false))
                                                        {
                                                            lock (_syncLock)
                                                            {
                                                                _arrProcessedPlot.Add(arrProcess[i].sProcessName);
                                                            }
                                                        }
                                                        // Cancellation is checked after each unit finishes;
                                                        // Break stops units with higher indices from
                                                        // starting.
                                                        if (!clsGuiUtil.checkRunProcCancel(bw, e))
                                                        {
                                                            bRet = false;
                                                            //閉じます
                                                            loopState.Break();
                                                        }
                                                        else
                                                        {
                                                            sSend = "<cap>Averaging " + sUnit + "...\t<vis>";
                                                            int count = iCounter + 1;
                                                            iCounter = count;
                                                            // Reports the running count of finished units, so
                                                            // the third unit to finish reports 3 whatever its
                                                            // index.
                                                            bw.ReportProgress(count, sSend);
                                                        }
                                                    });
            }
            else
            {

                for (int i = 0; i < arrProcess.Length; i++)
                {

                    // The serial loop checks before each unit and returns false at once, which
                    // also skips the sort at the end.
                    if (!clsGuiUtil.checkRunProcCancel(bw, e))
                    {
                        bRet = false;
                        return bRet;
                    }

                    stAveragingProcess proc = arrProcess[i];

                    if (parallelAverage(i, arrProcess[i], cDarkArr, cSample[i], false))
                    {
                        _arrProcessedPlot.Add(arrProcess[i].sProcessName);
                    }
                    sSend = "<cap>Averaging " + sUnit + "...\t<vis>";
                    // The serial branch reports the zero-based index after each unit, so with 5
                    // units the last report is 4 against a maximum of 5.
                    bw.ReportProgress(i, sSend);
                }
            }

            // Sorting with LogicalStringComparer makes the order of _arrProcessedPlot depend on
            // the names, not on which parallel iteration finished first; the list is replaced by
            // the sorted copy.
            string[] arrOrder = _arrProcessedPlot.ToArray();
            Array.Sort(arrOrder, new LogicalStringComparer());
            _arrProcessedPlot = new List<string>(arrOrder);
            return bRet;
        }

        /// <summary>
        /// Averages the Collect units one after another on the worker thread and refreshes the plot
        /// control after each success. Unit i uses m_arrCategorySample[i + iStartIndex], so with
        /// iStartIndex 2 unit 0 reads sample 2, and the list must reach index iStartIndex + unit
        /// count - 1. A false result comes only from cancellation; a failed unit shows up as an NG
        /// log line.
        /// </summary>
        private bool funcAveragingCollect(object sender, DoWorkEventArgs e, int iStartIndex, clsImgAggrPrj.clsImgAggr cDarkArr)
        {
            bool bRet = false;
            BackgroundWorker bw = (BackgroundWorker)sender;
            string sSend = "";
            string sLog = "";
            string sUnit = "";
            List<string> arrLogMsg = new List<string>();

            string sDebug = "";
            stAveragingProcess[] arrProcess = null;
            arrProcess = CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.ToArray();
            sUnit = "All";

            int iMax = arrProcess.Length;
            int iPrc = 0;
            // bParallel is false only when MaxParallelism is 0 and goes only to the constructor;
            // AveragingProcess below always receives true.
            bool bParallel = true;
            if (CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism == 0)
            {
                bParallel = false;
            }
            clsCategoryDataInfo[] cSample = m_arrCategorySample.ToArray();
            List<clsPlotParam> plotParam = new List<clsPlotParam>();

            sSend = "<max>" + iMax.ToString() + "\t<cap>Averaging " + sUnit + "...\t<vis>";
            bw.ReportProgress(0, sSend);
            for (int i = 0; i < iMax; i++)
            {
                // Cancellation is checked before each unit. Units already averaged stay listed in
                // _arrProcessedPlot when it returns false.
                if (!clsGuiUtil.checkRunProcCancel(bw, e))
                {
                    return bRet;
                }

                arrLogMsg.Clear();

                sSend = "<cap>Averaging " + sUnit + "...\t<vis>";
                bw.ReportProgress(i, sSend);
                sLog = "Averaging " + sUnit + " [" + arrProcess[i].sProcessName + "]";

                stAveragingProcess stUnitAveragingInfo = arrProcess[i];
                clsAveragingFunc cAve = new clsAveragingFunc(CLS_SETUP
                                                            , CLS_LOG
                                                            , m_cCategoryData
                                                            , m_stAveragingInfo
                                                            , cDarkArr
                                                            , Flounder.fmMain.APPLICATION
                                                            , Flounder.fmMain.VERSION
                                                            , _iTotalLogicalProcessor
                                                            , bParallel
                                                            , m_bDebug);
                cAve.AveUnit = stUnitAveragingInfo;
                cAve.DarkUnit = CLS_SETUP.DARK_UNIT;
                bool bPlot = false;
                List<string> arrOutputMsg = new List<string>();
                stErrItem[] arrErrItems = null;
                if (cAve.AveragingProcess(cSample[i + iStartIndex], true, ref arrOutputMsg, ref arrErrItems))
                {
                    arrLogMsg.AddRange(arrOutputMsg);
                    // Names are appended in unit order, so unlike the Individual path no sort is
                    // needed.
                    _arrProcessedPlot.Add(stUnitAveragingInfo.sProcessName);


                    if (arrErrItems != null)
                    {
                        if (arrErrItems.Length > 0)
                        {
                            lock (_syncLock)
                            {
                                int iErrCheckedcnt = 0;
                                // Same file-based merge as in parallelAverage: an error item is
                                // added only when no entry with its File is present yet.
                                for (int iErr = iErrCheckedcnt; iErr < arrErrItems.Length; iErr++)
                                {
                                    // エラー値が重複していないかをチェック
                                    var matchIndex = _arrErrItems.Select((item, index) => new { Item = item, Index = index }).Where(ano => ano.Item.File == arrErrItems[iErr].File).Select(ano => ano.Index);
                                    List<int> itemindex = matchIndex.ToList();

                                    int iExistedIndex = -1;
                                    if (itemindex.Count == 0)
                                    {
                                        iExistedIndex = -1;
                                    }
                                    else
                                    {
                                        if (itemindex[0] < 0)
                                        {
                                            iExistedIndex = -1;
                                        }
                                        else
                                        {
                                            iExistedIndex = itemindex[0];
                                        }
                                    }
                                    if (iExistedIndex < 0)
                                    {
                                        _arrErrItems.Add(arrErrItems[iErr]);
                                    }
                                }
                            }

                        }
                    }

                    string sOutMsg = "";
                    string sErrMsg = "";
                    bPlot = true;
                    // SetPlotFile gets the unit's process name and fills plotParam, sOutMsg and
                    // sErrMsg by reference. plotParam is declared outside the loop and shared by
                    // every unit.
                    uclPlt.SetPlotFile(stUnitAveragingInfo.sProcessName, ref plotParam, ref sOutMsg, ref sErrMsg);
                    // A non-empty error message resets the plot data before any new parameters are
                    // applied.
                    if (sErrMsg.Length > 0)
                    {
                        uclPlt.InitPlotData();
                    }

                    // Plot parameters are applied only when SetPlotFile produced at least one.
                    if (plotParam.Count > 0)
                    {
                        uclPlt.SetPlotDataParam(plotParam.ToArray());
                    }

                    // Excerpt parameters are refreshed only when the plot's excerpt value type is
                    // ImgAverage.
                    if (uclPlt.CheckExcerptValueType(emPlotType.ImgAverage))
                    {
                        uclPlt.SetExcerptPlotParam();
                    }
                    sLog += "...OK.";

                    // Disposal happens only on the success path, after the plot has been updated
                    // from the unit's output.
                    cAve.ImgAggr.Dispose();
                    cAve = null;
                }
                else
                {
                    sLog += "...NG.";
                    bRet = false;
                }

                arrLogMsg.Add(sLog);

                // Same autorun rule as in parallelAverage: record the first file of a plotted
                // Individual unit, or clear m_arrAutoAveFile when autorun is off.
                if (CLS_SETUP.AUTORUN_ON)
                {
                    if (bPlot)
                    {
                        if (stUnitAveragingInfo.emUnit.Equals(emProcessUnit.Individual))
                        {
                            if (stUnitAveragingInfo.arrFile.Length > 0)
                            {
                                CLS_SETUP.AUTORUN_PRCED_FILE.Add(stUnitAveragingInfo.arrFile[0]);
                            }
                        }
                    }
                }
                else
                {
                    m_arrAutoAveFile.Clear();
                }
            }

            // arrLogMsg is cleared at the start of each unit, so this call carries the messages
            // gathered for the last unit processed.
            CLS_LOG.HandleMessage(arrLogMsg.ToArray(), false, true, m_bDebug);

            bRet = true;
            return bRet;
        }

        #endregion
        #endregion 

    }
}
