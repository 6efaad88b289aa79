/*
 * Writes a subtract result file with the '_sub.dat' suffix in the same layout as
 * clsOutputSubtract2, except that Phi and PSV are printed as 'None' and the output formula is
 * Alpha minus Beta divided by CF. The caller sets the output path, data rows, category conditions,
 * CF and the inherited category results and transmittances, then calls OutputData. OutputData
 * clears and rebuilds the line buffer and writes it through WriteLines. Data rows arrive already
 * computed through SetData, and the formulas appear only as header text. A non-empty Cell file
 * name adds cell terms to the header, formulas, averages and counter blocks.
 */
using System;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 減算３クラス．
    /// </summary>
    public class clsOutputSubtract3 : clsOutputCategory
    {
        private const string FILE_EXTENSION = "_sub.dat";
        private const string SUBTRACT_CLASS = "Subtract_3";

        /// <summary>
        /// Per-category conditions from SetCategoryCondition; an empty Cell name means no cell
        /// terms anywhere in the output.
        /// </summary>
        private string m_sCellFile = "";
        private double m_dCellMulti = 0.0f;
        private string m_sBackgroundFile = "";
        private double m_dBackgroundMulti = 0.0f;
        private string m_sSampleFile = "";
        private double m_dSampleConc = 0.0f;
        private double m_dSampleMulti = 0.0f;
        /// <summary>
        /// Conversion factor written as CF and shown as the divisor of the output formula.
        /// </summary>
        private double m_dConversionFactor = 0.0f;
        private emAbsBaseType m_emConversionFactorType = default(emAbsBaseType);
        /// <summary>
        /// Rows written after the header; SetData replaces them as a whole.
        /// </summary>
        private List<clsDatDataParam> m_arrData = new List<clsDatDataParam>();

        public double ConversionFactor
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
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsOutputSubtract3(string sApplication, string sVersion)
            : base(emOutputDataType.Subtract, sApplication, sVersion)
        {
            this.m_emTransmittanceStandardCategory = emFileCategory.Air;
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsOutputSubtract3()
        {

        }
        /// <summary>
        /// Adds the '_sub.dat' suffix to the directory and base name of sFile.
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
        /// dConc has no default here, so every call passes a concentration even though only Sample
        /// keeps it; categories other than Cell, Background and Sample are ignored.
        /// </summary>
        public void SetCategoryCondition(emFileCategory emCat, string sFile, double dMulti, double dConc)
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
            // Sections are written in this order, with '##' between them: header, formulas,
            // category averages, facility and counter labels, counter blocks, then the row count
            // and rows. Clearing first keeps lines from an earlier call out of the file.
            bool bRet = false;
            this.m_arrLines.Clear();
            string sWk = "";
            string[] sOutLines = null;
            #region "ファイルヘッダ"
            sWk = "# Sample description:";
            this.m_arrLines.Add(sWk);
            sWk = "# Sample: c= " + m_dSampleConc.ToString(clsCommonUtil.getFormatToString(5));
            this.m_arrLines.Add(sWk);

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
            // Phi and PSV are always written as 'None'; the output formula below has no Phi term.
            sWk = "# Phi(Factor): None";
            this.m_arrLines.Add(sWk);
            sWk = "# PSV: None";	//パーシャルスペシフィックボリューム
            this.m_arrLines.Add(sWk);
            sWk = "# CF: " + this.m_dConversionFactor.ToString(clsCommonUtil.getFormatToString(7));
            this.m_arrLines.Add(sWk);
            sWk = "# CF Type: " + this.m_emConversionFactorType.ToString();
            this.m_arrLines.Add(sWk);
            bool bExistCell = false;
            // Cell presence follows only from a non-empty Cell file name, not from whether the
            // Cell result slot was filled.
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
                // The same cell term is subtracted in both Alpha and Beta, so in the written Alpha
                // minus Beta it cancels. With sample and background multipliers of 1, the output
                // reads (1/CF) times [I(Sample)/T_Sample - I(Background)/T_Background].
                sCellEquation = " - [( I(Cell) * " + m_dCellMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Cell]";
            }
            sWk = "# Alpha = [( I(Sample) * " + m_dSampleMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Sample]" + sCellEquation;
            this.m_arrLines.Add(sWk);
            sWk = "# Beta = [( I(Background) * " + m_dBackgroundMulti.ToString(clsCommonUtil.getFormatToString(5)) + " ) / T_Background]" + sCellEquation;
            this.m_arrLines.Add(sWk);
            // Beta is subtracted without a Phi factor, and the SE(Output) line below likewise adds
            // dSE(Beta) unscaled.
            sWk = "# I(Output) = (1/CF) * [{Alpha} - {Beta}]";
            this.m_arrLines.Add(sWk);
            // With a cell, each SE term combines its scaled sample or background error with the
            // scaled cell error in quadrature; without one it is just the scaled term.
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
            sWk = "# SE(Output) = (1/CF) * [ dSE(Alpha)^2 + dSE(Beta)^2 ]^(1/2)";
            this.m_arrLines.Add(sWk);
            sWk = "# SE = Standard error.";
            this.m_arrLines.Add(sWk);
            #endregion
            this.m_arrLines.Add("##");
            #region "各データ"
            // Values are read directly from the inherited slots and Transmittance properties,
            // which the caller fills before this call.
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

            // The Sample lines are written on every call, straight from the Sample slot.
            sWk = "# Sample I1/I0: " + this._stSample.dAverage.ToString();
            this.m_arrLines.Add(sWk);
            sWk = "# T_sample: " + this.TransmittanceSample.ToString();
            this.m_arrLines.Add(sWk);
            #endregion
            this.m_arrLines.Add("##");

            sWk = "# Facility: " + this.m_sFacility;
            this.m_arrLines.Add(sWk);
            sWk = "# I0 cnt: " + m_sCol0 + ", I1 cnt: " + m_sCol1;
            this.m_arrLines.Add(sWk);
            this.m_arrLines.Add("##");

            // Counter blocks follow the same category order as the averages; Cell appears only
            // when a Cell file was given.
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
            // One tab-separated line per row: Col1, Col2, Col3.
            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                sWk = this.m_arrData[ii].Col1.ToString() + OUTPUT_SPLIT;    //Wavelength/q
                sWk += this.m_arrData[ii].Col2.ToString() + OUTPUT_SPLIT;   //Absobance or Transmittance                   
                sWk += this.m_arrData[ii].Col3.ToString();  //Standard Error
                this.m_arrLines.Add(sWk);
            }
            // Returns the result of WriteLines; a false return leaves the exception message in
            // ErrMsg.
            bRet = this.WriteLines(this.m_sOutputFile, this.m_arrLines.ToArray());
            return bRet;
        }
    }
}
