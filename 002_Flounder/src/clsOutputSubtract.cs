/*
 * Writes the result of subtracting a scaled background from a scaled sample as a text file.
 * SetCategoryCondition records each input's file name and multiplier, plus the concentration for
 * the sample. SetData supplies the result rows, and SetOutputFile names the output with a
 * "_sub.dat" suffix. OutputData then writes a header describing the conditions, a second block
 * giving the subtraction and error formulas with the actual multipliers filled in, and one
 * tab-separated row per stored data point. The rows are written exactly as passed to SetData; the
 * formula lines only describe them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// 減算結果出力クラス
	/// </summary>
	public class clsOutputSubtract : clsOutputBase
	{
		/// <summary>
		/// 出力ファイルの拡張子
		/// </summary>
		private const string FILE_EXTENSION = "_sub.dat";
		/// <summary>
		/// Written unchanged on the "# Class:" header line.
		/// </summary>
		private const string SUBTRACT_CLASS = "Subtract_1";
		/// <summary>
		/// Printed with seven decimals on the "# CF:" header line; the constructor starts it at 0.
		/// </summary>
		public double ConversionFactor { get; set; }

		#region Background
		/// <summary>
		/// バックグラウンド条件
		/// </summary>
		private string m_sBackgroundFile = "";
		private double m_dBackgroundMulti = 0.0;
		#endregion

		#region Sample 
		/// <summary>
		/// サンプル条件
		/// </summary>
		private string m_sSampleFile = "";
		private double m_dSampleConc = 0.0;
		private double m_dSampleMulti = 0.0;
		#endregion

		#region 規格化条件
		/// <summary>
		/// 規格化条件
		/// </summary>
		private emAbsBaseType m_emConversionFactorType = emAbsBaseType.None;
		#endregion

		/// <summary>
		/// Rows that OutputData writes; SetData replaces the whole list.
		/// </summary>
		private List<clsDatDataParam> m_arrData = new List<clsDatDataParam>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sApplication">アプリケーション名</param>
		/// <param name="sVersion">バージョン番号</param>
		public clsOutputSubtract(string sApplication, string sVersion)
			: base(emOutputDataType.Subtract, sApplication, sVersion)
		{
			ConversionFactor = 0.0;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~clsOutputSubtract()
		{}

		public void SetOutputFile(string sDir, string sFile)
		{
			// The file name goes to the base method as given, together with the "_sub.dat" suffix.
			SetOutputFile(sDir, sFile, FILE_EXTENSION);
		}

		public void SetData(clsDatDataParam[] arrData)
		{
			// Copies the array into a new list, so later changes to the array are not seen; a null
			// array makes the List constructor throw.
			this.m_arrData = new List<clsDatDataParam>(arrData);
		}

		/// <summary>
		/// 減算条件(バックグラウンド/サンプル)をセットする
		/// </summary>
		/// <param name="emCat">区分</param>
		/// <param name="sFile">ファイル名</param>
		/// <param name="dMulti">乗算係数</param>
		/// <param name="dConc">サンプルに対して使用：濃度</param>
		public void SetCategoryCondition(emFileCategory emCat, string sFile, double dMulti, double dConc)
		{
			// Categories other than Background and Sample are ignored, and for Background the
			// dConc argument is not used.
			switch (emCat)
			{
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
		/// 結果出力処理
		/// </summary>
		/// <returns></returns>
		public bool OutputData()
		{
			bool bResult = false;

			// --- Header
			this.m_arrLines.Clear();

			string sLine = "";
			sLine = "# Sample description:";
			m_arrLines.Add(sLine);

			// The concentration appears twice in the header: here with three decimals and on the
			// "Sample Conc" line with five.
			sLine = "# Sample: c= "
				+ m_dSampleConc.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(3))
				;
			m_arrLines.Add(sLine);

			m_sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
			sLine = "# Date: " + m_sDate;
			m_arrLines.Add(sLine);

			sLine = "# " + m_sApplication + " Version: " + m_sVersion;
			m_arrLines.Add(sLine);

			sLine = "# Type: " + m_emType.ToString();
			m_arrLines.Add(sLine);

			sLine = "# Class: " + SUBTRACT_CLASS;
			m_arrLines.Add(sLine);

			sLine = "# X axis OutputType: " + GetOutputString();
			m_arrLines.Add(sLine);

			//2023.02.02 Fixed as 'None', this values are not using
			sLine = "# Phi(Factor): None";
			m_arrLines.Add(sLine);

			sLine = "# PSV: None";
			m_arrLines.Add(sLine);

			sLine = "# CF: " + this.ConversionFactor.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(7));
			m_arrLines.Add(sLine);

			sLine = "# CF Type: None";
			m_arrLines.Add(sLine);


			sLine = "# BackgroundFile: " + m_sBackgroundFile;
			m_arrLines.Add(sLine);

			sLine = "# Background Multi: " + m_dBackgroundMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);

			sLine = "# SampleFile: " + m_sSampleFile;
			m_arrLines.Add(sLine);

			sLine = "# Sample Conc: " + m_dSampleConc.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);

			sLine = "# Sample Multi: " + m_dSampleMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);

			m_arrLines.Add("##");

			// The multipliers are written into the formula text, so sample multiplier 1 and
			// background multiplier 0.5 read "I(Sample) * 1.00000" and "I(Background) * 0.50000".
			sLine = "# I(Output) = [{ I(Sample) * " + m_dSampleMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5)) + " }";
			sLine += " - { I(Background) * " + m_dBackgroundMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5)) + " }]";
			m_arrLines.Add(sLine);

			sLine = "# dSE(Sample) = [ SE(Sample) * " + m_dSampleMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5)) + " ]^2";
			m_arrLines.Add(sLine);

			sLine = "# dSE(Background) = [ SE(Background) * " + m_dBackgroundMulti.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5)) + " ]^2";
			m_arrLines.Add(sLine);

			// The errors add in quadrature: SE 0.3 for the sample and 0.4 for the background, both
			// with multiplier 1, give sqrt(0.09 + 0.16) = 0.5.
			sLine = "# SE(Output) = [{ dSE(Sample) + dSE(Background) }^(1/2) ]";
			m_arrLines.Add(sLine);

			sLine = "# SE = Standard error.";
			m_arrLines.Add(sLine);

			sLine = "##";
			m_arrLines.Add(sLine);

			sLine = "# Number of DATA: " + m_arrData.Count.ToString();
			m_arrLines.Add(sLine);

			// Each row is Col1, Col2 and Col3 separated by tabs, printed with default ToString
			// formatting.
			for (int ii = 0; ii < m_arrData.Count; ii++)
			{
				sLine = m_arrData[ii].Col1.ToString() + "\t";
				sLine += m_arrData[ii].Col2.ToString() + "\t";
				sLine += m_arrData[ii].Col3.ToString();
				m_arrLines.Add(sLine);
			}

			bResult = WriteLines(m_sOutputFile, this.m_arrLines.ToArray());

			return bResult;
		}
	}
}
