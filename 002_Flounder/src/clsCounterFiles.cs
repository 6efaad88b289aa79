/*
 * Keeps an ordered collection of counter file entries that are found by file path or by number.
 * Adding and replacing both locate an entry by its FileName, so adding through AddCounterFileInfo
 * keeps one entry per path, and a replaced entry keeps its position. Lookups scan the list
 * linearly and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder {
    public class clsCounterFiles : ICloneable {

        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        public int Count {
            get {
                return this._arrCounter.Count;
            }
        }

        /// <summary>
        /// Returns a new array; the entries in it are the stored objects themselves.
        /// </summary>
        public clsCounterFileInfo[] Counters {
            get {
                return this._arrCounter.ToArray();
            }
        }

        private List<clsCounterFileInfo> _arrCounter = null;

        public clsCounterFiles() {
            this._arrCounter = new List<clsCounterFileInfo>();
        }

        ~clsCounterFiles() {
            this._arrCounter.Clear();
            this._arrCounter = null;
            System.GC.Collect();
        }

        /// <summary>
        /// The clone has its own list but shares the same entry objects with the original.
        /// </summary>
        public clsCounterFiles Clone() {
            clsCounterFiles cReturn = new clsCounterFiles();

            cReturn._arrCounter = new List<clsCounterFileInfo>(this._arrCounter.ToArray());

            return cReturn;
        }

        object ICloneable.Clone() {
            return this.Clone();
        }

        /// <summary>
        /// An entry with the same FileName is swapped in at the same index; otherwise the new entry
        /// is appended at the end.
        /// </summary>
        public void AddCounterFileInfo(clsCounterFileInfo cCounter) {
            int iIdx = this.indexOfToFileName(cCounter.FileName);
            if (iIdx < 0) {
                this._arrCounter.Add(cCounter);
            }
            else {
                this._arrCounter.RemoveAt(iIdx);
                this._arrCounter.Insert(iIdx, cCounter);
            }
        }

        /// <summary>
        /// Unlike AddCounterFileInfo, nothing is added when the path is unknown, and false is
        /// returned.
        /// </summary>
        public bool ReplaceCounterFileInfo(clsCounterFileInfo cCounter) {
            bool bRet = false;

            int iIdx = this.indexOfToFileName(cCounter.FileName);
            if (iIdx >= 0 && iIdx < this._arrCounter.Count) {
                this._arrCounter.RemoveAt(iIdx);
                this._arrCounter.Insert(iIdx, cCounter);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Returns null when nothing matches.
        /// </summary>
        public clsCounterFileInfo GetCounterFileInfo(string sSearch, clsImgAggrPrj.emCounterFileSearch emMode) {
            clsCounterFileInfo cRetVal = null;
            int iIdx = this.indexOf(sSearch, emMode);
            if (iIdx >= 0) {
                cRetVal = this._arrCounter[iIdx];
            }
            return cRetVal;
        }

        /// <summary>
        /// カレクションファイル情報検索(パスから)
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns>非存在=-1 / 存在=0以上</returns>
        public int indexOfToFileName(string sFileName) {
            int iIdx = this.indexOf(sFileName, emCounterFileSearch.FileName);
            return iIdx;
        }

        /// <summary>
        /// カウンターファイル情報取得
        /// </summary>
        /// <param name="sNo">KEY</param>
        /// <returns>非存在=-1 / 存在=0以上</returns>
        public int indexOfToNo(string sNo) {
            int iIdx = this.indexOf(sNo, emCounterFileSearch.No);
            return iIdx;
        }

        /// <summary>
        /// Uses string.Equals, so matching is ordinal and case-sensitive; a null search returns -1
        /// without scanning.
        /// </summary>
        private int indexOf(string sSearch, clsImgAggrPrj.emCounterFileSearch emMode) {
            int iRet = -1;

            string sSrc = "";
            if (sSearch != null) {
                for (int iCntr = 0; iCntr < this._arrCounter.Count; iCntr++) {
                    switch (emMode) {
                        case emCounterFileSearch.No:
                            sSrc = this._arrCounter[iCntr].No;
                            break;
                        case emCounterFileSearch.FileName:
                            sSrc = this._arrCounter[iCntr].FileName;
                            break;
                    }
                    if (sSearch.Equals(sSrc)) {
                        iRet = iCntr;
                        break;
                    }
                }
            }
            return iRet;
        }
    }
}
