/*
 * Builds the per-ring calibrant input rows and turns the checked rows into the refine target list.
 * It also filters calibration ring points, merges and copies integer mask grids, loads one image
 * with an optional mask for display, and formats log lines for refine and averaging runs.
 * SetCaliItemCount fills the myD_* control arrays that SetEnableCalibrantInfo reads later, so it
 * must run for the current calibrant first. SetRefCalibrationInfo resets the refine flags and
 * ARR_REFINE_CALI_D, rebuilds the target list, then stores the pre-refine values through
 * SetBefCaliParam. JudgeEnableCoordinate and GetRadiusAve share the enable flags of theory and
 * survey lists matched by index.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Flounder
{
	public partial class fmMain : clsInvisibleForm
	{
		#region 内部処理

		/// <summary>
		/// Calibrantコンボボックスのイベント登録
		/// </summary>
		public void SetCaliItemCount()
		{
			// Rebuilds one row of controls per d value of the selected calibrant. With no
			// selection (index below 0) the panel is only cleared, and the myD_* arrays keep
			// whatever they held before.
			int idx = cmbCalibrant.SelectedIndex;
			// Suspends drawing of pnlD while its controls are replaced; EndUpdate and Refresh at
			// the end show the whole new set at once.
			clsGuiUtil.BeginUpdate(pnlD);
			pnlD.Controls.Clear();

			if (idx >= 0)
			{
				clsCalibrantItem cal = CLS_SETUP.CLS_CONF_PRC.CALIBRANT_INFO.Calibrant[idx];
				int dcnt = cal.D.Count;
				myD_Ckbs = new CheckBox[dcnt];
				myD_Values = new NumericUpDown[dcnt];
				myD_Widths = new NumericUpDown[dcnt];
				myD_lblWidths = new Label[dcnt];
				myD_Backs = new Panel[dcnt];

				// The scrollbar covers one step per row (0 to dcnt-1), and five rows are paged at
				// a time; it is shown only when there are more than five rows.
				vsbChb.Minimum = 0;
				vsbChb.Maximum = dcnt - 1;
				vsbChb.LargeChange = 5;
				vsbChb.SmallChange = 1;
				vsbChb.Value = 0;
				vsbChb.Visible = false;
				if (dcnt > 5)
				{
					vsbChb.Visible = true;
					vsbChb.Enabled = true;
				}

				// チェックボックスの生成
				for (int j = 0; j < dcnt; j++)
				{
					string strNo = "";
					strNo = (j + 1).ToString();
					int ino = j + 1;
					// 背景
					myD_Backs[j] = new Panel();
					myD_Backs[j].Name = "pnlBack" + ino.ToString();
					myD_Backs[j].Width = 200;
					myD_Backs[j].Height = BACKPANEL_HEIGHT;
					// Rows are stacked by index, so row j starts at j times BACKPANEL_HEIGHT; for
					// example, with a height of 30 the third row starts at y = 60.
					myD_Backs[j].Location = new Point(2, myD_Backs[j].Height * j);

					// ラベル
					myD_Ckbs[j] = new CheckBox();
					myD_Ckbs[j].Name = "ckbD" + ino.ToString();
					myD_Ckbs[j].Text = "d" + strNo + "=";
					// Every row starts checked, so all d values of a freshly selected calibrant
					// count as refine targets until the user unchecks them.
					myD_Ckbs[j].Checked = true;
					myD_Ckbs[j].AutoSize = true;
					myD_Ckbs[j].Location = new Point(4, 4);

					// Value input
					myD_Values[j] = new NumericUpDown();
					myD_Values[j].Name = "ntbD_Value" + ino.ToString();
					myD_Values[j].Maximum = decimal.MaxValue;
					myD_Values[j].Minimum = (decimal)0.0d;
					myD_Values[j].Width = 70;
					myD_Values[j].TextAlign = HorizontalAlignment.Right;
					myD_Values[j].DecimalPlaces = 5;
					myD_Values[j].Increment = (decimal)0.1;
					// The initial value comes from the calibrant definition; the control allows 0
					// up to decimal.MaxValue with five decimal places.
					myD_Values[j].Value = (decimal)cal.D[j].Value;
					myD_Values[j].Location = new Point(52, 4);
					myD_Values[j].Enter += new EventHandler(ControlEnter);
					myD_Values[j].Leave += new EventHandler(NudLeave);

					// ラベル
					myD_lblWidths[j] = new Label();
					myD_lblWidths[j].Name = "lblWidth" + ino.ToString();
					myD_lblWidths[j].Text = "+/-";
					myD_lblWidths[j].AutoSize = true;
					myD_lblWidths[j].Location = new Point(125, 7);

					// Width input
					myD_Widths[j] = new NumericUpDown();
					myD_Widths[j].Name = "ntbD_Width" + ino.ToString();
					myD_Widths[j].Maximum = decimal.MaxValue;
					myD_Widths[j].Minimum = (decimal)0.0d;
					myD_Widths[j].Width = 45;
					// The +/- width is not taken from the calibrant and always starts at 15 for
					// each row.
					myD_Widths[j].Value = (decimal)15.0d;
					myD_Widths[j].Increment = (decimal)1.0;
					myD_Widths[j].TextAlign = HorizontalAlignment.Right;
					myD_Widths[j].Location = new Point(150, 4);
					myD_Widths[j].Enter += new EventHandler(ControlEnter);
					myD_Widths[j].Leave += new EventHandler(NudLeave);

					myD_Backs[j].Controls.Add(myD_Ckbs[j]);
					myD_Backs[j].Controls.Add(myD_lblWidths[j]);
					myD_Backs[j].Controls.Add(myD_Values[j]);
					myD_Backs[j].Controls.Add(myD_Widths[j]);
				}

				// Only the background panels are added to pnlD; each one already holds its
				// checkbox, label and two inputs.
				pnlD.Controls.AddRange(myD_Backs);

				cal = null;
			}

			clsGuiUtil.EndUpdate(pnlD);
			pnlD.Refresh();
		}

		/// <summary>
		/// ターゲット情報を取得する
		/// </summary>
		private void SetEnableCalibrantInfo()
		{
			// Collects every checked row, plus the extra value when ckbAdd is checked, as targets
			// with d and an integer width. It relies on the arrays built by SetCaliItemCount,
			// indexed in parallel with myD_Backs.
			List<stRefineCalibrantInfo> arr = new List<stRefineCalibrantInfo>();
			arr.Clear();
			for (int i = 0; i < myD_Backs.Count(); i++)
			{
				if (myD_Ckbs[i].Checked)
				{
					stRefineCalibrantInfo cali = new stRefineCalibrantInfo(
						true, 0, (double)myD_Values[i].Value, (int)myD_Widths[i].Value, 1.0
						);
					arr.Add(cali);
				}
			}

			if (ckbAdd.Checked)
			{
				stRefineCalibrantInfo cali2 = new stRefineCalibrantInfo(
						true, 0, (double)ntbD_Add.Value, (int)ntbD_AddW.Value, 1.0
						);
				arr.Add(cali2);
			}

			// When nothing is checked, ARR_REFINE_CALI_D is left unassigned here;
			// SetRefCalibrationInfo clears it beforehand, so in that path it ends up empty.
			if (arr.Count > 0)
			{
				stRefineCalibrantInfo[] sa = SetSortD(arr.ToArray());
				arr = new List<stRefineCalibrantInfo>(sa);
				// After sorting by descending d, n becomes the 1-based rank, so the largest d gets
				// n = 1.
				for (int i = 0; i < arr.Count; i++)
				{
					stRefineCalibrantInfo info = arr[i];
					info.n = i + 1;

					// 値再登録
					arr.RemoveAt(i);
					arr.Insert(i, info);
				}

				// Weights rise linearly from 1.0 for the largest d to 2.0 for the smallest. With 4
				// targets the step is 1/3, giving 1.0, 1.333, 1.667, 2.0. With 2 targets the step
				// stays 1.0, giving 1.0 then 2.0, and a single target gets 2.0.
				double diff_rate = 1.0;
				if (arr.Count > 2)
				{
					diff_rate = 1.0 / (arr.Count - 1);
				}

				for (int i = 0; i < arr.Count; i++)
				{
					stRefineCalibrantInfo info = arr[i];
					// The last entry is set to 2.0 directly instead of through the formula, which
					// gives the single-target case its weight.
					if (i == arr.Count - 1)
					{
						info.dRate = 2.0;
					}
					else
					{
						info.dRate = 1.0 + (diff_rate * i);
					}

					// 値再登録
					arr.RemoveAt(i);
					arr.Insert(i, info);
				}

				ARR_REFINE_CALI_D = new List<stRefineCalibrantInfo>(arr);
			}
		}

		/// <summary>
		/// ターゲットのソートを行う
		/// </summary>
		/// <param name="arrCal">ターゲット設定</param>
		/// <returns>dの降順に並べた設定</returns>
		private stRefineCalibrantInfo[] SetSortD(stRefineCalibrantInfo[] arrCal)
		{
			// LINQ ordering is stable, so targets with equal d keep the order in which they were
			// collected.
			List<stRefineCalibrantInfo> lst = new List<stRefineCalibrantInfo>(arrCal);
			var q = lst.OrderByDescending(x => x.d);
			lst = new List<stRefineCalibrantInfo>(q);

			return lst.ToArray();
		}

		/// <summary>
		/// リファイン設定情報を作成する
		/// </summary>
		private void SetRefCalibrationInfo()
		{
			// All four flags, the target list and the sector are reset first, so nothing from a
			// previous refine survives when a checkbox is now off.
			REFINE_CALIBRAION.bCenter = false;
			REFINE_CALIBRAION.bDistance = false;
			REFINE_CALIBRAION.bTilts = false;
			REFINE_CALIBRAION.bWaveLength = false;
			ARR_REFINE_CALI_D.Clear();
			REFINE_CALI_SECTOR = 0;

			// 設定
			REFINE_CALIBRAION.bCenter = ckbRefBC.Checked;
			REFINE_CALIBRAION.bTilts = ckbRefTilts.Checked;
			// Wavelength and distance refinement depend on both ckbRefWL and their radio buttons;
			// with ckbRefWL unchecked both stay false.
			if (ckbRefWL.Checked)
			{
				REFINE_CALIBRAION.bWaveLength = rdbWavelength.Checked;
				REFINE_CALIBRAION.bDistance = rdbDistance.Checked;
			}

			// 探索範囲
			REFINE_CALI_SECTOR = (int)ntbSector.Value;

			// 各種設定
			SetEnableCalibrantInfo();

			// テキスト色変更
			ntbCenterX.ForeColor = Color.Black;
			// The result fields go back to black before the new refine run.
			ntbCenterY.ForeColor = Color.Black;
			ntbDistance.ForeColor = Color.Black;
			ntbWaveLength.ForeColor = Color.Black;
			ntbHorizontal.ForeColor = Color.Black;
			ntbVertical.ForeColor = Color.Black;

			// リファイン前の値を格納
			SetBefCaliParam();
		}

		/// <summary>
		/// 座標が有効か判定する
		/// </summary>
		/// <param name="retArrTeory">理論値</param>
		/// <param name="retArrSurvey">実測値</param>
		private void JudgeEnableCoordinate(ref List<clsCalibrationCycleInfo> retArrTeory, ref List<clsCalibrationCycleInfo> retArrSurvey)
		{
			// 有効判定
			for (int i = 0; i < retArrSurvey.Count; i++)
			{
				//-----------------------------------------------------
				// ■理論値の有効判定
				//-----------------------------------------------------
				if (retArrTeory[i].bEnable == false)
				{
					// A survey point whose theoretical counterpart is disabled is dropped without
					// the bounds check. Both lists are indexed together, so retArrTeory needs at
					// least as many entries as retArrSurvey.
					retArrSurvey[i].bEnable = false;
					continue;
				}

				//-----------------------------------------------------
				// ■データが画像内か判定する
				//-----------------------------------------------------
				var imgW = CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0].Width;
				// Bounds come from the first loaded image: X must be in 0..width-1 and Y in
				// 0..height-1, otherwise both the survey and theory entries are disabled.
				var imgH = CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0].Height;
				if (retArrSurvey[i].pfPos.X < 0 || retArrSurvey[i].pfPos.X >= imgW ||
					retArrSurvey[i].pfPos.Y < 0 || retArrSurvey[i].pfPos.Y >= imgH)
				{
					retArrSurvey[i].bEnable = false;
					retArrTeory[i].bEnable = false;
					continue;
				}
			}

			// This second pass runs only after the bounds pass, so points already outside the
			// image cannot serve as partners here.
			for (int i = 0; i < retArrSurvey.Count; i++)
			{
				if (retArrSurvey[i].bEnable == false)
				{
					continue;
				}


				// Each enabled point needs an enabled point at the opposite angle: 90 needs 270,
				// and 270 maps to (450 % 360) = 90. The comparison is exact double equality.
				double angle = (retArrSurvey[i].dAngle + 180) % 360;
				int j = 0;
				for (j = 0; j < retArrSurvey.Count; j++)
				{
					if (retArrSurvey[j].dAngle == angle)
					{
						if (retArrSurvey[j].bEnable == true)
						{
							break;
						}
					}
				}
				// The inner loop runs to the end only when no enabled partner exists. Disabling
				// here takes effect at once, so points checked later also lose this point as a
				// partner.
				if (j >= retArrSurvey.Count)
				{
					retArrSurvey[i].bEnable = false;
					retArrTeory[i].bEnable = false;
				}
			}
		}
		#endregion
		#region マスク作成機能

		/// <summary>
		/// 指定範囲表示時のボタン有効、無効の制御を行う
		/// </summary>
		private void SetEnableMskModRange()
		{
			// The modify button is enabled only while at least one range is registered. Its
			// Enabled state is left untouched while it is hidden.
			bool bEnable = false;
			if (ARR_MASK_RANGE.Count > 0)
			{
				bEnable = true;
			}
			if (btnMskModRange.Visible == true)
			{
				btnMskModRange.Enabled = bEnable;
			}
		}

		/// <summary>
		/// 指定範囲の情報を各コントロールにセットする
		/// </summary>
		/// <param name="stData">指定範囲</param>
		private void SetDataMskRange(stRangePoint stData)
		{
			// The start point fills the left inputs and the last point fills the right inputs.
			ntbMskLeftX.Value = stData.pStart.X;
			ntbMskLeftY.Value = stData.pStart.Y;
			ntbMskRightX.Value = stData.pLast.X;
			ntbMskRightY.Value = stData.pLast.Y;
		}
		#endregion
		#region Funcs

		/// <summary>
		/// マスクデータの加算を行う
		/// </summary>
		private int[][] AddMaskData(int[][] arrSource, int[][] arrAdd)
		{
			// Overlays the non-zero cells of arrAdd onto a copy, so arrSource itself is unchanged.
			// For example, source row [0,1,0] plus add row [2,0,1] gives [2,1,1]. Zero means keep
			// the existing cell. arrAdd needs at least as many rows as arrSource, and each copied
			// row must be at least as long as the matching arrAdd row.
			var ret = CopyMaskData(arrSource);
			for (int y = 0; y < arrSource.Length; y++)
			{
				for (int x = 0; x < arrAdd[y].Length; x++)
				{
					// Cells that already hold the same value are skipped because writing them
					// would change nothing.
					if (arrAdd[y][x] == 0 || arrAdd[y][x] == ret[y][x])
					{
						continue;
					}
					ret[y][x] = arrAdd[y][x];
				}
			}
			return ret;
		}

		/// <summary>
		/// マスクデータをコピーする
		/// </summary>
		/// <param name="arrSource">コピー元データ</param>
		private int[][] CopyMaskData(int[][] arrSource)
		{
			// Each row gets its own new array, so changes to the copy never reach the source. Rows
			// of different lengths keep their own lengths.
			var ret = new int[arrSource.Length][];
			for (int y = 0; y < arrSource.Length; y++)
			{
				ret[y] = new int[arrSource[y].Length];
				Array.Copy(arrSource[y], ret[y], arrSource[y].Length);
			}
			return ret;
		}
		#endregion
		#region 基本処理メソッド

		/// <summary>
		/// 画像利用 指定画像読込を行う
		/// </summary>
		/// <param name="cSample">カテゴリ情報</param>
		/// <param name="iDetcWidth">幅</param>
		/// <param name="iDetcHeight">高さ</param>
		/// <param name="mask">読込済みマスクを利用する場合はファイル名指定</param>
		private bool LoadImage(clsCategoryDataInfo cSample, int iDetcWidth, int iDetcHeight, string mask = "")
		{
			// Returns true only when the image loads and, if a mask file name is given, that mask
			// also loads. An empty mask name means no mask file and counts as success.
			bool bRet = false;
			this.Refresh();

			// マスクファイル処理
			bool bMask = false;

			// カテゴリ情報作成処理
			List<clsCategoryDataInfo> lstCategry = new List<clsCategoryDataInfo>();
			lstCategry.Add(cSample);
			var arrCategory = lstCategry.ToArray();

			// 画像読込
			stErrItem[] arrSampleErr = null;
			// The normalization factor is set to 1.0 before loading, so the display image is read
			// without scaling.
			CLS_SETUP.SetNormlizeFactor(1.0);
			if (CLS_SETUP.LoadImgData(
				cSample.Files, false, m_cCategoryData, "Display", null,
				-1, 1.0, 0, 0, 0, false, false, _iTotalLogicalProcessor, false, ref CLS_SETUP.CLS_IMG_OPE, ref arrCategory, ref arrSampleErr))
			{
				// 画像拡大表示作成処理
				int x = (int)iDetcWidth;
				int y = (int)iDetcHeight;
				// The mask grid is recreated with the detector height as its row count before
				// InitMaskData fills it. This way any mask file loaded next is read against the
				// detector size and not the image file.
				CLS_SETUP.MaskData = new int[y][];
				CLS_SETUP.InitMaskData(x, y);

				lstCategry = new List<clsCategoryDataInfo>(arrCategory);
				if (mask.Length > 0)
				{
					// 画像の高さ、幅でマスクファイルを読み込む
					if (CLS_SETUP.LoadMaskData(mask, x, y))
					{
						bMask = true;
					}
				}
				else
				{
					bMask = true;
				}
			}
			// A failed image load also leaves bMask false, so both failure paths return false
			// before any display state changes.
			if (bMask == false)
			{
				return bRet;
			}

			// BC位置をセットする
			CLS_SETUP.CLS_IMG_OPE.SetCircleCenter(
						CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X,
						CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y);

			string fileName = CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0].FileName;
			int imgWidth = (int)iDetcWidth;
			int imgHeight = (int)iDetcHeight;
			ulong imgSize = CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0].Size;

			double center_x = 0;
			double center_y = 0;
			int edge = 0;

			PBX_IMG.SetImgData(CLS_SETUP);
			PBX_IMG.SetImgInfo(imgWidth, imgHeight, 1);

			int canvasWidth = PBX_IMG.Width;
			int canvasHeight = PBX_IMG.Height;

			var maxValue = 0.0;
			var minValue = 0.0;
			long aveValue = 0;
			CLS_SETUP.CLS_IMG_OPE.GetImgMaxMin(ref maxValue, ref minValue);
			aveValue = ((long)maxValue - (long)minValue) / 2;

			// The display range runs from the image's minimum to its maximum intensity, and the
			// level is then fixed at 500 and the scale at 200. MakeBitmap runs after these
			// settings so that the bitmap reflects them.
			PBX_IMG.SetDataIntensityInit((long)minValue, (long)maxValue, 500, 200, true);
			PBX_IMG.MaxValue = (long)maxValue;
			PBX_IMG.MinValue = (long)minValue;
			PBX_IMG.AveValue = 500;
			PBX_IMG.BrightScale = 200;
			PBX_IMG.MakeBitmap();

			// 端の値を求める
			CLS_SETUP.CLS_IMG_OPE.GetCircleCenter(ref center_x, ref center_y);
			edge = (int)CLS_SETUP.CLS_IMG_OPE.GetCenterEdge(center_x, center_y);

			uclPict.SetImgData(PBX_IMG, CLS_SETUP.CLS_IMG_OPE, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center);

			// Mask saving, value editing and painting are enabled only after a successful load.
			// LockCalControl(true) is then applied to the calibration controls.
			btnMskSave.Enabled = true;
			grpMskValue.Enabled = true;
			btnMskPaint.Enabled = true;

			LockCalControl(true);

			bRet = true;
			return bRet;
		}

		/// <summary>
		/// Comboboxの情報を取得する
		/// </summary>
		private string[] GetCmbItems(ComboBox cmb)
		{
			// Each item is cast to string explicitly, so an item of another type throws
			// InvalidCastException.
			string[] arr = new string[cmb.Items.Count];
			for (int i = 0; i < cmb.Items.Count; i++)
			{
				arr[i] = (string)cmb.Items[i];
			}

			return arr;
		}

		/// <summary>
		/// 指定したカウンタのカウンタファイル情報をComboboxにセットする。
		/// </summary>
		/// <param name="cmbCol">カウンタファイルリストのコンボボックス</param>
		/// <param name="Name">カウンタ名</param>
		private void InitCmbCntCol(ComboBox cmbCol, string Name)
		{
			// The list is refilled from the facilities whose name matches Name exactly. Every
			// matching facility adds its counter file names, and an empty Name leaves only the
			// DEF_STR text.
			cmbCol.BeginUpdate();
			cmbCol.Items.Clear();
			cmbCol.Text = DEF_STR;
			if (Name.Length > 0)
			{
				// 指定したカウンタ名のカウンタファイル情報をコンボボックスにセットする
				for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.Count; i++)
				{
					if (Name.Equals(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].Name))
					{
						for (int j = 0; j < CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].CounterFile.Count; j++)
						{
							cmbCol.Items.Add(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility[i].CounterFile[j].Name);
						}
					}
				}
			}

			cmbCol.EndUpdate();
		}

		/// <summary>
		/// キャリブラント初期化
		/// </summary>
		private void InitCalibrant()
		{
			cmbCalibrant_Set();
		}

		/// <summary>
		/// statusボックスに設定して、それをログ設定項目とする。
		/// </summary>
		/// <param name="stCal">リファイン結果</param>
		private string[] SetRefResultLog(stCalibrationParam stCal)
		{
			var retStr = new List<string>();

			retStr.Add("RefineCalibration TotalResult.");
			retStr.Add(string.Format(" - Img: W={0} H={1}", stCal.ImgWidth, stCal.ImgHeight));
			retStr.Add(string.Format(" - BC: X={0} Y={1}", stCal.Center.X, stCal.Center.Y));
			retStr.Add(string.Format(" - Wavelength: {0}", stCal.WaveLength));
			retStr.Add(string.Format(" - Distance: {0}", stCal.Distance));
			retStr.Add(string.Format(" - Tilts: H={0} V={1}", stCal.Horizontal, stCal.Vertical));
			// Match is shown as a percentage rounded to one decimal, away from zero; for example,
			// 0.98765 becomes 98.765 and is displayed as 98.8 %.
			retStr.Add(string.Format(" - Match: {0:##0.0} %", System.Math.Round(stCal.Match * 100, 1, MidpointRounding.AwayFromZero)));

			return retStr.ToArray();
		}

		/// <summary>
		/// statusボックスに設定して、それをログ設定項目とする。
		/// </summary>
		/// <param name="d">リングナンバー</param>
		/// <param name="n">最大内外 信頼度計算最大数</param>
		/// <param name="stCal">キャリブレーション情報</param>
		private string[] SetRefResultDLog(double d, int n, stCalibrationParam stCal)
		{
			var retStr = new List<string>();

			retStr.Add("RefineCalibration Result.");
			// Per-target variant of SetRefResultLog: it adds the d and n of the ring and leaves
			// out the match line.
			retStr.Add(string.Format(" - d={0} n={1}", d, n));
			retStr.Add(string.Format(" - Img: W={0} H={1}", stCal.ImgWidth, stCal.ImgHeight));
			retStr.Add(string.Format(" - BC: X={0} Y={1}", stCal.Center.X, stCal.Center.Y));
			retStr.Add(string.Format(" - Wavelength: {0}", stCal.WaveLength));
			retStr.Add(string.Format(" - Distance: {0}", stCal.Distance));
			retStr.Add(string.Format(" - Tilts: H={0} V={1}", stCal.Horizontal, stCal.Vertical));

			return retStr.ToArray();
		}

		/// <summary>
		/// リファインキャリブレーション設定情報をログ用に作る
		/// </summary>
		private void SetRefCaliSettingLog(string img, string mask, int sector, ref List<string> retArrLog)
		{
			// The list passed in is cleared first, so it holds only these setting lines
			// afterwards. An empty mask name is logged as None.
			retArrLog.Clear();
			retArrLog.Add("RefineCalibration Setting.");
			retArrLog.Add(" - ImgFile: " + img);
			if (mask.Length == 0)
			{
				mask = "None.";
			}
			retArrLog.Add(" - MaskFile: " + mask);
			retArrLog.Add(" - BC: X=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X.ToString()
									+ " Y=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y.ToString());
			retArrLog.Add(" - Wavelength: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength.ToString());
			retArrLog.Add(" - Distance: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance.ToString());
			retArrLog.Add(" - Tilts: H=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH.ToString()
									+ " V=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV.ToString());
			retArrLog.Add(" - Calibrant: " + CLS_SETUP.CLS_CONF_PRC.getCalibrantName(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Calibrant));
			retArrLog.Add(" - Sector: " + sector.ToString());
		}

		/// <summary>
		/// 平均化処理設定情報をログ用に作る
		/// </summary>
		private void SetAveSettingLog(ref List<string> retArrLog)
		{
			// Rebuilds the log list from the current configuration and m_stAveragingInfo. strMarge
			// is reused as a scratch string for each line.
			retArrLog.Clear();
			string strMarge = "";

			retArrLog.Add("Averaging Setting.");
			retArrLog.Add(" - BC: X=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X.ToString()
									+ " Y=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y.ToString());
			retArrLog.Add(" - Wavelength: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength.ToString());
			retArrLog.Add(" - Distance: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance.ToString());
			retArrLog.Add(" - Tilts: H=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH.ToString()
									+ " V=" + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV.ToString());
			retArrLog.Add(" - InputPath: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder);
			strMarge = "None.";
			if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg > 0)
			{
				strMarge = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile;
			}
			retArrLog.Add(" - MaskFile: " + strMarge);
			retArrLog.Add(" - OutputPath: " + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder);
			clsCounterFile cCol = new clsCounterFile();
			// Normalize
			strMarge = "None.";
			string name = "";
			clsFileType ft;
			clsDetectorType dt;

			// With normalization on, a fixed factor logs only the multiplier. Otherwise the
			// counter name, dark options, factor and sample thickness are logged.
			if (m_stAveragingInfo.bNormlize)
			{
				// 画像倍率
				if (m_stAveragingInfo.bUseFactor == true)
				{
					strMarge = m_stAveragingInfo.dMultiplier.ToString();
					retArrLog.Add(" - Normalization: " + strMarge);
				}
				else
				{
					// カウンタ/ファイル情報
					strMarge = "";
					retArrLog.Add(" - Normalization: " + strMarge);
					name = m_stAveragingInfo.sColNo;
					cCol = new clsCounterFile();
					// The stored key is resolved to a counter file name when the lookup succeeds,
					// otherwise the raw key is logged.
					if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(name, emCounterFileSearch.KEY, ref cCol))
					{
						name = cCol.Name;
					}
					// CMBITEM_SUBDARK is indexed 0 or 1 depending on bSubtractDark.
					int iDrkOpt = 0;
					if (m_stAveragingInfo.bSubtractDark)
					{
						iDrkOpt = 1;
					}
					strMarge = " -- " + CMBITEM_SUBDARK[iDrkOpt];
					strMarge = strMarge + " - [" + name + "]";
					retArrLog.Add(strMarge);
					strMarge = " -- " + "DarkCounterFile: " + m_cCategoryData.DarkData.CounterFile;
					retArrLog.Add(strMarge);
					if (m_stAveragingInfo.bDarkCount)
					{
						strMarge = " -- " + "DarkCountsAverage: " + m_stAveragingInfo.dDarkFactor.ToString();
						retArrLog.Add(strMarge);
					}
					else
					{
						strMarge = " - " + "DarkFactor: " + m_stAveragingInfo.dDarkFactor.ToString();
						retArrLog.Add(strMarge);
					}
					strMarge = " -- " + "Factor: " + m_stAveragingInfo.dMultiplier.ToString();
					retArrLog.Add(strMarge);
					if (m_stAveragingInfo.bDarkCount)
					{
						name = m_stAveragingInfo.sColNo;
						cCol = new clsCounterFile();
						if (CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(name, emCounterFileSearch.KEY, ref cCol))
						{
							name = cCol.Name;
						}
						strMarge = " -- " + "DarkCounts [" + name + "]";
						// All dark file names go into one log entry, each on its own line
						// separated by CRLF.
						for (int i = 0; i < m_cCategoryData.DarkData.FileCount; i++)
						{
							strMarge += "\r\n";
							strMarge = strMarge + " --- " + m_cCategoryData.DarkData.Files[i];
						}
						retArrLog.Add(strMarge);
					}
					strMarge = " -- " + "SampleThickness: " + m_stAveragingInfo.dSampleThickness.ToString();
					retArrLog.Add(strMarge);
				}
			}
			else
			{
				retArrLog.Add(" - Normalization: " + strMarge);
			}
			// Threshold
			strMarge = " - " + "Threshold: ";
			if (m_stAveragingInfo.dThreshold > 0)
			{
				strMarge += string.Format("{0}", m_stAveragingInfo.dThreshold);
			}
			else
			{
				strMarge += "None.";
			}
			retArrLog.Add(strMarge);
			// MaxParallelism
			strMarge = " - " + "MaxParallelism: " + CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism.ToString();
			retArrLog.Add(strMarge);
			retArrLog.Add(" - OutputType: " + CLS_SETUP.CLS_CONF_PRC.getOutputType(m_stAveragingInfo.emOutputType));
			// FileType
			ft = CLS_SETUP.CLS_CONF_PRC.getFileType(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType, emFileTypeSearch.KEY);
			// File type and detector type are logged only when their lookups return an entry.
			if (ft != null)
				retArrLog.Add(" - FileType: " + ft.Name);
			// DetecterType
			dt = CLS_SETUP.CLS_CONF_PRC.getDetectorType(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType);
			if (dt != null)
				retArrLog.Add(" - DetectorType: " + dt.Name);
			// 画像個別処理
			if (CLS_SETUP.CLS_CONF_PRC.getPrcIndiv(m_stAveragingInfo.iProcessAll))
			{
				retArrLog.Add(" - Unit: All individual.");
			}
			// 画像全体平均
			if (CLS_SETUP.CLS_CONF_PRC.getPrcAverage(m_stAveragingInfo.iProcessAll))
			{
				retArrLog.Add(" - Unit: All Average.");
				retArrLog.Add(" -- Name: " + m_stAveragingInfo.sPrcAllAveName);
			}
			// 画像範囲指定
			if (m_stAveragingInfo.arrRange.Length != 0)
			{
				retArrLog.Add(" - Unit: Range");
				for (int i = 0; i < m_stAveragingInfo.arrRange.Length; i++)
				{
					strMarge = " -- " + m_stAveragingInfo.arrRange[i].Name;
					// Each range lists its first file name, which requires at least one RangeItem.
					// When it has more items, the string from getFileNumStr for the item count is
					// appended.
					strMarge = strMarge + " [" + m_stAveragingInfo.arrRange[i].RangeItem[0].FileName;
					if (m_stAveragingInfo.arrRange[i].RangeItem.Count > 1)
					{
						strMarge = strMarge + " ... " + clsCommonUtil.getFileNumStr(m_stAveragingInfo.arrRange[i].RangeItem.Count);
					}
					strMarge += "]";
					retArrLog.Add(strMarge);
				}
			}
			strMarge = "No.";
			if (ckbAveThreshold.Checked)
			{
				strMarge = string.Format("{0}", m_stAveragingInfo.dThreshold);
			}
			strMarge = " - Threshold: " + strMarge;
			retArrLog.Add(strMarge);
		}

		/// <summary>
		/// マスク保存画面必須チェック処理
		/// </summary>
		/// <param name="retErr">エラー内容</param>
		private bool CheckMskSaveEntry(ref string retErr)
		{
			// Both checks write the same message without appending, so the error text is the same
			// whichever check fails.
			retErr = "";
			bool ret = true;

			// 対象画像一覧がnullではない
			if (CLS_SETUP.CLS_IMG_OPE.ImageObjectList == null)
			{
				ret = false;
				retErr = "Please select the image.\r\n";
			}
			// 処理画像一覧がnullではない
			if (uclPict.IMG_PROCESS_ARR == null)
			{
				ret = false;
				retErr = "Please select the image.\r\n";
			}
			return ret;
		}

		/// <summary>
		/// マスク内容設定画面必須チェック処理
		/// </summary>
		/// <param name="retErr">エラー内容</param>
		private bool CheckMskSetEntry(ref string retErr)
		{
			bool ret = true;
			retErr = "";

			// When range masking is on, at least one grid row must have a checked first cell. A
			// null cell counts as unchecked, and with range masking off the check always passes.
			if (ckbMskRange.Checked)
			{
				int iRow = 0;
				for (int i = 0; i < dgvMskRange.Rows.Count; i++)
				{
					bool bCkb = false;
					if (dgvMskRange.Rows[i].Cells[0].Value != null)
					{
						bCkb = (bool)dgvMskRange.Rows[i].Cells[0].Value;
					}
					if (bCkb == true)
					{
						break;
					}

					iRow++;
				}
				// iRow reaches the row count only when the loop finds no checked row; this
				// includes an empty grid.
				if (iRow >= dgvMskRange.Rows.Count)
				{
					ret = false;
					retErr = "Range of the mask has not been set.";
				}
			}
			return ret;
		}

		/// <summary>
		/// 指定範囲入力情報を判定する
		/// </summary>
		/// <param name="start">開始座標</param>
		/// <param name="last">終了座標</param>
		/// <returns>登録可能 = true</returns>
		private bool CheckMskRangeEntry(Point start, Point last, ref string retErr)
		{
			bool bRet = false;
			retErr = "";
			bool bEntryErr = false;

			// 値妥当性判定
			if (start.X > last.X)
			{
				bEntryErr = true;
			}
			if (start.Y > last.Y)
			{
				bEntryErr = true;
			}

			if (bEntryErr)
			{
				retErr = "Input value is invalid.[Range specification]";
				return bRet;
			}

			// 登録済みの情報か検索する
			int idx = 0;
			// Looks for a registered range with exactly the same start and end points.
			for (int i = 0; i < ARR_MASK_RANGE.Count; i++)
			{
				if (start.Equals(ARR_MASK_RANGE[i].pStart) &&
					last.Equals(ARR_MASK_RANGE[i].pLast))
				{
					break;
				}
				idx++;
			}
			// 既に存在する情報だった場合
			if (idx < ARR_MASK_RANGE.Count)
			{
				// A duplicate returns false with an empty message, unlike the invalid-input case,
				// which sets a message.
				retErr = "";
				return bRet;
			}

			bRet = true;
			return bRet;
		}

		/// <summary>
		/// マスク読込入力チェック処理
		/// </summary>
		/// <param name="retErr">エラー内容</param>
		private bool CheckMaskReadEntry(ref string retErr)
		{
			bool ret = true;
			retErr = "";

			// The trimmed text must be non-empty, name an existing file, and have an extension
			// equal to ".mask". Only the first failing check adds its message.
			string strHead = txtMskAddMask.Text.Trim();
			if (strHead.Length == 0)
			{
				retErr = "- Please entry the read mask file.\r\n";
				ret = false;
			}
			else
			{
				if (clsCommonUtil.chkFileExists(strHead) == false)
				{
					retErr += "- The entry file does not exist.\r\n";
					ret = false;
				}
				else
				{
					string strExt = clsCommonUtil.getFileExtension(strHead);
					// string.Equals compares ordinally, so the extension must match ".mask"
					// exactly, including case.
					if (strExt.Equals(".mask") == false)
					{
						retErr += "- The entry file is invalid.\r\n";
						ret = false;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// リファイン前のキャリプレーション値を記憶する
		/// </summary>
		private void SetBefCaliParam()
		{
			// Snapshots the current numeric inputs as the pre-refine values, with reliability
			// fixed at 1.0. SetRefCalibrationInfo calls this as its last step.
			BEFORE_CALI_PARAM = new stCalibrationParam();
			BEFORE_CALI_PARAM.Center = new PointF((float)ntbCenterX.Value, (float)ntbCenterY.Value);
			BEFORE_CALI_PARAM.Reliability = 1.0;
			BEFORE_CALI_PARAM.WaveLength = (double)ntbWaveLength.Value;
			BEFORE_CALI_PARAM.Distance = (double)ntbDistance.Value;
			BEFORE_CALI_PARAM.Horizontal = (double)ntbHorizontal.Value;
			BEFORE_CALI_PARAM.Vertical = (double)ntbVertical.Value;
		}

		/// <summary>
		/// リファイン前の集積処理条件を取得する
		/// </summary>
		private stCalibrationParam GetBefAggPrcParam()
		{
			// Returns a new copy of BEFORE_AGGPRC_PARAM's image size, center, wavelength,
			// distance, tilts and match, with reliability fixed at 1.0.
			var ret = new stCalibrationParam();
			ret.ImgWidth = BEFORE_AGGPRC_PARAM.ImgWidth;
			ret.ImgHeight = BEFORE_AGGPRC_PARAM.ImgHeight;
			ret.Center = new PointF(BEFORE_AGGPRC_PARAM.Center.X, BEFORE_AGGPRC_PARAM.Center.Y);
			ret.Reliability = 1.0;
			ret.WaveLength = BEFORE_AGGPRC_PARAM.WaveLength;
			ret.Distance = BEFORE_AGGPRC_PARAM.Distance;
			ret.Horizontal = BEFORE_AGGPRC_PARAM.Horizontal;
			ret.Vertical = BEFORE_AGGPRC_PARAM.Vertical;
			ret.Match = BEFORE_AGGPRC_PARAM.Match;

			return ret;
		}

		/// <summary>
		/// 有効な実測値の中心からの距離の平均を求める
		/// </summary>
		/// <param name="center_x">中心X</param>
		/// <param name="center_y">中心Y</param>
		/// <param name="arrTeory">理論値リスト</param>
		/// <param name="arrInfo">実測値リスト</param>
		/// <returns>平均半径</returns>
		private double GetRadiusAve(double center_x, double center_y,
			List<clsCalibrationCycleInfo> arrTeory, List<clsCalibrationCycleInfo> arrInfo)
		{
			// Averages getDistance2Point from the given center over the indexes where both the
			// survey and theory entries are enabled. If no index qualifies, j stays 0 and the
			// double division gives NaN.
			double ret = 0;
			double total = 0;
			int j = 0;

			for (int i = 0; i < arrInfo.Count; i++)
			{
				if (arrInfo[i].bEnable == false ||
					arrTeory[i].bEnable == false)
				{
					continue;
				}

				double distance = clsSettingUtil.getDistance2Point(center_x, center_y, arrInfo[i].pfPos.X, arrInfo[i].pfPos.Y);
				total += distance;
				j++;
			}
			ret = total / j;

			return ret;
		}
		#endregion
	}
}
