/*
 * Writes a subtract result file named with the '_sub.dat' suffix. Its header records the inputs,
 * the formulas applied (Alpha minus Phi times Beta, divided by CF) and the per-category averages
 * and counter files, followed by tab-separated data rows. The caller sets the output path, data
 * rows, category conditions, CF, Phi, PSV and the inherited category results and transmittances,
 * then calls OutputData. OutputData rebuilds the whole line buffer and writes it with WriteLines.
 * The data rows arrive already computed through SetData, and the formulas are only written as
 * text. Whether a Cell file was given decides if cell terms appear anywhere in the output.
 */
using System;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 減算２クラス．
    /// </summary>
    public class clsOutputSubtract2 : clsOutputCategory
    {
        private const string FILE_EXTENSION = "_sub.dat";
        private const string SUBTRACT_CLASS = "Subtract_2";

        /// <summary>
        /// Per-category conditions filled by SetCategoryCondition; an empty Cell file name means
        /// the output has no cell terms.
        /// </summary>
        private string m_sBackgroundFile = "";
        private double m_dBackgroundMulti = 0.0f;
        private string m_sCellFile = "";
        private double m_dCellMulti = 0.0f;
        private string m_sSampleFile = "";
        private double m_dSampleConc = 0.0f;
        private double m_dSampleMulti = 0.0f;
        /// <summary>
        /// Calibration factor printed as CF and shown as the divisor in the output formulas;
        /// exposed through CalbrationFactor.
        /// </summary>
        private double m_dConversionFactor = 0.0f;
        private emAbsBaseType m_emConversionFactorType = default(emAbsBaseType);
        /// <summary>
        /// A PSV of zero suppresses the PSV header line and makes the Phi formula line show only
        /// the Phi value instead of the concentration-based expression.
        /// </summary>
        private double m_dPsv = 0.0f;
        private double m_dPhi = 0.0f;
        /// <summary>
        /// Rows written after the header; SetData replaces them as a whole.
        /// </summary>
        private List<clsDatDataParam> m_arrData = new List<clsDatDataParam>();

        public double CalbrationFactor
        {
            get
            {
                return m_dConversionFactor;
            }
            set
            {
                m_dConversionFactor = value;
            }
        }
        public emAbsBaseType ConversionFactorType
        {
            get
            {
                return m_emConversionFactorType;
            }
            set
            {
                m_emConversionFactorType = value;
            }
        }
        public double PSV
        {
            get
            {
                return m_dPsv;
            }
            set
            {
                m_dPsv = value;
            }
        }
        public double Phi
        {
            get
            {
                return m_dPhi;
            }
            set
            {
                m_dPhi = value;
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsOutputSubtract2(string sApplication, string  sVersion)
            : base(emOutputDataType.Subtract, sApplication, sVersion)
        {
            this.m_emTransmittanceStandardCategory = emFileCategory.Air;
            this.m_dPsv = 0.0f;
            this.m_dPhi = 0.0f;
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsOutputSubtract2()
        {

        }
        /// <summary>
        /// Applies the '_sub.dat' suffix, so the result path is the directory plus the base name of
        /// sFile plus '_sub.dat'.
        /// </summary>
        public void SetOutputFile(string sDir, string sFile)
        {
            this.SetOutputFile(sDir, sFile, FILE_EXTENSION);
        }
        /// <summary>
        /// Takes a new list over the given array, so later reassignment of slots in the caller's
        /// array does not change the rows written.
        /// </summary>
        public void SetData(clsDatDataParam[] arrData)
        {
            this.m_arrData = new List<clsDatDataParam>(arrData);
        }
        /// <summary>
        /// Only Cell, Background and Sample are stored, and other categories are ignored. dConc is
        /// kept only for Sample, so leaving it at its default of -1 there writes -1 as the sample
        /// concentration.
        /// </summary>
        public void SetCategoryCondition(emFileCategory emCat, string sFile, double dMulti, double dConc = -1)
        {
            switch (emCat)
            {
                case emFileCategory.Cell:
                    m_sCellFile = sFile;
                    m_dCellMulti = dMulti;
                    break;
                case emFileCategory.Background:
                    m_sBackgroundFile = sFile;
                    m_dBackgroundMulti = dMulti;
                    break;
                case emFileCategory.Sample:
                    m_sSampleFile = sFile;
                    m_dSampleMulti = dMulti;
                    m_dSampleConc = dConc;
                    break;
            }
        }
        /// <summary>
        /// 相対差スペクトルデータ出力
        /// </summary>
        public bool OutputData()
        {
            // Builds the file in a fixed order, with '##' between sections: header, formulas,
            // category averages and transmittances, and facility and counter labels. Next come
            // counter blocks for Dark, Air, optional Cell, Background and Sample, then the data
            // count and rows. The buffer is cleared first so a repeated call does not keep lines
            // from the previous one.
            bool bRet = false;
            this.m_arrLines.Clear();
            string sWk = "";
            string[] sOutLines = null;
            bool bExistCell = false;
            #region "ファイルヘッダ"
            sWk = "# Sample description:";
            this.m_arrLines.Add(sWk);
            // The concentration is written here and again as 'Sample Conc' further down, both
            // times from the value given with the Sample condition.
            sWk = "# Sample: c= " + m_dSampleConc.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);

            // The date is taken on each call, so every written file records when it was built.
            this.m_sDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");	//データ作成時間
            sWk = ("# Date: " + this.m_sDate);
            this.m_arrLines.Add(sWk);
            sWk = "# " + this.m_sApplication + " Version: " + this.m_sVersion;
            this.m_arrLines.Add(sWk);
            sWk = "# Type: " + this.m_emType.ToString();
            this.m_arrLines.Add(sWk);
            sWk = "# Class: " + SUBTRACT_CLASS;
            this.m_arrLines.Add(sWk);
            sWk = "# X axis OutputType: " + GetOutputString();
            this.m_arrLines.Add(sWk);
            sWk = "# Phi(Factor): " + this.Phi.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);
            // The PSV line is written only for a nonzero PSV; the same test chooses the Phi
            // formula line further down.
            if (this.PSV != 0)
            {
                sWk = "# PSV: " + this.PSV.ToString(clsCommonUtil.getFormatToString(3));
                this.m_arrLines.Add(sWk);
            }
            sWk = "# CF: " + this.m_dConversionFactor.ToString(clsCommonUtil.getFormatToString(7));
            this.m_arrLines.Add(sWk);
            sWk = "# CF Type: " + this.m_emConversionFactorType.ToString();
            this.m_arrLines.Add(sWk);
            // Cell terms appear only when a Cell file name was set through SetCategoryCondition.
            if (m_sCellFile.Length > 0)
            {
                bExistCell = true;
            }
            if (bExistCell)
            {
                sWk = "# CellFile: " + m_sCellFile;
                this.m_arrLines.Add(sWk);
                sWk = "# Cell Multi: " + m_dCellMulti.ToString(clsCommonUtil.getFormatToString(5));
                this.m_arrLines.Add(sWk);
            }
            sWk = "# BackgroundFile: " + m_sBackgroundFile;
            this.m_arrLines.Add(sWk);
            sWk = "# Background Multi: " + m_dBackgroundMulti.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);
            sWk = "# SampleFile: " + m_sSampleFile;
            this.m_arrLines.Add(sWk);
            sWk = "# Sample Conc: " + m_dSampleConc.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);
            sWk = "# Sample Multi: " + m_dSampleMulti.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);
            #endregion
            this.m_arrLines.Add("##");
            #region "計算式"
            string sCellEquation = "";
            if (bExistCell)
            {
                // The same cell term is appended to both the Alpha and Beta lines.
                sCellEquation = " - [( I(Cell) * " + m_dCellMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Cell]";
            }
            sWk = "# Alpha = [( I(Sample) * " + m_dSampleMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Sample]" + sCellEquation;
            this.m_arrLines.Add(sWk);
            sWk = "# Beta = [( I(Background) * " + m_dBackgroundMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Background]" + sCellEquation;
            this.m_arrLines.Add(sWk);
            if (this.PSV != 0)
            {
                // This line only shows how Phi relates to concentration and PSV; the value printed
                // after '=' is whatever the Phi property holds. For c = 2 and PSV = 0.73 the
                // expression reads 1 - [(2 * 0.73) / 1000], which works out to 0.99854, but Phi is
                // printed as stored.
                sWk = "# Phi(Factor) = 1 - [(" + m_dSampleConc.ToString(clsCommonUtil.getFormatToString(5)) + " * " + this.PSV.ToString() + ") ";
                sWk += "/ 1000] = " + this.Phi.ToString(clsCommonUtil.getFormatToString(5));
            }
            else
            {
                sWk = "# Phi(Factor) = " + this.Phi.ToString(clsCommonUtil.getFormatToString(5));
            }
            this.m_arrLines.Add(sWk);
            sWk = "# I(Output) = (1/CF) * [{Alpha} - Phi*{Beta}]";
            this.m_arrLines.Add(sWk);
            // With a cell, each standard error combines its scaled term and the scaled cell term
            // in quadrature; without one it is the single scaled term.
            if (bExistCell)
            {
                sWk = "# dSE(Alpha) = [{( SE(Sample) * " + m_dSampleMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) ";
                sWk += "/ T_Sample }^2 + {( SE(Cell) * " + m_dCellMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Cell }^2 ]^(1/2)";
            }
            else
            {
                sWk = "# dSE(Alpha) = ( SE(Sample) * " + m_dSampleMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Sample";
            }
            this.m_arrLines.Add(sWk);

            if (bExistCell)
            {
                sWk = "# dSE(Beta) = [{( SE(Background) * " + m_dBackgroundMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) ";
                sWk += "/ T_Background }^2 + {( SE(Cell) * " + m_dCellMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Cell }^2 ]^(1/2)";
            }
            else
            {
                sWk = "# dSE(Beta) = ( SE(Background) * " + m_dBackgroundMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Background";
            }
            this.m_arrLines.Add(sWk);
            sWk = "# SE(Output) = (1/CF) * [ dSE(Alpha)^2 + (Phi * dSE(Beta))^2 ]^(1/2)";
            this.m_arrLines.Add(sWk);
            sWk = "# SE = Standard error.";
            this.m_arrLines.Add(sWk);
            #endregion
            this.m_arrLines.Add("##");
            #region "各データ"
            // Values are read straight from the inherited slots, so a category never set through
            // SetOutputCategoryResult prints what its initial instance holds.
            sWk = "# Dark I0: " + this._stDark.dI0Average.ToString() + ", I1: " + this._stDark.dI1Average.ToString();
            this.m_arrLines.Add(sWk);
            sWk = "# Air I1/I0: " + this._stAir.dAverage.ToString();
            this.m_arrLines.Add(sWk);
            sWk = "# T_air: " + this.TransmittanceAir.ToString();
            this.m_arrLines.Add(sWk);
            if (bExistCell)
            {
                sWk = "# Cell I1/I0: " + this._stCell.dAverage.ToString();
                this.m_arrLines.Add(sWk);
                sWk = "# T_cell: " + this.TransmittanceCell.ToString();
                this.m_arrLines.Add(sWk);
            }

            sWk = "# Background I1/I0: " + this._stBack.dAverage.ToString();
            this.m_arrLines.Add(sWk);
            sWk = "# T_background: " + this.TransmittanceBackground.ToString();
            this.m_arrLines.Add(sWk);

            stCategoryOutputResult stResultWk;
            stResultWk = new stCategoryOutputResult();
            // GetOutputCategoryResult returns true for Sample, so these two lines are written on
            // every call.
            bool bGet = this.GetOutputCategoryResult(emFileCategory.Sample, ref stResultWk);
            if (bGet)
            {
                sWk = "# Sample I1/I0: " + stResultWk.dAverage.ToString();
                this.m_arrLines.Add(sWk);
                sWk = "# T_sample: " + this.TransmittanceSample.ToString();
                this.m_arrLines.Add(sWk);
            }
            #endregion
            this.m_arrLines.Add("##");

            sWk = "# Facility: " + this.m_sFacility;
            this.m_arrLines.Add(sWk);
            sWk = "# I0 cnt: " + m_sCol0 + ", I1 cnt: " + m_sCol1;
            this.m_arrLines.Add(sWk);
            this.m_arrLines.Add("##");

            // The Cell block is added only when a Cell file was given, matching the header; Water
            // and Gc never get a block here.
            sOutLines = this.GetOutputCounterFileInfo(emFileCategory.Dark);
            this.m_arrLines.AddRange(sOutLines);
            sOutLines = this.GetOutputCounterFileInfo(emFileCategory.Air);
            this.m_arrLines.AddRange(sOutLines);
            if (bExistCell)
            {
                sOutLines = this.GetOutputCounterFileInfo(emFileCategory.Cell);
                this.m_arrLines.AddRange(sOutLines);
            }
            sOutLines = this.GetOutputCounterFileInfo(emFileCategory.Background);
            this.m_arrLines.AddRange(sOutLines);
            sOutLines = this.GetOutputCounterFileInfo(emFileCategory.Sample);
            this.m_arrLines.AddRange(sOutLines);

            sWk = "# Number of DATA: " + this.m_arrData.Count.ToString();
            this.m_arrLines.Add(sWk);
            // Each row is Col1, Col2 and Col3 joined by tabs, in list order.
            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                sWk = this.m_arrData[ii].Col1.ToString() + OUTPUT_SPLIT;    //Wavelength/q
                sWk += this.m_arrData[ii].Col2.ToString() + OUTPUT_SPLIT;   //Absobance or Transmittance                   
                sWk += this.m_arrData[ii].Col3.ToString();  //Standard Error
                this.m_arrLines.Add(sWk);
            }
            // The result of WriteLines is returned as is; on false the reason is in ErrMsg.
            bRet = this.WriteLines(this.m_sOutputFile, this.m_arrLines.ToArray());
            return bRet;
        }
    }
}
