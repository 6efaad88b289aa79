/*
 * Holds the shared state for writing a text result file: an output path built by SetOutputFile, a
 * line buffer filled through SetLine or by subclasses, and header values (type, application,
 * version, date) that subclasses print. Subclasses put every line into m_arrLines and then pass
 * the buffer and m_sOutputFile to WriteLines. WriteLines writes them as Shift_JIS text and reports
 * failure through ErrMsg instead of throwing. GetOutputString turns the OutputType set by the
 * caller into header text through clsConfigProcess.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
    public class clsOutputBase
    {
        /// <summary>
        /// Column separator placed between the values of each data row that subclasses write.
        /// </summary>
        protected const string OUTPUT_SPLIT = "\t";
        /// <summary>
        /// output
        /// </summary>
        protected StreamWriter sw = null;
        /// <summary>
        /// Full output path; it stays empty until SetOutputFile is called, so callers must set it
        /// before a subclass writes its output.
        /// </summary>
        protected string m_sOutputFile = "";
        /// <summary>
        /// Subclasses fill this with the creation time when they build a header; this class never
        /// sets it.
        /// </summary>
        protected string m_sDate = "";
        protected string m_sApplication = "";
        protected string m_sVersion = "";        
        /// <summary>
        /// サンプル出力
        /// </summary>
        protected emOutputDataType m_emType = emOutputDataType.None;
        public emOutputType OutputType
        {
            get;
            set;
        }
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        protected string m_sErrMsg = "";
        /// <summary>
        /// Returns a new array built from the buffer, so changes to the returned array do not reach
        /// m_arrLines.
        /// </summary>
        public string[] Lines
        {
            get
            {
                return m_arrLines.ToArray();
            }
        }
        public string ErrMsg
        {
            get
            {
                return m_sErrMsg;
            }
        }
        public string OutputFileName
        {
            get
            {
                return m_sOutputFile;
            }
        }
        /// <summary>
        /// 出力ラインバッファ
        /// </summary>
        protected List<string> m_arrLines = null;
        /// <summary>
        /// The line buffer is created here, so SetLine, ClearLines and Lines work right after
        /// construction; OutputType starts as None until the caller sets it.
        /// </summary>
        public clsOutputBase(emOutputDataType emType, string sApplication, string sVersion)
        {
            this.m_emType = emType;
            this.m_sApplication = sApplication;
            this.m_sVersion = sVersion;	            
            m_arrLines = new List<string>(); //出力データ
            this.m_arrLines.Clear();             
            this.OutputType = emOutputType.None;
        }
        ~clsOutputBase()
        {
            if (sw != null)
            {
                sw.Close();
                sw.Dispose();
                sw = null;
            }
            m_arrLines.Clear();
            m_arrLines = null;
            GC.Collect();
        }
        /// <summary>
        /// Joins the directory as normalized by chkPathEnd, the name returned by
        /// getFileNameWithoutExtension and then sExtension, so the result file takes the input's
        /// base name with the given suffix, e.g. '_sub.dat' in the subtract classes.
        /// </summary>
        public void SetOutputFile(string sDir,string sFile,string sExtension)
        {
            string sSubtractOutDir = clsCommonUtil.chkPathEnd(sDir);
            string sResultTif = clsCommonUtil.getFileNameWithoutExtension(sFile);
            this.m_sOutputFile = sSubtractOutDir + sResultTif + sExtension;
        }
        public void SetLine(string sLine)
        {
            m_arrLines.Add(sLine);
        }
        public void ClearLines()
        {
            m_arrLines.Clear();
        }
        /// <summary>
        /// Overwrites sFile (append is false), writing one Shift_JIS line per array entry. Any
        /// exception, e.g. from an empty path when SetOutputFile was never called, is caught, its
        /// message kept in ErrMsg and false returned.
        /// </summary>
        public bool WriteLines(string sFile, string[] arrLines)
        {
            bool bRet = false;
            try
            {
                //ファイル出力
                using (StreamWriter sw = new StreamWriter(sFile, false, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    for (int ii = 0; ii < arrLines.Length; ii++)
                    {
                        sw.WriteLine(arrLines[ii]);
                    }
                    sw.Flush();
                }
                GC.Collect();
                bRet = true;
            }//end try
            catch (Exception ex)
            {
                m_sErrMsg = ex.Message;
                bRet = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }// end finally
            return bRet;
        }
        /// <summary>
        /// Looks up the text for the current OutputType through a new clsConfigProcess on each
        /// call; the subtract classes use it for their X axis header line.
        /// </summary>
        public string GetOutputString()
        {
            string sRet = "Unkown";
            clsConfigProcess config = new clsConfigProcess();
            sRet = config.getOutputType(this.OutputType);
            config = null;
            return sRet;
        }
    }
}
