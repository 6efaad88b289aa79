/*
 * Writes a plain-text debug log by registering a TextWriterTraceListener named "DebugLog" in the
 * process-wide Trace.Listeners collection. The constructor fixes the time stamp used in the file
 * name. SetPath then creates the folder if needed, builds the file name and opens the listener,
 * and only after that do Write, WriteOneLine and Flush produce output. Close writes an end marker,
 * while Dispose closes and releases the listener. Every public writer returns quietly while output
 * mode is off or no listener is held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

//===========================================================
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// TextWriteTraceListenerの拡張クラス.<para />
    /// テキスト出力の動作を制御する.<para />
    /// 外部テキストファイル（バージョン情報,ロット情報,etc）.<para />
    /// </summary>
    public class clsDebugOutput
    {
        /// <summary>
        /// Default file-name prefix, used when the constructor receives an empty header.
        /// </summary>
        private const string FILE_SPECIFIC_STR = "debug_"; //ファイル固有.
        private const string LOGMODE_ERR_MSG = "Located in the state where the log can not be output.";

        /// <summary>
        /// Only the first entry is used, as the suffix of the log file name.
        /// </summary>
        private string[] FILE_EXTENSION = { ".txt" };

        /// <summary>
        /// Starts true and is cleared only by a failed SetPath; nothing sets it back, so after one
        /// failure this instance never starts logging again.
        /// </summary>
        private bool m_bOutputMode = true;
        private string m_sPath = "";
        private string m_sStartupDay = "";
        private string m_sFileName = "";
        private string m_sFileHeader = "";
        private string m_sErrMsg = "";

        private DateTime m_dtStartup;
        TextWriterTraceListener LOG_TL = null;

        /// <summary>ログ出力起動日.</summary>
        public string StartupDay { get { return m_sStartupDay; } set { m_sStartupDay = value; } }

        /// <summary>ログを出力するパス.</summary>
        public string Path { get { return m_sPath; } set { m_sPath = value; } }

        /// <summary>ログ出力起動日のチェック結果</summary>
        public bool OutputMode { get { return m_bOutputMode; } }

        /// <summary>エラーメッセージ</summary>
        public string ErrMsg { get { return m_sErrMsg; } }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="sFileHeader">ファイルヘッダ."空文字"は"debug_".</param>
        public clsDebugOutput(string sFileHeader = "")
        {
            m_dtStartup = DateTime.Today;
            // Stamp in yyyyMMddHHmmss form, taken once at construction, so every SetPath call on
            // the same instance targets the same file name unless StartupDay is changed first.
            this.m_sStartupDay = clsCommonUtil.getDay("yyyyMMdd") + clsCommonUtil.getTime("HHmmss");
            if (sFileHeader.Length > 0)
            {
                // The separator is appended here, so a header "scan" later yields "scan_" followed
                // by the stamp and ".txt".
                m_sFileHeader = sFileHeader + "_";
            }
        }

        /// <summary>リソースの解放を行う.</summary>
        public void Dispose()
        {
            // The listener is closed and dropped here but stays in Trace.Listeners; a later
            // SetPath removes it by name.
            if (LOG_TL != null)
            {
                LOG_TL.Close();
                LOG_TL.Dispose();
                LOG_TL = null;
            }
            GC.Collect();
        }

        /// <summary>
        /// 出力先のパスを指定する.<para />
        /// フォルダがなければ新規で作成を行う。<para />
        /// </summary>
        ///<param name="path">出力先のパス.</param>
        public bool SetPath(string path)
        {
            bool bRet = true;
            string path_result = clsCommonUtil.chkPathEnd(path);
            string new_path = "";

            // Existence is checked on the normalized path, but creation below is given the
            // caller's path as passed in.
            bRet = clsCommonUtil.chkDirExists(path_result);
            if (!bRet)
            {
                bRet = clsCommonUtil.createDirectory(path, ref new_path);
            }
            if (!bRet)
            {     // 出力先フォルダがない & 作成失敗
                // On failure, new_path holds the text from createDirectory, which ErrMsg then
                // exposes.
                m_sErrMsg = new_path;
                path_result = "";
                m_bOutputMode = false;
            }
            else
            {                  // サーチ結果を格納
                // 出力先設定.
                m_sPath = path_result;

                // ファイル名作成.
                if (m_sFileHeader.Length > 0)
                {
                    m_sFileName = m_sFileHeader;
                }
                else {
                    m_sFileName = FILE_SPECIFIC_STR;
                }
                // With no header this gives "debug_" + stamp + ".txt"; the file path below is a
                // plain concatenation of m_sPath and this name, so m_sPath must end with a
                // separator for the file to land inside the folder.
                m_sFileName = m_sFileName + m_sStartupDay + FILE_EXTENSION[0];
            }

            // ログ出力開始.
            try
            {
                if (this.m_bOutputMode)
                {
                    // 「Default」と「DebugLog」のListener を削除し、「DebugLog」のListenerを設定する
                    Trace.Listeners.Remove("Default");
                    // Removing "Default" stops Trace output to the default listener, and removing
                    // "DebugLog" drops any listener left by an earlier call or another instance,
                    // since the collection is shared by the whole process.
                    Trace.Listeners.Remove("DebugLog");
                    TextWriterTraceListener tl = new TextWriterTraceListener(m_sPath + m_sFileName, "DebugLog");
                    Trace.Listeners.Add(tl);
                    // Read back from the collection by name, so LOG_TL is the instance actually
                    // registered.
                    LOG_TL = (TextWriterTraceListener)Trace.Listeners["DebugLog"];

                    // A blank line and then the start marker are written, each flushed at once by
                    // WriteOneLine.
                    this.WriteOneLine("");
                    this.WriteOneLine("<<Output Start.>>");
                }
            }
            catch (Exception ex)
            {
                m_sErrMsg = ex.Message;

                // m_bOutputMode is cleared only when a listener had been obtained; a failure
                // before that leaves the mode unchanged while SetPath still returns false.
                if (LOG_TL != null)
                {
                    LOG_TL.Close();
                    LOG_TL.Dispose();
                    LOG_TL = null;
                    this.m_bOutputMode = false;
                }
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// メッセージのフォーマット処理.
        /// </summary>
        /// <param name="msg">メッセージ文字列.</param>
        private void WriteLine(string msg)
        {
            string strEncoding = "";            // encoding指定を出力するかどうか.
            string strMessage = "";
            byte[] buff;

            buff = Encoding.UTF8.GetBytes(msg);
            // The text is round-tripped through UTF-8 and prefixed with strEncoding, which is
            // empty, so the written line matches msg except that unpaired surrogates become
            // replacement characters.
            strMessage = strEncoding + Encoding.UTF8.GetString(buff);

            // There is no null check here; the public callers guard LOG_TL before reaching this.
            LOG_TL.WriteLine(strMessage);
        }

        /// <summary>
        /// 文字列配列を複数行のフォーマットで出力する.
        /// </summary>
        /// <param name="arrMsg">メッセージ文字列配列.</param>
        public void Write(string[] arrMsg)
        {
            // A null array throws here, since only the output mode and listener are checked first.
            if (this.m_bOutputMode == false || LOG_TL == null) return;

            for (int i = 0; i < arrMsg.Length; ++i)
            {
                WriteLine(arrMsg[i]);
            }
            // A single flush after the whole array rather than one per line.
            Flush();
        }

        /// <summary>
        /// メッセージ文字列を1行のフォーマットで出力する.
        /// </summary>
        /// <param name="msg">メッセージ文字列.</param>
        public void WriteOneLine(string msg)
        {
            if (this.m_bOutputMode == false || LOG_TL == null) return;

            WriteLine(msg);
            Flush();
        }

        /// <summary>
        /// ログファイルに出力文字列をフラッシュする.
        /// </summary>
        public void Flush()
        {
            if (this.m_bOutputMode == false || LOG_TL == null) return;

            LOG_TL.Flush();
        }

        /// <summary>
        /// 出力の終了の出力とclose処理.
        /// </summary>
        public void Close()
        {
            // Only the end marker is written; the listener stays open until Dispose.
            if (this.m_bOutputMode == false) return;

            WriteOneLine("<<Output End.>>");
        }

    }
}
