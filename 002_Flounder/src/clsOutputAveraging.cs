/*
 * Writes an averaged image-aggregation result as a tab-separated text file. A '#'-prefixed header
 * is split by '##' lines into three parts: run settings, a description of the data columns and of
 * any normalisation, and the stored image header lines. One row per aggregated point follows the
 * last part. Callers set the header properties and call SetFile and SetData before OutputData, and
 * also call SetChCount when channel counts are printed. SetOutputFile fixes the destination that
 * WriteLines uses. SetFile, SetDarkFile and SetImgHeader copy their arrays into private fields,
 * and OutputData clears and rebuilds m_arrLines on every call, so it can be run again after
 * settings change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// 平均結果出力クラス
	/// </summary>
	public class clsOutputAveraging : clsOutputBase
	{
		/// <summary>
		/// 出力ファイルの拡張子
		/// </summary>
		private const string FILE_EXTENSION = ".dat";

		#region プロパティ出力ファイルヘッダ情報

		/// <summary>
		/// Multiplied by PixPitch in OutputData to scale each aggregated distance; the header
		/// prints it with three decimals.
		/// </summary>
		public double PixWidth { get; set; }

		public double PixPitch { get; set; }

		public PointF Center
		{
			get { return m_pfCenter; }
			// Stored in m_pfCenter, which OutputData prints as the beam centre with five decimals
			// per axis.
			set { m_pfCenter = new PointF(value.X, value.Y); }
		}

		public double Wavelength { get; set; }

		public double Distance { get; set; }

		/// <summary>
		/// Horizontal and Vertical are only printed on the "Tilts" header line; nothing in
		/// OutputData's calculation uses them.
		/// </summary>
		public double Horizontal { get; set; }

		public double Vertical { get; set; }

		#endregion

		#region プロパティ正規化条件

		public bool SubtractDark { get; set; }

		public bool Normlize { get; set; }

		/// <summary>
		/// With Normlize on, UseFactor picks the plain " / Multiplier" normalisation text instead
		/// of the counter-based formula and its channel listing.
		/// </summary>
		public bool UseFactor { get; set; }

		/// <summary>
		/// Chooses whether the subtracted channel values come from each channel's stored dChSubDark
		/// or from dCh minus DarkFactor, and whether dark channel counts are listed.
		/// </summary>
		public bool UseDarkCount { get; set; }


		public double NormalizeFactor { get; set; }

		public double DarkFactor { get; set; }

		public double Multiplier { get; set; }

		public double SampleThickness { get; set; }

		public double Threshold { get; set; }


		public string NormCol { get; set; }

		public string NormColName { get; set; }

		#endregion

		#region プロパティ[カウンタ関係]
		public string CounterFile { get; set; }

		public string DarkCounterFile { get; set; }
		#endregion

		#region プロパティ[解析条件]
		public emProcessUnit ProcessUnit { get; set; }

		#endregion

		#region プロパティ[施設情報]
		public clsFacility Facility { get; set; }
		#endregion

		#region 閾値・コメント関係
		/// <summary>
		/// 有効な閾値
		/// </summary>
		public double AdoptionThreshold { get; set; }

		/// <summary>
		/// 出力詳細データ
		/// </summary>
		public bool AdoptionDetailOutput { get; set; }

		#endregion

		/// <summary>
		/// 画像中心
		/// </summary>
		private PointF m_pfCenter = new PointF();

		/// <summary>
		/// 画像ファイル
		/// </summary>
		private string[] m_arrFile = null;

		/// <summary>
		/// ダークファイル
		/// </summary>
		private string[] m_arrDarkFile = null;

		/// <summary>
		/// カウンタChCountクラス
		/// </summary>
		private clsCounterCh m_cDarkCh = null;
		/// <summary>
		/// Channel counts from the image headers; GetChCount and the "# Ch:" header lines read it,
		/// so SetChCount must have stored it first.
		/// </summary>
		private clsCounterCh m_cCh = null;

		/// <summary>
		/// 画像のヘッダー情報
		/// </summary>
		private string[] m_arrImgHeader = null;

		/// <summary>
		/// デバッグ出力使用
		/// </summary>
		private bool m_bDebug = false;

		/// <summary>
		/// 結果情報を格納したクラス
		/// </summary>
		private clsResultData m_cData = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="emType"></param>
		/// <param name="sApplication"></param>
		/// <param name="sVersion"></param>
		/// <param name="bDebug"></param>
		public clsOutputAveraging(emOutputDataType emType, string sApplication, string sVersion, bool bDebug)
			: base(emOutputDataType.ImgAverage, sApplication, sVersion)
		{
			m_bDebug = bDebug;
			// Init runs after the base constructor, so these defaults replace any values the base
			// left in the shared properties.
			Init();
		}

		~clsOutputAveraging()
		{ }
		#region クラス初期化処理
		/// <summary>
		/// クラス初期化処理
		/// </summary>
		private void Init()
		{
			// 画像のヘッダ情報
			PixWidth = 0.0;
			// PixPitch and NormalizeFactor start at 1 and the other numeric settings at 0, so with
			// defaults the pixel scale PixWidth * PixPitch is 0.
			PixPitch = 1.0;
			Wavelength = 0.0;
			Distance = 0.0;
			Horizontal = 0.0;
			Vertical = 0.0;

			SubtractDark = false;
			Normlize = false;
			UseFactor = false;

			NormCol = "";
			NormColName = "";
			DarkFactor = 0.0;
			NormalizeFactor = 1.0;
			Multiplier = 0.0;
			SampleThickness = 0.0;
			Threshold = 0.0;

			OutputType = emOutputType.None;

			CounterFile = "";
			DarkCounterFile = "";

			// 閾値・コメント関係
			AdoptionThreshold = 0.0;
			AdoptionDetailOutput = false;

			this.ProcessUnit = emProcessUnit.None;
		}
		#endregion

		public void SetOutputFile(string sDir, string sFile)
		{
			string sBasename = clsCommonUtil.getFileNameWithoutExtension(sFile);
			// Only the base name from getFileNameWithoutExtension is kept, and ".dat" is added to
			// it in sDir.
			SetOutputFile(sDir, sBasename, FILE_EXTENSION);
		}

		/// <summary>
		/// 結果情報を格納したクラスをセットする
		/// </summary>
		/// <param name="cResult">結果情報を格納したクラス</param>
		public void SetData(clsResultData cResult)
		{
			// The result object is stored by reference, not copied; a null argument clears any
			// earlier data.
			m_cData = null;
			if (cResult != null)
			{
				m_cData = cResult;
			}
		}

		public void SetFile(string[] arrFile)
		{
			this.m_arrFile = null;
			if (arrFile != null)
			{
				m_arrFile = new string[arrFile.Length];
				// Copies the array so later changes to the caller's array don't alter the file
				// list; null leaves the list null.
				Array.Copy(arrFile, this.m_arrFile, arrFile.Length);
			}
		}
		public void SetDarkFile(string[] arrFile)
		{
			this.m_arrDarkFile = null;
			if (arrFile != null)
			{
				m_arrDarkFile = new string[arrFile.Length];
				Array.Copy(arrFile, this.m_arrDarkFile, arrFile.Length);
			}
		}
		public void SetImgHeader(string[] arrHeader)
		{
			this.m_arrImgHeader = null;

			if (arrHeader != null)
			{
				m_arrImgHeader = new string[arrHeader.Length];
				Array.Copy(arrHeader, this.m_arrImgHeader, arrHeader.Length);
			}
		}
		/// <summary>
		/// Each non-null argument is copied through the clsCounterCh copy constructor; a null
		/// argument leaves the previously stored channel set in place.
		/// </summary>
		public void SetChCount(clsCounterCh cDarkCh, clsCounterCh cCh)
		{
			if (cDarkCh != null)
			{
				m_cDarkCh = new clsCounterCh(cDarkCh);					// ダークファイルのヘッダから吸い出した元々のカウント
			}
			if (cCh != null)
			{
				m_cCh = new clsCounterCh(cCh);							// 画像ファイルのヘッダから吸い出した元々のカウント
			}
		}
		/// <summary>
		/// カウンターのCh値(ダーク補正後)をChNoによって指定し，値をもらうメソッド
		/// </summary>
		/// <param name="iIndex">カウンタのChNo ChCountの [0] は 1番ch. [7]は8番ch</param>
		/// <returns></returns>
		public double GetChCount(int iIndex)
		{
			double dResult = -1.0;
			// Index 0 is channel 1; any index outside 0..ChCount-1 returns -1.0 rather than
			// throwing.
			if ((iIndex >= 0) && (iIndex < m_cCh.ChCount))
			{
				dResult = m_cCh.GetCh(iIndex).dChSubDark;
			}
			return dResult;
		}
		/// <summary>
		/// カウンターのCh値(ダーク補正後)をスプレッドシート上の列名によって指定し，値をもらうメソッド
		/// </summary>
		/// <param name="sColName"></param>
		/// <returns></returns>
		public double GetChCount(string sColName)
		{
			double dResult = -1.0;
			// Unlike the integer overload there is no range check; the lookup by spreadsheet
			// column name is left entirely to GetCh.
			dResult = m_cCh.GetCh(sColName).dChSubDark;
			return dResult;
		}
		/// <summary>
		/// Builds every output line in order and writes them in one WriteLines call; returns
		/// WriteLines' result. m_arrFile and m_cData must be set beforehand.
		/// </summary>
		public bool OutputData()
		{
			bool bResult = false;
			string sTmp = "";
			string sTmp2 = "";


			this.m_arrLines.Clear();

			string sLine = "";
			m_sDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
			sLine = "# Date: " + m_sDate;
			m_arrLines.Add(sLine);

			sLine = "# " + m_sApplication + " Version: " + m_sVersion;
			m_arrLines.Add(sLine);

			sLine = "# Type: " + m_emType.ToString();
			m_arrLines.Add(sLine);

			sLine = "# BeamCenter X: " + this.m_pfCenter.X.ToString(clsCommonUtil.getFormatToString(5))
					+ "/ Y: " + this.m_pfCenter.Y.ToString(clsCommonUtil.getFormatToString(5));

			m_arrLines.Add(sLine);

			sLine = "# Wavelength: " + this.Wavelength.ToString(clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);
			sLine = "# Camera distance: " + this.Distance.ToString(clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);
			sLine = "# PixPitch: " + PixWidth.ToString(clsCommonUtil.getFormatToString(3))
					+ " * " + PixPitch.ToString(clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);

			sLine = "# Tilts H: " + Horizontal.ToString(clsCommonUtil.getFormatToString(5))
					+ "/ V: " + Vertical.ToString(clsCommonUtil.getFormatToString(5));
			m_arrLines.Add(sLine);

			// One "# Image:" line per source file, in the order SetFile received them.
			for (int ii = 0; ii < this.m_arrFile.Length; ii++)
			{
				sLine = "# Image: " + m_arrFile[ii].ToString();
				m_arrLines.Add(sLine);
			}

			// 閾値が設定されていない場合"None."と出力 
			sTmp = "None.";
			// Zero or a negative threshold prints "None."; for example 0.25 prints with three
			// decimals.
			if (AdoptionThreshold > 0.0)
			{
				sTmp = AdoptionThreshold.ToString(clsCommonUtil.getFormatToString(3));
			}
			sLine = "# SDO min: " + sTmp;
			m_arrLines.Add(sLine);


			sLine = "# Unit: " + this.ProcessUnit.ToString();
			m_arrLines.Add(sLine);

			// The counter file line is omitted when CounterFile is empty.
			if (CounterFile.Length > 0)
			{
				sLine = "# Counter file: " + CounterFile;
				m_arrLines.Add(sLine);
			}

			if (Facility != null)
			{
				if (Normlize)
				{
					if (!UseFactor)
					{
						sTmp = "";
						sTmp2 = "";

						// Builds two tab-separated lists, one entry per channel, each as "[column
						// name]value". Without UseDarkCount the second list uses dCh minus
						// DarkFactor, so dCh 500 with DarkFactor 20 gives 480.
						for (int iCh = 0; iCh < m_cCh.ChCount; iCh++)
						{
							if (iCh > 0)
							{
								sTmp += "\t";
								sTmp2 += "\t";
							}
							sTmp += "[" + m_cCh.GetCh(iCh).sColName + "]" + m_cCh.GetCh(iCh).dCh.ToString();
							if (UseDarkCount)
							{
								sTmp2 += "[" + m_cCh.GetCh(iCh).sColName + "]" + m_cCh.GetCh(iCh).dChSubDark.ToString();
							}
							else
							{
								sTmp2 += "[" + m_cCh.GetCh(iCh).sColName + "]"
									+ (m_cCh.GetCh(iCh).dCh - DarkFactor).ToString();
							}

						}

						sLine = "# Ch: " + sTmp;
						m_arrLines.Add(sLine);
						// The dark-subtracted channel list is only written in debug mode; the raw
						// list is always written.
						if (m_bDebug)
						{
							sLine = "# Ch(SubtractDark): " + sTmp2;
							m_arrLines.Add(sLine);
						}
					}
				}
			}

			// First separator: run settings end here and column descriptions begin.
			m_arrLines.Add("##");

			clsConfigProcess cProcess = new clsConfigProcess();
			sTmp = cProcess.getOutputType(OutputType);
			cProcess = null;

			sLine = "# 1st. Column: " + sTmp;
			m_arrLines.Add(sLine);

			// sTmp and sTmp2 hold the 2nd and 3rd column formulas; with Normlize set, the same
			// divisor text is appended to both before they are added.
			sTmp = "# 2nd. Column: I(export) = ";
			sTmp2 = "# 3rd. Column: SE I(export) = ";

			if (SubtractDark)
			{
				sTmp += "( I(ORG) - I(Dark) )";
				sTmp2 += "SE Delta";
			}
			else
			{
				sTmp += "I(ORG)";
				sTmp2 += "SE I(ORG)";
			}

			// Normalisation detail lines are collected here and written later, after the dark file
			// list and before the second '##'.
			List<string> arrDetail = new List<string>();
			arrDetail.Clear();

			string sLine2 = "";
			if (Normlize)
			{
				string sTxt = "";

				if (UseFactor)
				{
					sTxt = " / " + Multiplier.ToString(clsCommonUtil.getFormatToString(7));
					sLine2 = "# Factor: " + Multiplier.ToString(clsCommonUtil.getFormatToString(7));
					arrDetail.Add(sLine2);
					sLine2 = "";
				}
				else
				{

					// Describes the divisor as (normalisation column minus DarkFactor) times
					// SampleThickness times Multiplier, using NormColName as the column label.
					sTxt = " / [( [" + NormColName + "] - " + DarkFactor.ToString() + " ) * ";
					sTxt += SampleThickness.ToString(clsCommonUtil.getFormatToString(7))
							+ " * " + Multiplier.ToString(clsCommonUtil.getFormatToString(7)) + "]";

					if (UseDarkCount)
					{
						// Raw dark channel counts are listed only when UseDarkCount is set and
						// SetChCount received a dark channel set.
						if (m_cDarkCh != null)
						{
							string sTmp3 = "";
							for (int iCh = 0; iCh < m_cDarkCh.ChCount; iCh++)
							{
								if (iCh > 0)
								{
									sTmp3 += "\t";
								}
								sTmp3 += "[" + m_cDarkCh.GetCh(iCh).sColName + "]" + m_cDarkCh.GetCh(iCh).dCh.ToString();
							}
							sLine = "# DarkCh: " + sTmp3;
							arrDetail.Add(sLine);
						}
					}

					sLine2 = "# DarkCounts(Average): " + DarkFactor.ToString();
					arrDetail.Add(sLine2);

					sLine2 = "# SampleThickness[cm]: " + SampleThickness.ToString(clsCommonUtil.getFormatToString(7));
					arrDetail.Add(sLine2);

					sLine2 = "# Multiplier: " + Multiplier.ToString(clsCommonUtil.getFormatToString(7));
					arrDetail.Add(sLine2);

					sLine2 = "# Threshold: ";
					// Threshold is treated as unset unless it is strictly positive.
					if (Threshold > 0.0)
					{
						sLine2 += Threshold.ToString();
					}
					else
					{
						sLine2 += "None.";
					}
					arrDetail.Add(sLine2);



				}

				sTmp += sTxt;
				sTmp2 += sTxt;
			}


			m_arrLines.Add(sTmp);
			m_arrLines.Add(sTmp2);

			sTmp = "# SE = Standard error.";
			m_arrLines.Add(sTmp);
			if (SubtractDark)
			{
				sTmp = "# Delta = I(ORG) - I(Dark)";
				m_arrLines.Add(sTmp);
			}


			// 詳細データ出力
			if (AdoptionDetailOutput)
			{
				// These four descriptions match the extra columns each data row gets when
				// AdoptionDetailOutput is set.
				sTmp = "# 4th. Column: Total intensity.";
				m_arrLines.Add(sTmp);
				sTmp = "# 5th. Column: Total point number.";
				m_arrLines.Add(sTmp);
				sTmp = "# 6th. Column: Dead + Invalid point number.";
				m_arrLines.Add(sTmp);
				sTmp = "# 7th. Column: Proportion((Total - (Dead + Invalid)) / Total).";
				m_arrLines.Add(sTmp);
			}

			if (Normlize)
			{
				// The dark file list is written only for counter-based normalisation (Normlize
				// without UseFactor) that uses dark data, and only when at least one dark file was
				// given.
				if (!UseFactor && (SubtractDark || UseDarkCount))
				{
					if (m_arrDarkFile != null)
					{
						if (m_arrDarkFile.Length > 0)
						{
							string sNum = clsCommonUtil.getFileNumStr(m_arrDarkFile.Length);
							sTmp = "# Dark File: " + sNum;
							m_arrLines.Add(sTmp);
							for (int ii = 0; ii < m_arrDarkFile.Length; ii++)
							{
								sTmp = "# - " + m_arrDarkFile[ii];
								m_arrLines.Add(sTmp);
							}
						}
					}
				}
			}


			if (arrDetail.Count > 0)
			{
				m_arrLines.AddRange(arrDetail.ToArray());
				arrDetail.Clear();
			}



			// Second separator: the copied image header lines follow, then a third '##' before the
			// data.
			m_arrLines.Add("##");

			if (m_arrImgHeader != null)
			{
				m_arrLines.AddRange(this.m_arrImgHeader);
			}
			m_arrLines.Add("##");

			int iMax = this.m_cData.GetAggrCnt();
			sTmp = "# Number of DATA: " + iMax.ToString();
			m_arrLines.Add(sTmp);

			// One row per aggregate, in the order GetAggrData returns them.
			for (int ii = 0; ii < iMax; ii++)
			{
				clsAggregateData cAggr = (clsAggregateData)this.m_cData.GetAggrData(ii);
				sLine = "";

				sTmp = "";

				sTmp2 = string.Empty;
				if (AdoptionDetailOutput)
				{
					// Share of usable points, rounded to five places with midpoint away from zero;
					// Count 100, Dead 3, Invalid 2 gives 95 / 100 = 0.95.
					double dProportion = (double)(cAggr.Count - (cAggr.Dead + cAggr.Invalid)) / (double)cAggr.Count;
					dProportion = Math.Round(dProportion, 5, MidpointRounding.AwayFromZero);
					sTmp2 = string.Format("{0}{1}", "\t", cAggr.Total);
					sTmp2 += string.Format("{0}{1}", "\t", cAggr.Count);
					sTmp2 += string.Format("{0}{1}", "\t", (cAggr.Dead + cAggr.Invalid));
					sTmp2 += string.Format("{0}{1}", "\t", dProportion.ToString(clsCommonUtil.getFormatToString(5)));
				}

				// Scales the aggregate's distance by PixWidth * PixPitch and by 10^7 before
				// converting it for the chosen OutputType with the camera Distance and Wavelength.
				double dCol1 = cAggr.Distance * (PixWidth * PixPitch) * Math.Pow(10.0, 7.0);

				double dCf = clsSettingUtil.getOutputTypeValueToR(OutputType, dCol1, Distance, Wavelength);

				// Cuts the converted value to 17 decimal places before it is printed.
				dCf = RoundDigit(dCf, 17);
				sTmp = dCf.ToString();
				string sAve = "";
				string sStd = "";

				double dAverage = 0.0;
				double dStd = 0.0;

				// A value that checkDoubleValueEnable rejects leaves its column empty, so the row
				// then holds two adjacent tabs.
				if (clsCommonUtil.checkDoubleValueEnable(cAggr.Average))
				{
					dAverage = cAggr.Average;
					sAve = dAverage.ToString();
				}
				if (clsCommonUtil.checkDoubleValueEnable(cAggr.StdDev))
				{
					dStd = cAggr.StdDev;
					sStd = dStd.ToString();
				}

				// Row layout: x value, average, standard deviation, then the four detail columns
				// when they are enabled.
				sLine = sTmp + "\t" + sAve + "\t" + sStd;
				sLine += sTmp2;

				m_arrLines.Add(sLine);
			}

			bResult = WriteLines(m_sOutputFile, this.m_arrLines.ToArray());
			return bResult;
		}


		/// <summary>
		/// Truncates toward zero rather than rounding: 1.23456 with iDigit 2 becomes
		/// truncate(123.456) = 123, then 1.23. With iDigit 0 the value loses its fraction.
		/// </summary>
		private double RoundDigit(double dValue, int iDigit)
		{
			double dResult = 0.0;
			double dCarry = 1.0;
			double dCarry2 = 1.0;

			if (iDigit != 0)
			{
				dCarry2 = Math.Pow(10.0, iDigit);
			}
			dCarry = Math.Truncate(dValue * dCarry2);
			dResult = dCarry / dCarry2;

			return dResult;

		}
	}
}
