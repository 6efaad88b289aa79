/*
 * Picks, from every loaded plot, the sample whose X value (Col1) is nearest a chosen point,
 * gathers those samples into m_cPointData and exports them; it also serves remote commands,
 * monitor mode and the form's lifetime events. Plot data lives in _cThread.PlotDatas.
 * EntryPlotFileList fills it from files, and ReceiveCommand hands remote file lists to _cThread
 * and stores the point in m_dPoint. SetPointData then builds m_cPointData through GetPointParam
 * and GetMainDataApproxmation. The output methods and ComfirmOutputData read m_cPointData, and a
 * successful data output is remembered in m_stLastOutput so the next save prompt can show it.
 * Remote commands that touch the UI are passed through Invoke, and the remaining methods keep
 * labels, grids and the status bar in step with this state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using RemoteTrance;
namespace PointPickViewer {
    public partial class fmMain : Form {
        /// <summary>
        /// 指定したポイントに最も近い値を取得
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="cPlot"></param>
        /// <returns></returns>
        clsData GetMainDataApproxmation(double dValue, clsPlotData cPlot) {
            // Linear scan over every sample of the plot, keeping the one whose Col1 is closest to
            // dValue; because the test is a strict greater-than, the first of several equally
            // close samples wins. Example: Col1 values 1.0, 2.0 and 3.0 with dValue 2.4 give
            // distances 1.4, 0.4 and 0.6, so the sample at 2.0 is returned. Col1 and Col2 are
            // copied into a fresh clsData instead of returning the array element itself.
            clsData clsRet = null;
            double dMin = double.MaxValue;
            double dCurrent = 0;
            clsData clsApprox = new clsData();

            //近い数字を求める
            for (int i = 0; i < cPlot.arrData.Length; i+=1) {
                dCurrent = Math.Abs(cPlot.arrData[i].Col1 - dValue);
                if (dMin > dCurrent) {
                    clsApprox.Col1 = cPlot.arrData[i].Col1;
                    clsApprox.Col2 = cPlot.arrData[i].Col2;
                    dMin = dCurrent;
                }
            }

            // If dMin is still double.MaxValue, no sample was taken, as with an empty array or
            // distances that are all NaN, and the method returns null.
            if (!dMin.Equals(double.MaxValue)) {
                clsRet = clsApprox;
            }
            return clsRet;
        }

        /// <summary>
        /// PointGraphデータを更新
        /// </summary>
        /// <param name="cData"></param>
        /// <returns></returns>
        clsPlotPointParam GetPointParam(clsPlotData cData) {
            // Copies the identifying and display fields of one plot and adds its sample nearest
            // the current pick point m_dPoint, so m_dPoint has to be set before the call; Data is
            // null when the plot gives no sample.
            clsPlotPointParam clsRet = new clsPlotPointParam();
            clsRet.Id = cData.Id;
            clsRet.OutputType = cData.OutputType;
            clsRet.FileName = cData.FileName;
            clsRet.PlotFlg = cData.PlotFlg;
            clsRet.PlotMode = cData.PlotMode;
            clsRet.Data = GetMainDataApproxmation(m_dPoint, cData);
            clsRet.Transmittance = cData.Transmittance;

            return clsRet;
        }

        /// <summary>
        /// X方向最少と最大取得
        /// </summary>
        /// <param name="retMin"></param>
        /// <param name="retMax"></param>
        /// <returns></returns>
        bool GetAllRangeX(ref double retMin, ref double retMax) {
            // Both outputs are reset to 0 first, so a false return leaves them at 0 rather than at
            // the caller's values.
            bool bRet = false;
            retMin = 0;
            retMax = 0;
            //仮に先頭でSliderRangeの設定を行う
            if (_cThread.PlotDatas.Length > 0 ) {
                if (_cThread.PlotDatas[0].arrData.Length > 0) {
                                   
                    // The range comes only from the first plot: the minimum from its first sample
                    // and the maximum from its last, each passed through getRoundNumeric with a
                    // different third argument, so it spans the data only when that plot runs from
                    // low to high Col1.
                    retMin = clsImgAggrPrj.clsCommonUtil.getRoundNumeric(_cThread.PlotDatas[0].arrData[0].Col1, 5, 2);
                    retMax = clsImgAggrPrj.clsCommonUtil.getRoundNumeric(_cThread.PlotDatas[0].arrData[_cThread.PlotDatas[0].arrData.Length - 1].Col1, 5, 1);
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// ファイル群をリストに取得する
        /// </summary>
        /// <param name="arrFile"></param>
        /// <returns></returns>
        bool EntryPlotFileList(string[] arrFile) {
            // Loads the files one by one on the UI thread and stops at the first file that fails
            // CheckEntryFile, then shows the check's message and returns false. A file that passes
            // the check but fails LoadPlotFile is simply left out. The progress bar and status
            // label are set up here and hidden again on both paths.
            string sMsg = "";
            bool bRet = true;
            List<clsPlotData> lstData = new List<clsPlotData>();
            lstData.Clear();

            clsPlotData[] arrLocalPlot = new clsPlotData[arrFile.Length];
            string sS = "File load ...";
            SetStatuslbl(sS);
            tsProgress_Set(arrFile.Length, 0);
            tsProgress_Visible(true);

            // Clears the previous pick results so they cannot be mixed with the new file set.
            m_cPointData.ClearData();
            ParallelOptions po = new ParallelOptions();
            po.MaxDegreeOfParallelism = 5;

            int iProgNow = 0;

            foreach (string sFile in arrFile) {
                sMsg = "";
                if (CheckEntryFile(sFile, ref sMsg)) {
                    sMsg = "";
                    clsPlotData clsLocalData = null;
                    clsImgAggrPrj.emOutputType emLocalOutputType = clsImgAggrPrj.emOutputType.UNKNOWN;

                    // Each file is loaded with the output type of the first plot already held, or
                    // UNKNOWN when none is held yet, so later files are read with the type of the
                    // first.
                    if (_cThread.PlotDatas.Length > 0) {
                        emLocalOutputType = _cThread.PlotDatas[0].OutputType;
                    }

                    bool bLocalAdd = false;
                    // Only the first five files processed get bLocalAdd true, because iProgNow
                    // counts every file handled so far (0 to 4 qualify).
                    if (iProgNow < 5) {
                        bLocalAdd = true;
                    }

                    if (LoadPlotFile(sFile, emLocalOutputType, bLocalAdd, ref clsLocalData, ref sMsg)) {
                        lstData.Add(clsLocalData);
                    }

                }
                else {
                    bRet = false;
                    break;
                }
                // DoEvents lets the form repaint the progress bar and respond between files, since
                // the whole loop runs on the UI thread.
                Application.DoEvents();
                iProgNow += 1;
                tsProgress_Update(iProgNow);
            }

            if (bRet) {
                tsProgress_Update(arrFile.Length);
                // The form's output type is set only once, from the first held plot, and kept on
                // later loads.
                if (m_emOutputType.Equals(clsImgAggrPrj.emOutputType.UNKNOWN)) {
                    m_emOutputType = _cThread.PlotDatas[0].OutputType;
                }
                SetMainPlotStdDiv();
                SetDataId();
                SetStatuslbl("");
                tsProgress_Visible(false);
            }
            else {
                clsImgAggrPrj.clsCommonUtil.showMsg(sMsg);
                SetStatuslbl("");
                tsProgress_Visible(false);
            }

            return bRet;
        }

        /// <summary>
        /// リモートデータ処理
        /// </summary>
        /// <param name="iCommand"></param>
        /// <param name="dPoint"></param>
        /// <param name="arrFile"></param>
        void ReceiveCommand(int iCommand, double dPoint, string[] arrFile) {
            // The raw integer is cast to emRemoteTraceCommand; values that match no handled case
            // fall to default and are ignored.
            switch ((emRemoteTraceCommand)iCommand) {
                case emRemoteTraceCommand.Show: //画面を表示する
                    Show();
                    break;
                case emRemoteTraceCommand.Exit: //画面を閉じる
                    RemoteFormClose();
                    break;
                case emRemoteTraceCommand.CommandInputData: //データ指示
                    // The file list goes to _cThread and the pick point is stored. Monitoring
                    // starts only when the draw timer is not already running, so repeated input
                    // does not restart the countdown that MonitorStart resets.
                    _cThread.ReceiveData( arrFile);
                    m_dPoint = dPoint;
                    if ( !tmDraw.Enabled) {
                        RemoteTimerStart();
                    }
                    break;
                case emRemoteTraceCommand.CommandOutputData:    //データ出力指示
                    RemoteDataOutput();
                    break;
                case emRemoteTraceCommand.CommandMonitorStart: //監視開始指示
                    RemoteTimerStart();
                    break;
                case emRemoteTraceCommand.CommandMonitorEnd:   //監視終了指示
                    RemoteTimerStop();
                    break;
                case emRemoteTraceCommand.CommandDrawEndOK:   //描画終了指示
                    RemoteDrawData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// リストにモニターフォルダからの指示を格納、ファイルがない場合の処理
        /// </summary>
        /// <returns></returns>
        string[] GetMonitorDirectry() {
            // Returns null when no monitor object exists, so a caller can get null as well as a
            // list.
            string[] arrRet = null;
            if (CLS_MONITOR != null) {
                arrRet = CLS_MONITOR.GetFileList();
            }
            return arrRet;
        }

        /// <summary>
        /// SetPointData データ処理の開始
        /// </summary>
        /// <returns></returns>
        bool SetPointData() {
            // Returns false without doing anything while both the current and entry points are 0,
            // which is the state before any point has been given.
            bool bRet = false;
            try {
                if (m_dPoint == 0 && m_dEntryPoint == 0) {  //初回はスルー
                    return bRet;
                }

                // A nonzero entry point overwrites m_dPoint; MonitorStop resets m_dEntryPoint to
                // 0, so afterwards m_dPoint is used as it stands.
                if (m_dEntryPoint != 0) {
                    m_dPoint = m_dEntryPoint;
                }
                   
                if (_cThread.PlotDatas.Length > 0) {
                    string sS = "PointPick plot ...";
                    SetStatuslbl(sS);
                    tsProgress_Set(_cThread.PlotDatas.Length, 0);
                    tsProgress_Visible(true);

                    // m_cPointData is rebuilt from scratch with one entry per plot in PlotDatas
                    // order, so entry i belongs to plot i, which is also file-list row i.
                    m_cPointData.ClearData();
                    for (int i = 0; i < _cThread.PlotDatas.Length; i+=1) {
                        clsPlotPointParam clsData = GetPointParam(_cThread.PlotDatas[i]);
                        if (clsData != null) {
                            m_cPointData.AddData(clsData);
                        }

                        // Progress is reported with the 0-based index inside the loop and with the
                        // full count after it, so the bar ends at its maximum.
                        tsProgress_Update(i);
                        Application.DoEvents();
                    }

                    tsProgress_Update(_cThread.PlotDatas.Length);

                    // トランスミッタンススイッチとTransmittanceパネルの更新

                    m_bTransmittanceEnable = CheckTransmittanceEnable();
                    // When transmittance becomes unavailable, the switch is both disabled and
                    // unchecked, so it cannot stay on for data without it.
                    lblTransmittance_SetVisible(m_bTransmittanceEnable);
                    ckbSwitchTransmittance.Enabled = m_bTransmittanceEnable;
                    if (!m_bTransmittanceEnable) {
                        ckbSwitchTransmittance.Checked = false;
                    }



                    SetStatuslbl("");
                    tsProgress_Visible(false);

                    // The point is shown in ntbPoint as a decimal. Any exception here or above
                    // lands in the catch, which shows the message and returns false.
                    ntbPoint.Value = (decimal)m_dPoint;
                    bRet = true;
                }
            }
            catch (Exception ex) {
                clsImgAggrPrj.clsCommonUtil.showMsg(string.Format("SetPointData err: {0}", ex.Message));
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// ステータスバー表示を中断にする
        /// </summary>
        public void SetStatusInterrupt() {
            // Appends a suffix to the last text set through SetStatuslbl, e.g. 'All data
            // outputting ...' becomes 'All data outputting ... interrupted.'.
            string sS = m_sStatusMsg + " interrupted.";
           
            tsStatus_SetText(sS);
        }

        /// <summary>
        /// ステータスバー表示を完了にする
        /// </summary>
        public void SetStatusDone() {
            // Works like SetStatusInterrupt with ' Done.' as the suffix; both build on
            // m_sStatusMsg, so SetStatuslbl has to run first to give them their base text.
            string sS = m_sStatusMsg + " Done.";
            tsStatus_SetText(sS);
            
        }

        /// <summary>
        /// ステータスバー表示を指定する
        /// </summary>
        /// <param name="sMsg"></param>
        public void SetStatuslbl(string sMsg = "") {
            // The text is kept in m_sStatusMsg so the Done and interrupted variants can extend it
            // later.
            m_sStatusMsg = sMsg;
            tsStatus_SetText(m_sStatusMsg);
        }

        /// <summary>
        /// 居住メモリを取得、表示する
        /// </summary>
        void SetTotalMem(string def = "") {
            // An empty def shows the figure from getMemoryInfo, otherwise def replaces it. Outside
            // debug mode the label is blanked afterwards, so it only shows text while m_bDebug is
            // true.
            tsMem.Text = "TotalMemory: ";
            if (def.Length == 0) {
                tsMem.Text += (clsImgAggrPrj.clsCommonUtil.getMemoryInfo() + " byte.");
            }
            else {
                tsMem.Text += def;
            }

            if (!m_bDebug) {
                tsMem.Text = "";
            }
        }

        /// <summary>
        /// コマンドタイプを文字列にして返す
        /// </summary>
        /// <param name="iCommand"></param>
        /// <returns></returns>
        string GetCommandString(int iCommand) {
            // Casting an int to an enum in C# does not check the value, and ToString of an
            // undefined value gives its number, so for example 99 yields '99' rather than
            // 'Unknown'.
            string sRet = "Unknown";
            emRemoteTraceCommand emTemp = emRemoteTraceCommand.UNKNOWN;
            try {
                emTemp = (emRemoteTraceCommand)iCommand;
                sRet = emTemp.ToString();
            }
            catch (Exception ex) {
                Console.WriteLine("Err: fGetCommandString " + ex.Message);
            }
            return sRet;
        }

        /// <summary>
        /// フォームイメージを保存する
        /// </summary>
        /// <param name="c"></param>
        /// <param name="file"></param>
        void SaveControlImage(Control c, string file) {
            // Captures the control with DrawToBitmap at its current size, copies the image onto a
            // white background of the same size, and saves it in the format chosen from the file
            // extension. Extension matching is case-sensitive, and anything other than .jpg, .png
            // or .bmp keeps the JPEG default.
            int imgW = c.Size.Width;
            int imgH = c.Size.Height;
            int setW = 0;
            int setH = 0;


            ImageFormat emFormat = ImageFormat.Jpeg;
            string sEx = clsImgAggrPrj.clsCommonUtil.getFileExtension(file);
            if (sEx.Equals(".jpg")) {
                emFormat = ImageFormat.Jpeg;
            }
            else if (sEx.Equals(".png")) {
                emFormat = ImageFormat.Png;
            }
            else if (sEx.Equals(".bmp")) {
                emFormat = ImageFormat.Bmp;
            }


            //コントロールのイメージ取得
            Bitmap bm = new Bitmap(imgW, imgH);
            c.DrawToBitmap(bm, new Rectangle(0, 0, imgW, imgH));

            setW = bm.Width;
            setH = bm.Height;

            //同じ大きさのイメージ作成
            Bitmap newBm = new Bitmap(setW, setH);
            // The captured image is drawn at this vertical offset; at 0 it covers the whole white
            // background.
            int headerSpece = 0;
            // ImageエクストラクタからGraphicsエクストラクタを作成する
            using (Graphics g = Graphics.FromImage(newBm)) {
                // 補完方法として「最近傍補間」を指定する
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                //背景色を指定する
                g.FillRectangle(Brushes.White, 0, 0, setW, setH);
                // PictureBoxにImageオブジェクトを描画する
                g.DrawImage(bm, 0, headerSpece, imgW, imgH);
            }

            // 指定されたファイル名で保存する
            newBm.Save(file, emFormat);

            // Both bitmaps hold GDI+ resources, so they are disposed once the file is written.
            bm.Dispose();
            newBm.Dispose();
            bm = null;
            newBm = null;
        }

        /// <summary>
        /// PointPickデータを出力する
        /// </summary>
        /// <returns></returns>
        bool OutputPointPickData(ref string retErr) {
            // bErrFlg starts true and is cleared only when m_cPointData exists and holds at least
            // one entry; otherwise the method returns false with a no-data message before any
            // dialog opens.
            bool bErrFlg = true; //エラーチェック
            bool bRet = false;   //返り値
            retErr = "";

            if (m_cPointData != null) {
                if (m_cPointData.arrData.Length > 0) {
                    bErrFlg = false;
                }
            }

            if (bErrFlg) {
                bRet = false;
                retErr = "No deta.";
            }
            else {
                SetStatuslbl("Data outputting ...");

                string sDate = "";
                string[] arrHeader = null;
                string sErr = "";
                string sErrTemp = "";

                //ダイアログの指定
                string sSaveFilter = "dat file(*.dat)|*.dat";      //保存ファイルリスト
                string sDefExt = "dat";             //デフォルト拡張子
                string sTitle = "Output point pick data";    //ダイアログタイトル

                //ダイアログを開く
                string sFilePath = clsImgAggrPrj.clsGuiUtil.getSaveFile(sSaveFilter, sDefExt, sTitle);
                // An empty path from the save dialog means the user cancelled, which is reported
                // as interrupted.
                if (sFilePath.Length > 0) {
                    string sPlotFile = clsImgAggrPrj.clsCommonUtil.chkPathEnd(clsImgAggrPrj.clsCommonUtil.getDirectoryName(sFilePath)) + clsImgAggrPrj.clsCommonUtil.getFileNameWithoutExtension(sFilePath) + "_transition." + sDefExt;
                    m_bTransmittanceEnable = CheckTransmittanceEnable();                                            //出力データの確認
                    sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                    // One date string goes into both the header and m_stLastOutput, so the later
                    // save prompt shows the same time stamp as the file.
                    arrHeader = GetOutputHeaderLine(m_cPointData, sDate);
                    sErr = "";
                    sErrTemp = "";
                    if (SaveOutputData(sFilePath, arrHeader, m_cPointData, ref sErrTemp)) {
                        m_stLastOutput = new stFileInfo(sFilePath, sDate);  //最後に作成したファイルを記録する
                        sErr = "The output was completed.";
                        bRet = true;
                    }
                    else {
                        // The writer's message is passed back through retErr with a trailing line
                        // break.
                        sErr = sErr + sErrTemp + "\r\n";
                        retErr = retErr + sErr;
                        bRet = false;
                    }
                }
                else {
                    bRet = false;
                    retErr = "The output was Interrupted.";
                }
            }
            return bRet;
        }

        /// <summary>
        /// PointPickデータの画像を出力する
        /// </summary>
        /// <returns></returns>
        bool OutputPointPickImage(ref string retErr) {
            // Offers a save dialog for PNG, JPEG or BMP and renders chtPointPick to the chosen
            // file.
            bool bRet = false;   //返り値
            retErr = "";
            string sSaveFilter = "";      //保存ファイルリスト
            string sDefExt = "";             //デフォルト拡張子
            string sTitle = "Output point pick data image";    //ダイアログタイトル
            string[] arrExtStr = new string[] { ".png", ".jpg", ".bmp" };
            // Builds a filter with one entry per extension, joined by '|', giving 'png
            // file(*.png)|*.png|jpg file(*.jpg)|*.jpg|bmp file(*.bmp)|*.bmp'.
            for (int i = 0; i < arrExtStr.Length; i+=1) {
                string sTemp = arrExtStr[i].Replace(".", "");
                if (sSaveFilter.Length > 0) {
                    sSaveFilter += "|";
                }
                sSaveFilter = sSaveFilter + sTemp + " file(*" + arrExtStr[i] + ")|*" + arrExtStr[i];
            }

            string sFileName = "";
            string sInitDir = "";
            string sFilePath = clsImgAggrPrj.clsGuiUtil.getSaveFile(sSaveFilter, sDefExt, sTitle, sInitDir, sFileName);

            //ダイアログを開く
            if ( sFilePath.Length > 0) {
                // The format follows the extension, compared case-insensitively, with PNG for
                // anything other than .jpg or .bmp.
                ChartImageFormat emForm = ChartImageFormat.Png;
                string sFileEx = clsImgAggrPrj.clsCommonUtil.getFileExtension(sFilePath);
                if ( string.Compare(sFileEx, ".jpg", true) == 0) {
                    emForm = ChartImageFormat.Jpeg;
                }else if ( string.Compare(sFileEx, ".bmp", true) == 0) {
                    emForm = ChartImageFormat.Bmp;
                }
                clsImgAggrPrj.clsGuiUtil.BeginUpdate(chtPointPick);

                //タイトルの設定
                Title titleTemp = new Title(string.Format("point: {0:0.0000000}", m_dPoint));
                chtPointPick.Titles.Add(titleTemp);
                chtPointPick.ChartAreas[0].AxisX.Title = lblOutputType.Text;

                chtPointPick.SaveImage(sFilePath, emForm);
                chtPointPick.ChartAreas[0].AxisX.Title = "";
                chtPointPick.Titles.Clear();
                clsImgAggrPrj.clsGuiUtil.EndUpdate(chtPointPick);

                bRet = true;
            }else {
                bRet = false;
                retErr = "The output was Interrupted.";
            }

            return bRet;
        }

        /// <summary>
        /// 表示している全てのデータを出力する
        /// </summary>
        bool OutputAllData(ref string retErr) {
            // Writes every loaded plot, not just the picked points: the header comes from
            // m_cPointData but the rows come from _cThread.PlotDatas.
            bool bRet = false;
            retErr = "";
            SetStatuslbl("All data outputting ...");

            bRet = true;

            //ダイアログの指定
            string sSaveFilter = "dat file(*.dat)|*.dat";      //保存ファイルリスト
            string sDefExt = "dat";             //デフォルト拡張子
            string sTitle = "Output all data";    //ダイアログタイトル

            //ダイアログを開く
            string sFilePath = clsImgAggrPrj.clsGuiUtil.getSaveFile(sSaveFilter, sDefExt, sTitle);
            string sDate = "";
            string[] arrHeader = null;
            string sErrTemp = "";
            string sErr = "";

            if (sFilePath.Length > 0) {
                sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                arrHeader = GetOutput3dHeaderLine(m_cPointData, sDate);

                //出力
                sErr = "";
                sErrTemp = "";
                if (!SaveOutput3dData(sFilePath, arrHeader, _cThread.PlotDatas, ref sErrTemp)) {
                    sErr = sErr + sErrTemp + "\r\n";
                    bRet = false;
                }

            }
            else {
                bRet = false;
                sErr += "The output was Interrupted.";
            }

            // The status bar ends as 'All data outputting ... Done.' or '... interrupted.', and
            // retErr is filled only when an error or cancel message exists.
            if (bRet) {
                SetStatusDone();
            }
            else {
                SetStatusInterrupt();
            }


            if (sErr.Length > 0) {
                retErr = sErr;
            }
            return bRet;
        }

        /// <summary>
        /// リモートデータ出力指示受信後ダイアログ表示
        /// </summary>
        void RemoteDataOutput() {
            // Invoke runs ComfirmOutputData on the thread that owns the form and waits for it to
            // finish, so the dialog is raised on the UI thread even when the command comes from
            // another thread.
            Invoke(new RemoteTraceDelegate(ComfirmOutputData));
        }

        /// <summary>
        /// リモート表示指示で表示しているデータを出力するか聞く
        /// </summary>
        void ComfirmOutputData() {
            // Asks only when the first picked entry has data; the nested checks rule out, in
            // order, a missing, an empty or an unfilled pick result.
            if (m_cPointData != null) {
                if (m_cPointData.arrData.Length > 0) {
                    if (m_cPointData.arrData[0].Data != null) {
                        //前回出力情報の整理
                        string sDate = DEF_STR;
                        string sFile = DEF_STR;
                        // The last-output details come from m_stLastOutput, which a successful
                        // OutputPointPickData sets; with no recorded date the prompt shows 'none'
                        // and leaves out the file name.
                        if (m_stLastOutput.sDate.Length > 0) {
                            sDate = m_stLastOutput.sDate;
                            if (m_stLastOutput.sFileName.Length > 0) {
                                sFile = m_stLastOutput.sFileName;
                            }
                        }
                        else {
                            sDate = "none";
                            sFile = "";
                        }

                        string sMsg = "Do you want to save it?";
                        sMsg += "\r\n\r\n";
                        sMsg += "- Last output: " + sDate + "\r\n";
                        if (sFile.Length > 0) {
                            sMsg += "- FileName: " + sFile + "\r\n";
                        }

                        // Only Yes saves. No and Cancel both return without saving, and when this
                        // runs during form closing, Cancel does not stop the close.
                        if (clsImgAggrPrj.clsCommonUtil.showMsg(sMsg, MessageBoxButtons.YesNoCancel) == DialogResult.Yes) {
                            string sErr = "";
                            if (OutputPointPickData(ref sErr)) {
                                SetStatusDone();
                            } else {
                                clsImgAggrPrj.clsCommonUtil.showMsg(sErr);
                                SetStatusInterrupt();
                            }
                        }

                        
                    }
                }
            }         
        }

        /// <summary>
        /// フォームを閉じる
        /// </summary>
        void CloseForm() {
            Close();
        }

        /// <summary>
        /// モニター開始
        /// </summary>
        void MonitorStart() {
            // Enters monitor mode: manual output, drag and drop onto the file list, and the Open
            // and Output menu items are blocked while remote data drives the view, and the draw
            // countdown restarts at its full interval.
            m_bMonitorStop = false;
            btnOutput.Enabled = false;             //データ出力を使用不可にする
            dgvFileList.AllowDrop = false;          //ドラッグドロップを不可にする
            m_bMonitor = true;                      //モニターモードへ
            SetMenuEnable(false);                   //メニュー機能無効へ
            SetTitleStatus("Monitor");
            tmDraw_TimeStart();
        }

        /// <summary>
        /// モニター停止
        /// </summary>
        void MonitorStop() {
            // Leaves monitor mode and clears m_dEntryPoint, so SetPointData then keeps the current
            // m_dPoint.
            m_bMonitorStop = true;
            btnOutput.Enabled = true;              //データ出力を使用可にする
            dgvFileList.AllowDrop = true;           //ドラッグドロップを可能にする
            m_bMonitor = false;                     //モニターモード解除
            m_dEntryPoint = 0;
            SetTitleStatus("");
        }

        /// <summary>
        /// メニュー使用の有無をセットする
        /// </summary>
        /// <param name="bEnable"></param>
        void SetMenuEnable(bool bEnable) {
            // Items are looked up with IndexOf, so only items currently in the File drop-down are
            // changed; a missing item gives -1 and is skipped.
            int iNo = -1;
            iNo = fileToolStripMenuItem.DropDownItems.IndexOf(openToolStripMenuItem);
            if (iNo >= 0) {
                fileToolStripMenuItem.DropDownItems[iNo].Enabled = bEnable;
            }
            iNo = fileToolStripMenuItem.DropDownItems.IndexOf(outputToolStripMenuItem);
            if (iNo >= 0) {
                fileToolStripMenuItem.DropDownItems[iNo].Enabled = bEnable;
            }
        }

        /// <summary>
        /// 画面閉じるをInvokeで呼び出す
        /// </summary>
        void RemoteFormClose() {
            // Like RemoteDataOutput, each Remote* helper uses Invoke so that closing, starting or
            // stopping monitoring, and drawing run on the form's own thread.
            Invoke(new RemoteTraceDelegate(CloseForm));
        }

        /// <summary>
        /// タイマーを開始する
        /// </summary>
        void RemoteTimerStart() {
            Invoke(new RemoteTraceDelegate(MonitorStart));
        }

        /// <summary>
        /// タイマーを停止する
        /// </summary>
        void RemoteTimerStop() {
            Invoke(new RemoteTraceDelegate(MonitorStop));
        }

        /// <summary>
        /// 描画処理をInvokeから呼ぶ
        /// </summary>
        void RemoteDrawData() {
            Invoke(new RemoteTraceDelegate(DrawData));
        }

        private void fmMain_FormClosing(object sender, FormClosingEventArgs e) {
            // The timers are stopped first, so no draw or memory tick runs during the close checks
            // below.
            tmDraw.Stop();
            tmMemory.Stop();

            if (_cPython != null) {
                // While the 3D plot window is open, the close is cancelled and the user is asked
                // to close that window first.
                if (_cPython.DisplayWindow) {
                    clsImgAggrPrj.clsCommonUtil.showMsg("Please close the 3D plot window.");
                    e.Cancel = true;
                    return;
                }
            }
            //外部な環境内容を戻る

            if (_sBeforeEnvironmentalVariables.Length > 0) {
                // The variables named by STR_ENV_VAR_PYTHONNET_PYDLL and STR_ENV_PATH are set back
                // to the values saved earlier; an empty saved value passes null, which removes the
                // variable from the process environment.
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, _sBeforeEnvironmentalVariables);
            }
            else {
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, null);
            }
            Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);

            if (_sBeforePath.Length > 0) {
                Environment.SetEnvironmentVariable(STR_ENV_PATH, _sBeforePath);
            }else {
                Environment.SetEnvironmentVariable(STR_ENV_PATH, null);
            }
            Environment.GetEnvironmentVariable(STR_ENV_PATH);

            // The user gets one last chance to save the picked data before the form goes.
            ComfirmOutputData();

            SetStatuslbl("Form Closing ...");
        }

        private void fmMain_FormClosed(object sender, FormClosedEventArgs e) {
            // Runs after the form has closed: drops references, disables the timers, and disposes
            // each grid only when its field is not null, then clears the field.
            string sMsg = "";
            sMsg = "-->fmMain_FormClosed";
            Console.WriteLine(clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.ffffff") + " " + sMsg);
            m_cPointData = null;

            if (CLS_SERVER != null) {
                CLS_SERVER = null;
            }

            tmDraw.Enabled = false;
            tmMemory.Enabled = false;
            tmMonitor.Enabled = false;

            if (dgvDebugSendData != null) {
                dgvDebugSendData.Dispose();
                dgvDebugSendData = null;
            }

            if (dgvColorTable != null) {
                dgvColorTable.Dispose();
                dgvColorTable = null;
            }

            if ( dgvFileList != null) {
                dgvFileList.Dispose();
                dgvFileList = null;
            }

            if (CLS_MONITOR != null) {
                CLS_MONITOR = null;
            }
        }

        private void fmMain_Shown(object sender, EventArgs e) {
            // Both overlay panels start hidden when the form is first shown.
            pnlAction_SetVisible(false);
            pnlAtention_SetVisible(false);
        }

        /// <summary>
        /// アクションウィンドウの表示
        /// </summary>
        /// <param name="bVisible"></param>
        /// <param name="sMessage"></param>
        void pnlAction_SetVisible(bool bVisible, string sMessage = "") {
            // With no message the default 'Drawing ...' is used. The label is centred
            // horizontally, e.g. a 400-pixel panel and a 100-pixel label give Left 150, and
            // DoEvents makes the change appear at once.
            string sMsg = "Drawing ...";
            if (sMessage.Length > 0) {
                sMsg = sMessage;
            }
            lblActionMessage.Text = sMsg;
            lblActionMessage.Left = (pnlAction.Width - lblActionMessage.Width) / 2;
            pnlAction.Visible = bVisible;
            Application.DoEvents();
        }

        /// <summary>
        /// AtentionWindowの表示
        /// </summary>
        /// <param name="bVisible"></param>
        /// <param name="sTitleMsg"></param>
        /// <param name="arrList"></param>
        void pnlAtention_SetVisible(bool bVisible, string sTitleMsg = "", string[] arrList = null) {
            // When _bNoShowAtention is set, the call returns at once, so the panel is neither
            // filled, shown nor hidden by it.
            if (_bNoShowAtention) {
                return;
            }
            
            string sMsg = "AtentionMessage";
            if (!string.IsNullOrEmpty(sTitleMsg)) {
                sMsg = sTitleMsg;
            }
            lblAtention.Text = sMsg;

            //項目のセット
            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvAtentionItem);
            // Rows are added and filled by position i, which matches the list only when dgv_Clear
            // has left the grid empty.
            if (arrList != null) {
                clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvAtentionItem);
                for (int i = 0; i < arrList.Length; i+=1) {
                    dgvAtentionItem.Rows.Add();
                    dgvAtentionItem.Rows[i].Cells[0].Value = arrList[i];
                }
                clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvAtentionItem);
            }

            // The close button is enabled only while the panel is visible.
            btnAtentionClose.Enabled = bVisible;
            pnlAtention.Visible = bVisible;
            Application.DoEvents();
        }


        /// <summary>
        /// chtPointPickがクリックされた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chtPointPick_MouseClick(object sender, MouseEventArgs e) {
            // Without picked data there is nothing to hit-test.
            if (m_cPointData.arrData.Length == 0) {  //描画データなし
                return;
            }


            chtPointPick.Focus();
            //Chart内の何かがクリックされたかどうかを調べるためにHitTestメソッドを使います。
            if (e.Button == MouseButtons.Left) {
                try {
                    // For a left click on a data point, its PointIndex is used directly as the
                    // file-list row index, so chart points have to be in the same order as the
                    // file-list rows; an index out of range ends in the catch and is shown as a
                    // message.
                    HitTestResult data = chtPointPick.HitTest(e.X, e.Y);
                    // ChartAreaがクリックされた場合はChartElementType.PlottingAreaになります。
                    if (data.ChartElementType == ChartElementType.DataPoint) {
                        m_iSelectIndex = data.PointIndex;

                        //リストを更新
                        clsImgAggrPrj.clsGuiUtil.dgv_ClearSelection(dgvFileList);
                        dgvFileList.Rows[m_iSelectIndex].Selected = true;

                        m_bSelectPlotOn = true;
                        SelectIndexControl(m_iSelectIndex);
                    }
                }
                catch (Exception ex) {
                    clsImgAggrPrj.clsCommonUtil.showMsg("Err chtExcerpt_MouseClick: " + ex.Message);
                }
            }
        }

        private void dgvFileList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            //デバッグモードを表示する
            if ( ( ModifierKeys & Keys.Alt) == Keys.Alt && (ModifierKeys & Keys.Control) == Keys.Control ) {
                if ((e.KeyData & Keys.D) == Keys.D) {
                    if (!m_bDebug) {
                        m_bDebug = true;
                        SetControlDebug();
                        txtLog_SetLog("DebugMode --> True");
                    }
                }                
            }
        }

        /// <summary>
        /// Debug用の送信データファイルリストにデータを追加する
        /// </summary>
        /// <param name="arrFile"></param>
        void dgvDebugSendData_SetAll(string[] arrFile) {
            // Each row gets a four-digit number taken from Rows.Count after the add, e.g. '0001'
            // for the first row, plus the file path.
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvDebugSendData);

            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvDebugSendData);
            for (int i = 0; i < arrFile.Length; i+=1) {
                dgvDebugSendData.Rows.Add();
                dgvDebugSendData.Rows[i].Cells[0].Value = string.Format("{0:0000}", dgvDebugSendData.Rows.Count);
                dgvDebugSendData.Rows[i].Cells[1].Value = arrFile[i];
            }

            clsImgAggrPrj.clsGuiUtil.dgv_ClearSelection(dgvDebugSendData);
            clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvDebugSendData);
        }

        /// <summary>
        /// 色テーブルのデータを表示する
        /// </summary>
        void dgvColorTable_SetAll() {
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvColorTable);

            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvColorTable);
            // Adds one row per colour in CLS_COLORTABLE, holding a swatch from GetSampleBmp and
            // the R, G and B values as text.
            if (CLS_COLORTABLE.ColorCount > 0) {
                for (int i = 0; i < CLS_COLORTABLE.ColorCount; i+=1) {
                    dgvColorTable.Rows.Add();

                    clsImgAggrPrj.clsColorInfo dgtData = CLS_COLORTABLE.getColorInfo(i);
                    dgvColorTable.Rows[i].Cells[0].Value = GetSampleBmp(i);
                    dgvColorTable.Rows[i].Cells[1].Value = dgtData.R.ToString();
                    dgvColorTable.Rows[i].Cells[2].Value = dgtData.G.ToString();
                    dgvColorTable.Rows[i].Cells[3].Value = dgtData.B.ToString();
                }
                clsImgAggrPrj.clsGuiUtil.dgv_ClearSelection(dgvColorTable);
            }

            clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvColorTable);
        }

        /// <summary>
        /// ファイルリストにすべての情報を反映する
        /// </summary>
        void dgvFileList_SetAll() {
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvFileList);

            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvFileList);
            // Rows follow PlotDatas order, with the plot Id as a four-digit number; the file-count
            // label is updated only when there are plots.
            if (_cThread.PlotDatas.Length > 0) {
                for (int i = 0; i < _cThread.PlotDatas.Length; i+=1) {
                    dgvFileList.Rows.Add();
                    dgvFileList.Rows[i].Cells[0].Value = string.Format("{0:0000}", _cThread.PlotDatas[i].Id);
                    dgvFileList.Rows[i].Cells[1].Value = _cThread.PlotDatas[i].FileName;
                }
                clsImgAggrPrj.clsGuiUtil.lblFileNum_SetText(lblFileNum, dgvFileList, dgvFileList.Rows.Count);
            }

            clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvFileList);
            clsImgAggrPrj.clsGuiUtil.dgv_ClearSelection(dgvFileList);
        }

        /// <summary>
        /// ファイルをドラッグエンドドロップされたときの動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvFileList_DragDrop(object sender, DragEventArgs e) {
            // Only file drops are accepted, and the dropped paths go to SetFileList.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] sFileList = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                SetFileList(sFileList);
            }
        }

        /// <summary>
        /// デバッグ用の送信リストにドロップされたとき
        /// ファイルのリストを作る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvDebugSendData_DragDrop(object sender, DragEventArgs e) {
            // Keeps only paths whose extension is exactly '.dat' (case-sensitive), sorts them with
            // sortList and shows them; if sorting fails, the message is shown and the grid is left
            // as it was.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] sFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                List<string> lstTemp = new List<string>();
                for (int i = 0; i < sFiles.Length; i+=1) {
                    if (clsImgAggrPrj.clsCommonUtil.getFileExtension(sFiles[i]).Equals(".dat")) {
                        lstTemp.Add(sFiles[i]);
                    }
                }

                //ListをPlotファイルで整理
                List<string> lstSorted = new List<string>( );
                string sErrMsg = "";
                if (!clsImgAggrPrj.clsCommonUtil.sortList(lstTemp.ToArray(), ref lstSorted, ref sErrMsg)) {
                    clsImgAggrPrj.clsCommonUtil.showMsg(sErrMsg);
                    return;
                }
                
                dgvDebugSendData_SetAll( lstSorted.ToArray());

                clsImgAggrPrj.clsGuiUtil.lblFileNum_SetText(lblDebugFileNum, lstSorted.Count);
            }
        }

        /// <summary>
        /// リストがクリックされた場合は、指定した位置を中央にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvFileList_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            // Shares the selection toggle with RowEnter. When RowEnter has just handled the row,
            // it has set m_bRowEnter, so this handler only clears the flag. Otherwise a click on
            // the index already selected switches the highlight off or on, and any other index
            // turns it on.
            Console.WriteLine("--> dgvFileList_CellContentClick Index: " + e.RowIndex.ToString() + " RowEnter: " + m_bRowEnter);
            if (!m_bRowEnter) {
                if (m_iSelectIndex == e.RowIndex) {
                    m_bSelectPlotOn = !m_bSelectPlotOn;
                }
                else {
                    m_bSelectPlotOn = true;
                }
                if (m_cPointData.arrData.Length != 0) {
                    SelectIndexControl(m_iSelectIndex);
                }
            }
            m_bRowEnter = false;
        }

        private void dgvFileList_RowEnter(object sender, DataGridViewCellEventArgs e) {
            Console.WriteLine("--> dgvFileList_RowEnter Index: " + e.RowIndex.ToString());
            // Entering a row records it as the selection and recentres the chart on it; entering
            // the row held in m_iSelectBefIndex toggles the highlight, and any other row turns it
            // on.
            if (_cThread.PlotDatas.Length > 0) {
                clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvFileList);
                int iSelIndex = e.RowIndex;
                m_iSelectIndex = iSelIndex;

                if (m_iSelectIndex == m_iSelectBefIndex) {
                    m_bSelectPlotOn = !m_bSelectPlotOn;
                }
                else {
                    m_bSelectPlotOn = true;
                }
                if (m_cPointData.arrData.Length > 0) {
                    SelectIndexControl(m_iSelectIndex);
                }
                m_bRowEnter = true;
                clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvFileList);
            }
        }


        /// <summary>
        /// 区切りの残り時間を表示
        /// </summary>
        /// <param name="iCount"></param>
        void lblDrawCount_Set(int iCount, bool bDef = false) {
            // Shows the remaining count, m_iDrawInterval minus iCount (e.g. 10 and 3 give 7),
            // formatted by getFormatToString(0); bDef shows DEF_STR instead, and the chart panel
            // is refreshed so the label repaints at once.
            string sCount = DEF_STR;
            if (!bDef) {
                sCount = ((double)m_iDrawInterval - (double)iCount).ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(0));
            }
                lblDrawCount.Text = sCount;
            pnlChart.Refresh();
        }

        /// <summary>
        /// 出力種別記載内容を付加する
        /// </summary>
        /// <param name="emType"></param>
        /// <param name="bDef"></param>
        void lblH_Q_SetText(clsImgAggrPrj.emOutputType emType, bool bDef = false) {
            // Shows DEF_STR for the default request or an UNKNOWN type, otherwise the type text
            // followed by a colon.
            string sMsg = DEF_STR;
            if (!bDef) {
                if (!emType.Equals(clsImgAggrPrj.emOutputType.UNKNOWN)) {
                    sMsg = GetOutputTypeString(emType) + ":";
                }
            }
            lblH_Q.Text = sMsg;
        }

        /// <summary>
        /// Flowを表示する
        /// </summary>
        /// <param name="dValue"></param>
        void lblQI_SetText(double dValue, bool bQ, bool bDef = false) {
            string sMsg = DEF_STR;
            Label clsLbl = null;
            Label clsHLbl = null;

            //ラベルの指定
            if (bQ) {
                clsLbl = lblQ;
                clsHLbl = lblH_Q;
            }
            else {
                clsLbl = lblI;
                clsHLbl = lblH_I;
            }

            if (!bDef) {
                sMsg = dValue.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(17));
            }
            clsLbl.Text = sMsg;
            clsLbl.Left = clsHLbl.Left + clsHLbl.Width + NUM_CHT_MAIN_STEP;

            clsLbl = null;
            clsHLbl = null;
        }

        /// <summary>
        /// Transmittanceラベル表示・非表示
        /// </summary>
        /// <param name="bVisible"></param>
        void lblTransmittance_SetVisible(bool bVisible) {
            lblH_Transmittance.Visible = bVisible;
            lblTransmittance.Visible = bVisible;
        }


        void lblTransmittance_SetText(double dTransmittance, bool bDef = false) {
            // Uses the same layout as lblQI_SetText for the transmittance value, formatted by
            // getFormatToString(5).
            string sMsg = DEF_STR;
            if (!bDef) {
                sMsg = dTransmittance.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5));
            }

            lblTransmittance.Text = sMsg;
            lblTransmittance.Left = lblH_Transmittance.Left + lblH_Transmittance.Width + NUM_CHT_MAIN_STEP;
        }

        /// <summary>
        /// 表示Plot表示非表示を記載する
        /// </summary>
        public void lblDisplayPlot_SetVisible(bool bVisible) {
            this.lblDisplayPlot.Visible = bVisible;
        }

        /// <summary>
        /// lblPlotMaxに最大表示数を記載する
        /// </summary>
        /// <param name="iNum"></param>
        void lblPlotMax_SetText(int iNum) {
            lblPlotMax.Text = iNum.ToString();
        }

        /// <summary>
        /// lblDisplayRangeにRangeを記載する
        /// </summary>
        /// <param name="stRange"></param>
        void lblDisplayRange_SetText(stIntRange stRange) {
            // Shows '[All]' unless Min or Max is above 0. Indices are shown 1-based with four
            // digits, e.g. Min 0 and Max 9 give '[0001 - 0010]', while Min 4 and Max 0 leave the
            // end blank as '[0005 - ]'.
            string sRange = "[All]";
            if ((stRange.Min > 0) || (stRange.Max >0)) {
                string sIndex1 = "";
                string sIndex2 = "";
                sIndex1 = string.Format("{0:0000}", (stRange.Min + 1));
                if (stRange.Max > 0) {
                    sIndex2 = string.Format("{0:0000}", (stRange.Max + 1));
                }
                sRange = string.Format("[{0} - {1}]", sIndex1, sIndex2);
            }            
            lblDisplayRange.Text = sRange;
        }
    }
}
