/*
 * Builds and restores the state of the third subtraction panel. It reads the category grid, the
 * air, cell and background file grids, the sample grid and the combo boxes into the shared
 * m_cSubtraction object and m_arrSubSample list, then copies them into CONFIG_INFO.
 * SetControlToCondition goes the other way, pushing m_cSubtraction back into the controls and
 * category data. Counter numbers in the grids and combos are one-based text indexes into
 * CounterFiles, so "01" resolves to CounterFiles[0]. Per-sample category data lives in
 * m_arrCategorySample and is built from each sample's .dat file where it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace Flounder { 
	public partial class uclSub3Control : System.Windows.Forms.UserControl {

		//-----
		//処理
		//-----

		#region "Subtract command base method"

		//Fileカウンターセット
		private string[] SetCounterFile() {
			// Collects the distinct counter file names referenced by the fourth column of
			// dgvCategory and by the sample counter combo, in the order first met. Blank,
			// non-numeric and out-of-range numbers are skipped, so a grid with no numbers and no
			// combo selection yields an empty array.
			string[] arrRet = null;
			string sNo = "";

			int iNo = -1;

			List<string> arrIn = new List<string>();
			arrIn.Clear();

			for (int i = 0; i < this.dgvCategory.Rows.Count; i++) {
				sNo = "";

				if (this.dgvCategory.Rows[i].Cells[3].Value != null) {
					sNo = this.dgvCategory.Rows[i].Cells[3].Value.ToString();
					sNo = sNo.Trim();
				}
				if (sNo.Length > 0) {
					if (int.TryParse(sNo, out iNo)) {
						iNo--;
						// One-based to zero-based: "2" becomes 1 and picks CounterFiles[1]; "0"
						// becomes -1 and is skipped.
						if (iNo >= 0 && iNo < this.CounterFiles.Count) {
							sNo = this.CounterFiles[iNo];

							// Duplicates are detected by file name, so two rows with the same
							// number add that file once.
							int iIn = arrIn.IndexOf(sNo);
							if (iIn < 0) {
								arrIn.Add(sNo);
							}
						}
					}
				}
			}

			//サンプルカウンター情報もセット
			if (this.cmbSampleCounter.SelectedIndex >= 0) {
				// The sample counter is parsed the same way and appended after the category
				// entries unless its file is already listed.
				sNo = this.cmbSampleCounter.SelectedItem.ToString();

				if (sNo.Length > 0) {
					if (int.TryParse(sNo, out iNo)) {
						iNo--;
						if (iNo >= 0 && iNo < this.CounterFiles.Count) {
							sNo = this.CounterFiles[iNo];

							int iIn = arrIn.IndexOf(sNo);
							if (iIn < 0) {
								arrIn.Add(sNo);
							}
						}
					}
				}
			}

			// Copies the list into a fixed-size array for SetCounterFiles.
			arrRet = new string[arrIn.Count];
			Array.Copy(arrIn.ToArray(), arrRet, arrIn.Count);

			return arrRet;
		}
		
		/// <summary>
		/// Rebuilds m_arrSubSample from every dgvSample row: column 2 is the file, 3 the
		/// concentration, 4 the multiplier, and Id is the row index. A failed TryParse leaves 0.0,
		/// so a blank concentration becomes 0.0. Each cell value must be non-null because ToString
		/// is called on it directly.
		/// </summary>
		private void SetArrSubSampleList() {
			this.m_arrSubSample.Clear();
			for (int i = 0; i < this.dgvSample.Rows.Count; i++) {
				clsSubtractSample data = new clsSubtractSample();
				data.Id = i;
				data.File = this.dgvSample[2, i].Value.ToString();
				data.Unit = clsDatUtil.GetUnitToDatFile(data.File);

				double dblCon = 0.0, dblMul = 0.0, dblSpr = -1.0, dblSir = -1.0;
				Double.TryParse(this.dgvSample[3, i].Value.ToString(), out dblCon);
				Double.TryParse(this.dgvSample[4, i].Value.ToString(), out dblMul);
				if (!Double.TryParse(this.dgvSample[5, i].Value.ToString(), out dblSpr)) {
					dblSpr = -1.0;
				}
				if (!Double.TryParse(this.dgvSample[6, i].Value.ToString(), out dblSir)) {
					dblSir = -1.0;
				}

				//出力先＋出力ファイル名取得
				string outputPath = clsCommonUtil.chkPathEnd(this.txtOutput.Text.Trim());
				// Output holds only the sample's base name plus SubtractFileExtension, with no
				// folder; SetSubtractionData later prefixes the output folder.
				string outputItem = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(data.File)) + CLS_SETUP.SubtractFileExtension;

				data.Conc = dblCon;
				data.Multi = dblMul;
				data.Output = outputItem;
				this.m_arrSubSample.Add(data);
			}
		}

		//減算モードのデータセット
		private void SetSubtractionData() {
			// Fills m_cSubtraction from the controls in a fixed order: facility, the I0/I1 counter
			// columns that need the facility Id, output folder, air, cell and background files,
			// samples, counter files, then per-category counter defaults. An early return keeps
			// whatever fields were already assigned.
			double dblVal = 0.0;
			string sPath = "", sFile = "";

			string outputPath = clsCommonUtil.chkPathEnd(this.txtOutput.Text.Trim());

			//必ず選択されている
			clsFacility cFac = null;
			// The facility is looked up by its displayed name; on failure an error is shown and
			// nothing in m_cSubtraction changes.
			if (!CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(this.cmbFacility.SelectedItem.ToString(), emFacilitySearch.Name, ref cFac)) {
				clsCommonUtil.showMsg("Facility could not be retrieved.", enumMsgType.Error);
				return;
			}
			m_cSubtraction.Facility = cFac;

			//カウンターファイルデータ
			string sName0 = "", sName1 = "";
			// Index 0 counts as no selection, so the name stays empty and the matching ColCounter
			// is not assigned.
			if (this.cmbColI0.SelectedIndex > 0) {
				sName0 = this.cmbColI0.SelectedItem.ToString();
			}
			if (this.cmbColI1.SelectedIndex > 0) {
				sName1 = this.cmbColI1.SelectedItem.ToString();
			}

			clsCounterFile cClm0 = null, cClm1 = null;
			if (sName0.Length > 0) {
				// If a counter column lookup fails, the method returns silently and the output,
				// files, samples and counters below are not set.
				if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfoToColName(cFac.Id, sName0, ref cClm0)) {
					return;
				}
				m_cSubtraction.ColCounter0 = cClm0;
			}

			if (sName1.Length > 0) {
				if (!CLS_SETUP.CLS_CONF_PRC.getCounterFileInfoToColName(cFac.Id, sName1, ref cClm1)) {
					return;
				}
				m_cSubtraction.ColCounter1 = cClm1;
			}

			m_cSubtraction.Output = clsCommonUtil.chkPathEnd(this.txtOutput.Text.Trim());

			//Conversion Factorは、1
			m_cSubtraction.ConversionFactor = 1.0;
			// The conversion factor is fixed at 1.0 with the Verification type, whatever the
			// controls hold.
			m_cSubtraction.ConversionFactorType = emAbsBaseType.Verification;

			//Air
			if (this.dgvAirFile.RowCount > 0) {
				// Only the first row of the air grid is used: column 2 is the path, column 4 the
				// multiplier, and an unparsable multiplier gives 0.0.
				sPath = this.dgvAirFile.Rows[0].Cells[2].Value.ToString().Trim();
				Double.TryParse(this.dgvAirFile.Rows[0].Cells[4].Value.ToString(), out dblVal);
				m_cSubtraction.SetAir(sPath, dblVal);
			}

			//Cell 無くてもOK
			bool bCell = false;
			// Resetting here means an empty cell grid still calls SetCell, with an empty path and
			// a 0.0 multiplier.
			sPath = "";

			dblVal = 0.0;
			if (this.dgvCellFile.Rows.Count > 0) {
				bCell = true;
			}

			if (bCell) {
				sPath = this.dgvCellFile.Rows[0].Cells[2].Value.ToString().Trim();
				Double.TryParse(this.dgvCellFile.Rows[0].Cells[4].Value.ToString(), out dblVal);
			}

			m_cSubtraction.SetCell(sPath, dblVal);

			//Background
			sPath = this.dgvBackground.Rows[0].Cells[2].Value.ToString().Trim();
			// Background row 0 is read without a row-count check, so dgvBackground must hold a row
			// when this runs.
			Double.TryParse(this.dgvBackground.Rows[0].Cells[4].Value.ToString(), out dblVal);
			m_cSubtraction.SetBackground(sPath, dblVal);

			//SampleList
			this.m_cSubtraction.Samples = null;

			// Each sample is copied into a new object whose Output is now the full path, the
			// output folder plus base name plus extension.
			List<clsSubtractSample> arr = new List<clsSubtractSample>();
			arr.Clear();
			List<string> arrFile = new List<string>();
			for (int i = 0; i < this.m_arrSubSample.Count; i++) {
				clsSubtractSample data = new clsSubtractSample();
				data.Id = i;
				data.File = this.m_arrSubSample[i].File;
				data.Output = outputPath + clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(data.File)) + CLS_SETUP.SubtractFileExtension;
				data.Conc = this.m_arrSubSample[i].Conc;
				data.Multi = this.m_arrSubSample[i].Multi;
				arr.Add(data);

				arrFile.Add(this.m_arrSubSample[i].File);
			}

			this.m_cSubtraction.Samples = arr.ToArray();

			//カウンターファイルセット
			this.m_cSubtraction.SetCounterFiles(this.SetCounterFile());

			#region カテゴリー毎デフォルトカウンター情報
			//カテゴリーファイルがなくても、カウンターNo選択されている場合は、カウンターファイル情報をセット
			string sNo = "", sFil = "";
			// dgvCategory rows map to categories as Dark 0, Air 1, Cell 2, Background 3. Dark gets
			// its counter whenever its data exists; the others only when they lack averaged
			// channel data, so channel averages read from a file are not replaced by a counter
			// file.
			if (this.CategoryData.DarkData != null) {
				// The counter cell's value must be non-null here because ToString is called on it
				// directly.
				sNo = this.dgvCategory.Rows[0].Cells[3].Value.ToString();
				sFil = GetCounterFile(sNo);
				this.CategoryData.SetCounterFile(emFileCategory.Dark, sNo, sFil);
			}

			bool bHas = false;
			if (this.CategoryData.AirData != null) {
				bHas = false;
				if (this.CategoryData.AirData.ChAve != null) {
					if (this.CategoryData.AirData.ChAve.ChCount > 0) {
						bHas = true;
					}
				}

				if (!bHas) {
					sNo = this.dgvCategory.Rows[1].Cells[3].Value.ToString();
					sFil = GetCounterFile(sNo);
					this.CategoryData.SetCounterFile(emFileCategory.Air, sNo, sFil);
				}
			}

			if (this.CategoryData.CellData != null) {
				bHas = false;
				if (this.CategoryData.CellData.ChAve != null) {
					if (this.CategoryData.CellData.ChAve.ChCount > 0) {
						bHas = true;
					}
				}

				if (!bHas) {
					sNo = this.dgvCategory.Rows[2].Cells[3].Value.ToString();
					sFil = GetCounterFile(sNo);
					this.CategoryData.SetCounterFile(emFileCategory.Cell, sNo, sFil);
				}
			}

			if (this.CategoryData.BackgroundData != null) {
				bHas = false;
				if (this.CategoryData.BackgroundData.ChAve != null) {
					if (this.CategoryData.BackgroundData.ChAve.ChCount > 0) {
						bHas = true;
					}
				}

				if (!bHas) {
					sNo = this.dgvCategory.Rows[3].Cells[3].Value.ToString();
					sFil = GetCounterFile(sNo);
					this.CategoryData.SetCounterFile(emFileCategory.Background, sNo, sFil);
				}
			}

			//サンプルカウンターはいつでもセット
			if (this.cmbSampleCounter.SelectedIndex >= 0) {
				// When a sample counter is selected it is always stored as SampleCounterNo and
				// applied to every sample entry that has no channel data.
				sNo = this.cmbSampleCounter.SelectedItem.ToString();
				sFil = GetCounterFile(sNo);
				this.m_cSubtraction.SampleCounterNo = sNo;
				SetSampleCategoryDataCounterInfo(sNo, sFil);
			}
			#endregion
		}

		//条件情報をConfigへSet
		private void SetConfigToCondition() {
			//テーブル定義情報
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Air = new clsSubtractFile(this.m_cSubtraction.Air.File, this.m_cSubtraction.Air.Conc, this.m_cSubtraction.Air.Multi);
			// Air and Background are copied without null checks, so they must already be set in
			// m_cSubtraction; Cell is copied only when present, otherwise CONFIG_INFO.Cell keeps
			// its previous value.
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Background = new clsSubtractFile(this.m_cSubtraction.Background.File, this.m_cSubtraction.Background.Conc, this.m_cSubtraction.Background.Multi);
			if (this.m_cSubtraction.Cell != null) {
				this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Cell = new clsSubtractFile(this.m_cSubtraction.Cell.File, this.m_cSubtraction.Cell.Conc, this.m_cSubtraction.Cell.Multi);
			}
      
			//SubtractProcessで使用
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3OutputFolder = this.m_cSubtraction.Output;
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3SampleCounterNo = this.m_cSubtraction.SampleCounterNo;

			// Sub3Samples is replaced by a new list built from m_arrSubSample rather than
			// m_cSubtraction.Samples, carrying only file, concentration and multiplier.
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples = new List<clsSubtractFile>();
			for (int i = 0; i < this.m_arrSubSample.Count; i++) {
				clsSubtractFile sFile = new clsSubtractFile(this.m_arrSubSample[i].File, this.m_arrSubSample[i].Conc, this.m_arrSubSample[i].Multi);
				this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Sub3Samples.Add(sFile);
			}

			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactor = this.m_cSubtraction.ConversionFactor;
			// The enum is stored as its integer value.
			this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ConversionFactorType = (int)this.m_cSubtraction.ConversionFactorType;

			//Facility/Counterをセット
			this.FORM_MAIN.SetConfigToCommonToControl(this.m_cSubtraction.Facility.Name, (this.m_cSubtraction.ColCounter0 != null) ? this.m_cSubtraction.ColCounter0.Name : "", (this.m_cSubtraction.ColCounter1 != null) ? this.m_cSubtraction.ColCounter1.Name : "");
		}

		//クラス情報からカテゴリー毎情報をセット
		#region Set Sample data

		//データファイルからセットカテゴリーデータ
		private void SetSampleCategoryData(clsSubtractSample[] arrSample) {
			//カテゴリーデータ初期化
			this.m_arrCategorySample = new List<clsCategoryDataInfo>();

			// Replaces m_arrCategorySample with one entry per sample, named by its file path. When
			// the .dat file loads, its image files, counter file and channel averages are taken
			// and CounterNo is cleared. When it does not load, the entry keeps only its category
			// and name.
			for (int i = 0; i < arrSample.Length; i++) {
				clsCategoryDataInfo data = new clsCategoryDataInfo();
				data.Category = emFileCategory.Sample;
				data.UnitName = arrSample[i].File;

				//SampleのみDatファイルは直接取得
				clsDatFile CDAT = new clsDatFile();
				if (CDAT.LoadDatFile(arrSample[i].File)) {
					data.SetFile(CDAT.ImageFiles);

					data.FileLoad = true;
					data.CounterFile = CDAT.CounterFile;
					data.CounterNo = "";

					data.SetChAveInfo(CDAT.Ch);
				}

				this.m_arrCategorySample.Add(data);
			}
		}

		//デフォルトカウンター番号＋カウンターファイルセット
		private void SetSampleCategoryDataCounterInfo(string sCounterNo, string sCounterFile) {
			//Fileのみ取得の場合は、カウンター番号取得（Sampleのみ）
			for (int i = 0; i < this.m_arrCategorySample.Count; i++) {
				// For each sample entry with no channel data (ChAve null or zero channels),
				// assigns the given counter and lets CategoryData.SetChCount produce the counts;
				// entries that already have channel data are left as they are.
				clsCategoryDataInfo cat = this.m_arrCategorySample[i];

				bool bHas = false;
				if (cat.ChAve == null) {
					bHas = true;
				} else {
					if (cat.ChAve.ChCount == 0) {
						bHas = true;
					}
				}

				if (bHas) {
					cat.CounterNo = sCounterNo;
					cat.CounterFile = sCounterFile;
					cat = this.CategoryData.SetChCount(cat);
					// Removing and reinserting at i keeps the list order and length, so the loop
					// index stays valid.
					this.m_arrCategorySample.RemoveAt(i);
					this.m_arrCategorySample.Insert(i, cat);
				}
			}
		}

		//データファイルからセットカテゴリーデータ
		//（カウンター番号も指定する場合）
		private void SetSampleCategoryData(clsSubtractSample[] arrSample, string sCounterNo, string sCounterFile) {
			//カテゴリーデータ初期化
			this.m_arrCategorySample = new List<clsCategoryDataInfo>();

			// Works like the single-argument overload, but a file that fails to load still gets an
			// entry, treated as its own single image file with the given counter number and file.
			for (int i = 0; i < arrSample.Length; i++) {
				clsCategoryDataInfo data = new clsCategoryDataInfo();
				data.Category = emFileCategory.Sample;
				data.UnitName = arrSample[i].File;
	      
				//SampleのみDatファイルは直接取得
				clsDatFile CDAT = new clsDatFile();
				if (CDAT.LoadDatFile(arrSample[i].File)) {
					data.SetFile(CDAT.ImageFiles);

					//データーファイルにChAveが存在すれば、それを使う
					//カウンターチャネルファイルからカウント取得
					bool bHas = true;
					// Channel data stored in the .dat file is preferred when it has at least one
					// channel; otherwise the counts come from a counter file.
					if (CDAT.Ch == null) {
						bHas = false;
					} else {
						if (CDAT.Ch.ChCount == 0) {
							bHas = false;
						}
					}

					if (bHas) {
						//Channel仕様 [0A][0B][1A][1B][2A][2B][3A][3B]
						stChCount[] arrCH = CDAT.Ch.GetChAll();
						data.SetAverageChInfo(arrCH);

						data.CounterFile = CDAT.CounterFile;
						data.CounterNo = "";
					} else {
						//Datファイルで選択カウンターファイルが存在しない場合
						//存在するカウンター番号を使用
						clsCounterFileInfo info = this.CategoryData.GetCounterFileInfo(CDAT.CounterFile, emCounterFileSearch.NearFileName);
						// The .dat file's counter file is matched by nearest file name. Without a
						// match, CounterNo and CounterFile keep their defaults, and SetChCount
						// still runs.
						if (info != null) {
							data.CounterNo = info.No;
							data.CounterFile = info.FileName;
						}

						data = this.CategoryData.SetChCount(data);
					}
				} else {
					// An unloadable sample falls back to the caller's counter number and file.
					data.SetFile(new string[]{arrSample[i].File});
					data.CounterNo = sCounterNo;
					data.CounterFile = sCounterFile;
					data = this.CategoryData.SetChCount(data);
				}

				this.m_arrCategorySample.Add(data);
			}
		}
		#endregion

		//カテゴリー別パス指定时のDatデータから、セット
		//Air/Cell/Background(1ファイルのみ)
		private void SetCategoryDataAndSendMainForm(string sFile, double dMulti, emFileCategory emCat) {
			//選択可能フラグ
			bool bRowEnable = true;
			bool bResultRowVisible = false;

			// Maps the category to its dgvCategory row: Air 1, Cell 2, Background 3.
			int iRow = -1;
			switch (emCat) {
				case emFileCategory.Air:
					iRow = 1;
					break;
				case emFileCategory.Cell:
					iRow = 2;
					break;
				case emFileCategory.Background:
					iRow = 3;
					break;
				default:
					break;
			}

			clsCategoryDataInfo cDat = this.CategoryData.GetCategoryDataInfo(emCat);

			// Only an existing .dat file is checked, and that check may update cDat. An error
			// shows a message and returns before the row flags change or anything is sent. An
			// empty path marks the data unloaded and re-enables the row.
			if (sFile.Length > 0) {
				if (clsCommonUtil.chkFileExists(sFile) && clsCommonUtil.checkFileExtension(sFile, EXTENSION_DAT)) {
					//Set Cell/Background Selectable Row
					string sErr = "";
					bRowEnable = this.CheckCategoryDataEnableRow(sFile, emCat, ref cDat, ref sErr);
					if (sErr.Length > 0) {
						clsCommonUtil.showMsg(sErr, enumMsgType.Error);
						return;
					}
				}
			} else {
				cDat.FileLoad = false;
				bRowEnable = true;
			}

			//DataGridViewEnable
			this.m_arrDgvRowEnable[iRow] = bRowEnable;
			//DataGridVisible(ResultRow)
			this.m_arrDgvRowResultVisible[iRow] = bResultRowVisible;

			// The result row is always hidden. The file goes to the other tabs first and the
			// category data second, both tagged as Subtract_3.
			FORM_MAIN.SendCategoryFileToOtherControl(sFile, dMulti, emCat, emTabMainIndex.Subtract_3);
			FORM_MAIN.SendCategoryDataToOtherControl(cDat, emTabMainIndex.Subtract_3);
		}

		//Dat
		private bool SetCategoryFile(string sFile, emFileCategory emCategory) {
			// Picks default values by category: concentration 0.0 and multiplier 1.0 for air, cell
			// and background; 1.0 and 1.0 for sample. Any other category returns at once without
			// setting anything.
			bool bRet = false;

			double dCon = 0.0, dMul = 0.0;
			switch (emCategory) {
				case emFileCategory.Air:
					dCon = 0.0;
					dMul = 1.0;
					break;
				case emFileCategory.Cell:
					dCon = 0.0;
					dMul = 1.0;
					break;
				case emFileCategory.Background:
					dCon = 0.0;
					dMul = 1.0;
					break;
				case emFileCategory.Sample:
					dCon = 1.0;
					dMul = 1.0;
					break;
				default:
					return bRet;
			}

			// Only the multiplier reaches m_cSubtraction; for Sample the call below changes
			// nothing.
			SetCategoryFileData(emCategory, sFile, dCon, dMul);

			return bRet;
		}

		//共通情報セットCategoryData
		private void SetCategoryFileData(emFileCategory emCat, string sFile, double dConc, double dMulti) {
			// Only air, cell and background are stored; any other category is ignored.
			switch (emCat) {
				case emFileCategory.Air:
					m_cSubtraction.SetAir(sFile, dMulti);
					break;
				case emFileCategory.Cell:
					m_cSubtraction.SetCell(sFile, dMulti);
					break;
				case emFileCategory.Background:
					m_cSubtraction.SetBackground(sFile, dMulti);
					break;
			}
		}

		//カウンターファイルリスト
		private void SetCounterFileInTtp() {
			// Builds one tooltip line per counter file, such as "[01] name", using the same
			// one-based number the grid shows. An empty CounterFiles list gives an empty tooltip.
			string sDsc =  "";
			for(int i = 0; i < this.CounterFiles.Count; i++){
				if(sDsc.Length > 0){
					sDsc += "\r\n";
				}
				sDsc = sDsc + "[" + clsCommonUtil.getDisitNumPadding((i + 1).ToString(), "0", 2) + "] " + this.CounterFiles[i];
			}
			this.ttpCounterFile.SetToolTip(this.btnCounterFile, sDsc);
		}
		#endregion

		#region "Dgv Control form Config Process"
		//Dataクラスの情報から、Controlのセット
		private void SetControlToCondition() {
			//-----
			//Facility/Counter
			//-----
			int iIdx = -1;

			// Selects the facility and both counter combos by exact name match. iIdx is reset
			// before each search, so a name that is not found passes -1 to cmbSelectIndex.
			if (this.m_cSubtraction.Facility != null) {
				for (int i = 0; i < this.cmbFacility.Items.Count; i++) {
					if (this.m_cSubtraction.Facility.Name.Equals(this.cmbFacility.Items[i].ToString())) {
						iIdx = i;
						break;
					}
				}
				cmbSelectIndex(this.cmbFacility, iIdx);
			}

			iIdx = -1;
			if (this.m_cSubtraction.ColCounter0 != null) {
				for (int i = 0; i < this.cmbColI0.Items.Count; i++) {
					if (this.m_cSubtraction.ColCounter0.Name.Equals(this.cmbColI0.Items[i].ToString())) {
						iIdx = i;
						break;
					}
				}
				cmbSelectIndex(this.cmbColI0, iIdx);
			}

			iIdx = -1;
			if (this.m_cSubtraction.ColCounter1 != null) {
				for (int i = 0; i < this.cmbColI1.Items.Count; i++) {
					if (this.m_cSubtraction.ColCounter1.Name.Equals(this.cmbColI1.Items[i].ToString())) {
						iIdx = i;
						break;
					}
				}
				cmbSelectIndex(this.cmbColI1, iIdx);
			}

			//SetControlToCounterFileData設置がセットより前
			SetControlToCounterFileData();


			//Output Path
			if(this.InvokeRequired){
				// Invoke marshals the text update when this runs off the UI thread.
				this.Invoke(new MethodInvoker(() => this.txtOutput.Text = this.m_cSubtraction.Output));
			}else{
				this.txtOutput.Text = this.m_cSubtraction.Output;
			}

			//-----
			//Category
			//-----

			#region Table Read Condition Set
			//AIR

			string sErr = "";
			// For air, cell and background with a non-empty file, this fills the grid, re-checks
			// whether rows 1, 2 and 3 are editable, and sends the category data to the other tabs
			// only when it differs from what CategoryData holds. Errors in sErr are ignored on
			// this path.
			bool bEnable = true;
			clsCategoryDataInfo cDat = null;

			if (this.m_cSubtraction.Air != null) {
				if (m_cSubtraction.Air.File.Length > 0) {
					dgvCategoryFile_Set(this.dgvAirFile, emFileCategory.Air, this.m_cSubtraction);
					//Check Category Control
					sErr = "";
					cDat = null;
					bEnable = CheckCategoryDataEnableRow(m_cSubtraction.Air.File, emFileCategory.Air, ref cDat, ref sErr);
					this.m_arrDgvRowEnable[1] = bEnable;
					if (cDat != null) {
						if (!this.CategoryData.GetCategoryDataInfo(cDat.Category).Equals(cDat)) {
							this.FORM_MAIN.SendCategoryDataToOtherControl(cDat, emTabMainIndex.Subtract_3);
						}
					}
				}
			}

			//Cell
			if (this.m_cSubtraction.Cell != null) {
				if (m_cSubtraction.Cell.File.Length > 0) {
					dgvCategoryFile_Set(this.dgvCellFile, emFileCategory.Cell, this.m_cSubtraction);
					//Check Category Control
					sErr = "";
					cDat = null;
					bEnable = CheckCategoryDataEnableRow(m_cSubtraction.Cell.File, emFileCategory.Cell, ref cDat, ref sErr);
					this.m_arrDgvRowEnable[2] = bEnable;
					if (cDat != null) {
						if (!this.CategoryData.GetCategoryDataInfo(cDat.Category).Equals(cDat)) {
							this.FORM_MAIN.SendCategoryDataToOtherControl(cDat, emTabMainIndex.Subtract_3);
						}
					}
				}
			}

			//Background
			if (this.m_cSubtraction.Background != null) {
				if (m_cSubtraction.Background.File.Length > 0) {
					dgvCategoryFile_Set(this.dgvBackground, emFileCategory.Background, this.m_cSubtraction);
					//Check Category Control
					sErr = "";
					cDat = null;
					bEnable = CheckCategoryDataEnableRow(m_cSubtraction.Background.File, emFileCategory.Background, ref cDat, ref sErr);
					this.m_arrDgvRowEnable[3] = bEnable;
					if (cDat != null) {
						if (!this.CategoryData.GetCategoryDataInfo(cDat.Category).Equals(cDat)) {
							this.FORM_MAIN.SendCategoryDataToOtherControl(cDat, emTabMainIndex.Subtract_3);
						}
					}
				}
			}
			#endregion

			#region Sample Set and Dgv Set
			// Samples are re-added one by one through SetSubSampleData, then the grid and count
			// label are refreshed.
			this.m_arrSubSample.Clear();

			if (this.m_cSubtraction.Samples != null) {
				//リスト展開
				for (int i = 0; i < this.m_cSubtraction.Samples.Length; i++) {
					SetSubSampleData(this.m_cSubtraction.Samples[i]);
				}

				dgvSample_SetAll(true);
				lblFileNum_SetText(this.lblSampleNum, this.dgvSample, this.m_arrSubSample.Count, false);
			}
			#endregion

			#region Set Sample Counter Cmb
			iIdx = -1;
			// The sample counter is matched by exact text; no match or an empty number selects -1.
			if (this.m_cSubtraction.SampleCounterNo.Length > 0) {
				for (int i = 0; i < this.cmbSampleCounter.Items.Count; i++) {
					if (this.m_cSubtraction.SampleCounterNo.Equals(this.cmbSampleCounter.Items[i].ToString())) {
						iIdx = i;
						break;
					}
				}
			}
			cmbSelectIndex(this.cmbSampleCounter, iIdx);
			#endregion


			//共通
			dgvCategory_SetAll(true);

			//イニシャル文字GREEN（Editable）
			dgvCategory_SetEnable();
		}

		//Counter情報・行情報
		private void SetControlToCounterFileData() {
			//メインスレッドで描画処理を凍結する。高速化。
			clsGuiUtil.BeginUpdate(this.dgvCategory);

			// The counter file column and the sample counter combo items are refreshed first,
			// inside the grid update bracket, so the row numbers below use the current list.
			dgvCategory_CounterFileSet();
			cmbSampleCounter_SetItem();

			string[] arrRow = new string[this.dgvCategory.Rows.Count];
			// Each row's number is derived again from its category's counter file by nearest-name
			// lookup and written as "{0:00}"; rows with no match get an empty cell. A row is
			// locked when the number is valid and its category file is loaded.
			for (int i = 0; i < this.dgvCategory.Rows.Count; i++) {
				string sNum = "";
				clsCategoryDataInfo cDat = GetCategoryDataToDgvRow(i);
				if (cDat.CounterFile != null) {
					if (cDat.CounterFile.Length > 0) {
						clsCounterFileInfo info = this.CategoryData.GetCounterFileInfo(cDat.CounterFile, emCounterFileSearch.NearFileName);
						if (info != null) {
							sNum = string.Format("{0:00}", info.No);

							if (CheckCounterFileNo(sNum)) {
								//Load Category File
								if (cDat.FileLoad) {
									this.m_arrDgvRowEnable[i] = false;
								}
							}
						}
					}
				}
				this.dgvCategory.Rows[i].Cells[3].Value = sNum;
			}

			// The label shows the counter file count after the column has been rebuilt.
			lblFileNum_SetText(this.lblCounterFileNum, this.CounterFiles.Count, false);

			//描画処理を再開する。
			clsGuiUtil.EndUpdate(this.dgvCategory);

			//ToolTipにも情報をセット
			SetCounterFileInTtp();
		}

		//カテゴリーからカウンターファイル情報取得（キー配列No順番必須）
		private bool GetCounterFileInfoToArray(ref string retNo, ref string retFile) {
			// Fills in whichever of number or file is missing, using the other. For example, retNo
			// "2" with an empty retFile gives CounterFiles[1], and a file found at index 4 with an
			// empty retNo gives "05". Returns true only when both are non-empty afterwards. When
			// both are already given, nothing checks that they agree.
			bool bRet = false;

			//NoからCounterFileを取得
			if (retFile.Length == 0 && retNo.Length > 0) {
				int iNo = -1;
				if (int.TryParse(retNo, out iNo)) {
					iNo--;
					if (iNo >= 0 && iNo < this.CounterFiles.Count) {
						retFile = this.CounterFiles[iNo];
					}
				}
			}

			//FileからNoを比較(Equals)
			if (retFile.Length > 0 && retNo.Length == 0) {
				// The file must match a list entry exactly.
				int iNo = Array.IndexOf(this.CounterFiles.ToArray(), retFile);
				if (iNo >= 0) {
					retNo = string.Format("{0:00}", iNo + 1);
				}
			}

			if (retFile.Length > 0 && retNo.Length > 0) {
				bRet = true;
			}

			return bRet;
		}

		//入力管理カウンターファイル情報
		private clsCategoryDataInfo EntryCounterFile(clsCategoryDataInfo cCategory) {
			// Works on a clone so the caller's object is untouched, and treats null values as
			// empty. The resolved pair is written to the clone only when the lookup succeeded and
			// something differs.
			clsCategoryDataInfo cRet = cCategory.Clone();

			string sNum = "";
			string sFile = "";
			if (cCategory.CounterNo != null) {
				sNum = cCategory.CounterNo;
			}
			if (cCategory.CounterFile != null) {
				sFile = cCategory.CounterFile;
			}

			if (this.GetCounterFileInfoToArray(ref sNum, ref sFile)) {
				if (!sNum.Equals(cCategory.CounterNo) || !sFile.Equals(cCategory.CounterFile)) {
					cRet.CounterNo = sNum;
					cRet.CounterFile = sFile;
				}
			}

			return cRet;
		}

		//入力管理イメージファイル
		private bool EntryImageFile(ref bool retChange, ref clsCategoryDataInfo retCat) {
			// Opens the selection dialog at the folder of the first current file. On OK, retCat's
			// files are replaced and retChange is set; on cancel it returns false and retCat is
			// unchanged.
			bool bRet = false;

			//返却情報
			retChange = false;

			//入力管理
			List<string> imgFiles = new List<string>();

			//ディレクトリ取得
			string path = "";
			if (retCat.Files != null) {
				if (retCat.Files.Length > 0) {
					if (retCat.Files[0].Length > 0) {
						path = clsCommonUtil.getDirectoryName(retCat.Files[0]);
					}
				}
			}
			bRet = this.EntryCategoryFile(retCat.Category, path, retCat.Files, true, ref imgFiles);

			if (!bRet) return bRet;

			//Sample/Data/Cell/Backgroundファイル
			retCat.SetFile(imgFiles.ToArray());
			retChange = true;

			return bRet;
		}

		//共通カテゴリーファイル入力管理
		private bool EntryCategoryFile(emFileCategory emCat, string sPath, string[] arrFiles, bool bPathChange, ref List<string> retFiles) {
			//戻り値
			bool bRet = false;

			// retFiles is cleared, then replaced with a copy of arrFiles when that array has
			// items, and preloaded into the dialog. Only OK replaces it with the dialog's entry
			// list. The dialog filters on the detector's image extension, and its title comes from
			// the category name.
			retFiles.Clear();
			if (arrFiles != null) {
				if (arrFiles.Length > 0) {
					retFiles = new List<string>(arrFiles);
				}
			}

			//stSetDetectorで定義される拡張子
			//属性別イメージファイル選択ダイアログ
			string[] arrExtension = {this.m_stCalibrationDetector.sImgExtension};
			fmFileList frm = new fmFileList(this.CLS_LOG, emDatType.Abs, this.FORM_MAIN.COLOR_BACKGROUND, sPath, arrExtension, m_bDebug, bPathChange);
			string sNam = emCat.ToString();
			frm.Text = sNam + " image file select";
			frm.SetInitOther(retFiles);

			DialogResult dr = frm.ShowDialog(this);
			if (dr == DialogResult.OK) {
				retFiles = new List<string>(frm.ARR_LIST_ENTRY);
				bRet = true;
			}

			frm.Dispose(); frm = null;

			return bRet;
		}

		//サンプルファイル設定
		private clsSubtractSample ConvSubtractSample(string sOutputPath, string sFile, double dConc, double dMulti) {
			// Id is the current sample count, so it matches the index the sample will take when
			// appended. Output holds the base name only.
			string sOut = clsCommonUtil.getFileNameWithoutExtension(clsCommonUtil.getFileName(sFile)) + CLS_SETUP.SubtractFileExtension;

			//取り込む
			clsSubtractSample cData = new clsSubtractSample();
			cData.Id = this.m_arrSubSample.Count;
			//Unit Info
			cData.Unit = clsDatUtil.GetUnitToDatFile(sFile);
			cData.File = sFile;
			cData.Output = sOut;
			cData.Conc = dConc;
			cData.Multi = dMulti;

			return cData;
		}

		//サンプルデータファイル選択
		private void EntryDatFileSampleList(string[] arrFile) {
			//ソートする
			string sErr = "";
			// The files are sorted first; if sorting fails, an error is shown and nothing is
			// added.
			List<string> arrFileSort = new List<string>();
			if (!clsCommonUtil.sortList(arrFile, ref arrFileSort, ref sErr)) {
				clsCommonUtil.showMsg(sErr, enumMsgType.Error);
				return;
			}
      
			foreach (string sFil in arrFileSort.ToArray()) {
				// Missing files are collected one per line, prefixed with "- ", and reported
				// together after the loop. Existing files are still added with concentration and
				// multiplier 1.0.
				if (clsCommonUtil.chkFileExists(sFil)) {
					//Output path
					string sPath = clsCommonUtil.chkPathEnd(this.txtOutput.Text.Trim());

					//Conc Multi
					clsSubtractSample sSub = ConvSubtractSample(sPath, sFil, 1.0, 1.0);

					SetSubSampleData(sSub);
				} else {
					sErr = sErr + "- " + sFil + "\r\n";
				}
			}
			if (sErr.Length > 0) {
				clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n" + sErr, enumMsgType.Error);
			}

			// The grid and label are refreshed even when some files were rejected.
			dgvSample_SetAll(true);
			lblFileNum_SetText(this.lblSampleNum, this.dgvSample, this.m_arrSubSample.Count, false);
		}

		//サンプルパス入力チェック
		private bool CheckSubPath(ref string retErr) {
			//戻り値
			retErr = "";
			// Only the output folder is validated; a failure appends the checker's text followed
			// by a "[Subtract output path]" label.
			bool bRet = true;

			string sErr = "";

			string sOutputPath = this.txtOutput.Text.Trim();
			sOutputPath = clsCommonUtil.chkPathEnd(sOutputPath);
			if (!clsCommonUtil.checkEntryPath(sOutputPath, ref sErr)) {
				retErr = retErr + sErr + "[Subtract output path]\r\n";
				bRet = false;
			}

			return bRet;
		}

		//Sampleリスト削除(ボタン使用可能?)
		private bool CheckSubSample() {
			// Removal is allowed only when samples exist and dgvSample has a selected row whose
			// index is valid.
			if (this.m_arrSubSample.Count == 0) {
				return false;
			}
			if (this.dgvSample.SelectedRows.Count == 0) {
				return false;
			}
			int iSelIdx = this.dgvSample.SelectedRows[0].Index;
			if (iSelIdx == -1) {
				return false;
			}

			return true;
		}
		#endregion
	}
}
