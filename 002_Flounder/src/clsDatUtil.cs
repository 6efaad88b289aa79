/*
 * Reads the text .dat result files and fills clsPlotParam objects for plotting, and also looks up
 * single header values. Header lines start with "# " and data rows start with a digit.
 * LoadDatToSAngler reads a file, finds the "# Type:" header with GetPlotType, and hands the lines
 * to LoadAverageDataToSAngler or LoadSubtractDataToSAngler; LoadSubtractDataToAxis reads a
 * fixed-column layout instead. These loaders share private helpers that cut out a block of lines
 * ending at a blank line or "##", split tab- or comma-separated fields, and parse bracketed
 * counter channels. Headers are matched with regular expressions and their prefixes removed with
 * Replace, so header text must match exactly, spaces included.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Average datファイルのロード.
    /// </summary>
    public static partial class clsDatUtil
    {
		/// <summary>
		/// SAnglerにプロット.
		/// </summary>
		/// <param name="_file">ファイル名.</param>
		/// <param name="retParam">プロット保持クラス.</param>
		/// <param name="retErr">エラーメッセージ.</param>
		/// <returns>true:成功、false:失敗.</returns>
		public static bool LoadDatToSAngler(string _file, ref clsPlotParam retParam, ref string retErr)
		{
			// The result fields are set before the file is read, so PlotFlg and FileName change on
			// the caller's object even when loading fails.
			bool bRtn = false;
			retErr = "";
			retParam.PlotFlg = true;
			retParam.FileName = _file;

			emPlotType emPlot = emPlotType.None;

			string[] arrDat = null;
			string sErr = "";
			// Read errors come back through retErr. A file that reads but has a missing or
			// unhandled type returns false with retErr left empty, and GetPlotType's error text is
			// discarded.
			if (clsImgAggrPrj.clsCommonUtil.getFileContents(_file, ref arrDat, ref sErr))
			{
				sErr = "";
				emPlot = GetPlotType(arrDat, ref sErr);
				switch (emPlot)
				{
					// Only the image-average path resets the category holder first; the subtract
					// loader creates it only when its lines need it.
					case emPlotType.ImgAverage:
						retParam.InitCategory();
						LoadAverageDataToSAngler(arrDat, ref retParam);
						bRtn = true;
						break;
					// DatAverage and Subtract files share one loader, which stores the passed type
					// as PlotType.
					case emPlotType.DatAverage:
					case emPlotType.Subtract:
						LoadSubtractDataToSAngler(arrDat, emPlot, ref retParam);
						bRtn = true;
						break;
					// AnalysisLn and AbsSubtract have no case here, so like None they return false
					// with no error message.
					case emPlotType.None:
						break;
				}
			}
			else
			{
				// ファイル読込失敗.
				retErr = sErr;
				bRtn = false;
			}

			return bRtn;
		}

        /// <summary>
        /// filename.datの距離・波長.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="bDistance"></param>
        /// <returns></returns>
        public static double GetDistanceWavelengthToAverageData(string sFile, bool bDistance)
        {
            // NaN means "not found": it is returned when the file cannot be read, the header is
            // missing, or its value does not parse.
            double dRet = Double.NaN;

            string[] arrContents = null;
            string sErr = "";

            if (clsImgAggrPrj.clsCommonUtil.getFileContents(sFile, ref arrContents, ref sErr))
            {
                // bDistance picks which header is read; both helpers scan the same lines.
                if (bDistance)
                {
                    dRet = GetDistanceToAverageData(arrContents);
                }
                else
                {
                    dRet = GetWavelengthToAverageData(arrContents);
                }
            }

            return dRet;
        }
        /// <summary>
        /// filename.datの距離.
        /// </summary>
        /// <param name="arrContents"></param>
        /// <returns></returns>
        public static double GetDistanceToAverageData(string[] arrContents)
        {
            double dRet = Double.NaN;

            // Only the first "# Camera distance:" line counts. The loop breaks even when that
            // value fails to parse, so later lines are never tried. Example: "# Camera distance:
            // 2500.5" gives 2500.5.
            foreach (var row in arrContents)
            {
                if (Regex.IsMatch(row, @"^# Camera distance:"))
                {
                    string sDis = row.Replace("# Camera distance:", "").Trim();
                    double dVal = 0;
                    if (double.TryParse(sDis, out dVal))
                    {
                        dRet = dVal;
                    }

                    break;
                }
            }

            return dRet;
        }
        /// <summary>
        /// filename.datの波長.
        /// </summary>
        /// <param name="arrContents"></param>
        /// <returns></returns>
        public static double GetWavelengthToAverageData(string[] arrContents)
        {
            // Same search as GetDistanceToAverageData, here for "# Wavelength:": first match only,
            // and NaN if it is missing or unparsable.
            double dRet = Double.NaN;

            foreach (var row in arrContents)
            {
                if (Regex.IsMatch(row, @"^# Wavelength:"))
                {
                    string sLength = row.Replace("# Wavelength:", "").Trim();
                    double dVal = 0;
                    if (double.TryParse(sLength, out dVal))
                    {
                        dRet = dVal;
                    }

                    break;
                }
            }

            return dRet;
        }

        /// <summary>
        /// 処理画像ファイル.
        /// </summary>
        /// <param name="sDatFile"></param>
        /// <returns></returns>
        public static string[] GetImageToDatFile(string sDatFile)
        {
            // Collects the text after every "# Image: " line in file order. It returns an empty
            // array, not null, when the file cannot be read or has no such lines.
            string[] arrContents = null;
            string sErr = "";
            string line = "";
            List<string> retVal = new List<string>();

            if (clsImgAggrPrj.clsCommonUtil.getFileContents(sDatFile, ref arrContents, ref sErr))
            {
                foreach (var row in arrContents)
                {
                    if (Regex.IsMatch(row, @"^# Image: "))
                    {
                        line = row.Replace("# Image: ", "").Trim();
                        retVal.Add(line);
                    }
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// 処理単位.
        /// </summary>
        /// <param name="sDatFile"></param>
        /// <returns></returns>
        public static emProcessUnit GetUnitToDatFile(string sDatFile)
        {
            emProcessUnit retVal = emProcessUnit.None;
            string[] arrContents = null;
            string sErr = "";
            string line = "";
            List<string> listFile = new List<string>();

            // An explicit "# Unit: " header wins. Image lines only decide the unit as a fallback,
            // when that header is absent or holds an unknown name.
            if (clsImgAggrPrj.clsCommonUtil.chkFileExists(sDatFile))
            {
                if (clsImgAggrPrj.clsCommonUtil.getFileContents(sDatFile, ref arrContents, ref sErr))
                {
                    foreach (var row in arrContents)
                    {
                        if (Regex.IsMatch(row, @"^# Unit: "))
                        {
                            line = row.Replace("# Unit: ", "").Trim();
                            // Only enum values 0, 1 and 2 are tested, each by its ToString name.
                            // An unmatched name leaves retVal unchanged, and a later Unit line can
                            // still overwrite it.
                            for (int ii = 0; ii < 3; ii++)
                            {
                                if (line.Equals(((emProcessUnit)ii).ToString()))
                                {
                                    retVal = (emProcessUnit)ii;
                                    break;
                                }
                            }
                        }
                        else if (Regex.IsMatch(row, @"^# Image: "))
                        {
                            line = row.Replace("# Image: ", "").Trim();
                            listFile.Add(line);
                        }
                    }
                }
            }

            // Fallback by image count: one "# Image: " line gives Individual, two or more give
            // AllAverage. None stays None, which is also the result for a missing or unreadable
            // file.
            if (retVal.Equals(emProcessUnit.None))
            {
                if (listFile.Count == 1)
                {
                    retVal = emProcessUnit.Individual;
                }
                else if (listFile.Count > 1)
                {
                    retVal = emProcessUnit.AllAverage;
                }
            }

            return retVal;
        }

        /// <summary>
        /// 範囲のチャンネル数.
        /// </summary>
        /// <param name="sDatFile"></param>
        /// <param name="iMode">1: 処理範囲  2: SubtractDark  3: Darkファイル.</param>
        /// <returns></returns>
        public static clsCounterCh GetChInfoToDatFile(string sDatFile, int iMode)
        {
            // All three channel headers are read in one pass and iMode picks one afterwards. If a
            // header repeats, its last line wins.
            clsCounterCh retVal = null;
            clsCounterCh retProcess = null;
            clsCounterCh retSubtractDark = null;
            clsCounterCh retDarkFile = null;
            string[] arrContents = null;
            string sErr = "";
            string line = "";

            if (clsImgAggrPrj.clsCommonUtil.getFileContents(sDatFile, ref arrContents, ref sErr))
            {
                foreach (var row in arrContents)
                {
                    if (Regex.IsMatch(row, @"^# Ch: "))
                    {
                        line = row.Replace("# Ch: ", "").Trim();
                        retProcess = GetChCount(line);
                    }
                    else if (Regex.IsMatch(row, @"^# Ch\(SubtractDark\): "))
                    {
                        line = row.Replace("# Ch(SubtractDark): ", "").Trim();
                        retSubtractDark = GetChCount(line);
                    }
                    else if (Regex.IsMatch(row, @"^# DarkCh: "))
                    {
                        line = row.Replace("# DarkCh: ", "").Trim();
                        retDarkFile = GetChCount(line);
                    }
                }

                // A copy is returned through the clsCounterCh constructor; if the chosen header
                // was absent, that constructor receives null. An iMode other than 1 to 3, or an
                // unreadable file, returns null.
                switch (iMode)
                {
                    case 1:
                        retVal = new clsCounterCh(retProcess);
                        break;
                    case 2:
                        retVal = new clsCounterCh(retSubtractDark);
                        break;
                    case 3:
                        retVal = new clsCounterCh(retDarkFile);
                        break;
                }
            }

            return retVal;
        }

		/// <summary>
		/// 画像平均データ.
		/// </summary>
		/// <param name="arrContents"></param>
		/// <param name="retAverage"></param>
		/// <returns></returns>
		public static void LoadAverageDataToSAngler(string[] arrContents, ref clsPlotParam retAverage)
		{
			// Lines are trimmed before matching, so indented headers are accepted. The order of
			// the if/else chain decides which handler takes a line that fits several patterns.
			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				string tmp = arrContents[ii].Trim();
				double dbl = 0;
				string line = "";

				if (Regex.IsMatch(tmp, @"^# Date: "))
				{
					line = tmp.Replace("# Date: ", "").Trim();
					retAverage.Date = line;
				}
				else if (Regex.IsMatch(tmp, @"^# BeamCenter"))
				{
					string centerX = "";
					string centerY = "";
					// GetParamCenter splits the text after "# BeamCenter" on '/'; the coordinates
					// are kept as strings.
					GetParamCenter(tmp.Replace("# BeamCenter", "").Trim(), ref centerX, ref centerY);

					retAverage.CenterX = centerX;
					retAverage.CenterY = centerY;
				}
				else if (Regex.IsMatch(tmp, @"^# Wavelength:"))
				{
					// Wavelength and distance are stored as raw text here, whereas
					// GetWavelengthToAverageData and GetDistanceToAverageData parse them to
					// double.
					retAverage.Wavelength = tmp.Replace("# Wavelength:", "").Trim();
				}
				else if (Regex.IsMatch(tmp, @"^# Camera distance:"))
				{
					retAverage.Distance = tmp.Replace("# Camera distance:", "").Trim();
				}
				else if (Regex.IsMatch(tmp, @"# Tilts"))
				{
					// This pattern has no '^' anchor, so any line containing "# Tilts" that no
					// earlier branch took is read as the tilt line.
					string horizontal = "";
					string vertical = "";
					GetParamTilts(tmp.Replace("# Tilts", "").Trim(), ref horizontal, ref vertical);

					retAverage.Horizontal = horizontal;
					retAverage.Vertical = vertical;
				}
				else if (Regex.IsMatch(tmp, @"^# 1st. Column:"))
				{
					retAverage.Col1st = tmp.Replace("# 1st. Column:", "").Trim();
				}
				else if (Regex.IsMatch(tmp, @"^# 2nd. Column: "))
				{
					// The pattern needs a space after the colon while Replace removes the prefix
					// without it; Trim then drops the leftover space.
					retAverage.Col2nd = tmp.Replace("# 2nd. Column:", "").Trim();
				}
				else if (Regex.IsMatch(tmp, @"^# Image:"))
				{
					string strTmp = tmp.Replace("# Image:", "").Trim();
					// Each image line is appended, so the file list follows the order of the
					// lines.
					retAverage.AddFiles(strTmp);
				}
				else if (Regex.IsMatch(tmp, @"^# Unit:"))
				{
					string strType = tmp.Replace("# Unit:", "").Trim();;
					// An unknown unit name yields emProcessUnit.None through GetProcessUnit.
					emProcessUnit emUnit = GetProcessUnit(strType);
					retAverage.ProcessUnit = emUnit;
				}
				else if (Regex.IsMatch(tmp, @"^# Ch: "))
				{
					line = tmp.Replace("# Ch: ", "").Trim();
					clsCounterCh ch = GetChCount(line);
					retAverage.SetChCount(false, ch);
				}
				else if (Regex.IsMatch(tmp, @"^# Facility: "))
				{
					line = tmp.Replace("# Facility: ", "").Trim();
					retAverage.FacilityName = line;
				}
				else if (Regex.IsMatch(tmp, @"^# I0 cnt: "))
				{
					string sI0 = "";
					string sI1 = "";
					// The whole line is passed so GetColName can take both counter names from it.
					GetColName(tmp, ref sI0, ref sI1);
					retAverage.I0Name = sI0;
					retAverage.I1Name = sI1;
				}
				else if (Regex.IsMatch(tmp, @"^# Dark "))
				{
					// Darkファイル情報.
					string sCounterFile = "";
					// A header "# Dark " with a space starts a multi-line block. "# Dark:" with a
					// colon is the single averages line, handled in the next branch.
					List<string> listImageFile = new List<string>();
					listImageFile.Clear();
					clsCategoryDataInfo info = new clsCategoryDataInfo(null);
					int iEndIdx = 0;
					// The block runs from this header line up to the line before the first blank
					// or "##" line; iEndIdx receives the block's last index.
					string[] arrCategory = GetCategoryTexts(arrContents, ii, ref iEndIdx);
					GetCategoryCounterImageFile(arrCategory, ref sCounterFile, ref listImageFile);
					stChCount[] stSub = GetDarkChCount(arrCategory);
					info.Category = emFileCategory.Dark;
					info.CounterFile = sCounterFile;
					info.SetFile(listImageFile.ToArray());
					info.SetAverageChInfo(stSub);
					retAverage.CategoryData.SetCategoryDataInfo(emFileCategory.Dark, info);
					// Setting ii to the block's last line makes the loop's increment resume on the
					// terminating line, so block lines are not matched again as headers or data.
					ii = iEndIdx;
				}
				else if (Regex.IsMatch(tmp, @"^# Dark:"))
				{
					double dAve0 = 0;
					double dAve1 = 0;
					line = tmp.Replace("# Dark:", "").Trim();
					// GetColAverage receives the whole line, not the stripped text in line. Its I0
					// and I1 values are -1 when missing.
					GetColAverage(tmp, ref dAve0, ref dAve1);
					retAverage.SetAverage(emFileCategory.Dark, -1, dAve0, dAve1);
				}
				else
				{
					// Any other line counts as data only if it starts with a digit. It needs at
					// least two tab-separated numbers, or GetLineDataValue rejects it and the row
					// is dropped.
					if (Regex.IsMatch(tmp, @"^\d"))
					{
						clsPlotData data = new clsPlotData();
						if (GetLineDataValue(tmp, "\t", ref data))
						{
							retAverage.AddDatas(data);
						}
					}
				}
			}
			// Limits are computed once, after all rows are added.
			retAverage.SetMaxMin();
			retAverage.PlotFlg = true;
			retAverage.PlotType = emPlotType.ImgAverage;
		}

		/// <summary>
		/// Subtractデータを SAnglerに.
		/// </summary>
		/// <param name="arrContents"></param>
		/// <param name="emType"></param>
		/// <param name="retSubtract"></param>
		public static void LoadSubtractDataToSAngler(string[] arrContents, emPlotType emType, ref clsPlotParam retSubtract)
		{
			// "# File: " names are gathered here and handed over in one call after the loop.
			List<string> listFile = new List<string>();
			// These defaults apply when the file has no "# Class: " line, so category blocks are
			// then still stored as for Subtract_2.
			emCategoryMode emMode = emCategoryMode.Subtract_2;
			emSubtractType emSubType = emSubtractType.Subtract_2;
			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				string tmp = arrContents[ii].Trim();
				double dbl = 0;
				string line = "";

				if (Regex.IsMatch(tmp, @"^# Date: "))
				{
					line = tmp.Replace("# Date: ", "").Trim();
					retSubtract.Date = line;
				}
				else if (Regex.IsMatch(tmp, @"^# Class: "))
				{
					line = tmp.Replace("# Class: ", "").Trim();
					// An unrecognised class name keeps the previous mode and subtype, which are
					// written to SubType again.
					switch (line)
					{
						case "Subtract_1":
							emMode = emCategoryMode.None;
							emSubType = emSubtractType.Subtract_1;
							break;
						case "Subtract_2":
							emMode = emCategoryMode.Subtract_2;
							emSubType = emSubtractType.Subtract_2;
							break;
						case "Subtract_3":
							emMode = emCategoryMode.Subtract_3;
							emSubType = emSubtractType.Subtract_3;
							break;
					}
					retSubtract.SubType = emSubType;
				}
				else if (Regex.IsMatch(tmp, @"^# X axis OutputType: "))
				{
					line = tmp.Replace("# X axis OutputType: ", "").Trim();
					retSubtract.Col1st = line;
				}
				else if (Regex.IsMatch(tmp, @"^# Phi\(Factor\): "))
				{
					line = tmp.Replace("# Phi(Factor): ", "").Trim();
					// An unparsable Phi becomes NaN. NaN never equals 0, so the automatic Phi
					// calculation after the loop is then skipped.
					if (!double.TryParse(line, out dbl))
					{
						dbl = Double.NaN;
					}
					retSubtract.Phi = dbl;
				}
				else if (Regex.IsMatch(tmp, @"^# PSV: "))
				{
					line = tmp.Replace("# PSV: ", "").Trim();
					// PsvFlg records whether a numeric PSV was read; it gates the automatic Phi
					// calculation.
					bool bPsv = true;
					if (!double.TryParse(line, out dbl))
					{
						bPsv = false;
						dbl = Double.NaN;
					}
					retSubtract.PsvFlg = bPsv;
					retSubtract.Psv = dbl;
				}
				else if (Regex.IsMatch(tmp, @"^# CF: "))
				{
					line = tmp.Replace("# CF: ", "").Trim();
					if (!double.TryParse(line, out dbl))
					{
						dbl = Double.NaN;
					}
					retSubtract.ConversionFactor = dbl;
				}
				else if (Regex.IsMatch(tmp, @"^# CF Type: "))
				{
					line = tmp.Replace("# CF Type: ", "").Trim();
					clsImgAggrPrj.emAbsBaseType emBaseType = clsImgAggrPrj.emAbsBaseType.None;
					switch (line)
					{
						case "Water":
							emBaseType = clsImgAggrPrj.emAbsBaseType.Water;
							break;
						case "GlassyCarbon":
							emBaseType = clsImgAggrPrj.emAbsBaseType.GlassyCarbon;
							break;
					}
				}
				else if (Regex.IsMatch(tmp, @"^# CellFile: "))
				{
					line = tmp.Replace("# CellFile: ", "").Trim();
					retSubtract.CellFile = line;
				}
				else if (Regex.IsMatch(tmp, @"^# Cell Multi: "))
				{
					line = tmp.Replace("# Cell Multi: ", "").Trim();
					// This multiplier, and the concentration and other multipliers below, is
					// written only when it parses, so a bad value leaves the field as it was.
					if (double.TryParse(line, out dbl))
					{
						retSubtract.CellMulti = dbl;
					}
				}
				else if (Regex.IsMatch(tmp, @"^# BackgroundFile: "))
				{
					line = tmp.Replace("# BackgroundFile: ", "").Trim();
					retSubtract.BackgroundFile = line;
				}
				else if (Regex.IsMatch(tmp, @"^# Background Multi: "))
				{
					line = tmp.Replace("# Background Multi: ", "").Trim();
					if (double.TryParse(line, out dbl))
					{
						retSubtract.BackgroundMulti = dbl;
					}
				}
				else if (Regex.IsMatch(tmp, @"^# SampleFile: "))
				{
					line = tmp.Replace("# SampleFile: ", "").Trim();
					retSubtract.SampleFile = line;
				}
				else if (Regex.IsMatch(tmp, @"^# Sample Conc: "))
				{
					line = tmp.Replace("# Sample Conc: ", "").Trim();
					if (double.TryParse(line, out dbl))
					{
						retSubtract.SampleConc = dbl;
					}
				}
				else if (Regex.IsMatch(tmp, @"^# Sample Multi: "))
				{
					line = tmp.Replace("# Sample Multi: ", "").Trim();
					if (double.TryParse(line, out dbl))
					{
						retSubtract.SampleMulti = dbl;
					}
				}
				else if (Regex.IsMatch(tmp, @"^# Facility: "))
				{
					line = tmp.Replace("# Facility: ", "").Trim();
					retSubtract.FacilityName = line;
				}
				else if (Regex.IsMatch(tmp, @"^# I0 cnt: "))
				{
					string sI0 = "";
					string sI1 = "";
					GetColName(tmp, ref sI0, ref sI1);
					retSubtract.I0Name = sI0;
					retSubtract.I1Name = sI1;
				}
				else if ((Regex.IsMatch(tmp, @"^# DarkFile ... ")) || (Regex.IsMatch(tmp, @"^# AirFile ... "))
					   || (Regex.IsMatch(tmp, @"^# CellFile ... ")) || (Regex.IsMatch(tmp, @"^# BackgroundFile ... "))
					|| (Regex.IsMatch(tmp, @"^# SampleFile ... ")))
				{
					// With class Subtract_1 the mode is None and no category holder is made here,
					// so the block below is stored only if CategoryData already exists.
					// The class header must come before the file blocks to take effect.
					if (retSubtract.CategoryData == null)
					{
						if (!emMode.Equals(emCategoryMode.None))
							retSubtract.InitCategory();
					}
					// Each "." in these patterns matches any character, so a header only needs a
					// space, three characters and a space after the category word.
					emFileCategory category = emFileCategory.None;
					string sCounterFile = "";

					if (Regex.IsMatch(tmp, @"^# DarkFile ... "))
					{
						category = emFileCategory.Dark;
					}
					else if (Regex.IsMatch(tmp, @"^# AirFile ... "))
					{
						category = emFileCategory.Air;
					}
					else if (Regex.IsMatch(tmp, @"^# CellFile ... "))
					{
						category = emFileCategory.Cell;
					}
					else if (Regex.IsMatch(tmp, @"^# BackgroundFile ... "))
					{
						category = emFileCategory.Background;
					}
					else if (Regex.IsMatch(tmp, @"^# SampleFile ... "))
					{
						category = emFileCategory.Sample;
					}
					List<string> listImageFile = new List<string>();
					listImageFile.Clear();
					clsCategoryDataInfo info = new clsCategoryDataInfo(null);
					int iEndIdx = 0;
					// As in the Dark block of the average loader, the block's lines are read
					// together and ii jumps to the block's end.
					string[] arrCategory = GetCategoryTexts(arrContents, ii, ref iEndIdx);
					GetCategoryCounterImageFile(arrCategory, ref sCounterFile, ref listImageFile);

					info.Category = category;
					info.CounterFile = sCounterFile;
					info.SetFile(listImageFile.ToArray());
					// The block is parsed even when no holder exists, but it is then discarded.
					if (retSubtract.CategoryData != null)
						retSubtract.CategoryData.SetCategoryDataInfo(category, info);
					ii = iEndIdx;
				}
				else if (Regex.IsMatch(tmp, @"^# Dark I0:"))
				{
					// Unlike file blocks, the average lines create the holder whatever the class
					// mode, Subtract_1 included.
					if (retSubtract.CategoryData == null)
						retSubtract.InitCategory();

					double dAve0 = 0;
					double dAve1 = 0;
					line = tmp.Replace("# Dark ", "").Trim();
					// GetColAverage strips "# Dark " itself and reads the I0 and I1 values from
					// the full line; each is -1 when missing.
					GetColAverage(tmp, ref dAve0, ref dAve1);
					retSubtract.SetAverage(emFileCategory.Dark, -1, dAve0, dAve1);
				}
				else if (Regex.IsMatch(tmp, @"^# Air I1/I0:"))
				{
					if (retSubtract.CategoryData == null)
						retSubtract.InitCategory();

					dbl = 0;
					line = tmp.Replace("# Air I1/I0:", "").Trim();

					// A failed TryParse sets dbl to 0, so an unreadable ratio is stored as 0. The
					// two -1 arguments fill the slots this line does not supply.
					double.TryParse(line, out dbl);

					retSubtract.SetAverage(emFileCategory.Air, dbl, -1, -1);
				}
				else if (Regex.IsMatch(tmp, @"^# Cell I1/I0:"))
				{
					if (retSubtract.CategoryData == null)
						retSubtract.InitCategory();

					dbl = 0;
					line = tmp.Replace("# Cell I1/I0:", "").Trim();

					double.TryParse(line, out dbl);

					retSubtract.SetAverage(emFileCategory.Cell, dbl, -1, -1 );
				}
				else if (Regex.IsMatch(tmp, @"^# Background I1/I0:"))
				{
					if (retSubtract.CategoryData == null)
						retSubtract.InitCategory();

					dbl = 0;
					line = tmp.Replace("# Background I1/I0:", "").Trim();

					double.TryParse(line, out dbl);

					retSubtract.SetAverage(emFileCategory.Water, dbl, -1, -1 );
				}
				else if (Regex.IsMatch(tmp, @"^# Sample I1/I0:"))
				{
					if (retSubtract.CategoryData == null)
						retSubtract.InitCategory();

					dbl = 0;
					line = tmp.Replace("# Sample I1/I0:", "").Trim();

					double.TryParse(line, out dbl);

					retSubtract.SetAverage(emFileCategory.Water, dbl, -1, -1);
				}
				else if (Regex.IsMatch(tmp, @"^# File: "))
				{
					line = tmp.Replace("# File: ", "").Trim();
					listFile.Add(line);
				}
				else
				{
					// Data rows are tab-separated and must start with a digit, as in the average
					// loader.
					if (Regex.IsMatch(tmp, @"^\d"))
					{
						// データ.
						clsPlotData data = new clsPlotData();
						if (GetLineDataValue(tmp, "\t", ref data))
						{
							retSubtract.AddDatas(data);
						}
					}
				}
			}
			// Phi is derived only when a numeric PSV was read and Phi is exactly 0. Example:
			// SampleConc 5 and Psv 0.74 give 5 × 0.74 = 3.7, then 3.7 / 1000 = 0.0037, then Phi =
			// 1 − 0.0037 = 0.9963.
			if (retSubtract.PsvFlg && retSubtract.Phi == 0)
			{
				// Phiの自動計算
				double dPhi = retSubtract.SampleConc * retSubtract.Psv;
				dPhi = dPhi / 1000;
				dPhi = 1 - dPhi;
				retSubtract.Phi = dPhi;
			}
			// The collected "# File: " names replace the file list in one call. Limits are then
			// computed over the loaded rows.
			retSubtract.SetAllFile(listFile.ToArray());
			retSubtract.SetMaxMin();
			retSubtract.PlotFlg = true;
			retSubtract.PlotType = emType;
		}

		/// <summary>
		/// PlotTypeをDatTypeへ変換.
		/// </summary>
		/// <param name="emPlot"></param>
		/// <returns></returns>
		public static emDatType ConvDatTypeToPlotType(emPlotType emPlot)
		{
			// A plain cast of the underlying integer: an emPlotType becomes the emDatType with the
			// same number, so both enums must keep matching values.
			emDatType emType = (emDatType)emPlot;
			return emType;
		}

		/// <summary>
		/// DatTypeをPlotTypeへ変換.
		/// </summary>
		/// <param name="emDat"></param>
		/// <returns></returns>
		public static emPlotType ConvPlotTypeToDatType(emDatType emDat)
		{
			// The reverse cast of the one above, under the same numbering rule.
			emPlotType emType = (emPlotType)emDat;
			return emType;
		}

		/// <summary>
		/// Dat種別を取得.
		/// </summary>
		/// <param name="arrContents"></param>
		/// <param name="retErr"></param>
		/// <returns></returns>
		public static emPlotType GetPlotType(string[] arrContents, ref string retErr)
		{
			// Only the first "# Type:" line is used, and the loop stops there even if its name is
			// unknown, which gives None. Lines are not trimmed, so the header must start in the
			// first column.
			emPlotType emType = emPlotType.None;
			retErr = "";
			string strType = "";
			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				strType = arrContents[ii];
				if (Regex.IsMatch(strType, @"^# Type:"))
				{
					string sResultTypeName = strType.Replace("# Type:", "").Trim();
					// These strings must match the ones in GetTypeNameToDatType and
					// GetDatTypeToTypeName.
					switch (sResultTypeName)
					{
						case "ImgAverage":
							emType = emPlotType.ImgAverage;
							break;
						case "DatAverage":
							emType = emPlotType.DatAverage;
							break;
						case "Subtract":
							emType = emPlotType.Subtract;
							break;
						case "Analysis Log":
							emType = emPlotType.AnalysisLn;
							break;
						case "AbsSubtract":
							emType = emPlotType.AbsSubtract;
							break;
					}
					break;
				}
			}
			return emType;
		}
		/// <summary>
		/// Dat種別を取得.
		/// </summary>
		/// <param name="sFile">ファイル名.</param>
		/// <param name="retErr">エラー.</param>
		/// <returns>処理種別.</returns>
		public static emPlotType GetPlotType(string sFile, ref string retErr)
		{
			emPlotType emType = emPlotType.None;
			retErr = "";
			string sErr = "";
			string[] arrLine = null;
			// retErr carries the read error; the line-array overload never sets one.
			if (clsImgAggrPrj.clsCommonUtil.getFileContents(sFile, ref arrLine, ref sErr))
			{
				retErr = "";
				emType = GetPlotType(arrLine, ref retErr);
			}
			else
			{
				retErr = sErr;
				emType = emPlotType.None;
			}
			return emType;
		}
		/// <summary>
		/// Dat種別を取得.
		/// </summary>
		/// <param name="sFile">ファイル名.</param>
		/// <param name="retErr">エラー.</param>
		/// <returns>処理種別.</returns>
		public static emDatType GetDatType(string sFile, ref string retErr)
		{
			// The emPlotType result is cast straight to emDatType by number.
			emPlotType emPlot = clsDatUtil.GetPlotType(sFile, ref retErr);
			emDatType emType = ConvDatTypeToPlotType(emPlot);
			return emType;
		}

		/// <summary>
		/// DatTypeから文字列へ変換.
		/// </summary>
		/// <param name="emType">DatType.</param>
		/// <returns>文字列.</returns>
		public static string GetTypeNameToDatType(emDatType emType)
		{
			// Unlisted values, None included, give an empty string.
			string sType = "";
			switch (emType)
			{
				case emDatType.Average:
					sType = "ImgAverage";
					break;
				case emDatType.DatAverage:
					sType = "DatAverage";
					break;
				case emDatType.Subtract:
					sType = "Subtract";
					break;
				case emDatType.Analysis:
					sType = "Analysis Log";
					break;
				case emDatType.Abs:
					sType = "AbsSubtract";
					break;
			}
			return sType;
		}

		/// <summary>
		/// 文字列からDatTypeへ変換.
		/// </summary>
		/// <param name="sType">文字列.</param>
		/// <returns>DatType.</returns>
		public static emDatType GetDatTypeToTypeName(string sType)
		{
			// Exact, case-sensitive match; any other text, including an empty string, gives None.
			emDatType emType = emDatType.None;
			switch (sType)
			{
				case "ImgAverage":
					emType = emDatType.Average;
					break;
				case "DatAverage":
					emType = emDatType.DatAverage;
					break;
				case "Subtract":
					emType = emDatType.Subtract;
					break;
				case "Analysis Log":
					emType = emDatType.Analysis;
					break;
				case "AbsSubtract":
					emType = emDatType.Abs;
					break;
			}

			return emType;
		}

		/// <summary>
		/// 処理単位.
		/// </summary>
		/// <param name="sUnit">処理単位文字列.</param>
		/// <returns>処理単位.</returns>
		public static emProcessUnit GetProcessUnit(string sUnit)
		{
			emProcessUnit emRet = emProcessUnit.None;
			// Compares with the names of enum values 0, 1 and 2 only. Matching is case-sensitive,
			// so callers pass trimmed text, and a null sUnit would throw on Equals.
			for (int ii = 0; ii < 3; ii++)
			{
				string sCheck = ((emProcessUnit)ii).ToString();
				if (sUnit.Equals(sCheck))
				{
					emRet = (emProcessUnit)ii;
					break;
				}
			}
			return emRet;
		}

		/// <summary>
		/// チャンネル情報取得.
		/// </summary>
		/// <param name="sCount"></param>
		/// <returns></returns>
		public static clsCounterCh GetChCount( string sCount )
		{
			// Parses tab-separated items that each hold a channel name in square brackets beside a
			// number. Example: "[Ch5]1200\t[Ch6]x" gives Ch5 = 1200 and Ch6 = -1. The number is
			// whatever remains once the bracket part is removed, and -1 marks an unparsable
			// number. Items without brackets are ignored.
			clsCounterCh ret = new clsCounterCh(null);

			string[] arrCounter = sCount.Split('\t');
			Regex reg_ = new Regex(@"\[.+?\]");
			foreach (var item in arrCounter)
			{
				Match match = reg_.Match(item);
				if (match.Success)
				{
					// The lazy pattern takes only the item's first bracket pair as the name, while
					// Replace removes every bracket pair from the number text.
					Match mt = Regex.Match(match.Value, @"\[(?<value>.*?)\]");
					string sCh = mt.Groups["value"].Value;
					string sNum = Regex.Replace(item, @"\[.+?\]", "");

					double dNum = -1;
					double dTmp = 0;
					if (double.TryParse(sNum, out dTmp))
					{
						dNum = dTmp;
					}

					ret.SetCh(sCh, dNum);
				}
			}
			return ret;
		}

		/// <summary>
		/// チャンネル情報取得.
		/// </summary>
		/// <param name="sCount"></param>
		/// <returns></returns>
		public static stChCount[] GetChCountArray(string sCount)
		{
			// Same parsing as GetChCount, but each item becomes an stChCount in input order, so
			// repeated names stay as separate entries.
			List<stChCount> list = new List<stChCount>();

			string[] arrCounter = sCount.Split('\t');
			Regex reg_ = new Regex(@"\[.+?\]");
			foreach (var item in arrCounter)
			{
				Match match = reg_.Match(item);
				if (match.Success)
				{
					Match mt = Regex.Match(match.Value, @"\[(?<value>.*?)\]");
					string sCh = mt.Groups["value"].Value;
					string sNum = Regex.Replace(item, @"\[.+?\]", "");

					double dNum = -1;
					double dTmp = 0;
					if (double.TryParse(sNum, out dTmp))
					{
						dNum = dTmp;
					}
					stChCount info = new stChCount(sCh, dNum);

					list.Add(info);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Dat種別確認.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="emType"></param>
		/// <returns></returns>
		public static bool CheckDatType(string file, emDatType emType)
		{
			bool bRtn = false;

			// line receives the raw "# Type:" text, which is mapped to an enum and compared. An
			// unreadable file or a missing header gives false.
			string line = "", sErr = "";
			if (!GetDatType(file, ref line, ref sErr))
			{
				return bRtn;
			}

			if (emType.Equals(GetDatTypeToTypeName(line)))
			{
				bRtn = true;
			}
			return bRtn;
		}

		/// <summary>
		/// Dat種別取得.
		/// </summary>
		/// <param name="arrContents">ファイル内容.</param>
		/// <param name="retType">処理種別文字列.</param>
		/// <param name="retErr">エラー.</param>
		/// <returns>true:成功、false:失敗.</returns>
		public static bool GetDatType(string[] arrContents, ref string retType, ref string retErr)
		{
			// retErr starts as "No DatType." and is cleared only when a "# Type:" line is found.
			bool bRtn = false;
			retType = "";
			retErr = "No DatType.";

			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				string tmp = arrContents[ii];
				if (Regex.IsMatch(tmp, @"^# Type:"))
				{
					retType = tmp.Replace("# Type:", "").Trim();
					bRtn = true;
					retErr = "";
					break;
				}
			}
			return bRtn;
		}

		/// <summary>
		/// Dat種別取得.
		/// </summary>
		/// <param name="file">ファイル名.</param>
		/// <param name="retType">処理種別文字列.</param>
		/// <param name="retErr">エラー.</param>
		/// <returns>true:成功、false:失敗.</returns>
		public static bool GetDatType(string file, ref string retType, ref string retErr)
		{
			// Wraps the line-array overload; on a read failure the reader's error text is returned
			// instead.
			bool bRtn = false;
			retErr = "";
			retType = "";

			string[] arrContents = null;
			string sErr = "";
			if (clsImgAggrPrj.clsCommonUtil.getFileContents(file, ref arrContents, ref sErr))
			{
				bRtn = GetDatType(arrContents, ref retType, ref retErr);
			}
			else
			{
				// ファイル読込失敗.
				retErr = sErr;
				bRtn = false;
			}

			return bRtn;
		}

		/// <summary>
		/// Reads the file and returns the first output-type header found. If the file cannot be
		/// read, it returns false with the reader's error.
		/// </summary>
		public static bool GetOutputType(string file, ref string retType, ref string retErr)
		{
			bool bRtn = false;
			retType = "";
			retErr = "";

			string[] arrContents = null;
			string sErr = "";
			if (clsImgAggrPrj.clsCommonUtil.getFileContents(file, ref arrContents, ref sErr))
			{
				bRtn = GetOutputType(arrContents, ref retType, ref retErr);
			}
			else
			{
				// ファイル読込失敗.
				retErr = sErr;
				bRtn = false;
			}

			return bRtn;
		}

		/// <summary>
		/// OutputType取得.
		/// </summary>
		/// <param name="arrContents">ファイル内容.</param>
		/// <param name="retType">OutputType.</param>
		/// <param name="retErr">エラー.</param>
		/// <returns>true:成功、false:失敗.</returns>
		public static bool GetOutputType(string[] arrContents, ref string retType, ref string retErr)
		{
			// Three header spellings are accepted. Whichever comes first in the file wins and ends
			// the search.
			bool bRtn = false;
			retType = "";
			retErr = "No OutputType.";
			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				string tmp = arrContents[ii];
				if (Regex.IsMatch(tmp, @"^# 1st. Column:"))
				{
					retType = tmp.Replace("# 1st. Column:", "").Trim();
					retErr = "";
					bRtn = true;
					break;
				}
				else if (Regex.IsMatch(tmp, @"^# X axis OutputType:"))
				{
					retType = tmp.Replace("# X axis OutputType:", "").Trim();
					retErr = "";
					bRtn = true;
					break;
				}
				else if (Regex.IsMatch(tmp, @"^# OutputType:"))
				{
					retType = tmp.Replace("# OutputType:", "").Trim();
					retErr = "";
					bRtn = true;
					break;
				}
			}
			return bRtn;
		}

		/// <summary>
		/// OutputTypeの文字列を処理区分へ変換.
		/// </summary>
		/// <param name="sFile">ファイル名.</param>
		/// <returns>処理区分.</returns>
		public static clsImgAggrPrj.emOutputType GetOutputTypeToAverageData(string sFile)
		{
			// A new clsConfigProcess converts the header text to emOutputType. None stays when no
			// header is found or the file cannot be read.
			clsImgAggrPrj.emOutputType emRetType = clsImgAggrPrj.emOutputType.None;

			string line = "";
			string sErr = "";
			if (GetOutputType(sFile, ref line, ref sErr))
			{
				clsImgAggrPrj.clsConfigProcess config = new clsImgAggrPrj.clsConfigProcess();
				emRetType = config.getOutputTypeToString(line);
				config = null;
			}

			return emRetType;
		}

		/// <summary>
		/// Category種別行の情報取得.
		/// </summary>
		/// <param name="arrAll"></param>
		/// <param name="iStartIndex"></param>
		/// <param name="retEndIndex"></param>
		/// <returns></returns>
		private static string[] GetCategoryTexts(List<string> arrAll, int iStartIndex, ref int retEndIndex)
		{
			// Copies the list to an array and applies the same block rules.
			string[] retRtn = null;

			retRtn = GetCategoryTexts(arrAll.ToArray(), iStartIndex, ref retEndIndex);

			return retRtn;
		}
		/// <summary>
		/// Category種別行の情報取得.
		/// </summary>
		/// <param name="arrAll"></param>
		/// <param name="iStartIndex"></param>
		/// <param name="retEndIndex"></param>
		/// <returns></returns>
		private static string[] GetCategoryTexts(string[] arrAll, int iStartIndex, ref int retEndIndex)
		{
			List<string> listRtn = new List<string>();
			listRtn.Clear();

			retEndIndex = iStartIndex;

			int iCount = iStartIndex;
			for (int ii = iStartIndex; ii < arrAll.Length; ii++)
			{
				string line = arrAll[ii].Trim();
				if (line.Length == 0)
				{
					break;
				}
				else if (line.Equals("##"))
				{
					break;
				}
				listRtn.Add(line);
				iCount++;
			}
			// An empty start line gives an empty array and retEndIndex one below the start.
			retEndIndex = iCount - 1;
			return listRtn.ToArray();
		}

		/// <summary>
		/// Category種別行の情報からCounterFileと処理画像情報取得.
		/// </summary>
		/// <param name="arrTexts"></param>
		/// <param name="retCounterFile"></param>
		/// <param name="retImages"></param>
		private static void GetCategoryCounterImageFile(string[] arrTexts, ref string retCounterFile, ref List<string> retImages)
		{
			// Outputs are reset first, so a block without these lines returns an empty counter
			// file name and an empty list. The image prefix has two spaces after "#".
			retCounterFile = "";
			retImages.Clear();
			for (int ii = 0; ii < arrTexts.Length; ii++)
			{
				string line = arrTexts[ii].Trim();
				string text = "";
				if (Regex.IsMatch(line, @"^# Counter file: "))
				{
					// Only the prefix is removed; the line was already trimmed.
					text = line.Replace("# Counter file: ", "");
					retCounterFile = text;
				}
				else if (Regex.IsMatch(line, @"^#  - "))
				{
					line = line.Replace("#  - ", "");
					retImages.Add(line);
				}
			}
		}

		/// <summary>
		/// DarkのChCount情報取得.
		/// </summary>
		/// <param name="arrTexts"></param>
		/// <returns></returns>
		private static stChCount[] GetDarkChCount(string[] arrTexts)
		{
			// Returns the channels of the block's first "# DarkCh: " line, or null when the block
			// has none.
			stChCount[] stRtn = null;
			for (int ii = 0; ii < arrTexts.Length; ii++)
			{
				string line = arrTexts[ii].Trim();
				string text = "";
				if (Regex.IsMatch(line, @"^# DarkCh: "))
				{
					text = line.Replace("# DarkCh: ", "");
					stRtn = GetChCountArray(text);
					break;
				}
			}
			return stRtn;
		}

		/// <summary>
		/// # I0 cnt: CH5-17,  I1 cnt: CH18-30
		/// から、列名.
		/// _0を）_1を取得.
		/// </summary>
		/// <param name="sLine"></param>
		/// <param name="retI0"></param>
		/// <param name="retI1"></param>
		private static void GetColName(string sLine, ref string retI0, ref string retI1)
		{
			retI0 = "";
			retI1 = "";

			// Example: "# I0 cnt: CH5-17,  I1 cnt: CH18-30" splits on ',' into "I0 cnt: CH5-17"
			// and "  I1 cnt: CH18-30", giving "CH5-17" and "CH18-30". A name containing a comma
			// would be cut at it.
			sLine = sLine.Replace("# ", "");

			string[] arrColSplit = sLine.Split(',');
			foreach (var col in arrColSplit)
			{
				string str = "";
				if (Regex.IsMatch(col, @"I0 cnt: "))
				{
					str = col.Replace("I0 cnt: ", "");
					str = str.Trim();
					retI0 = str;
				}
				else if (Regex.IsMatch(col, @"I1 cnt: "))
				{
					str = col.Replace("I1 cnt: ", "");
					str = str.Trim();
					retI1 = str;
				}
			}
		}

		/// <summary>
		/// # Dark [Ch5-17,Ch18-30]  I0: 10003.4,  I1: 4.2
		/// から、I0AveとI1Ave.
		/// </summary>
		/// <param name="sLine"></param>
		/// <param name="retAve0"></param>
		/// <param name="retAve1"></param>
		private static void GetColAverage(string sLine, ref double retAve0, ref double retAve1)
		{
			// -1 marks a value that was missing or did not parse.
			retAve0 = -1;
			retAve1 = -1;

			sLine = sLine.Replace("# [a]Dark ", "");
			sLine = sLine.Replace("# Dark ", "");

			// Example: "# Dark I0: 10003.4,  I1: 4.2" splits into "I0: 10003.4" and "  I1: 4.2",
			// giving 10003.4 and 4.2. The I0 test comes first, so a field holding both labels
			// counts as I0.
			string[] arrColSplit = sLine.Split(',');
			foreach (var col in arrColSplit)
			{
				string str = "";
				double dbl = 0;
				if (Regex.IsMatch(col, @"I0: "))
				{
					str = col.Replace("I0: ", "");
					str = str.Trim();
					if (double.TryParse(str, out dbl))
					{
						retAve0 = dbl;
					}
				}
				else if (Regex.IsMatch(col, @"I1: "))
				{
					str = col.Replace("I1: ", "");
					str = str.Trim();
					if (double.TryParse(str, out dbl))
					{
						retAve1 = dbl;
					}
				}
			}
		}

		/// <summary>
		/// 65536 (65536± 0.00) から 65536 と (65536) 取得.
		/// </summary>
		/// <param name="str">(～)を含む文字列</param>
		/// <param name="retValue">文字列部分の値.</param>
		/// <param name="retBrackets">カッコ中の値.</param>
		/// <returns></returns>
		public static bool GetStringValueBracketsValue(string str, ref double retValue, ref double retBrackets)
		{
			// Example: "1.5 (2.5)" gives 1.5 from the text before the first '(' and 2.5 from
			// inside the brackets. The string must contain '(' because Substring takes the text up
			// to its index. A value that fails to parse becomes 0 and makes the result false, but
			// the other value is still read.
			bool bRtn = true;
			retValue = 0;
			retBrackets = 0;

			string sReadValue = "";
			double dbl = 0;

			int iBracketsIdx = str.IndexOf('(');
			sReadValue = str.Substring(0, iBracketsIdx);
			if( double.TryParse(sReadValue, out dbl) )
			{
				retValue = dbl;
			}
			else
			{
				retValue = 0;
				bRtn = false;
			}

			Regex reg_ = new Regex( @"\(.+?\)", RegexOptions.IgnoreCase);
			// With several bracket groups, the loop leaves the last one in sReadValue. With none,
			// the prefix text is parsed again as the bracket value.
			for (Match match = reg_.Match(str); match.Success; match = match.NextMatch())
			{
				sReadValue = match.Value;
				sReadValue = sReadValue.Replace("(", "");
				sReadValue = sReadValue.Replace(")", "");
			}

			if (double.TryParse(sReadValue, out dbl))
			{
				retBrackets = dbl;
			}
			else
			{
				retBrackets = 0;
				bRtn = false;
			}

			return bRtn;
		}

		/// <summary>
		/// Subtractデータを Axis.
		/// </summary>
		/// <param name="arrContents"></param>
		/// <param name="retParam"></param>
		/// <param name="retErr"></param>
		/// <returns></returns>
		public static bool LoadSubtractDataToAxis(string[] arrContents, ref clsPlotParam retParam, ref string retErr)
		{
			// Reads a fixed-column layout: a dated first line, parameter lines told apart by their
			// spacing, data rows indented by two spaces, and dashed lines naming files. After the
			// first dashed line, only file names and the output type are read.
			bool bRtn = false;

			retErr = "";
			List<clsPlotData> listdat = new List<clsPlotData>();
			listdat.Clear();
			List<string> listFile = new List<string>();
			listFile.Clear();

			bool bData = false;
			for (int ii = 0; ii < arrContents.Length; ii++)
			{
				string row = arrContents[ii].TrimEnd();
				string strTmp = "";
				if (!bData)
				{
                    // The date is read only from the very first line, which must start with a
                    // space before the day. Rows keep their leading spaces, so the pattern still
                    // sees that space.
                    if (ii == 0)
                    {
                        if (Regex.IsMatch(row, @"^ \d{1,2}-[a-zA-Z]{3}-\d{4}"))
                        {
                            // Date行.
                            GetFirstLineToAxis(row, ref strTmp);
                            retParam.Date = strTmp;
                        }
                    }
                    else
                    {
                        // A non-space first character, then eleven characters, then two spaces
                        // marks the sample line; one whitespace character in that first position
                        // marks the background line. Since that test comes before the two-space
                        // data test, an indented row with two spaces after its first twelve
                        // characters is read as the background line.
                        if (Regex.IsMatch(row, @"^\S{1}.{11}\s{2}"))
                        {
                            // 希釈、散乱係数.
                            double dConc = 0;
                            double dMulti = 0;
                            GetParamToAxis(row, ref dConc, ref dMulti);
                            retParam.SampleConc = dConc;
                            retParam.SampleMulti = dMulti;
                        }
                        else if (Regex.IsMatch(row, @"^\s{1}.{11}\s{2}"))
                        {
                            // 希釈、散乱係数.
                            double dConc = 0;
                            double dMulti = 0;
                            GetParamToAxis(row, ref dConc, ref dMulti);
                            retParam.BackgroundMulti = dMulti;
                        }
                        else if (Regex.IsMatch(row, @"^\s{2}"))
                        {
                            row = row.Trim();
                            // Pairs of spaces become tabs so GetLineDataValue can split columns. A
                            // gap of three spaces leaves a tab plus a space, which double.TryParse
                            // accepts. A gap of four gives an empty field, and the row is
                            // rejected.
                            row = row.Replace("  ", "\t");
                            // データ行.
                            clsPlotData pltTmp = new clsPlotData();
                            if (GetLineDataValue(row, "\t", ref pltTmp))
                            {
                                listdat.Add(pltTmp);
                            }
                        }
                        else if (Regex.IsMatch(row, @"^-{5,}"))
                        {
                            // The first dashed line ends the data section and names the sample
                            // file.
                            bData = true;
                            string strSmpFile = "";
                            GetFileNameToAxis(row, ref strSmpFile);
                            retParam.SampleFile = strSmpFile;
                        }
                    }
				}
				else
				{
					// データ以降の情報.
					if (Regex.IsMatch(row, @"^-{5,}"))
					{
						// Each later dashed line names the background file, and a later one
						// overwrites an earlier one.
						string strBgFile = "";
						GetFileNameToAxis(row, ref strBgFile);
						retParam.BackgroundFile = strBgFile;
					}
					else if (Regex.IsMatch(row, @"^# OutputType: "))
					{
						// Reading stops at the first output-type header, and its text is stored
						// without trimming.
						retParam.Col1st = row.Replace("# OutputType: ", "");
						break;
					}
					else if (Regex.IsMatch(row, @"^# X axis OutputType: "))
					{
						retParam.Col1st = row.Replace("# X axis OutputType: ", "");
						break;
					}
					else if (Regex.IsMatch(row, @"^# 1st. Column: "))
					{
						retParam.Col1st = row.Replace("# 1st. Column: ", "");
						break;
					}
				}
			}

			// listFile gets no entries in this method, so success needs at least one parsed data
			// row. On failure, retParam may still hold header values read so far, and retErr stays
			// empty.
			if (listFile.Count > 0 || listdat.Count > 0)
			{
				retParam.PlotFlg = true;
				retParam.PlotType = emPlotType.Subtract;
				retParam.SetAllFile(listFile.ToArray());
				retParam.SetAllDatas(listdat.ToArray());
				bRtn = true;
			}
			return bRtn;
		}

		/// <summary>
		/// Subtractデータを Axis.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="retParam"></param>
		/// <param name="retErr"></param>
		/// <returns></returns>
		public static bool LoadSubtractDataToAxis(string file, ref clsPlotParam retParam, ref string retErr)
		{
			bool bRtn = false;

			retErr = "";

			string[] arrContents = null;
			string sErr = "";
			if (clsImgAggrPrj.clsCommonUtil.getFileContents(file, ref arrContents, ref sErr))
			{
				// FileName is set only after a successful read.
				retParam.FileName = file;
				sErr = "";
				bRtn = LoadSubtractDataToAxis(arrContents, ref retParam, ref sErr);
				if (!bRtn)
				{
					retErr = sErr;
				}
			}
			else
			{
				// ファイル読込失敗.
				retErr = sErr;
			}

			return bRtn;
		}

		/// <summary>
		/// #  Beam Center=(X: 67.03, Y: 66.51)から座標を取得.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="retCenterX"></param>
		/// <param name="retCenterY"></param>
		private static void GetParamCenter(string line, ref string retCenterX, ref string retCenterY)
		{
			// Example: "X: 67.03/Y: 66.51" splits on '/' into "X: 67.03" and "Y: 66.51", giving
			// the strings "67.03" and "66.51". Pieces without those exact prefixes are ignored,
			// leaving the outputs empty.
			retCenterX = "";
			retCenterY = "";

			string[] arrVal = line.Split('/');
			for (int ii = 0; ii < arrVal.Length; ii++)
			{
				string val = arrVal[ii].Trim();

				if (Regex.IsMatch(val, @"^X: "))
				{
					retCenterX = val.Replace("X: ", "");
				}
				else if (Regex.IsMatch(val, @"^Y: "))
				{
					retCenterY = val.Replace("Y: ", "");
				}
			}
		}

		/// <summary>
		/// #  Tilts   H: (deg.)=0.00,   V: (deg.)=0.00から角度を取得.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="retHorizontal"></param>
		/// <param name="retVertical"></param>
		private static void GetParamTilts(string line, ref string retHorizontal, ref string retVertical)
		{
			// Same '/' split as GetParamCenter, with "H: " and "V: " prefixes; the values stay
			// unparsed strings.
			retHorizontal = "";
			retVertical = "";

			string[] arrVal = line.Split('/');
			for (int ii = 0; ii < arrVal.Length; ii++)
			{
				string val = arrVal[ii].Trim();
				if (Regex.IsMatch(val, @"^H: "))
				{
					retHorizontal = val.Replace("H: ", "");
				}
				else if (Regex.IsMatch(val, @"^V: "))
				{
					retVertical = val.Replace("V: ", "");
				}
			}
		}

		/// <summary>
		/// 数値を含んだ列を構造体に格納.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="split"></param>
		/// <param name="retData"></param>
		/// <returns></returns>
		public static bool GetLineDataValue(string line, string split, ref clsPlotData retData)
		{
			// Example: "0.015\t1234.5\t12.1" gives Col1 0.015, Col2 1234.5 and Se 12.1, and the
			// third column is optional. Logs are taken only for values of 0 or more, and
			// Math.Log10 of 0 gives negative infinity. Fewer than two fields or a bad number
			// returns false, yet retData is always replaced by a new object.
			bool bRtn = true;

			char[] chrSplit = split.ToCharArray();
			string[] arrVal = line.Split(chrSplit);
			retData = new clsPlotData();

			double dbl = 0;
			double dSigma = 0;

			if (arrVal.Length < 2)
			{
				bRtn = false;
			}
			else
			{
				if (double.TryParse(arrVal[0], out dbl))
				{
					retData.Col1 = dbl;
					if (dbl >= 0)
					{
						retData.LogCol1 = Math.Log10(dbl);
					}
				}
				else
				{
					bRtn = false;
				}

				if (double.TryParse(arrVal[1], out dbl))
				{
					retData.Col2 = dbl;
					if (dbl >= 0)
					{
						retData.LogCol2 = Math.Log10(dbl);
					}
				}
				else
				{
					bRtn = false;
				}

				if (arrVal.Length > 2 && double.TryParse(arrVal[2], out dSigma))
				{
					retData.Se = dSigma;
				}
			}
			return bRtn;
		}

		/// <summary>
		/// AbsSubtractのデータ行を構造体に格納.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="split"></param>
		/// <param name="retData"></param>
		/// <returns></returns>
		private static bool GetLineAbsSubtractDataValue(string line, string split, ref stPlotParam retData)
		{
			// Unlike GetLineDataValue, empty fields from repeated separators are removed first,
			// and all three numbers are required. retData is already a fresh default when any
			// check returns false. Example: "0.02  150  3" split on " " gives dXsq 0.0004 and
			// dYlog about 2.176; dYlog is NaN when dY is 0 or less.
			bool bRtn = false;

			char[] chrSplit = split.ToCharArray();
			string[] arrVal = line.Split(chrSplit);
			List<string> list = new List<string>();
			list.AddRange(arrVal);
			for (int ii = list.Count - 1; ii >= 0; ii--)
			{
				string val = list[ii].Trim();
				if (val.Length == 0)
				{
					list.RemoveAt(ii);
				}
			}
			arrVal = list.ToArray();
			retData = new stPlotParam();

			double dX = 0;
			double dY = 0;
			double dSigmaY = 0;

			if (arrVal.Length < 3)
			{
				return bRtn;
			}
			else
			{
				if (!double.TryParse(arrVal[0], out dX))
				{
					return bRtn;
				}

				if (!double.TryParse(arrVal[1], out dY))
				{
					return bRtn;
				}

				if (!double.TryParse(arrVal[2], out dSigmaY))
				{
					return bRtn;
				}

				retData.dX = dX;
				retData.dXsq = Math.Pow(retData.dX, 2);
				retData.dY = dY;
				double dLog = Double.NaN;
				if (retData.dY > 0)
				{
					dLog = Math.Log10(retData.dY);
				}
				retData.dYlog = dLog;
				retData.dSigmaY = dSigmaY;
				bRtn = true;
			}
			return bRtn;
		}

		/// <summary>
		/// 13-Jan-2017  15:41:45から日付を取得.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="retDate"></param>
		private static void GetFirstLineToAxis(string line, ref string retDate)
		{
			string strTmp = line.Trim();
			// The match ignores case and only its first hit is used. retDate is left unchanged
			// when no date is found.
			Regex reg_ = new Regex(@"\d{1,2}-[A-Z]{3}-\d{4}", RegexOptions.IgnoreCase);
			for (Match match = reg_.Match(strTmp); match.Success; match = match.NextMatch())
			{
				retDate = match.Value;
				return;
			}
		}

		/// <summary>
		/// Sample = Conc = 8.29301e-05   Mult = 0.0224399の希釈濃度取得.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="retConc"></param>
		/// <param name="retMulti"></param>
		private static void GetParamToAxis(string line, ref double retConc, ref double retMulti)
		{
			retConc = 0;
			retMulti = 0;

			// Example: "Sample  Conc = 8.29301e-05   Mult = 0.0224399" becomes "Sample", "Conc =
			// 8.29301e-05" and " Mult = 0.0224399". After Trim, the last two fields match the
			// prefixes below.
			string strTmp = line.Replace("  ", "\t");

			char[] chrSplit = "\t".ToCharArray();
			string[] arrVal = strTmp.Split(chrSplit);

			double dbl = 0;
			// iCount adds 1 for Conc and 2 for Mult, so 3 means both were seen and the loop stops.
			// A value that fails to parse is stored as 0.
			int iCount = 0;
			for (int ii = 0; ii < arrVal.Length; ii++)
			{
				string strVal = arrVal[ii].Trim();
				if (Regex.IsMatch(strVal, @"^Conc = "))
				{
					strVal = strVal.Replace("Conc = ", "");
					double.TryParse(strVal, out dbl);
					retConc = dbl;
					iCount = iCount + 1;
				}
				else if (Regex.IsMatch(strVal, @"^Mult = "))
				{
					strVal = strVal.Replace("Mult = ", "");
					double.TryParse(strVal, out dbl);
					retMulti = dbl;
					iCount = iCount + 2;
				}
				if (iCount >= 3) break;
			}
		}

		/// <summary>
		/// -------------------filenameから名前取得.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="retFile"></param>
		private static void GetFileNameToAxis(string line, ref string retFile)
		{
			// Every run of five or more dashes is removed, not only the leading one. Example:
			// "----------sample.dat" gives "sample.dat".
			string strTmp = line.Trim();

			retFile = "";

			Regex reg_ = new Regex(@"-{5,}", RegexOptions.IgnoreCase);
			retFile = reg_.Replace(strTmp, "");
		}
	}
}
