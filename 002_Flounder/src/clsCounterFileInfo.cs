/*
 * Holds the rows of one counter file, each an image name with a set of numeric counter values, and
 * answers lookups of a counter value for an image file. LoadFile reads and splits the file
 * according to a facility description and keeps only the rows in which every configured counter
 * column parses as a number. The lookup methods search those rows by image name, first as given
 * and then with extensions stripped. GetAverageValue averages one counter over a list of images
 * and records unmatched images in NoFileList, which grows across calls until ClearNoFileList;
 * ErrMsg and ErrStackTrace carry the reason for the last failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder {
    /// <summary>
    /// カウンターファイル情報保持クラス
    /// </summary>
    public class clsCounterFileInfo : ICloneable {

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        public string ErrStackTrace { get; private set; } = "";

        /// <summary>
        /// カウンターファイルNo
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// カウンターファイル
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// カウンター情報
        /// </summary>
        public clsCounterItemInfo[] Items {
            // Returns a copy of the rows, so each read, including each query in IsCounterInfo,
            // builds a new array; assigning null clears the rows instead of storing null.
            get {
                return this.m_arrItem.ToArray();
            }
            set {
                if (value == null) {
                    this.m_arrItem.Clear();
                }
                else {
                    this.m_arrItem = new List<clsCounterItemInfo>(value);
                }
            }
        }

        /// <summary>
        /// Images that GetAverageValue could not match, each listed once, in the order first seen.
        /// </summary>
        public string[] NoFileList {
            get {
                return this.m_arrNoFileList.ToArray();
            }
        }

        /// <summary>
        /// Facility id recorded by LoadFile after the file is read; copied by Clone.
        /// </summary>
        private string m_sFacilityId = "";

        private List<clsCounterItemInfo> m_arrItem = null;

        private clsImgAggrPrj.clsConfigProcess m_cConfPrc = null;

        private List<string> m_arrNoFileList = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsCounterFileInfo() {
            this.m_arrItem = new List<clsCounterItemInfo>();
            this.m_cConfPrc = new clsConfigProcess();
            this.m_arrNoFileList = new List<string>();
            this.No = "";
            this.FileName = "";
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsCounterFileInfo() {
            if (this.m_arrItem != null) {
                this.m_arrItem.Clear();
            }
            this.m_arrItem = null;
            this.m_arrNoFileList.Clear();
            this.m_arrNoFileList = null;
            this.m_cConfPrc = null;
        }

        /// <summary>
        /// オブジェクト複製
        /// </summary>
        /// <returns></returns>
        public clsCounterFileInfo Clone() {

            // The clone gets a new list holding the same row objects, so rows are shared between
            // original and copy; its NoFileList starts empty and it has its own configuration
            // object.
            clsCounterFileInfo cRetVal = new clsCounterFileInfo();

            cRetVal.No = this.No;
            cRetVal.FileName = this.FileName;
            cRetVal.m_sFacilityId = this.m_sFacilityId;
            cRetVal.m_arrItem = new List<clsCounterItemInfo>(this.m_arrItem);

            return cRetVal;
        }

        object ICloneable.Clone() {
            return this.Clone();
        }

        /// <summary>
        /// カレクションファイルの全(行列)情報を取得する
        /// </summary>
        /// <returns></returns>
        public bool LoadFile(clsFacility cFacility) {
            // Rows are rebuilt from scratch on each call; returns false when the file is missing,
            // the split setting is rejected, the name is empty, the file cannot be read or an
            // exception occurs.
            bool bRet = true;
            this.ErrMsg = "";
            this.ErrStackTrace = "";
            string split = "";
            char charSplit = '\0';
            // Zero-based index of the highest configured counter column: columns 3, 5 and 4 give
            // 4, so a line needs at least 5 fields to be used.
            int maxCol = this.GetCounterMaxCol(cFacility);


            if (clsCommonUtil.chkFileExists(this.FileName) == false) {
                this.ErrMsg = "This path does not exist.";
                return false;
            }
            // Turns the facility's Split setting into the separator character used below; a false
            // result ends the load with the previous rows still in place.
            if (this.m_cConfPrc.getCountFileSplit(cFacility.Split, ref split, ref charSplit) == false) {
                return false;
            }


            // The catch block below sets the list to null, so it is recreated here before the next
            // load.
            if (this.m_arrItem == null) {
                this.m_arrItem = new List<clsCounterItemInfo>();
            }
            this.m_arrItem.Clear();

            if (this.FileName.Length == 0) {
                this.ErrMsg = "no counter file.";
                bRet = false;
            }
            else {
                try {
                    Boolean csvCheck = false;
                    Boolean allCheck = true;
                    string[] splitLine = null;
                    double value = 0;
                    string[] arrLine = null;
                    string sReadErr = "";
                    int iRetry = 0;
                    int iRetryMax = 10;
                    // The read is tried once and then again after a one-second pause each time, 10
                    // attempts in all; after the last failure the read error text becomes ErrMsg.
                    bool bReadErr = !clsCommonUtil.getFileContents(this.FileName, ref arrLine, ref sReadErr);
                    while (bReadErr) {
                        iRetry++;
                        if (iRetry >= iRetryMax) {
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                        arrLine = null;
                        sReadErr = "";
                        bReadErr = !clsCommonUtil.getFileContents(this.FileName, ref arrLine, ref sReadErr);
                    }
                    if (bReadErr == false) {
                        foreach (var line in arrLine) {
                            splitLine = line.Split(charSplit);
                            value = 0;
                            // Lines too short to hold every counter column are skipped without
                            // error.
                            if (splitLine.Length <= maxCol) {
                                continue;
                            }
                            clsCounterItemInfo cItem = new clsCounterItemInfo();
                            stCounterFactor[] arrFile = new stCounterFactor[cFacility.CounterFile.Count];

                            // The row number is based on the rows kept so far, so numbers stay
                            // consecutive even when lines are skipped.
                            cItem.No = clsCommonUtil.getDisitNumPadding((this.m_arrItem.Count + 1).ToString(), "0", 4);
                            // ImgCol and each counter Col are 1-based, hence the -1.
                            cItem.ImgName = splitLine[cFacility.ImgCol - 1];
                            csvCheck = false;
                            allCheck = true;
                            for (int cntr = 0; cntr < cFacility.CounterFile.Count; cntr++) {
                                // Each counter column must parse as a double, and values are
                                // stored as their absolute value, so -250 is kept as 250; one
                                // unparsable column drops the whole line.
                                csvCheck = double.TryParse(splitLine[cFacility.CounterFile[cntr].Col - 1], out value);
                                if (csvCheck) {
                                    arrFile[cntr] = new stCounterFactor(cFacility.CounterFile[cntr].Id, cFacility.CounterFile[cntr].Name, Math.Abs(value));
                                }
                                else {
                                    allCheck = false;
                                }
                            }
                            if (allCheck) {
                                cItem.Factors = arrFile;
                                this.m_arrItem.Add(cItem);
                            }
                        }
                    }
                    else {
                        this.ErrMsg = sReadErr;
                        bRet = false;
                    }
                    // The facility id is recorded even when the read failed, as long as no
                    // exception was thrown.
                    this.m_sFacilityId = cFacility.Id;
                }
                catch (Exception ex) {
                    this.m_arrItem = null;
                    this.ErrMsg = ex.Message;
                    this.ErrStackTrace = ex.StackTrace;
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 施設情報構成カウンター番号で一番大きい番号
        /// </summary>
        /// <param name="cFalicity"></param>
        /// <returns></returns>
        private int GetCounterMaxCol(clsFacility cFalicity) {
            // A null facility gives 0; a facility with no counter columns gives -1, so no line is
            // skipped for its length.
            int iMaxCol = 0;
            if (cFalicity != null) {
                for (int cntr = 0; cntr < cFalicity.CounterFile.Count; cntr++) {
                    if (iMaxCol < cFalicity.CounterFile[cntr].Col) {
                        iMaxCol = cFalicity.CounterFile[cntr].Col;
                    }
                }
                iMaxCol = iMaxCol - 1;
            }
            return iMaxCol;
        }

        /// <summary>
        /// カウンターファイルに存在判定
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public bool IsCounterInfo(string sFileName) {
            // Matches ImgName first against the name exactly as given, then against the name
            // without its extension; the row's own ImgName is not stripped here.
            bool bRet = false;

            string sNoExtFile = clsCommonUtil.getFileNameWithoutExtension(sFileName);

            var anoName = from item in Items
                          let ano = new { Item = item }
                          where ano.Item.ImgName == sFileName
                          select ano.Item.ImgName;

            bool bExec = false;
            List<string> arrRet = anoName.ToList();
            if (arrRet.Count == 0) {
                bExec = true;
            }
            else {
                bRet = true;
            }
            if (bExec == true) {
                anoName = from item in Items
                          let ano = new { Item = item }
                          where ano.Item.ImgName == sNoExtFile
                          select ano.Item.ImgName;
                arrRet = anoName.ToList<string>();
                if (arrRet.Count == 0) {
                    bRet = false;
                }
                else {
                    bRet = true;
                }
            }
            arrRet = null;

            return bRet;
        }

        /// <summary>
        /// 画像ファイルがカレクションファイルにあるか判定
        /// </summary>
        /// <param name="sFileName">検索可能ファイル情報</param>
        /// <param name="sColNo"></param>
        /// <param name="retValue"></param>
        /// <returns></returns>
        public bool GetCounterInfoPlus(string sFileName, string sColNo, ref double retValue) {
            // When a name matches but its value fails checkDoubleValueEnable, the method reports
            // an error and does not go on to the extension-free search.
            bool bRet = false;
            retValue = double.NaN;

            //検索ファイル名拡張子なし
            string sNoExtFile = clsCommonUtil.getFileNameWithoutExtension(sFileName);

            //指定ファイル(拡張子あり)検索
            if (this.GetCounterInfo(sFileName, sColNo, true, ref retValue)) {
                if (clsCommonUtil.checkDoubleValueEnable(retValue) == false) {
                    this.ErrMsg = "value is NaN.";
                    bRet = false;
                }
                else {
                    bRet = true;
                }
            }
            else if (this.GetCounterInfo(sNoExtFile, sColNo, false, ref retValue)) { //ない場合は拡張子なしで再検索
                if (clsCommonUtil.checkDoubleValueEnable(retValue) == false) {
                    this.ErrMsg = "value is NaN.";
                    bRet = false;
                }
                else {
                    bRet = true;
                }
            }
            else {
                this.ErrMsg = "the file not found.";
                bRet = false;
            }


            return bRet;
        }

        /// <summary>
        /// カウンター情報取得
        /// </summary>
        /// <param name="sFileName">検索値</param>
        /// <param name="columnNo">検索項目</param>
        /// <param name="bExtension">文字列一致方法</param>
        /// <param name="retValue">取得値</param>
        /// <returns></returns>
        private bool GetCounterInfo(string sFileName, string columnNo, bool bExtension, ref double retValue) {
            // Only the first row whose name matches is examined: if it has no factor with id
            // columnNo the search stops and returns false, even when a later row with the same
            // name has it. With bExtension false, both names pass through
            // getFileNameWithoutExtension before the ordinal, case-sensitive comparison.
            bool bRet = false;
            retValue = double.NaN;

            for (int cntr = 0; cntr < this.m_arrItem.Count; cntr++) {
                string sNoExtCounter = clsCommonUtil.getFileNameWithoutExtension(this.m_arrItem[cntr].ImgName);
                string sNoExtFilter = clsCommonUtil.getFileNameWithoutExtension(sFileName);
                if (bExtension == true) {
                    sNoExtCounter = this.m_arrItem[cntr].ImgName;
                    sNoExtFilter = sFileName;
                }


                if (sNoExtCounter.Equals(sNoExtFilter)) {
                    for (int col = 0; col < this.m_arrItem[cntr].Factors.Length; col++) {
                        if (columnNo.Equals(this.m_arrItem[cntr].Factors[col].sId)) {
                            retValue = this.m_arrItem[cntr].Factors[col].dFactor;
                            bRet = true;
                            break;
                        }
                    }
                    break;
                }
            }

            return bRet;
        }



        /// <summary>
        /// カウンターファイルに存在しなかったファイルリストを初期化する
        /// </summary>
        public void ClearNoFileList() {
            this.m_arrNoFileList.Clear();
        }

        /// <summary>
        /// カウンターファイル指定カウンターの差分値取得
        /// </summary>
        /// <param name="sFile">検索ファイル</param>
        /// <param name="sColNo">カウンターNo</param>
        /// <param name="dSubtract">差分</param>
        /// <param name="retValue">実施結果</param>
        /// <returns></returns>
        public bool GetValueConsiderationSubtract(string sFile, string sColNo, double dSubtract, ref double retValue) {
            // On success retValue is the counter value minus dSubtract, so 120 and 20 give 100; on
            // failure it stays 0 and ErrMsg holds the lookup error.
            bool bRet = false;
            retValue = 0;

            double dValue = double.NaN;
            sFile = clsCommonUtil.getFileName(sFile);
            if (this.GetCounterInfoPlus(sFile, sColNo, ref dValue)) {
                retValue = dValue - dSubtract;
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// カウンターファイル指定カウンターの平均値
        /// </summary>
        /// <param name="sImgFileList">ファイルリスト</param>
        /// <param name="sColNo">カウンターNo</param>
        /// <param name="retAve">カウンター平均値</param>
        /// <returns></returns>
        public bool GetAverageValue(string[] sImgFileList, string sColNo, ref double retAve) {
            // Averages only the images that resolve to a valid value: if three files are given and
            // two are found with 10 and 20, the result is 15 and the missing file goes to
            // NoFileList. With no matches, retAve stays NaN and false is returned.
            bool bRet = false;
            retAve = double.NaN;

            double dSum = 0;
            int iSumCntr = 0;

            try {

                for (int no = 0; no < sImgFileList.Length; no++) {
                    double dCounter = double.NaN;
                    string sFile = clsImgAggrPrj.clsCommonUtil.getFileName(sImgFileList[no]);
                    if (this.GetCounterInfoPlus(sFile, sColNo, ref dCounter) == true) {
                        dSum += dCounter;
                        iSumCntr++;
                    }
                    else {
                        this.AddNoFileList(sImgFileList[no]);
                    }
                }

                if (iSumCntr > 0) {
                    retAve = dSum / iSumCntr;
                }

                if (iSumCntr > 0) {
                    bRet = true;
                }
                else {
                    bRet = false;
                }
            }
            catch (Exception ex) {
                this.ErrMsg = ex.Message;
                this.ErrStackTrace = ex.StackTrace;
                bRet = false;
                retAve = double.NaN;
            }

            return bRet;
        }

        /// <summary>
        /// カウンターファイルに存在しなかったファイルリスト追加
        /// </summary>
        /// <param name="sFile"></param>
        private void AddNoFileList(string sFile) {
            // Duplicate paths are ignored, so each file appears once in NoFileList.
            if (this.m_arrNoFileList == null) {
                this.m_arrNoFileList = new List<string>();
            }

            int iIdx = Array.IndexOf<string>(this.m_arrNoFileList.ToArray(), sFile);
            if (iIdx < 0) {
                this.m_arrNoFileList.Add(sFile);
            }
        }
    }
}
