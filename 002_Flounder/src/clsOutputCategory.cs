/*
 * Stores one stCategoryOutputResult for each of seven measurement categories (Dark, Air, Cell,
 * Background, Water, Gc, Sample), holding its counter file, input files and averages. It also
 * keeps facility and I0/I1 column labels and transmittance values for subclasses that write result
 * files. Callers fill these through SetOutputCategoryResult, SetFacilityInfo, SetColInfo and the
 * Transmittance properties before a subclass builds its output. GetOutputCategoryResult reads a
 * slot back as a new instance, and GetOutputCounterFileInfo turns one slot into a block of comment
 * lines ending with '##'. Categories outside these seven are ignored on write and reported as
 * false on read.
 */
using System;
using System.IO;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Sample - Air => ( I1/I0)_sample / (I1/I0)_Air
    /// Cell   - Air => ( I1/I0)_cell / (I1/I0)_Air
    /// Background - Air => ( I1/I0)_back / (I1/I0)_Air
    /// </summary>
    public class clsOutputCategory : clsOutputBase
    {
        /// <summary>
        /// common output info
        /// </summary>
        protected string m_sFacilityId = "";
        /// <summary>
        /// Facility name; the subtract classes print it in the '# Facility:' line.
        /// </summary>
        protected string m_sFacility = "";
        /// <summary>
        /// Column id and label pairs filled by SetColInfo; the subtract headers print the labels of
        /// column 0 and column 1 as the I0 and I1 counter names.
        /// </summary>
        protected string m_sCol0Id = "";
        protected string m_sCol0 = "";
        protected string m_sCol1Id = "";
        protected string m_sCol1 = "";
        /// <summary>
        /// 各カテゴリ結果
        /// </summary>
        protected stCategoryOutputResult _stDark = new stCategoryOutputResult();
        protected stCategoryOutputResult _stAir = new stCategoryOutputResult();
        protected stCategoryOutputResult _stCell = new stCategoryOutputResult();
        protected stCategoryOutputResult _stBack = new stCategoryOutputResult();
        protected stCategoryOutputResult _stWater = new stCategoryOutputResult();
        protected stCategoryOutputResult _stGc = new stCategoryOutputResult();
        protected stCategoryOutputResult _stSample = new stCategoryOutputResult();

        /// <summary>
        /// Category that transmittance is taken relative to; both subtract classes set it to Air.
        /// </summary>
        protected emFileCategory m_emTransmittanceStandardCategory = emFileCategory.Air;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsOutputCategory(emOutputDataType emType, string sApplication, string sVersion)
            : base(emType, sApplication, sVersion)
        {

        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsOutputCategory()
        {

        }
        public void SetFacilityInfo(string sFacilityId, string sFacility)
        {
            m_sFacilityId = sFacilityId;
            m_sFacility = sFacility;
        }
        /// <summary>
        /// b0 true fills the column 0 pair and false fills the column 1 pair; a later call for the
        /// same side replaces the earlier values.
        /// </summary>
        public void SetColInfo(bool b0, string sColId, string sCol)
        {
            if (b0)
            {
                m_sCol0Id = sColId;
                m_sCol0 = sCol;
            }
            else
            {
                m_sCol1Id = sColId;
                m_sCol1 = sCol;
            }
        }
        /// <summary>
        /// Rebuilds retResult from the six members of the matching slot and returns true. For any
        /// category not in the switch, retResult stays a new default instance and false is
        /// returned, which makes GetOutputCounterFileInfo emit no lines.
        /// </summary>
        public bool GetOutputCategoryResult(emFileCategory emCat, ref stCategoryOutputResult retResult)
        {
            bool bRet = false;
            retResult = new stCategoryOutputResult();
            switch (emCat)
            {
                case emFileCategory.Dark:
                    retResult = new stCategoryOutputResult(this._stDark.emCat, this._stDark.sCounterFile, this._stDark.arrFiles,
                        this._stDark.dAverage, this._stDark.dI0Average, this._stDark.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Air:
                    retResult = new stCategoryOutputResult(this._stAir.emCat, this._stAir.sCounterFile, this._stAir.arrFiles,
                       this._stAir.dAverage, this._stAir.dI0Average, this._stAir.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Cell:
                    retResult = new stCategoryOutputResult(this._stCell.emCat, this._stCell.sCounterFile, this._stCell.arrFiles,
                       this._stCell.dAverage, this._stCell.dI0Average, this._stCell.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Background:
                    retResult = new stCategoryOutputResult(this._stBack.emCat, this._stBack.sCounterFile, this._stBack.arrFiles,
                      this._stBack.dAverage, this._stBack.dI0Average, this._stBack.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Water:
                    retResult = new stCategoryOutputResult(this._stWater.emCat, this._stWater.sCounterFile, this._stWater.arrFiles,
                      this._stWater.dAverage, this._stWater.dI0Average, this._stWater.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Gc:
                    retResult = new stCategoryOutputResult(this._stGc.emCat, this._stGc.sCounterFile, this._stGc.arrFiles,
                     this._stGc.dAverage, this._stGc.dI0Average, this._stGc.dI1Average);
                    bRet = true;
                    break;
                case emFileCategory.Sample:
                    retResult = new stCategoryOutputResult(this._stSample.emCat, this._stSample.sCounterFile, this._stSample.arrFiles,
                      this._stSample.dAverage, this._stSample.dI0Average, this._stSample.dI1Average);
                    bRet = true;
                    break;
            }
            return bRet;
        }
        /// <summary>
        /// Stores a result rebuilt from the six members of stResult in the slot for emCat; a
        /// category outside the switch leaves every slot unchanged.
        /// </summary>
        public void SetOutputCategoryResult(emFileCategory emCat, stCategoryOutputResult stResult, int iIndex = 0)
        {
            switch (emCat)
            {
                case emFileCategory.Dark:
                    this._stDark = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                       stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Air:
                    this._stAir = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                       stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Cell:
                    this._stCell = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                       stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Background:
                    this._stBack = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                      stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Water:
                    this._stWater = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                      stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Gc:
                    this._stGc = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                     stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
                case emFileCategory.Sample:
                    this._stSample = new stCategoryOutputResult(stResult.emCat, stResult.sCounterFile, stResult.arrFiles,
                    stResult.dAverage, stResult.dI0Average, stResult.dI1Average);
                    break;
            }
        }
        /// <summary>
        /// Transmittance values supplied by the caller; nothing here computes them, and the
        /// subtract classes print them as T_air, T_cell, T_background and T_sample.
        /// </summary>
        public double TransmittanceAir { get; set; }
        public double TransmittanceCell { get; set; }
        public double TransmittanceWater { get; set; }
        public double TransmittanceBackground { get; set; }
        public double TransmittanceSample { get; set; }
        public double TransmittanceGc { get; set; }        
        /// <summary>
        /// Gc always becomes 'GC' and other categories become their enum name. With bOmit,
        /// Background shortens to 'Back' and Sample to 'Samp', so Sample gives 'Sample' when bOmit
        /// is false and 'Samp' when it is true.
        /// </summary>
        protected string GetCategoryString(emFileCategory emCat, bool bOmit)
        {
            string sRet = "";
            if (emCat.Equals(emFileCategory.Gc))
            {
                sRet = "GC";
            }
            else
            {
                sRet = emCat.ToString();
            }
            if (bOmit)
            {
                switch (emCat)
                {
                    case emFileCategory.Background:
                        sRet = "Back";
                        break;
                    case emFileCategory.Sample:
                        sRet = "Samp";
                        break;
                    case emFileCategory.Gc:
                        sRet = "GC";
                        break;
                }
            }
            return sRet;
        }
        /// <summary>
        /// Builds the counter block for one category. Example: Air with counter file 'a.cnt' and
        /// two input files gives '# Air', '# Counter file: a.cnt', '# File ... ' plus the
        /// getFileNumStr text for 2, one '#  - ' line per file, and '##', six lines in all.
        /// </summary>
        protected string[] GetOutputCounterFileInfo(emFileCategory emCat, int iIndex = 0)
        {
            List<string> arrFiles = new List<string>();
            stCategoryOutputResult stResultWk;
            stResultWk = new stCategoryOutputResult();
            if (this.GetOutputCategoryResult(emCat, ref stResultWk))
            {
                string sLine = "";
                string sCatName = this.GetCategoryString(emCat, false);
                bool bEmpty = true;
                string sCounterFile = "";
                // A null or empty counter file name is written as 'None', so that line is never
                // left blank.
                if (stResultWk.sCounterFile != null)
                {
                    sCounterFile = stResultWk.sCounterFile;
                    if (sCounterFile.Length > 0)
                    {
                        bEmpty = false;
                    }
                }
                if (bEmpty)
                {
                    sCounterFile = "None";
                }
                sLine = "# " + sCatName;
                arrFiles.Add(sLine);
                sLine = "# Counter file: " + sCounterFile;
                arrFiles.Add(sLine);
                // The file count line and file list appear only when the array is present and
                // non-empty; otherwise the block has just the name, counter and '##' lines.
                if (stResultWk.arrFiles != null)
                {
                    if (stResultWk.arrFiles.Length > 0)
                    {
                        int iCounterNum = stResultWk.arrFiles.Length;
                        string sCounterId = clsCommonUtil.getFileNumStr(iCounterNum);
                        sLine = "# File ... " + sCounterId;
                        arrFiles.Add(sLine);
                        for (int ii = 0; ii < iCounterNum; ii++)
                        {
                            sLine = "#  - " + stResultWk.arrFiles[ii];
                            arrFiles.Add(sLine);
                        }
                    }
                }
                arrFiles.Add("##");
            }
            return arrFiles.ToArray();
        }
        /// <summary>
        /// Adds one to the enum value before calling getIdAlphabetStr, so a category with value 0
        /// is passed as 1.
        /// </summary>
        private string GetIdAlphabetStr(emFileCategory emCat, bool bLower)
        {
            int iCategoryNum = (int)emCat + 1;
            string sRet = clsCommonUtil.getIdAlphabetStr(iCategoryNum, bLower);
            return sRet;
        }
    }
}
