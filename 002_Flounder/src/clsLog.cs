/*
 * Writes timestamped lines to a daily log file through a TextWriterTraceListener, and removes old
 * or foreign .log files from the log folder. Lines written after SetTempStart are kept in memory
 * until SetPath opens the file and writes them out; after that, each write goes straight to the
 * listener and is flushed. A failed SetPath turns LogMode off, which makes every write a no-op and
 * makes the delete methods fail. The usual order is SetTempStart, SetPath, writes, Close and
 * finally Dispose.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
    public class clsLog: IDisposable
    {
        #region constructor
        /// <summary>
        /// コンストラクター メンバーを初期化する
        /// </summary>
        /// <param name="bLinkage">リンケージ有無</param>
        public clsLog(bool bLinkage = false)
        {
            // m_dtStartup is the reference day for DeleteLogFile; the file name joins the prefix,
            // StartupDay and the extension.
            m_dtStartup = System.DateTime.Today;
            StartupDay = clsCommonUtil.getDay("yyyyMMdd");
            m_sFileName = FILE_SPECIFIC_STR + StartupDay + FILE_EXTENSION[0];
            m_bLinkage = bLinkage; //リンケージ有無
        }
        #endregion
        #region fields
        /// <summary> Log出力制御 </summary>
        public bool LogMode { get; private set; } = true;
        /// <summary> Logファイル出力パス </summary>
        public string LogPath { get; private set; } = "";
        /// <summary>
        /// Logファイルの拡張子
        /// </summary>
        private string[] FILE_EXTENSION = { ".log" };
        /// <summary> 起動日 </summary>
        private DateTime m_dtStartup;
        /// <summary> 起動日文字列 </summary>
        public string StartupDay { get; set; } = "";
        /// <summary> フレームワークの出力先を管理するオブジェクト </summary>
        private TextWriterTraceListener LOG_TL = null;
        /// <summary> 一時Log格納リスト</summary>
        private List<string> m_arrTempOutput = null;
        /// <summary> Logファイル名格納 </summary>
        private string m_sFileName = "";
        /// <summary> リンケージ有無 </summary>
        private bool m_bLinkage = false;
        /// <summary> Log一時格納判定</summary>
        private bool m_bTempStart = false;
        /// <summary> エラーメッセージ：外部参照用</summary>
        public string ErrMsg { get; private set; } = "";
        /// <summary> エラートレース：外部参照用</summary>
        public string ErrTrace { get; private set; } = "";
        /// <summary> Log出力内部固有共通接頭語</summary>
        private const string FILE_SPECIFIC_STR = "wag_sys_";
        /// <summary> Log出力内部共通エラー文言</summary>
        private const string LOGMODE_ERR_MSG = "Located in the state where the log can not be output.";
        #endregion
        #region destructor
        /// <summary>
        /// デストラクター メンバーを終了する。
        /// </summary>
        ~clsLog()
        {
        }
        #endregion
        #region Disposable
        /// <summary>
        /// ALL Close.
        /// </summary>
        public void Dispose()
        {
            //フレームワークへの出力停止
            if (LOG_TL != null)
            {
                // Closing the listener also closes the file writer it wraps.
                LOG_TL.Close();
                LOG_TL.Dispose();
                LOG_TL = null;
            }

            //一時ログを保持しているリストメモリ開放
            if (m_arrTempOutput != null)
            {
                m_arrTempOutput.Clear();
                m_arrTempOutput = null;
            }
            System.GC.Collect();
        }
        #endregion

        #region public method
        /// <summary>
        /// メモリ上へのログ一時格納モード設定（実行ボタン時はメモリ一時格納モードoff）
        /// </summary>
        public void SetTempStart()
        {
            // Switches writes to the in-memory list. SetPath later turns this mode off and replays
            // the list, so the opening lines keep the time at which they were buffered.
            m_bTempStart = true;
            m_arrTempOutput = new List<string>();
            m_arrTempOutput.Clear();
            WriteOneLine("", false);
            WriteOneLine("<<Flounder Open.>>", true);
        }
        /// <summary>
        /// フレームワークのログ出力設定
        /// </summary>
        /// <param name="path">Logファイル出力パス</param>
        /// <param name="iHwnd">親フォームハンドル</param>
        /// <returns>処理結果</returns>
        public bool SetPath(string path, int iHwnd)
        {
            // The full file path is LogPath followed directly by the file name, so the folder
            // string returned here is used as a plain prefix.
            string sPath = clsCommonUtil.chkPathEnd(path);
            bool bRet = clsCommonUtil.chkDirExists(sPath);
            ErrMsg = "";
            ErrTrace = "";
            if (!bRet)
            {
                // A missing folder turns LogMode off, and nothing in this class turns it back on,
                // so every later write is dropped.
                ErrMsg = "Error: Directory does not exist.\r\n";
                ErrMsg += "   [" + path + "]";
                sPath = "";
                LogMode = false;
            }
            else
            {
                LogPath = sPath;
                m_sFileName = FILE_SPECIFIC_STR + StartupDay;
                m_sFileName += FILE_EXTENSION[0];
            }

            try
            {
                if (LogMode)
                {
                    // Trace.Listeners is process-wide, so removing the default listener and adding
                    // this one sends every Trace write in the process to this file.
                    Trace.Listeners.Remove("Default");
                    // The writer appends to an existing file with the same name and flushes each
                    // write. It is wrapped in a synchronized TextWriter, so concurrent writes are
                    // serialized.
                    StreamWriter sw = new StreamWriter(LogPath + m_sFileName, true);
                    sw.AutoFlush = true;
                    TextWriter tw = TextWriter.Synchronized(sw);
                    TextWriterTraceListener fTrace = new TextWriterTraceListener(tw, "SystemLog");
                    Trace.Listeners.Add(fTrace);
                    // LOG_TL is looked up again by the name given to the listener above.
                    LOG_TL = (TextWriterTraceListener)System.Diagnostics.Trace.Listeners["SystemLog"];

                    // Temp mode must end before the replay, or Write would append the buffered
                    // lines back into the buffer. The buffered lines already carry their times,
                    // hence bTime is false.
                    m_bTempStart = false;
                    if (m_arrTempOutput != null)
                    {
                        //一時保持ログ出力
                        Write(m_arrTempOutput.ToArray(), false);
                    }
                    else
                    {
                        //メニューからの出力
                        WriteOneLine("", false);
                        WriteOneLine("<<Flounder Open.>>", true);
                    }
                }
            }
            catch (Exception exp)
            {
                // If the listener was already created, it is released and LogMode is turned off;
                // an exception before that leaves LogMode as it was.
                ErrMsg = exp.Message;
                ErrTrace = exp.StackTrace;
                if (LOG_TL != null)
                {
                    LOG_TL.Close();
                    LOG_TL.Dispose();
                    LOG_TL = null;
                    LogMode = false;
                }
                bRet = false;
            }
            return bRet;
        }


        #region Write
        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="msg">ログ本文</param>
        /// <param name="bTime">時刻出力有無</param>
        private void WriteLine(string msg, bool bTime = true)
        {
            string sTime = "";
            //ログ出力不可能な場合
            if (m_bTempStart ? m_arrTempOutput == null : LOG_TL == null) { return; }
            //時刻出力有無
            if (bTime)
            {
                // The prefix has the form 12:34:56.789 followed by a space.
                sTime = clsCommonUtil.getTime("HH:mm:ss.fff") + " ";
            }
            string str = "";
            if (m_bTempStart)
            {
                str = sTime + msg;
                m_arrTempOutput.Add(str);
            }
            else
            {
                // The UTF-8 round trip leaves ordinary text unchanged and replaces any unpaired
                // surrogate with U+FFFD.
                byte[] arrByte = Encoding.UTF8.GetBytes(msg);
                str = sTime + Encoding.UTF8.GetString(arrByte);
                LOG_TL.WriteLine(str);
            }
        }
        /// <summary>
        /// ログ出力（複数文出力用）
        /// </summary>
        /// <param name="arrMsg">ログ本文配列</param>
        /// <param name="bTime">時刻出力有無</param>
        public void Write(string[] arrMsg, bool bTime = true)
        {
            // Lines go out one by one, and the listener is flushed once at the end; in temp mode
            // nothing is flushed.
            if (!LogMode) { return; }
            for (int i = 0; i < arrMsg.Length; i++)
            {
                WriteLine(arrMsg[i], bTime);
            }
            if (!m_bTempStart)
            {
                Flush();
            }
        }
        /// <summary>
        /// ログ出力（１行出力用）
        /// </summary>
        /// <param name="msg">ログ本文</param>
        /// <param name="bTime">時刻出力有無</param>
        public void WriteOneLine(string msg, bool bTime = true)
        {
            if (!LogMode) { return; }
            WriteLine(msg, bTime);
            if (!m_bTempStart)
            {
                Flush();
            }
        }
        /// <summary>
        /// ログ出力（統合ログ出力）
        /// </summary>
        /// <param name="sMessage">ログ出力文字列</param>
        /// <param name="bMsgBox">メッセージボックスへの文字列</param>
        /// <param name="bLog">ログへの出力</param>
        /// <param name="bConsole">コンソールへの出力</param>
        public void HandleMessage(string sMessage, bool bMsgBox, bool bLog, bool bConsole)
        {
            if (bLog)
            {
                if (LogMode)
                {
                    WriteOneLine(sMessage);
                }
            }
            if (bConsole)
            {
            }
            // The message box is shown even when logging is off or bLog is false.
            if (bMsgBox)
            {
                clsCommonUtil.showMsg(sMessage, 0);
            }
        }
        /// <summary>
        /// ログ出力（統合ログ出力）
        /// </summary>
        /// <param name="sMessages">ログ出力文字列</param>
        /// <param name="bMsgBox">メッセージボックスへの文字列</param>
        /// <param name="bLog">ログへの出力</param>
        /// <param name="bConsole">コンソールへの出力</param>
        public void HandleMessage(string[] sMessages, bool bMsgBox, bool bLog, bool bConsole)
        {
            if (bLog)
            {
                if (LogMode)
                {
                    Write(sMessages);
                }
            }
            if (bConsole)
            {
                foreach (string sMessage in sMessages)
                {
                }
            }
            if (bMsgBox)
            {
                // Messages are joined with CRLF between them. The check is on the text built so
                // far, so ["a","b"] gives a, CRLF, b, while ["","b"] gives just b.
                string sMessage = "";
                foreach (string sInnerMessage in sMessages)
                {
                    if (0 < sMessage.Length)
                    {
                        sMessage += "\r\n";
                    }
                    sMessage += sInnerMessage;
                }
                clsCommonUtil.showMsg(sMessage, 0);
            }
        }
        #endregion

        /// <summary>
        /// ログフレームワークのフラッシュ
        /// </summary>
        public void Flush()
        {
            // Does nothing until SetPath has created the listener.
            if (LOG_TL != null)
            {
                LOG_TL.Flush();
            }
        }
        /// <summary>
        /// プログラム終了ログ書き込みクローズ
        /// </summary>
        public void Close()
        {
            // Writes only the closing line; releasing the file is left to Dispose.
            if(!LogMode) return;
            WriteOneLine("<<Flounder Close.>>", true);
        }
        /// <summary>
        /// デブリLogファイルの削除
        /// </summary>
        /// <returns>bool</returns>
        public bool DeleteDebrisLog()
        {
            // Deletes every .log file in LogPath whose name does not start with the wag_sys_
            // prefix, such as debug.log, and keeps the prefixed ones. A name shorter than the
            // prefix is compared whole and therefore deleted.
            bool bRet = true;
            List<string> arrFile = new List<string>();
            int iDelete = 0;
            ErrMsg = "";
            ErrTrace = "";
            string sRet = "";
            if (!LogMode)
            {
                ErrMsg = LOGMODE_ERR_MSG;
                return false;
            }
            try
            {
                //指定ディレクトリ下のファイルパス一覧の取得
                if (!clsCommonUtil.getFileList(LogPath, FILE_EXTENSION, false, ref arrFile, ref sRet))
                {
                    // A listing failure returns before the start line is written. The listed
                    // entries serve both as bare names for the prefix check and as suffixes to
                    // LogPath.
                    ErrMsg = sRet;
                    return false;
                }
                WriteLine("-->> DeleteDebrisLog Start.");
                string strTemp = "";
                for (int i = 0; i < arrFile.Count; i++)
                {
                    strTemp = string.Format("arrFile[{0}]: {1}", i, arrFile[i]);
                    //ファイル名の頭文字がFILE_SPECIFIC_STRじゃない場合
                    string strLeft = arrFile[i].Length >= FILE_SPECIFIC_STR.Length ? arrFile[i].Substring(0, FILE_SPECIFIC_STR.Length) : arrFile[i];
                    if (!FILE_SPECIFIC_STR.Equals(strLeft))
                    {
                        sRet = "";
                        if (clsCommonUtil.deleteFile(LogPath + arrFile[i], ref sRet))
                        {
                            WriteLine("Delete: " + LogPath + arrFile[i]);
                            iDelete++;
                        }
                        else
                        {
                            // The header is written once, then one line is added per file that
                            // could not be deleted, so ErrMsg lists every failure.
                            if (ErrMsg.Length == 0)
                            {
                                this.ErrMsg = "It was not possible to delete the log file.\r\n";
                            }
                            this.ErrMsg += "[" + LogPath + arrFile[i] + "]..." + sRet + "\r\n";
                            WriteLine("NotDelete: " + LogPath + arrFile[i]);
                            bRet = false;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception stops the scan, but the end lines below are still written.
                bRet = false;
                this.ErrMsg = exp.Message;
                this.ErrTrace = exp.StackTrace;
            }
            if (iDelete == 0)
            {
                WriteLine("DeleteDebrisLog 0 File.");
            }
            WriteLine("<<-- DeleteDebrisLog End.");
            if (!m_bTempStart)
            {
                Flush();
            }
            return bRet;
        }
        /// <summary>
        /// Logファイルの削除
        /// </summary>
        /// <param name="days">過去指定（何日前のファイルを削除するか）</param>
        /// <returns>bool</returns>
        public bool DeleteLogFile(int days)
        {
            // Deletes .log files in LogPath whose date, read as yyyyMMdd from the eight characters
            // after the prefix, is strictly before the startup day minus days.
            bool bRet = true;
            List<string> arrFile = new List<string>();
            string sDate = "";
            int iDelete = 0;
            string sRet = "";
            ErrMsg = "";
            ErrTrace = "";
            if (!LogMode)
            {
                ErrMsg = LOGMODE_ERR_MSG;
                return false;
            }
            try
            {
                //指定ディレクトリ下のファイルパス一覧の取得
                if (!clsCommonUtil.getFileList(LogPath, FILE_EXTENSION, false, ref arrFile, ref sRet))
                {
                    ErrMsg = sRet;
                    return false;
                }

                //dayデータ上の指定された日付を保持
                TimeSpan ts = new TimeSpan(days, 0, 0, 0);
                // With days 7 the cutoff is seven days before startup: a file dated eight days
                // back is deleted, and one dated exactly seven days back is kept. A negative days
                // moves the cutoff past startup, so files from the startup day also qualify.
                DateTime dtDelete = m_dtStartup - ts;
                WriteLine("-->> DeleteLog Start.");
                for (int i = 0; i < arrFile.Count; i++)
                {
                    //ファイル名からログファイルの日付データを取る
                    sDate = arrFile[i].Substring(FILE_SPECIFIC_STR.Length, 8);
                    // Every .log file must have the prefix followed by a valid date. A shorter
                    // name throws in Substring, and an unparsable part leaves 0, which the
                    // DateTime constructor rejects by throwing; either case ends the scan in the
                    // catch.
                    int iYear = 0;
                    int iMonth = 0;
                    int iDay = 0;
                    Int32.TryParse(sDate.Substring(0, 4), out iYear);
                    Int32.TryParse(sDate.Substring(4, 2), out iMonth);
                    Int32.TryParse(sDate.Substring(6, 2), out iDay);
                    DateTime dtLogFile = new DateTime(iYear, iMonth, iDay);
                    //取得したファイルの日付が指定された日時より古い場合は削除対象
                    if (dtLogFile < dtDelete)
                    {
                        sRet = "";
                        if (clsCommonUtil.deleteFile(LogPath + arrFile[i], ref sRet))
                        {
                            WriteLine("Delete: " + LogPath + arrFile[i]);
                            iDelete++;
                        }
                        else
                        {
                            if (ErrMsg.Length == 0)
                            {
                                this.ErrMsg = "It was not possible to delete the log file.\r\n";
                            }
                            this.ErrMsg += "[" + LogPath + arrFile[i] + "]..." + sRet + "\r\n";
                            WriteLine("NotDelete: " + LogPath + arrFile[i]);
                            bRet = false;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                bRet = false;
                this.ErrMsg = exp.Message;
                this.ErrTrace = "";
            }
            if (iDelete == 0)
            {
                WriteLine("DeleteLog 0 File.");
            }
            WriteLine("<<-- DeleteLog End.");
            if (!m_bTempStart)
            {
                Flush();
            }
            return bRet;
        }
        #endregion
    }
}
