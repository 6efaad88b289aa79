/*
 * Holds a mask as a jagged array of Int32 rows, iHeight rows of iWidth columns, and copies it
 * deeply on Clone. The constructor allocates zeroed rows and then overlays arrData through
 * CopyMaskData when one is given.
 */
using System;
using System.Collections.Generic; //List
using System.Linq; //Count

namespace Flounder
{
    public class clsMaskData : ICloneable
    {
        #region fields
        /// <summary>Mask情報データ </summary>
        public Int32[][] m_arrMaskData = null;

        private int m_iWidth = 0;
        private int m_iHeight = 0;
        #endregion
        #region constructor
        /// <summary>
        /// コンストラクター メンバーを初期化する
        /// </summary>
        /// <param name="iWidth">幅</param>
        /// <param name="iHeight">高さ</param>
        /// <param name="arrData">Mask情報</param>
        public clsMaskData(int iWidth = 0, int iHeight = 0, Int32[][] arrData = null)
        {
            m_iWidth = iWidth;
            m_iHeight = iHeight;
            // With the default 0 × 0 size the array is empty, so CopyMaskData accepts only an
            // empty source.
            m_arrMaskData = new Int32[iHeight][];
            for (int i = 0; i < iHeight; i++)
            {
                m_arrMaskData[i] = new Int32[iWidth];
            }

            if (arrData != null)
            {
                // A source with a different row count is ignored and the zeroed rows stay, since
                // the result here is not checked.
                CopyMaskData(arrData);
            }
        }
        #endregion
        #region Interface
        /// <summary>
        /// インターフェース：複写
        /// </summary>
        /// <returns></returns>
        public clsMaskData Clone()
        {
            clsMaskData cSample = new clsMaskData();
            //参照型の内容をコピー
            //value
            cSample.m_iWidth = this.m_iWidth;
            cSample.m_iHeight = this.m_iHeight;
            //array
            cSample.m_arrMaskData = new int[this.m_iHeight][];
            for (int i = 0; i < this.m_iHeight; i++)
            {
                cSample.m_arrMaskData[i] = new Int32[this.m_iWidth];
            }
            // Each row is replaced with a new array sized like the source row, so the clone shares
            // no row with the original.
            cSample.CopyMaskData(this.m_arrMaskData);

            return cSample;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
        #region method
        /// <summary>
        /// ２次元配列をコピー
        /// </summary>
        /// <param name="arrData">コピー元</param>
        /// <returns></returns>
        public bool CopyMaskData(Int32[][] arrData)
        {
            bool bRet = false;
            // Copies only when both have the same number of rows, and otherwise returns false with
            // the data untouched. Rows are reallocated to the source's lengths, so row widths may
            // change while m_iWidth keeps its old value.
            if (this.m_arrMaskData.Length == arrData.Length)
            {
                for (int Index = 0; Index < arrData.Length; Index++)
                {
                    this.m_arrMaskData[Index] = new Int32[arrData[Index].Length];
                    Array.Copy(arrData[Index], this.m_arrMaskData[Index], arrData[Index].Length);
                }
                bRet = true;
            }
            return bRet;
        }
        #endregion
    }
}
