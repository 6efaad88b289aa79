/*
 * Runs the autorun pipeline of the main form and the checks and helpers it relies on. AutoProcess
 * calls AutoAveraging, then AutoSubtract1 or AutoSubtract3 depending on the mode. In the Pick
 * modes it passes the collected output paths to the PointPickViewer process through m_cRemote,
 * then redraws the plot. funcAutoSubtract3 has a BackgroundWorker DoWork signature: it loads air,
 * cell and background data into m_cCategoryData, registers each sample, subtracts it, writes an
 * output file, and adds the output path to m_arrAutoSubFile for later sending. Counter files are
 * chosen by a 1-based number into m_arrCounterFile, which GetCounterFile and CheckEntryCounterFile
 * both validate. State moves between steps only through shared fields such as m_arrAutoAveFile,
 * m_arrAutoSubFile, m_arrAutoSubSampleErr and m_arrAutoSendFile.
 */
using RemoteTrance;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// Returns true only after every sample has been handled and the final progress report is
        /// sent. It returns false on an early stop: a failed average, empty air, cell or background
        /// data, a failed output write, or cancellation. Most of those paths also set ErrMsg and
        /// e.Cancel. Progress text is a tab-separated string of tagged segments that the worker's
        /// progress handler reads.
        /// </summary>
        private bool funcAutoSubtract3(object sender, DoWorkEventArgs e)
        {
            bool rt = false;
            this.ErrMsg = "";
            string sProcess = "";

            BackgroundWorker bw = (BackgroundWorker)sender;

            string sbuf = "";
            List<string> arrLogInfo = new List<string>();
            List<clsPlotParam> arrPlotParam = new List<clsPlotParam>();
            arrLogInfo.Clear();

            sProcess = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff") + " --> Subtraction Start";

            if (m_bDebug)
            {
            }

            try
            {
                // bCell is true only when a Cell condition exists and names a non-empty file. It
                // decides whether cell data is loaded here and whether funcCategoryAverageData is
                // asked to include the cell category.
                bool bCell = false;
                if (m_cAutoSubtract3Cond.Cell != null)
                {
                    if (m_cAutoSubtract3Cond.Cell.File.Length > 0)
                    {
                        bCell = true;
                    }
                }
                // Category averages must exist before channel indices and transmittances are read
                // from m_cCategoryData below. A failure ends the run with ErrMsg set and the
                // worker cancelled.
                if (!funcCategoryAverageData(sender,
                                             e,
                                             bCell,
                                             m_cAutoSubtract3Cond.CounterFile,
                                             m_cAutoSubtract3Cond.Facility,
                                             m_cAutoSubtract3Cond.ColCounter0,
                                             m_cAutoSubtract3Cond.ColCounter1))
                {
                    this.ErrMsg = string.Format("Failed to retrieve the category average data.");
                    e.Cancel = true;
                    return rt;
                }

                //bg
                clsSubtractCondition3Info cCond = new clsSubtractCondition3Info();
                clsSubtractFileInfo fileBackground = null;
                clsSubtractFileInfo fileCell = null;
                clsSubtractFileInfo fileAir = null;

                // The two facility column indices are reused for every transmittance and
                // output-result lookup in the rest of the method, for all categories.
                int iCh0 = m_cCategoryData.GetIndexToFacilityColName(m_cAutoSubtract3Cond.ColCounter0.Name);
                int iCh1 = m_cCategoryData.GetIndexToFacilityColName(m_cAutoSubtract3Cond.ColCounter1.Name);

                clsCategoryDataInfo tData = null;
                // Air loading has its own try. An exception here is only logged, and the run
                // continues without air. Air data that loads but is empty ends the whole run. Air
                // is read only when its file name is non-empty.
                try
                {
                    if (m_cAutoSubtract3Cond.Air.File.Length > 0)
                    {
                        // Airの読み込み
                        sbuf = "<cap>AirFile Loading...\t";
                        bw.ReportProgress(0, sbuf);
                        cCond.SetAir(m_cAutoSubtract3Cond.Air.File, m_cAutoSubtract3Cond.Air.Multi);
                        if (cCond.Air.Data.Length == 0)
                        {
                            this.ErrMsg = string.Format("No data in air file.");
                            cCond = null;
                            e.Cancel = true;
                            return rt;
                        }
                        fileAir = cCond.Air.Clone();
                        tData = m_cCategoryData.GetCategoryDataInfo(emFileCategory.Air);
                        // The image file list is copied into the category only when it has no
                        // files yet, so files already registered are kept. SetChCount then
                        // recomputes channel counts before the entry is stored back.
                        if (m_cCategoryData.AirData.FileCount == 0)
                        {
                            tData.SetFile(cCond.Air.ImageFiles);
                        }
                        tData = m_cCategoryData.SetChCount(tData);
                        m_cCategoryData.SetCategoryDataInfo(emFileCategory.Air, tData);
                    }
                }
                catch (Exception ex)
                {
                    string sErrMsg = string.Format("funcAutoSubtract3 AirFile Err: {0}", ex.Message);
                    CLS_LOG.HandleMessage(sErrMsg, false, true, m_bDebug);
                }

                // Cell exceptions are swallowed without logging. fileCell then stays null, and
                // every sample is later subtracted with UseCell false.
                try
                {
                    if (bCell)
                    {
                        // セルの読み込み
                        sbuf = "<cap>CellFile Loading...\t";
                        bw.ReportProgress(0, sbuf);
                        cCond.SetCell(m_cAutoSubtract3Cond.Cell.File, m_cAutoSubtract3Cond.Cell.Multi);
                        if (cCond.Cell.Data.Length == 0)
                        {
                            this.ErrMsg = string.Format("No data in cell file.");
                            cCond = null;
                            e.Cancel = true;
                            return rt;
                        }
                        fileCell = cCond.Cell.Clone();

                        tData = m_cCategoryData.GetCategoryDataInfo(emFileCategory.Cell);
                        if (m_cCategoryData.CellData.FileCount == 0)
                        {
                            tData.SetFile(cCond.Cell.ImageFiles);
                        }
                        tData = m_cCategoryData.SetChCount(tData);
                        m_cCategoryData.SetCategoryDataInfo(emFileCategory.Cell, tData);
                    }
                }
                catch (Exception) { }

                // Background is always loaded, and empty data ends the run. If this block throws,
                // fileBackground stays null. The first sample with a usable transmittance then
                // fails at its use, and the outer catch returns false.
                try
                {
                    // バックグラウンドの読み込み
                    sbuf = "<cap>BackgroundFile Loading...\t";
                    bw.ReportProgress(0, sbuf);
                    cCond.SetBackground(m_cAutoSubtract3Cond.Background.File, m_cAutoSubtract3Cond.Background.Multi);
                    if (cCond.Background.Data.Length == 0)
                    {
                        this.ErrMsg = string.Format("No data in background file.");
                        cCond = null;
                        e.Cancel = true;
                        return rt;
                    }

                    tData = m_cCategoryData.GetCategoryDataInfo(emFileCategory.Background);
                    if (m_cCategoryData.BackgroundData.FileCount == 0)
                    {
                        tData.SetFile(cCond.Background.ImageFiles);
                    }
                    tData = m_cCategoryData.SetChCount(tData);
                    m_cCategoryData.SetCategoryDataInfo(emFileCategory.Background, tData);

                    // Only the clone is kept. cCond is dropped after this point, and the air and
                    // cell clones taken earlier also outlive it.
                    fileBackground = cCond.Background.Clone();
                    cCond = null;
                }
                catch (Exception) { }

                // Stops here when the cancellation check reports a pending cancel. This is checked
                // before any sample work starts.
                if (!clsGuiUtil.checkRunProcCancel(bw, e))
                    return rt;

                // First pass over the samples: each .dat file that loads is registered as sample
                // category index ii. The entry is cloned from m_cAutorunBaseSample and given the
                // file's image and counter files. A load failure or exception leaves that index
                // unset without any message.
                for (int ii = 0; ii < m_cAutoSubtract3Cond.Samples.Length; ii++)
                {
                    if (!clsGuiUtil.checkRunProcCancel(bw, e))
                        return rt;
                    try
                    {
                        clsDatFile dFile = new clsDatFile();
                        if (dFile.LoadDatFile(m_cAutoSubtract3Cond.Samples[ii].File))
                        {
                            tData = m_cAutorunBaseSample.Clone();
                            tData.SetFile(dFile.ImageFiles);
                            tData.CounterFile = dFile.CounterFile;
                            tData = m_cCategoryData.SetChCount(tData);
                            m_cCategoryData.SetCategoryDataInfo(emFileCategory.Sample, tData, ii);
                        }
                    }
                    catch (Exception) { }
                }

                // サンプル
                sbuf = "<max>" + m_cAutoSubtract3Cond.Samples.Length.ToString()
                     + "\t<cap>Subtracting...\t<vis>";
                // Sets the progress maximum to the number of samples. Each sample later reports
                // its own index as the progress value.
                bw.ReportProgress(0, sbuf);

                // Cleared once per run; samples whose data counts differ are collected here, and
                // AutoSubtract3 shows them afterwards.
                this.m_arrAutoSubSampleErr.Clear();
                // Second pass: each sample is paired with an entry in m_arrCategorySample by
                // comparing file names without extension. The sample's File is compared with the
                // entry's first file, and the first equal name wins. For example, a sample file
                // S01.dat pairs with an entry whose Files[0] is also named S01. A sample with no
                // match is skipped silently.
                for (int ii = 0; ii < m_cAutoSubtract3Cond.Samples.Length; ii++)
                {
                    int iSample = -1;
                    string sSample = clsCommonUtil.getFileNameWithoutExtension(m_cAutoSubtract3Cond.Samples[ii].File);
                    for (int c = 0; c < m_arrCategorySample.Count; c++)
                    {
                        string sCate = clsCommonUtil.getFileNameWithoutExtension(m_arrCategorySample[c].Files[0]);
                        if (sSample.Equals(sCate))
                        {
                            iSample = c;
                            break;
                        }
                    }
                    if (iSample < 0)
                    {
                        continue;
                    }
                    string sFileTime = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");

                    // Subtraction runs only when the sample transmittance passes
                    // checkDoubleValueEnable. Otherwise ss stays null and only the cancel check
                    // and progress report run for this sample.
                    double transmittanceSample = m_cCategoryData.GetTransmittance(m_arrCategorySample[iSample], iCh0, iCh1);
                    clsSubtract3Func ss = null;
                    if (clsCommonUtil.checkDoubleValueEnable(transmittanceSample))
                    {
                        // The subtractor takes the conversion factor type and factor from the run
                        // conditions. Its output type comes from the loaded background.
                        ss = new clsSubtract3Func(m_cAutoSubtract3Cond.ConversionFactorType, fileBackground.OutputType, m_cAutoSubtract3Cond.ConversionFactor);
                        ss.Background = fileBackground.Clone();
                        if (bCell && fileCell != null)
                        {
                            ss.Cell = fileCell.Clone();
                        }
                        ss.TransmittanceBack = m_cCategoryData.GetTransmittance(emFileCategory.Background, iCh0, iCh1);

                        // UseCell follows only whether a cell clone exists, so it matches whether
                        // the cell load above succeeded. Without a cell, TransmittanceCell is set
                        // to 0.0.
                        if (fileCell != null)
                        {
                            ss.UseCell = true;
                            ss.Cell = fileCell.Clone();
                            ss.TransmittanceCell = m_cCategoryData.GetTransmittance(emFileCategory.Cell, iCh0, iCh1);
                        }
                        else
                        {
                            ss.UseCell = false;
                            ss.TransmittanceCell = 0.0;
                        }

                        // The sample is subtracted from its file, concentration and multiplier
                        // with its own transmittance. The result is then read from ss.Data and
                        // ss.Sample.
                        if (ss.SubtractSample(m_cAutoSubtract3Cond.Samples[ii].File,
                                              m_cAutoSubtract3Cond.Samples[ii].Conc,
                                              m_cAutoSubtract3Cond.Samples[ii].Multi,
                                              transmittanceSample))
                        {
                            // A data-count mismatch is detected by comparing exact message text,
                            // so the check only works while clsSubtract3Func reports this exact
                            // string. A mismatch makes SubtractSample return false, and the
                            // failure path records the sample as an error; no output is written.
                            if (ss.ErrMsg.Equals("The number of data is different."))
                            {
                                m_arrAutoSubSampleErr.Add(m_cAutoSubtract3Cond.Samples[ii].File);
                            }
                            else
                            {
                                // The writer records the conditions of each category. Cell and
                                // background pass -1.0 as concentration; only the sample passes
                                // its real Conc. The Cell condition is recorded whenever one is
                                // configured, even if its file name is empty.
                                clsOutputSubtract3 outF = new clsOutputSubtract3(this.AppName, this.Version);
                                if (m_cAutoSubtract3Cond.Cell != null)
                                {
                                    outF.SetCategoryCondition(emFileCategory.Cell,
                                                              m_cAutoSubtract3Cond.Cell.File,
                                                              m_cAutoSubtract3Cond.Cell.Multi,
                                                              -1.0);
                                }
                                outF.SetCategoryCondition(emFileCategory.Background,
                                                          m_cAutoSubtract3Cond.Background.File,
                                                          m_cAutoSubtract3Cond.Background.Multi,
                                                          -1.0);
                                outF.SetCategoryCondition(emFileCategory.Sample,
                                                           m_cAutoSubtract3Cond.Samples[ii].File,
                                                           m_cAutoSubtract3Cond.Samples[ii].Multi,
                                                           m_cAutoSubtract3Cond.Samples[ii].Conc);
                                // The output location is derived from the configured Output
                                // setting together with this sample's file.
                                outF.SetOutputFile(m_cAutoSubtract3Cond.Output, m_cAutoSubtract3Cond.Samples[ii].File);

                                outF.ConversionFactor = m_cAutoSubtract3Cond.ConversionFactor;
                                outF.ConversionFactorType = m_cAutoSubtract3Cond.ConversionFactorType;
                                // Falls back to the value -1 cast to emOutputType when
                                // SubtractSample left Sample null.
                                emOutputType otype = (emOutputType)(-1);
                                if (ss.Sample != null)
                                {
                                    otype = ss.Sample.OutputType;
                                }
                                outF.OutputType = otype;
                                outF.SetData(ss.Data);

                                outF.SetFacilityInfo(m_cAutoSubtract3Cond.Facility.Id,
                                                     m_cAutoSubtract3Cond.Facility.Name);
                                outF.SetColInfo(true, m_cAutoSubtract3Cond.ColCounter0.Id, m_cAutoSubtract3Cond.ColCounter0.Name);
                                outF.SetColInfo(false, m_cAutoSubtract3Cond.ColCounter1.Id, m_cAutoSubtract3Cond.ColCounter1.Name);

                                // Dark, Air and Background results are always written, and Cell
                                // only when bCell is set. The sample result is taken from the
                                // matched category entry iSample but stored under index ii. The
                                // two can differ when m_arrCategorySample is ordered differently
                                // from Samples.
                                stCategoryOutputResult stRes = m_cCategoryData.GetOutputCategoryResult(emFileCategory.Dark, iCh0, iCh1);
                                outF.SetOutputCategoryResult(emFileCategory.Dark, stRes);
                                stRes = m_cCategoryData.GetOutputCategoryResult(emFileCategory.Air, iCh0, iCh1);
                                outF.SetOutputCategoryResult(emFileCategory.Air, stRes);
                                outF.TransmittanceAir = m_cCategoryData.GetTransmittance(emFileCategory.Air, iCh0, iCh1);

                                if (bCell)
                                {
                                    stRes = m_cCategoryData.GetOutputCategoryResult(emFileCategory.Cell, iCh0, iCh1);
                                    outF.SetOutputCategoryResult(emFileCategory.Cell, stRes);
                                    outF.TransmittanceCell = m_cCategoryData.GetTransmittance(emFileCategory.Cell, iCh0, iCh1);
                                }
                                stRes = m_cCategoryData.GetOutputCategoryResult(emFileCategory.Background, iCh0, iCh1);
                                outF.SetOutputCategoryResult(emFileCategory.Background, stRes);
                                outF.TransmittanceBackground = m_cCategoryData.GetTransmittance(emFileCategory.Background, iCh0, iCh1);
                                stRes = m_cCategoryData.GetOutputCategoryResult(m_arrCategorySample[iSample], iCh0, iCh1);
                                outF.SetOutputCategoryResult(emFileCategory.Sample, stRes, ii);
                                outF.TransmittanceSample = m_cCategoryData.GetTransmittance(m_arrCategorySample[iSample], iCh0, iCh1);

                                // A failed write stops the whole run, not just this sample. Later
                                // samples are not processed, and the file name is kept for the
                                // error text before outF is released.
                                bool bRes = outF.OutputData();
                                string sOutputFileName = outF.OutputFileName;
                                outF = null;
                                if (!bRes)
                                {
                                    this.ErrMsg = string.Format("Failed to output.[{0}]", sOutputFileName);
                                    e.Cancel = true;
                                    return rt;
                                }

                                string sErr = "";
                                string sName = "";
                                // In autorun mode each sample's Output path is recorded once.
                                // IndexOf skips duplicates, so two samples sharing an Output add
                                // one entry. AutoProcess sends this list to the viewer in the
                                // Subtract3 pick mode.
                                if (CLS_SETUP.AUTORUN_ON)
                                {
                                    int idx = -1;
                                    if (m_arrAutoSubFile.Count > 0)
                                    {
                                        idx = Array.IndexOf(m_arrAutoSubFile.ToArray(), m_cAutoSubtract3Cond.Samples[ii].Output);
                                    }
                                    if (idx < 0)
                                    {
                                        m_arrAutoSubFile.Add(m_cAutoSubtract3Cond.Samples[ii].Output);
                                    }
                                }

                                // Loads the written file into the plot control. An error message
                                // resets plot data, any returned parameters are applied, and
                                // excerpt parameters are refreshed when the subtract plot type
                                // calls for them. arrPlotParam is shared across samples and is not
                                // cleared between them.
                                uclPlt.SetPlotFile(m_cAutoSubtract3Cond.Samples[ii].Output, ref arrPlotParam, ref sName, ref sErr);
                                if (sErr.Length > 0)
                                {
                                    uclPlt.InitPlotData();
                                }
                                if (arrPlotParam.Count > 0)
                                {
                                    uclPlt.SetPlotDataParam(arrPlotParam.ToArray());
                                }

                                if (uclPlt.CheckExcerptValueType(emPlotType.Subtract))
                                {
                                    uclPlt.SetExcerptPlotParam();
                                }
                            }
                        }
                        else
                        {
                            if (ss.ErrMsg.Equals("The number of data is different."))
                            {
                                m_arrAutoSubSampleErr.Add(m_cAutoSubtract3Cond.Samples[ii].File);
                            }
                        }
                    }

                    // Cancellation is checked after every sample, whether or not it was
                    // subtracted. The progress value is the sample's index.
                    if (!clsGuiUtil.checkRunProcCancel(bw, e))
                        return rt;
                    sbuf = "<cap>Subtracting...\t<vis>";
                    bw.ReportProgress(ii, sbuf);
                    ss = null;
                }
                // A fresh empty list replaces the matched sample entries, so names from this run
                // cannot pair with samples of the next run.
                this.m_arrCategorySample = new List<clsCategoryDataInfo>();

                // 全プロセス完了
                sbuf = "<cap>All Complete!";
                bw.ReportProgress(m_cAutoSubtract3Cond.Samples.Length, sbuf);
                Thread.Sleep(250);
                fileBackground = null;
                rt = true;
            }
            catch (Exception ex)
            {
                // An unexpected exception shows a message box with the message and stack trace. rt
                // stays false, but e.Cancel is not set on this path.
                clsCommonUtil.showMsg(string.Format("funcAutoSubtract3 Err: {0}\r\nStackTrace: {1}", ex.Message, ex.StackTrace));
            }
            return rt;
        }

        // Add ver1.5.7 autorun
        private List<string> GetDatAveFileList(clsAverageSpecification ave)
        {
            // Returns the FileName of every AveItem in list order. Duplicates are kept, and an
            // empty AveItem list gives an empty list.
            List<string> arr = new List<string>();
            arr.Clear();
            for (int c = 0; c < ave.AveItem.Count; c++)
            {
                string sFile = ave.AveItem[c].FileName;
                arr.Add(sFile);
            }
            return arr;
        }
        // --- add ver1.5.7 autorun

        // --- add ver1.5.6(I)
        /// <summary>
        /// 終了処理の実行可否判定処理
        /// </summary>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool CheckRunProcCancel(BackgroundWorker bw, DoWorkEventArgs e)
        {
            // Returns true when work may continue. When a cancel is pending it sets e.Cancel and
            // returns false, so callers return at once on false.
            bool rt = false;

            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                rt = true;
            }

            return rt;
        }
        // --- add ver1.5.6(I)

        // --- add ver1.5.6(K)
        /// <summary>
        /// ファイルの監視設定
        /// </summary>
        private void SetFileWatcher(bool start)
        {
        }
        // --- add ver1.5.6(K)
        #region ver1.5.8 クロスサーティフィケーション

        /// <summary>
        /// 指定した濃度、体積より、φを算出します。
        /// </summary>
        /// <param name="dC"></param>
        /// <param name="dV"></param>
        /// <returns></returns>
        private double GetPhi(double dC, double dV)
        {
            double rt = 0;

            if (dC == 0 || dV == 0)
                return rt;

            // phi is 1 minus C·V/1000; for example C=2 and V=50 give 1 − 100/1000 = 0.9. A zero C
            // or V returns 0 instead of 1. Large products can make the result negative, for
            // example C=20 and V=100 give −1.0.
            rt = 1 - (dC * dV) / 1000;

            return rt;
        }

        #endregion

        #region ver1.5.8(A) 体積マッチ 関数

        /// <summary>
        /// 数値を設定
        /// 色を設定
        /// 再描画
        /// </summary>
        /// <param name="dMatch"></param>
        /// <param name="dDef"></param>
        private void SetMatch(double dMatch, bool dDef)
        {
            // ラベル色 数値変更
            lblCalMatch_SetText(dMatch, dDef);

            // Pic色 変更
            pbxCalMatch_SetColor(dMatch, dDef);

            // 更新
            pnlRefine.Refresh();
        }

        #endregion

        // --- add ver1.6.0 Linkage

        #region ver1.6.0 FileServerとの連携

        /// <summary>
        /// FileServerとの連携処理において発生したエラー処理
        /// </summary>
        /// <param name="sErrs"></param>
        private void LinkageErrorHandling(string[] sErrs)
        {
            int ii = 0;
            while (ii < sErrs.Length)
            {
                ii++;
            }

            // ログ出力
            if (CLS_LOG.LogMode)
            {
                // All messages are written in one call, and only when the log mode is on. With
                // logging off nothing is recorded.
                CLS_LOG.Write(sErrs, true);
            }
        }

        #endregion

        // --- add ver1.5.7 Autorun
        #region PointPickViewer.EX プロセス関連

        /// <summary>
        /// PointPickViewer プロセス起動
        /// </summary>
        private void StartPointPickViewer()
        {
            // The viewer executable is expected in the application's startup folder, with a path
            // separator ensured at the end of the folder.
            string path = clsCommonUtil.chkPathEnd(Application.StartupPath);
            string exe = path + APP_POINTPICKVIEWER;
            // The window position is fixed: the x value reuses POINTPICKVIEWER_INTERVAL and y is
            // 50.
            Point p = new Point(POINTPICKVIEWER_INTERVAL, 50);   // 位置(PointPick Viewerは1paramsになった為、前回の位置は使用しない)
            string sPid = DEF_STR;
            string sUri = DEF_STR;

            // When the server process is already running nothing is done, and the PID and URI
            // labels keep their current text.
            if (m_cRemote.CheckServerExe())
            {
                // 起動済み
            }
            else
            {
                // The monitor key is generated once and then reused, so every start within this
                // form instance uses the same process name.
                if (m_sMonitorKey.Length == 0)
                {
                    m_sMonitorKey = clsCommonUtil.generatePassword(5);
                }

                // ファイルの存在確認
                if (clsCommonUtil.chkFileExists(exe))
                {
                    string process = "PointPick_" + m_sMonitorKey;
                    string marshal = POINTPICKVIEWER_MARSHAL;

                    // Server start and client channel setup run one after the other. The channel
                    // is attempted even when the server start reports failure. Each result fills
                    // its own label, and DEF_STR stays on a failed one.
                    bool bS = m_cRemote.StartServerExe(exe, true, p, m_iPid, process, marshal, POINTPICKVIEWER_INTERVAL, this.m_bDebug);
                    bool bC = m_cRemote.StartClientChannel(process, marshal);
                    if (bS)
                    {
                        sPid = m_cRemote.ServerPid.ToString();
                        List<string> arrLog = new List<string>();
                        arrLog.Add("--> PointPickViewer Start");
                        arrLog.Add(" - Process: " + process);
                        arrLog.Add(" - Marshal: " + marshal);
                        CLS_LOG.HandleMessage(arrLog.ToArray(), false, true, m_bDebug);
                    }
                    if(bC)
                    {
                        sUri = m_cRemote.Client.ProcessUri;
                    }

                    // Labels are updated whenever the executable exists, showing DEF_STR for
                    // whichever part failed.
                    lblAutoPid.Text = sPid;
                    lblAutoUri.Text = sUri;
                }
                else
                {
                    // エラー 起動せず
                    string sMsg = "PointPickView don't started.";
                    List<string> arrMsg = new List<string>();
                    arrMsg.Add(sMsg);
                    sMsg = "- Path: " + exe;
                    arrMsg.Add(sMsg);
                    CLS_LOG.HandleMessage(arrMsg.ToArray(), true, true, m_bDebug);
                }
            }
        }

        /// <summary>
        /// 外部アプリへコマンド送信
        /// </summary>
        /// <param name="bStart"></param>
        private void MonitorPointPick(bool bStart)
        {
            // Does nothing when there is no remote object or its server process is not running.
            // The command is StartMonitoring for true and QuitMonitoring for false, and a failed
            // send is only logged.
            emRemoteTraceCommand command = (emRemoteTraceCommand)(-1);
            if (m_cRemote != null)
            {
                if (m_cRemote.CheckServerExe())
                {
                    if (bStart)
                    {
                        command = emRemoteTraceCommand.StartMonitoring;
                    }
                    else
                    {
                        command = emRemoteTraceCommand.QuitMonitoring;
                    }

                    if (!m_cRemote.SendCommand(command))
                    {
                        CLS_LOG.HandleMessage("MonitorPointPick Err: " + m_cRemote.ErrMsg, false, true, m_bDebug);
                    }
                }
            }
        }
        #endregion PointPickViewer.EX プロセス関連

        #region Autorun関連
        /// <summary>
        /// 今回Autorunで処理されたファイル名の渡し処理(ファイル名のみ)
        /// </summary>
        /// <param name="arrStProcess"></param>
        /// <returns></returns>
        private string[] SetProcessedFileName(stAveragingProcess[] arrStProcess)
        {
            // Returns each distinct sProcessName in first-seen order; for example process names A,
            // B, A give [A, B]. Each lookup copies the list to an array, so cost grows with the
            // square of the input size.
            List<string> arr = new List<string>();

            for (int ii = 0; ii < arrStProcess.Length; ii++)
            {
                int idx = -1;
                if (arr.Count > 0)
                {
                    idx = Array.IndexOf(arr.ToArray(), arrStProcess[ii].sProcessName);
                }
                if (idx < 0)
                {
                    arr.Add(arrStProcess[ii].sProcessName);
                }
            }

            return arr.ToArray(); 
        }

        /// <summary>
        /// 今回Autorunで処理されたファイル名の渡し処理(各処理で処理に成功したファイルのみ)
        /// </summary>
        /// <param name="arrStProcess"></param>
        /// <param name="arrSuccess"></param>
        /// <returns></returns>
        private string[] SetProcessedFileNameToAutorun(stAveragingProcess[] arrStProcess, string[] arrSuccess)
        {
            // Keeps the distinct process names only of entries whose first file appears in
            // arrSuccess. An entry with an empty arrFile throws. The catch then shows the message
            // and returns the names gathered so far.
            List<string> arr = new List<string>();

            try
            {
                for (int ii = 0; ii < arrStProcess.Length; ii++)
                {
                    int idx = -1;

                    idx = Array.IndexOf(arrSuccess, arrStProcess[ii].arrFile[0]);
                    if (idx < 0)
                        continue;

                    idx = -1;
                    if (arr.Count > 0)
                    {
                        idx = Array.IndexOf(arr.ToArray(), arrStProcess[ii].sProcessName);
                    }
                    if (idx < 0)
                    {
                        arr.Add(arrStProcess[ii].sProcessName);
                    }
                }
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(ex.Message);
                return arr.ToArray();
            }

            return arr.ToArray();
        }

        /// <summary>
        /// 受け取ったsendデータを一時格納用のresultに格納
        /// </summary>
        /// <param name="arrFile"></param>
        /// <returns></returns>
        private bool SetSendFile(string[] arrFile)
        {
            // Appends to m_arrAutoSendFile without clearing it, so the send list grows across
            // calls. Returns false and adds nothing for an empty array.
            bool rt = false;
            if (arrFile.Length != 0)
            {
                m_arrAutoSendFile.AddRange(arrFile);
                rt = true;
            }
            return rt;
        }

        /// <summary>
        /// Autorun-modeによる一連の処理
        /// </summary>
        /// <returns></returns>
        private bool AutoProcess()
        {
            // Averaging always runs first. Subtraction runs only if averaging succeeded, and the
            // mode picks the subtraction version. The average-only modes keep bRes from averaging.
            bool rt = false;
            bool bRes = false;
            string sProcess = "";
            string sRes = "";

            // アベレージング
            bRes = AutoAveraging();
            if (bRes)
            {
                switch (m_stAutorunInfo.emMode)
                {
                    case emAutorunMode.NoPickAverage:
                    case emAutorunMode.PickAverage:
                        break;
                    case emAutorunMode.NoPickSubtract1:
                    case emAutorunMode.PickSubtract1:
                        // 差し引き処理_Ver1
                        bRes = AutoSubtract1();
                        break;
                    case emAutorunMode.NoPickSubtract3:
                    case emAutorunMode.PickSubtract3:
                        // 差し引き処理_Ver3
                        bRes = AutoSubtract3();
                        break;
                }
            }
            
            // From here on, bRes carries the failure of either averaging or subtraction. A failure
            // in either goes to the else branch, which stops autorun.
            if (bRes)
            {
                if (m_stAutorunInfo.emMode.Equals(emAutorunMode.PickAverage)
                 || m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract1)
                 || m_stAutorunInfo.emMode.Equals(emAutorunMode.PickSubtract3))
                {
                    //// PointPickViewer連携
                    bool bSend = false;
                    switch (m_stAutorunInfo.emMode)
                    {
                        case emAutorunMode.PickAverage:
                            bSend = SetSendFile(m_arrAutoAveFile.ToArray());
                            break;
                        case emAutorunMode.PickSubtract1:
                            bSend = SetSendFile(m_arrAutoSubFile.ToArray());
                            break;
                        case emAutorunMode.PickSubtract3:
                            bSend = SetSendFile(m_arrAutoSubFile.ToArray());
                            break;
                    }
                    // Data is sent only when the mode's file list was non-empty. A failed send is
                    // logged, but rt is still true and the plot is still redrawn. This is because
                    // the success branch was already entered.
                    if (bSend)
                    {
                        bRes = m_cRemote.SendDataCommand(m_stAutorunInfo.dPoint, m_arrAutoSendFile.ToArray());
                        if (bRes)
                        {
                            // The URI label is filled here only if it still holds the default, as
                            // when the channel was not ready when the viewer started.
                            if (this.lblAutoUri.Text.Equals(DEF_STR))
                            {
                                string sUri = this.m_cRemote.Client.ProcessUri;
                                lblAutoUri.Text = sUri;
                            }
                        }
                        else
                        {
                            CLS_LOG.HandleMessage(this.m_cRemote.ErrMsg, false, true, m_bDebug);
                        }
                    }
                }
                uclPlt.SetPlotColor();
                uclPlt.DrawPlotFileList(this.uclPlt.PlotTabSelectIndex, true);

                sProcess = "Waiting...";
                sRes = "[Autorun-mode] " + sProcess;
                SetStatuslbl(sRes);
                SetAutoStatus(sProcess);
                rt = true;
            }
            else
            {
                // Stopping clears the processing flag, stops tmAuto and forgets the processed
                // files. Autorun stays stopped until something outside this method restarts it.
                CLS_SETUP.AUTORUN_PRC_FLG = false;
                tmAuto.Stop();
                CLS_SETUP.AUTORUN_PRCED_FILE.Clear();

                sProcess = "Stop.";
                sRes = "[Autorun-mode] " + sProcess;
                CLS_LOG.WriteOneLine("<<-- Autorun-mode stop.", true);
                SetStatuslbl(sRes);
                SetAutoStatus(sProcess);
                rt = false;
            }
            return rt;
        }

        /// <summary>
        /// Autorun用処理_Averaging
        /// 文字処理を他メソッドにする為、1つ呼び出しているメリットが無い
        /// 他の処理が増えた時に移動させれば良い
        /// </summary>
        /// <returns></returns>
        private bool AutoAveraging()
        {
            // Status reads Done or Interrupted depending on prcAveraging's result. Both outcomes
            // still post the information lists below.
            bool rt = false;
            string sProcess = "";
            string sRes = "";

            sProcess = "Averaging...";
            sRes = "[Autorun-mode] " + sProcess;
            SetStatuslbl(sRes);
            SetAutoStatus(sProcess);

            // Cleared before averaging, so subtraction and sending see only the averaging outputs
            // of this run.
            m_arrAutoAveFile.Clear();
            rt = prcAveraging();

            if (rt)
            {
                sProcess = "Averaging ...Done.";
            }
            else
            {
                sProcess = "Averaging ...Interrupted.";
            }

            if (CLS_SETUP.ARR_NO_STANDARD_INFO != null)
            {
                SetInformation(emInformationMode.CounterFile, "", CLS_SETUP.ARR_NO_STANDARD_INFO.ToArray());
            }

            // Only DenominatorNegative errors are gathered. Their file names are sorted with
            // LogicalStringComparer before being shown.
            if (_arrErrItems.Count > 0)
            {
                List<string> arr = new List<string>();

                for (int i = 0; i < _arrErrItems.Count; i++)
                {
                    stErrItem item1 = _arrErrItems[i];
                    if (item1.ErrType.Equals(emInformationMode.DenominatorNegative))
                    {
                        arr.Add(_arrErrItems[i].File);
                    }
                }
                string[] arrTemp = arr.OrderBy(f => f, new LogicalStringComparer()).ToArray();
                arr = new List<string>();
                arr.AddRange(arrTemp);

                SetInformation(emInformationMode.DenominatorNegative, "", arr.ToArray());
            }

            sRes = "[Autorun-mode] " + sProcess;
            SetStatusDone();
            SetAutoStatus(sProcess);

            return rt;
        }

        /// <summary>
        /// Autorun用処理 差し引き_Ver1
        /// </summary>
        /// <returns></returns>
        private bool AutoSubtract1()
        {
            bool rt = false;
            string sProcess = "";
            string sRes = "";

            sProcess = "Subtracting...";
            sRes = "[Autorun-mode] " + sProcess;
            SetStatuslbl(sRes);
            SetAutoStatus(sProcess);

            // Subtraction input is the list of averaging outputs of this run. m_arrAutoSubFile is
            // cleared first, so only this run's outputs are sent later.
            SetSubtraction1Data(m_arrAutoAveFile.ToArray());
            m_arrAutoSubFile.Clear();
            rt = prcAutoSubtract1();

            // The sample error list is shown whatever prcAutoSubtract1 returned. The status text
            // says Done even when rt is false.
            SetInformation(emInformationMode.Subtraction, "", m_arrAutoSubSampleErr.ToArray());

            sProcess = "Subtracting...Done.";
            sRes = "[Autorun-mode] " + sProcess;
            SetStatusDone();
            SetAutoStatus(sProcess);

            return rt;
        }

        /// <summary>
        /// Autorun用処理 差し引き_Ver3
        /// </summary>
        /// <returns></returns>
        private bool AutoSubtract3()
        {
            bool rt = false;
            string sProcess = "";
            string sRes = "";

            sProcess = "Subtracting...";
            sRes = "[Autorun-mode] " + sProcess;
            SetStatuslbl(sRes);
            SetAutoStatus(sProcess);

            // Mirrors AutoSubtract1 for version 3: the averaging outputs are fed in and the output
            // list is cleared. prcAutoSubtract3 then runs, and errors are posted regardless of its
            // result.
            SetSubtraction3Data(m_arrAutoAveFile.ToArray());
            m_arrAutoSubFile.Clear();
            rt = prcAutoSubtract3();

            SetInformation(emInformationMode.Subtraction, "", m_arrAutoSubSampleErr.ToArray());

            sProcess = "Subtracting...Done.";
            sRes = "[Autorun-mode] " + sProcess;
            SetStatusDone();
            SetAutoStatus(sProcess);

            return rt;
        }
        #endregion Autorun関連

        #region コンボボックスのDropDown関連
        /// <summary>
        /// 差し引き3のターゲット(コンボボックス)を再編成
        /// </summary>
        /// <param name="cmb"></param>
        /// <param name="cFacility"></param>
        private void cmbTarget_SetItem(ComboBox cmb, clsFacility cFacility)
        {
            // A null facility leaves the combo box untouched. Otherwise its items are replaced
            // with the Name of each counter file in order.
            if (cFacility != null)
            {
                clsGuiUtil.BeginUpdate(cmb);
                cmb.Items.Clear();
                for (int ii = 0; ii < cFacility.CounterFile.Count; ii++)
                {
                    if (this.InvokeRequired)
                    {
                        // Invoke blocks until the add finishes on the UI thread, so the captured
                        // loop variable ii still holds this iteration's value.
                        this.Invoke(new MethodInvoker(() => cmb.Items.Add(cFacility.CounterFile[ii].Name)));
                    }
                    else
                    {
                        cmb.Items.Add(cFacility.CounterFile[ii].Name);
                    }
                }
                clsGuiUtil.EndUpdate(cmb);
            }
        }

        /// <summary>
        /// アベレージングの呼み出し
        /// </summary>
        private void cmbAveMulti_SetItem()
        {
            // Refills the averaging combo box with the sName of each pixel-pitch entry, in array
            // order. Adds are marshalled to the UI thread when needed.
            clsGuiUtil.BeginUpdate(cmbAveMulti);
            cmbAveMulti.Items.Clear();
            for (int ii = 0; ii < m_stArrAvePixPitch.Length; ii++)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => cmbAveMulti.Items.Add(m_stArrAvePixPitch[ii].sName)));
                }
                else
                {
                    cmbAveMulti.Items.Add(m_stArrAvePixPitch[ii].sName);
                }
            }
            clsGuiUtil.EndUpdate(cmbAveMulti);
        }
        #endregion コンボボックスのDropDown関連関連

        #region チェック 関連

        /// <summary>
        /// Counterファイルの選択チェック
        /// </summary>
        /// <param name="sNo"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private string GetCounterFile(string sNo, ref string retErr)
        {
            // sNo is a 1-based choice into m_arrCounterFile; for example "2" selects
            // m_arrCounterFile[1]. A non-number, 0, a value above the count, or a path that does
            // not exist returns an empty string. In those cases retErr holds one error line.
            string rt = "";
            retErr = "";

            int iFile = -1;
            if (!Int32.TryParse(sNo, out iFile))
            {
                retErr += "- The selected file is invalid.\r\n";
                rt = "";
                return rt;
            }
            else
            {
                if (iFile == 0 || iFile > m_arrCounterFile.Count)
                {
                    retErr += "- The select file is invalid.\r\n";
                    rt = "";
                    return rt;
                }
                else
                {
                    iFile -= 1;
                    rt = m_arrCounterFile[iFile];
                    if (!clsCommonUtil.chkFileExists(rt))
                    {
                        retErr += "- Please select the counter file.\r\n";
                        rt = "";
                        return rt;
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// Dark計数値の選択チェック
        /// </summary>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckEntryDarkCountAverage(ref string retErr)
        {
            // Collects every problem rather than stopping at the first, so retErr may hold several
            // lines. An empty cell in column 3 of row 0 is not an error; an empty string there is.
            // dgvCategory must have at least one row.
            bool rt = false;
            retErr = "";

            string sbuf = "";

            rt = true;
            if (cmbNormCol.SelectedIndex == -1)
            {
                retErr += "- Please select the Normalize column.\r\n";
                rt = false;
            }
            if (m_cCategoryData.DarkData.FileCount == 0)
            {
                retErr += "- Please enter the dark file.\r\n";
                rt = false;
            }
            if (dgvCategory.Rows[0].Cells[3].Value == null)
            {
            }
            else
            {
                string sNo = dgvCategory.Rows[0].Cells[3].Value.ToString();
                if (sNo.Length == 0)
                {
                    retErr += "- Please select the counter file.\r\n";
                    rt = false;
                }
                else
                {
                    sbuf = "";
                    string sCounter = GetCounterFile(sNo, ref sbuf);
                    if (sCounter.Length == 0)
                    {
                        retErr += sbuf;
                        rt = false;
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// 流量計 Check
        /// Add Ver1.1.7
        /// </summary>
        /// <param name="cFacility"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckEntryCounterFile(clsFacility cFacility, string sNo, string sCheckFileName, ref string retErr)
        {
            // Uses the same 1-based rules as GetCounterFile, and an empty sNo is also an error.
            // The chosen file must also pass CheckCounterFileEntry for the facility. A null
            // facility always counts as invalid.
            bool rt = true;
            retErr = "";
            string sFile = "";
            int iFile = -1;
            if (sNo.Length > 0)
            {
                if (!Int32.TryParse(sNo, out iFile))
                {
                    retErr += "- The selected file is invalid [Dark CounterFile].\r\n";
                    rt = false;
                }
                else
                {
                    if (iFile == 0 || iFile > m_arrCounterFile.Count)
                    {
                        retErr += "- The selected file is invalid [Dark CounterFile].\r\n";
                        rt = false;
                    }
                    else
                    {
                        iFile -= 1;
                        sFile = m_arrCounterFile[iFile];
                        if (!clsCommonUtil.chkFileExists(sFile))
                        {
                            retErr += "- Please select the counter file [Dark CounterFile].\r\n";
                            rt = false;
                        }
                        else
                        {
                            bool bres = false;
                            if(cFacility != null)
                            {
                                bres = CheckCounterFileEntry(cFacility, sFile, sCheckFileName, false);
                            }
                            if (!bres)
                            {
                                retErr += "- The selected counter file is invalid [Dark CounterFile].\r\n";
                                rt = false;
                            }
                        }
                    }
                }
            }
            else
            {
                retErr += "- Please select the counter file [Dark CounterFile].\r\n";
                rt = false;
            }
            return rt;
        }

        #endregion

        #region 各値の格納 / 取得

        /// <summary>
        /// DarkファイルをList<string>に変換
        /// </summary>
        /// <param name="arrFiles"></param>
        /// <returns></returns>
        private List<string> SetListDarkFile(List<clsFileItem> arrFiles)
        {
            // Returns each item's FileName in the same order. Other fields of the items are
            // dropped.
            List<string> rt = new List<string>();
            rt.Clear();

            for (int ii = 0; ii < arrFiles.Count; ii++)
            {
                string sbuf = arrFiles[ii].FileName;
                rt.Add(sbuf);
            }

            return rt;
        }

        /// <summary>
        /// Rebuilds items from plain names. No is the zero-based index, padded by
        /// getDisitNumPadding with "0" to width 3.
        /// </summary>
        private List<clsFileItem> SetFilesDarkFile(List<string> arrFiles)
        {
            List<clsFileItem> rt = new List<clsFileItem>();
            rt.Clear();

            for (int ii = 0; ii < arrFiles.Count; ii++)
            {
                clsFileItem item = new clsFileItem();
                item.No = clsCommonUtil.getDisitNumPadding(ii.ToString(), "0", 3);
                item.FileName = arrFiles[ii];
                rt.Add(item);
            }
            return rt;
        }

        /// <summary>
        /// Darkファイル
        /// Averaging後、m_dDarkCountAverageに値を 格納
        /// </summary>
        /// <returns></returns>
        private bool GetDarkCountAverage()
        {
            // Always returns true. When the entry check fails, the default counter number and file
            // are stored for the dark category instead.
            string retErr = "";
            bool rt = false;
            m_dDarkCountAverage = 0.0;

            string sNo = _sDefAveDarkCounterNo;
            string sFile = _sDefAveDarkCounterFile;
            if (CheckEntryDarkCountAverage(ref retErr))
            {
                if (dgvCategory.Rows[0].Cells[3].Value != null)
                {
                    sNo = dgvCategory.Rows[0].Cells[3].Value.ToString();
                }
                // GetCounterFile resets retErr; the validation errors collected above are replaced
                // here and not reported.
                sFile = GetCounterFile(sNo, ref retErr);
            }
            else
            {
            }

            m_cCategoryData.SetCounterFile(emFileCategory.Dark, sNo, sFile);
            // Channel counts are computed only when the dark category has none yet, and existing
            // counts are left unchanged.
            if (m_cCategoryData.DarkData.CountCh == 0)
            {
                clsCategoryDataInfo cData = m_cCategoryData.GetCategoryDataInfo(emFileCategory.Dark);
                cData = m_cCategoryData.GetCategoryDataInfo(emFileCategory.Dark);
                cData = m_cCategoryData.SetChCount(cData);
                m_cCategoryData.SetCategoryDataInfo(emFileCategory.Dark, cData);
            }

            // 平均値
            double d = 0.0;
            string sNormCol = "";
            // The average is read for the selected normalize column. With no selection or an empty
            // name, m_dDarkCountAverage stays 0.0.
            if (cmbNormCol.SelectedItem != null)
            {
                sNormCol = cmbNormCol.SelectedItem.ToString();
                if (sNormCol.Length > 0)
                {
                    d = m_cCategoryData.DarkData.ChAve.GetCh(sNormCol).dCh;
                }
            }
            m_dDarkCountAverage = d;

            rt = true;

            return rt;
        }

        /// <summary>
        /// Refreshes the category grid first and then the image file list from the current category
        /// data.
        /// </summary>
        private void RecieveCategoryDataToControl()
        {
            dgvCategory_Set();
            lstImageFile_SetItem();
        }
        #endregion
    }
}
