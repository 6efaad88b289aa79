/*
 * Reads a tab-separated dat result file into memory. Header lines beginning with "# " fill the
 * output type, dat type, unit, counter file, image list and three channel counters. Lines
 * beginning with a digit become clsDatDataParam rows, sorted by their first column. LoadDatFile
 * drives the parse and hands each numeric line to GetLineDataValue, while the Data property and
 * Clone give callers copies of the row list rather than the list itself. clsDatDataParam holds one
 * row of up to three doubles, and clsDatDataParamEx pairs a row with a count and keeps its own
 * copy of that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Datファイルの保存データ項目
    /// </summary>
    public class clsDatFile:ICloneable
    {
        /// <summary>出力ファイル名</summary>
        public string FileName { get; set; }                                                        //出力ファイル名
        /// <summary>横軸ごとの出力種別</summary>
        public emOutputType OutputType { get; set; }                                                //横軸ごとの出力種別
        /// <summary>Ch設定</summary>
        public clsDatDataParam[] Data                                                               //Ch設定
        {
            // Returns a new array on each read, so adding or removing entries in it leaves the
            // held list unchanged. The row objects themselves are shared, so changing a row's
            // columns does change the held data.
            get { return m_arrData.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_arrData.Clear();
                }
                else
                {
                    // A non-null array replaces the rows already held. Null empties the list.
                    m_arrData = new List<clsDatDataParam>(value);
                }
            }
        }
        /// <summary>エラーメッセージ</summary>
        public string ErrMsg { get { return m_sErrMsg; } }                                          //エラーメッセージ
        /// <summary> Counter Files</summary>
        public string CounterFile { get; set; }                                                     //カウンターファイル

        /// <summary>エラーメッセージ</summary>
        private string m_sErrMsg = "";                                                              //エラーメッセージ
        /// <summary>タイプ情報</summary>
        private emDatType _emType = emDatType.None;                                                 //タイプ情報
        /// <summary>Ch設定</summary>
        private List<clsDatDataParam> m_arrData = new List<clsDatDataParam>();                      //Ch設定
        /// <summary> Ch情報</summary>
        private clsCounterCh _cCh = null;                                                           //Ch情報
        /// <summary> Ch情報（暗時補正）</summary>
        private clsCounterCh _cChSubDark = null;                                                    //Ch情報（暗時補正）
        /// <summary> Ch情報（暗時Ch）</summary>
        private clsCounterCh _cDarkCh = null;                                                       //Ch情報（暗時Ch）
        /// <summary> Ch情報</summary>
        public clsCounterCh Ch { get { return _cCh; } }                                             //Ch情報
        /// <summary> Ch情報（暗時補正）</summary>
        public clsCounterCh ChSubDark { get { return _cChSubDark; } }                               //Ch情報（暗時補正）
        /// <summary> Ch情報（暗時Ch）</summary>
        public clsCounterCh DarkCh { get { return _cDarkCh; } }                                     //Ch情報（暗時Ch）
        /// <summary>Ch設定（元情報）</summary>
        private List<string> _ImageFiles = new List<string>();                                      //Ch設定（元情報）
        /// <summary>Ch設定（元情報）</summary>
        public string[] ImageFiles { get { return _ImageFiles.ToArray(); } }                        //Ch設定（元情報）
        /// <summary>Datの種別（Det用）</summary>
        private emProcessUnit _emUnit = emProcessUnit.None;                                         //Datの種別（Det用）
        /// <summary>Datの種別（Det用）</summary>
        public emProcessUnit Unit { get { return _emUnit; } }                                       //Datの種別（Det用）
        /// <summary>タイプ情報</summary>
        public emDatType Type { get { return _emType; } }                                           //タイプ情報

        /// <summary>
        /// オブジェクトのクローンを作成する
        /// </summary>
        /// <returns> クローンオブジェクト </returns>
        public clsDatFile Clone()                                                                   //オブジェクトのクローンを作成する
        {
            // The copy is built through the constructor, so it starts cleared before the fields
            // below are filled in.
            clsDatFile cClone = new clsDatFile();
            cClone.FileName = this.FileName;
            cClone.OutputType = this.OutputType;
            // This is a new list of the same row objects. Adding or removing rows on either object
            // leaves the other alone, but editing a row's columns shows in both.
            cClone.m_arrData = new List<clsDatDataParam>(this.m_arrData);
            // Each counter is copied through the clsCounterCh constructor that takes an existing
            // instance, and only when it is set. A null counter stays null in the clone.
            if(_cCh != null)
            {
                cClone._cCh = new clsCounterCh(_cCh);
            }
            if (_cChSubDark != null)
            {
                cClone._cChSubDark = new clsCounterCh(_cChSubDark);
            }
            if (_cDarkCh != null)
            {
                cClone._cDarkCh = new clsCounterCh(_cDarkCh);
            }
            cClone.CounterFile = this.CounterFile;

            return cClone;
        }

        /// <summary>
        /// ICloneableで定義されているメソッド
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()                                                                   //ICloneableで定義されているメソッド
        {
            //型キャストの必要があるため、Cloneメソッドに処理を任せる
            return Clone();
        }

        /// <summary>
        /// Configuration情報をクリアにして新規データを表示する
        /// </summary>
        public void Clear()                                                                         //Configuration情報をクリアにして新規データを表示する
        {
            // The name is emptied rather than set to null, so code reading FileName right after
            // construction gets an empty string.
            FileName = "";
            OutputType = emOutputType.None;                                                         //横軸ごとの出力種別
            m_arrData.Clear();
            _ImageFiles.Clear();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsDatFile()
        {
            // Starts every instance with an empty name, output type None, and empty row and image
            // lists.
            Clear();;
        }

        /// <summary>
        /// 結果出力されたDatファイルを取得する
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        public bool LoadDatFile(string sFile)                                                       //結果出力されたDatファイルを取得する
        {
            // Stays false unless at least one numeric row is parsed. A file with only header lines
            // reports failure even though its header values have already been stored.
            bool bRet = false;
            string[] arrContents = null;
            string sMessage = "";
            string sTmpData = "";
            // Reset first so a unit read from a previous file cannot carry over. It is later set
            // from a "# Unit: " line or from the image count.
            _emUnit = emProcessUnit.None;

            // An empty path returns false without touching ErrMsg. A null path throws on Length
            // and lands in the catch, which records the exception message.
            try
            {
                //ファイル名が指定されている時のみ
                if (sFile.Length > 0)
                {
                    //ファイル取得
                    if (clsCommonUtil.getFileContents(sFile, ref arrContents, ref sMessage))
                    {
                        // Rows and image paths are replaced only after the file was read
                        // successfully, so a read failure leaves the previously loaded rows in
                        // place.
                        m_arrData = new List<clsDatDataParam>();
                        _ImageFiles.Clear();
                        // Header branches are tested in this order, and each line takes the first
                        // one that matches. Lines that match none and do not start with a digit
                        // are ignored.
                        foreach (string tmpValue in arrContents)
                        {
                            //X軸の出力種別
                            if ((Regex.IsMatch(tmpValue, "^# 1st. Column: ") == true) || (Regex.IsMatch(tmpValue, "^# X axis OutputType: ") == true))
                            {
                                // Both header spellings feed the same output type, so whichever
                                // appears last in the file wins.
                                if (Regex.IsMatch(tmpValue, "^# 1st. Column: ") == true)
                                {
                                    sTmpData = tmpValue.Replace("# 1st. Column: ", "").Trim();
                                }
                                else if (Regex.IsMatch(tmpValue, "^# X axis OutputType: ") == true)
                                {
                                    sTmpData = tmpValue.Replace("# X axis OutputType: ", "").Trim();
                                }
                                clsConfigProcess cConfigProcess = new clsConfigProcess();
                                OutputType = cConfigProcess.getOutputTypeToString(sTmpData);
                                cConfigProcess = null;
                            }
                            //タイプ情報
                            else if (Regex.IsMatch(tmpValue, "^# Type: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# Type: ", "").Trim();
                                _emType = clsDatUtil.GetDatTypeToTypeName(sTmpData);
                            }
                            //UNIT情報（Det用）
                            else if (Regex.IsMatch(tmpValue, "^# Unit: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# Unit: ", "").Trim();
                                // Compares the text with the names of enum values 0, 1 and 2 and
                                // keeps the first exact, case-sensitive match. Any other text
                                // leaves the unit at None so the image-count fallback below can
                                // set it.
                                for (int index = 0; index < 3; ++index)
                                {
                                    if (sTmpData.Equals(((emProcessUnit)index).ToString()))
                                    {
                                        _emUnit = (emProcessUnit)index;
                                        break;
                                    }
                                }

                            }
                            //元情報
                            else if (Regex.IsMatch(tmpValue, "^# Image: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# Image: ", "").Trim();
                                // Every "# Image: " line is kept in file order. Their count later
                                // decides the unit when no unit line was found.
                                _ImageFiles.Add(sTmpData);
                            }
                            //Counter files情報
                            else if (Regex.IsMatch(tmpValue, "^# Counter file: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# Counter file: ", "").Trim();
                                // Only the last counter file line in the file is kept.
                                CounterFile = sTmpData;
                            }
                            //Ch情報
                            else if (Regex.IsMatch(tmpValue, "^# Ch: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# Ch: ", "").Trim();
                                _cCh = clsDatUtil.GetChCount(sTmpData);
                            }
                            //Ch情報（暗時補正）
                            else if (Regex.IsMatch(tmpValue, "^# Ch\\(SubtractDark\\): ") == true)
                            {
                                // This has its own branch because "^# Ch: " does not match this
                                // line: "(" follows "Ch" here instead of ": ".
                                sTmpData = tmpValue.Replace("# Ch(SubtractDark): ", "").Trim();
                                _cChSubDark = clsDatUtil.GetChCount(sTmpData);
                            }
                            //Ch情報（暗時Ch）
                            else if (Regex.IsMatch(tmpValue, "^# DarkCh: ") == true)
                            {
                                sTmpData = tmpValue.Replace("# DarkCh: ", "").Trim();
                                _cDarkCh = clsDatUtil.GetChCount(sTmpData);
                            }
                            else
                            {
                                // Only lines whose first character is a digit count as data, so a
                                // row starting with a minus sign or a decimal point is skipped.
                                if (Regex.IsMatch(tmpValue, "^\\d") == true)
                                {
                                    // GetLineDataValue replaces this instance with its own, so
                                    // this one only satisfies the ref argument.
                                    clsDatDataParam cTmpData = new clsDatDataParam();
                                    //TAB区切りによる行データの取得
                                    if (GetLineDataValue(tmpValue, "\t", ref cTmpData))
                                    {
                                        // Rows that fail to parse are dropped without any message.
                                        // After the loop the list is sorted with CompareCol1Data;
                                        // List.Sort is not stable, so rows with equal first
                                        // columns may change order.
                                        m_arrData.Add(cTmpData);
                                    }
                                }
                            }
                        }
                        //データがある
                        if (m_arrData.Count > 0)
                        {
                            //ソートを再度実施
                            m_arrData.Sort(clsDatDataParam.CompareCol1Data);
                            // The file name is recorded only when rows were found, so a load that
                            // yields no rows keeps the earlier name.
                            FileName = sFile;
                            bRet = true;
                        }
                        //UNIT情報が取得できない場合（Det用）
                        if (_emUnit.Equals(emProcessUnit.None))
                        {
                            // Runs whether or not any rows were read. One image path gives
                            // Individual, two or more give AllAverage, and none leaves None.
                            if(_ImageFiles.Count == 1)
                            {
                                _emUnit = emProcessUnit.Individual;
                            }
                            else if (_ImageFiles.Count > 1)
                            {
                                _emUnit = emProcessUnit.AllAverage;
                            }
                        }
                    }
                    else
                    {
                        bRet = false;
                        // The message reported by clsCommonUtil.getFileContents becomes ErrMsg.
                        m_sErrMsg = sMessage;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during reading or parsing becomes a false return with its message
                // in ErrMsg, so callers must check the result instead of catching.
                m_sErrMsg = e.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// TAB区切りによる行データの取得
        /// </summary>
        /// <param name="line"></param>
        /// <param name="split"></param>
        /// <param name="retData"></param>
        /// <returns></returns>
        public bool GetLineDataValue(string line, string split, ref clsDatDataParam retData)                //TAB区切りによる行データの取得
        {
            bool bRet = true;
            // Every character of split acts as its own separator, so "\t," would split on tabs and
            // commas alike.
            char[] spChar = split.ToCharArray();
            string[] arrData = line.Split(spChar);
            // The caller's object is replaced. On a false return the caller still gets this new
            // row, holding whichever columns did parse.
            retData = new clsDatDataParam();

            double dCol1 = 0;
            double dCol2 = 0;
            double dCol3 = 0;


            //データ取れず
            if (arrData.Length < 2)
            {
                // Fewer than two fields cannot form a row; for example, a line "3" splits into one
                // field.
                bRet = false;
            }
            else
            {
                // Parsing uses the current culture's number format. For "1.5\t20\t3" this gives
                // Col1 1.5, Col2 20 and Col3 3.
                if (Double.TryParse(arrData[0], out dCol1))
                {
                    retData.Col1 = dCol1;
                }
                else
                {
                    bRet = false;
                }
                // A line "2\t" splits into "2" and an empty field. The empty field fails here, so
                // the row is rejected even though Col1 was set.
                if (Double.TryParse(arrData[1], out dCol2))
                {
                    retData.Col2 = dCol2;
                }
                else
                {
                    bRet = false;
                }
                // The third column is optional: a missing or unparsable field leaves Col3 at 0
                // without failing the row. Fields after the third are ignored.
                if (arrData.Length > 2 && Double.TryParse(arrData[2], out dCol3))
                {
                    retData.Col3 = dCol3;
                }

            }
            return bRet;
        }

    }

    /// <summary>
    /// Datファイルのデータ項目
    /// </summary>
    public class clsDatDataParam : ICloneable
    {
        /// <summary>ID</summary>
        public double Col1 { get; set; }                                                            //ID
        /// <summary>ID</summary>
        public double Col2 { get; set; }                                                            //ID
        /// <summary>ID</summary>
        public double Col3 { get; set; }                                                            //ID

        /// <summary>
        /// オブジェクトのクローンを作成する
        /// </summary>
        /// <returns> クローンオブジェクト </returns>
        public clsDatDataParam Clone()                                                              //オブジェクトのクローンを作成する
        {
            // All three columns are value copies, so the clone is fully independent of this row.
            clsDatDataParam cClone = new clsDatDataParam();
            cClone.Col1 = Col1;
            cClone.Col2 = Col2;
            cClone.Col3 = Col3;

            return cClone;
        }

        /// <summary>
        /// ICloneableで定義されているメソッド
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()                                                                   //ICloneableで定義されているメソッド
        {
            //型キャストの必要があるため、Cloneメソッドに処理を任せる
            return Clone();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsDatDataParam()
        {
            // A new row is all zeros, which is also what GetLineDataValue leaves in Col3 when the
            // third field is absent.
            Col1 = 0;
            Col2 = 0;
            Col3 = 0;
        }

        /// <summary>
        /// 比較（ソート用）
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareCol1Data(clsDatDataParam a, clsDatDataParam b)                     //比較（ソート用）
        {
            // Orders rows by Col1 ascending. For example, 1.5 against 1.2 gives a positive
            // result, so 1.5 sorts after 1.2.
            return a.Col1.CompareTo(b.Col1);
        }
    }

    /// <summary>
    /// Datファイルのデータ項目
    /// </summary>
    public class clsDatDataParamEx : ICloneable
    {
        /// <summary>データの個数</summary>
        public int Count { get; set; }                                                              //データの個数
        /// <summary>データ内容</summary>
        private clsDatDataParam m_cDatData = null;                                                  //データ内容
        /// <summary>データ内容</summary>
        public clsDatDataParam DatData { get { return m_cDatData;} set { m_cDatData = value.Clone(); } }                      //データ内容

        /// <summary>
        /// オブジェクトのクローンを作成する
        /// </summary>
        /// <returns> クローンオブジェクト </returns>
        public clsDatDataParamEx Clone()                                                              //オブジェクトのクローンを作成する
        {
            // The row is cloned as well, so the copy and this object hold separate rows.
            clsDatDataParamEx cClone = new clsDatDataParamEx();
            cClone.Count = Count;
            // m_cDatData is never null here. The constructor creates a row, and the DatData setter
            // stores a clone, throwing on a null value rather than storing it.
            cClone.m_cDatData = m_cDatData.Clone();

            return cClone;
        }

        /// <summary>
        /// ICloneableで定義されているメソッド
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()                                                                   //ICloneableで定義されているメソッド
        {
            //型キャストの必要があるため、Cloneメソッドに処理を任せる
            return Clone();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsDatDataParamEx()
        {
            // Starts with a zero count and an all-zero row, so DatData and Clone have a row to
            // work with before any assignment.
            Count = 0;
            // The DatData getter hands out this instance itself, so edits made through it change
            // the held row. Assignment through the setter, by contrast, stores a copy.
            m_cDatData = new clsDatDataParam();
        }
    }
}
