/*
 * Reads a data file into the viewer's plot data through the Flounder parser, by one of three
 * routes. The two format-specific loaders have Flounder fill a clsPlotParam.
 * LoadSubtractDataToOthers instead builds the clsPlotParam itself from the numeric lines. Every
 * route ends in SetPlotData, which copies the points into retData and sets its file name, output
 * type and plot flag, then reads the file again for the transmittance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using clsImgAggrPrj;

namespace PointPickViewer
{
	/// <summary>
	/// datファイルの読込
	/// Flounderの clsDatUtil (src/clsDatUtil.cs をリンク) で解析し、clsPlotData へ渡す
	/// </summary>
	public static class clsDatUtil
	{
		/// <summary>
		/// SAngler形式 (ImgAverage, DatAverage, Subtract)
		/// </summary>
		public static bool LoadDatToSAngler(string file, ref clsPlotData retData, ref string retErr)
		{
			Flounder.clsPlotParam cParam = new Flounder.clsPlotParam();
			// The && short-circuits, so retData is touched only after parsing succeeds; retData
			// must already be a non-null instance because SetPlotData calls SetData on it.
			return Flounder.clsDatUtil.LoadDatToSAngler(file, ref cParam, ref retErr) && SetPlotData(file, cParam, retData, ref retErr);
		}

		/// <summary>
		/// 各軸データ形式 (先頭行が日付)
		/// </summary>
		public static bool LoadSubtractDataToAxis(string file, ref clsPlotData retData, ref string retErr)
		{
			Flounder.clsPlotParam cParam = new Flounder.clsPlotParam();
			return Flounder.clsDatUtil.LoadSubtractDataToAxis(file, ref cParam, ref retErr) && SetPlotData(file, cParam, retData, ref retErr);
		}

		/// <summary>
		/// その他形式: 数値で始まる行 (Col1 Col2 [Se]、タブ・空白区切り)
		/// </summary>
		public static bool LoadSubtractDataToOthers(string file, ref clsPlotData retData, ref string retErr)
		{
			string[] arrLine = null;
			if (!clsCommonUtil.getFileContents(file, ref arrLine, ref retErr))
			{
				return false;
			}
			Flounder.clsPlotParam cParam = new Flounder.clsPlotParam();
			List<Flounder.clsPlotData> listData = new List<Flounder.clsPlotData>();
			foreach (string sLine in arrLine)
			{
				Flounder.clsPlotData cData = null;
				// Trimming and collapsing whitespace runs to one tab lets space- and tab-separated
				// columns split alike, e.g. "  0.01   12.5\t0.3" becomes "0.01\t12.5\t0.3".
				string sRow = Regex.Replace(sLine.Trim(), @"\s+", "\t");
				// Only the first character is tested, so comment and header lines are skipped; a
				// row is kept only when GetLineDataValue also accepts it.
				if (Regex.IsMatch(sRow, @"^[-+.\d]") && Flounder.clsDatUtil.GetLineDataValue(sRow, "\t", ref cData))
				{
					listData.Add(cData);
				}
			}
			if (listData.Count == 0)
			{
				retErr = "- No data.\r\n";
				return false;
			}
			string sType = "";
			string sErr = "";
			// If no output type is found, Col1st keeps whatever the new clsPlotParam started with.
			if (Flounder.clsDatUtil.GetOutputType(arrLine, ref sType, ref sErr))
			{
				cParam.Col1st = sType;
			}
			cParam.SetAllDatas(listData.ToArray());
			return SetPlotData(file, cParam, retData, ref retErr);
		}

		/// <summary>
		/// 解析結果を表示用データへ (透過率は "# T_sample:" 行)
		/// </summary>
		private static bool SetPlotData(string file, Flounder.clsPlotParam cParam, clsPlotData retData, ref string retErr)
		{
			retData.SetData(Array.ConvertAll(cParam.Datas, d => new clsData { Col1 = d.Col1, LogCol1 = d.LogCol1, Col2 = d.Col2, LogCol2 = d.LogCol2, Se = d.Se }));
			retData.FileName = file;
			retData.OutputType = new clsConfigProcess().getOutputTypeToString(cParam.Col1st.Trim());
			retData.PlotFlg = true;

			string[] arrLine = null;
			string sErr = "";
			// A failed second read is ignored and leaves Transmittance unchanged; every matching
			// line that parses overwrites it, so the last one wins. Substring(11) skips the
			// 11-character prefix, e.g. "# T_sample: 0.85" gives 0.85.
			if (clsCommonUtil.getFileContents(file, ref arrLine, ref sErr))
			{
				foreach (string sLine in arrLine)
				{
					double dValue = 0;
					if (sLine.StartsWith("# T_sample:") && double.TryParse(sLine.Substring(11), out dValue))
					{
						retData.Transmittance = dValue;
					}
				}
			}
			return true;
		}
	}
}
