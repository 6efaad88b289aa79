/*
 * Describes one counter file row: an image name, a row number, and the per-counter values read for
 * that image, each value tagged with the counter's id and name. Factors always hands out a copy,
 * and Clone gives the copy its own list of values.
 */
using System;
using System.Collections.Generic;

namespace Flounder {
    /// <summary>
    /// One counter value together with the id that lookups match on and the counter's name.
    /// </summary>
    public struct stCounterFactor {
        public stCounterFactor(string sEntId, string sEntName, double dEntFactor) {
            sId = sEntId;
            sName = sEntName;
            dFactor = dEntFactor;
        }
        public string sId;
        public string sName;
        public double dFactor;
    }

    public class clsCounterItemInfo : ICloneable {

        /// <summary>
        /// No
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 画像ファイル名
        /// </summary>
        public string ImgName { get; set; }

        /// <summary>
        /// カレクションファイル項目値
        /// </summary>
        public stCounterFactor[] Factors {
            // Reading returns a copy; assigning null clears the values, and any other array is
            // copied into a new list.
            get {
                return this.m_arrFactor.ToArray();
            }
            set {
                if (value == null) {
                    this.m_arrFactor.Clear();
                }
                else {
                    this.m_arrFactor = new List<stCounterFactor>(value);
                }
            }
        }

        /// <summary>
        /// カレクションファイル項目検出数
        /// </summary>
        public int Count {
            get {
                return this.m_arrFactor.Count;
            }
        }

        private List<stCounterFactor> m_arrFactor = new List<stCounterFactor>();

        public clsCounterItemInfo() {
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsCounterItemInfo() {
            this.m_arrFactor.Clear();
            this.m_arrFactor = null;
        }

        /// <summary>
        /// オブジェクト複製
        /// </summary>
        /// <returns></returns>
        public clsCounterItemInfo Clone() {

            clsCounterItemInfo cRetVal = new clsCounterItemInfo();

            cRetVal.No = this.No;
            cRetVal.ImgName = this.ImgName;
            // Because stCounterFactor is a struct, the new list holds its own copies of each
            // value.
            cRetVal.m_arrFactor = new List<stCounterFactor>(this.m_arrFactor);

            return cRetVal;
        }

        object ICloneable.Clone() {
            return this.Clone();
        }
    }
}
