/*
 * Describes one counter-file entry of a plot: its tree labels, absorbance and subtraction
 * settings, counter channels, file names, category data and a list of clsPlotData points. The
 * point list is kept sorted by Col1, and AddDatas and SetAllDatas recompute its X (Col1), Y
 * (Col2), log X and log Y ranges, which clsPlot.SetMaxMin reads when combining children. Category
 * storage must be prepared with InitCategory before SetAverage is used. Clone gives a copy whose
 * lists and ranges are new objects but whose clsPlotData points are shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// PlotView上で表示する対象情報を持つクラス
	/// 子階層の子階層を表現している
	/// 処理部名が親階層に当たる以下の図のイメージ
	/// 最下層：表示対象ファイル群
	/// 次階層：カウンタファイル群（１次元分の情報を記録しているファイル）
	/// 表示対象：１次元で読み込んだデータ　== #1 #2 の情報が入っている
	/// １次元で読み込むケースではList<表示対象(1)> -> List<カウンタファイル> -> 表示対象ファイル群(options)
	/// ２次元で読み込むケースではList<表示対象(2)> -> List<カウンタファイル> -> 表示対象ファイル群(options)
	///                                           -> List<カウンタファイル> -> 表示対象ファイル群(options)
	///                                           -> List<カウンタファイル> -> 表示対象ファイル群(options)
	///                                           -> List<カウンタファイル> -> 表示対象ファイル群(options)
	/// 本クラスではカウンタファイル部分に当たるparameterを保持することを目的としている
	/// </summary>
	public class clsPlotParam : ICloneable
	{
		/// <summary>
		/// Treeカラムは固定だが、共通カラムの場合は表示させたくない場合のための文字列
		/// </summary>
		private const string DEF_STR = @"---";

		#region プロパティ群

		#region オーダ用

		/// <summary>
		/// 表示対象のオーダ合わせ用
		/// </summary>
		public Boolean PlotFlg { get; set; }
		/// <summary>
		/// 通常時のプロットタイプ
		/// </summary>
		public emPlotType PlotType { get; set; }
		/// <summary>
		/// 吸光度の時のみ、元波形を用いて計算する
		/// </summary>
		public emSubtractType SubType { get; set; }

		#endregion オーダ用
		#region 表示用

		/// <summary>
		/// Treeで表示する１レベル名
		/// </summary>
		public String Col1st { get; set; }
		/// <summary>
		/// Treeで表示する２レベル名
		/// </summary>
		public String Col2nd { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String Date { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String CenterX { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String CenterY { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String Wavelength { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String Distance { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String Horizontal { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String Vertical { get; set; }
		/// <summary>
		/// Treeで表示する共通カラム レベル名
		/// </summary>
		public String FileName { get; set; }

		//吸光度用
		public Boolean PsvFlg { get; set; }
		/// <summary>
		/// These are plain absorbance settings: Init sets the numbers to 0 and the strings to
		/// "---", and Clone copies each of them.
		/// </summary>
		public Double Psv { get; set; }
		public Double Phi { get; set; }
		public Double ConversionFactor { get; set; }	/* 変換係数 */
		public emAbsBaseType ConversionFactorType { get; set; }	/* 変換係数->吸光度 */
		public String CellFile { get; set; }
		public Double CellMulti { get; set; }
		public String BackgroundFile { get; set; }
		public Double BackgroundMulti { get; set; }
		public String SampleFile { get; set; }
		public Double SampleConc { get; set; }
		public Double SampleMulti { get; set; }
		public String FacilityName { get; set; }
		public String I0Name { get; set; }
		public String I1Name { get; set; }
		public emProcessUnit ProcessUnit { get; set; }

		#endregion 表示用

		#endregion プロパティ群

		#region 内部変数

		/// <summary>
		/// Absorbance reference values; Init sets them to NaN and Clone copies them.
		/// </summary>
		private double m_dAbsDark = Double.NaN;
		private double m_dAbsAir = Double.NaN;
		private double m_dAbsCell = Double.NaN;
		private double m_dAbsWater = Double.NaN;
		/// <summary>
		/// SetMaxMin derives these ranges from m_arrData; they stay NaN until a data set yields
		/// bounds that pass its checks.
		/// </summary>
		private clsDblRange m_cMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
		private clsDblRange m_cMaxMinY = new clsDblRange(Double.NaN, Double.NaN);
		private clsDblRange m_cLogMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
		private clsDblRange m_cLogMaxMinY = new clsDblRange(Double.NaN, Double.NaN);

		/// <summary>
		/// Both channels hold private copies made by SetChCount with the clsCounterCh copy
		/// constructor, so later changes to the caller's object do not reach them.
		/// </summary>
		private clsCounterCh m_cCh = null;
		private clsCounterCh m_cDarkCh = null;
		private List<String> m_arrFile = new List<String>();
		/// <summary>
		/// The starting value is -1; it is exposed unchanged through Color and copied by Clone.
		/// </summary>
		private Int32 m_iColor = -1;
		/// <summary>
		/// The list is sorted ascending by Col1 after every AddDatas or SetAllDatas call;
		/// SortDataCol2 reorders it by Col2 until the next of those calls.
		/// </summary>
		private List<clsPlotData> m_arrData = new List<clsPlotData>();
		/// <summary>
		/// Stays null until InitCategory creates it; SetAverage needs it non-null for every
		/// category other than Sample.
		/// </summary>
		public clsCategoryDataAll CategoryData = null;
		public List<clsCategoryDataInfo> CategorySample = null;
		#endregion 内部変数

		/// <summary>
		/// 外部から参照する
		/// </summary>
		public clsDblRange MaxMinX { get { return m_cMaxMinX; } }
		/// <summary>
		/// 外部から参照する
		/// </summary>
		public clsDblRange MaxMinY { get { return m_cMaxMinY; } }
		/// <summary>
		/// 外部から参照する
		/// </summary>
		public clsDblRange LogMaxMinX { get { return m_cLogMaxMinX; } }
		/// <summary>
		/// 外部から参照する
		/// </summary>
		public clsDblRange LogMaxMinY { get { return m_cLogMaxMinY; } }
		public Int32 Color { get { return m_iColor; } set { m_iColor = value; } }
		/// <summary>
		/// 外部から参照するデータ配列
		/// </summary>
		public String[] Files { get { return m_arrFile.ToArray(); } }
		/// <summary>
		/// 外部から参照するデータ配列
		/// </summary>
		public clsPlotData[] Datas { get { return m_arrData.ToArray(); } }

		/// <summary>
		/// クローンオブジェクトを作る
		/// </summary>
		/// <returns>自分のクローンオブジェクト</returns>
		public clsPlotParam Clone()
		{
			// The copy starts from a constructed instance, so anything not copied below keeps
			// Init's defaults. CategoryData and CategorySample stay null in the copy.
			clsPlotParam cRet = new clsPlotParam();
			cRet.PlotFlg = this.PlotFlg;
			cRet.PlotType = this.PlotType;
			cRet.SubType = this.SubType;

			cRet.Col1st = this.Col1st;
			cRet.Col2nd = this.Col2nd;
			cRet.Date = this.Date;
			cRet.CenterX = this.CenterX;
			cRet.CenterY = this.CenterY;
			cRet.Wavelength = this.Wavelength;
			cRet.Distance = this.Distance;
			cRet.Horizontal = this.Horizontal;
			cRet.Vertical = this.Vertical;
			cRet.FileName = this.FileName;
			cRet.ProcessUnit = this.ProcessUnit;

			if (this.m_cCh != null) {
				// Channels are duplicated through the copy constructor, so the clone's channels
				// are independent objects.
				cRet.m_cCh = new clsCounterCh(m_cCh);
			}
			if (this.m_cDarkCh != null) {
				cRet.m_cDarkCh = new clsCounterCh(m_cDarkCh);
			}

			cRet.PsvFlg = this.PsvFlg;
			cRet.Phi = this.Phi;
			cRet.Psv = this.Psv;
			cRet.ConversionFactor = this.ConversionFactor;
			cRet.ConversionFactorType = this.ConversionFactorType;
			cRet.CellFile = this.CellFile;
			cRet.CellMulti = this.CellMulti;
			cRet.BackgroundFile = this.BackgroundFile;
			cRet.BackgroundMulti = this.BackgroundMulti;
			cRet.SampleFile = this.SampleFile;
			cRet.SampleConc = this.SampleConc;
			cRet.SampleMulti = this.SampleMulti;
			cRet.FacilityName = this.FacilityName;
			cRet.I0Name = this.I0Name;
			cRet.I1Name = this.I1Name;

			cRet.m_dAbsDark = this.m_dAbsDark;
			cRet.m_dAbsAir = this.m_dAbsAir;
			cRet.m_dAbsCell = this.m_dAbsCell;
			cRet.m_dAbsWater = this.m_dAbsWater;


			// The clsDblRange objects are rebuilt from Min and Max, so the clone holds its own
			// instances with the same bounds.
			cRet.m_cMaxMinX = new clsDblRange(m_cMaxMinX.Min, m_cMaxMinX.Max);
			cRet.m_cMaxMinY = new clsDblRange(m_cMaxMinY.Min, m_cMaxMinY.Max);

			cRet.m_cLogMaxMinX = new clsDblRange(m_cLogMaxMinX.Min, m_cLogMaxMinX.Max);
			cRet.m_cLogMaxMinY = new clsDblRange(m_cLogMaxMinY.Min, m_cLogMaxMinY.Max);

			if (this.m_arrFile != null) {
				cRet.m_arrFile = new List<string>(this.m_arrFile);
			}
			cRet.m_iColor = this.m_iColor;
			// The new list holds the same clsPlotData objects. Editing a point's values through
			// one object's Datas shows in the other, while adding or removing points does not.
			if (this.m_arrData != null)
				cRet.m_arrData = new List<clsPlotData>(this.m_arrData);
			return cRet;
		}
		object ICloneable.Clone() { return Clone(); }

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsPlotParam()
		{
			Init();
		}
		#endregion コンストラクタ

		#region 内部関数

		/// <summary>
		/// 初期化関数
		/// </summary>
		private void Init()
		{
			// Every label and file name starts as "---", the flags as false, the enums as None,
			// the numbers as 0 and the absorbance references as NaN.
			PlotFlg = false;
			PsvFlg = false;

			PlotType = emPlotType.None;
			SubType = emSubtractType.None;
			Col1st = DEF_STR;
			Col2nd = DEF_STR;
			Date = DEF_STR;
			CenterX = DEF_STR;
			CenterY = DEF_STR;
			Wavelength = DEF_STR;
			Distance = DEF_STR;
			Horizontal = DEF_STR;
			Vertical = DEF_STR;
			FileName = DEF_STR;
			ProcessUnit = emProcessUnit.None;

			//open_by_file
			m_cCh = null;
			m_cDarkCh = null;
			//open_file_subtract 
			Phi = 0d;
			Psv = 0d;
			ConversionFactor = 0d;
			ConversionFactorType = default(emAbsBaseType);
			CellFile = DEF_STR;
			CellMulti = 0d;
			BackgroundFile = DEF_STR;
			BackgroundMulti = 0d;
			SampleFile = DEF_STR;
			SampleConc = 0d;
			SampleMulti = 0d;
			FacilityName = DEF_STR;
			I0Name = DEF_STR;
			I1Name = DEF_STR;
			//背景減算用
			m_dAbsDark = Double.NaN;
			m_dAbsAir = Double.NaN;
			m_dAbsCell = Double.NaN;
			m_dAbsWater = Double.NaN;
		}
		/// <summary>
		/// 文字列配列を格納
		/// </summary>
		/// <param name="sFile">添付した文字列配列</param>
		public void AddFiles(string sFile)
		{
			// Files are appended in call order, and duplicates are kept.
			if (m_arrFile == null) {
				m_arrFile = new List<string>();
			}
			m_arrFile.Add(sFile);
		}
		/// <summary>
		/// 全部差し換える
		/// </summary>
		/// <param name="arrFiles">配列の全て</param>
		public void SetAllFile(string[] arrFiles)
		{
			// The old list is cleared and then replaced by a copy of arrFiles; with null the
			// result is an empty list.
			m_arrFile.Clear();
			if (arrFiles != null) {
				m_arrFile = new List<string>(arrFiles);
			}
		}
		/// <summary>
		/// 表示対象の配列を入れ替え
		/// </summary>
		/// <param name="arrDatas">表示対象の配列の全て</param>
		public void SetAllDatas(clsPlotData[] arrDatas)
		{
			// With null input the list is emptied, but sorting and SetMaxMin are skipped, so the
			// ranges keep their earlier values. With an array, the list becomes a new copy that
			// holds the same clsPlotData objects.
			m_arrData.Clear();
			if (arrDatas != null) {
				m_arrData = new List<clsPlotData>(arrDatas);
				SortDataCol1();
				SetMaxMin();
			}
		}
		/// <summary>
		/// 表示対象を追加
		/// </summary>
		/// <param name="cData">追加する表示対象</param>
		public void AddDatas(clsPlotData cData)
		{
			// Each call sorts the whole list and rescans it for ranges, so adding n points one by
			// one costs n sorts.
			if (m_arrData == null) {
				m_arrData = new List<clsPlotData>();
			}
			m_arrData.Add(cData);
			SortDataCol1();
			SetMaxMin();
		}
		/// <summary>
		/// 表示対象を添字１で並び替え（１昇順）
		/// </summary>
		private void SortDataCol1()
		{
			// List.Sort is not stable, so points with equal Col1 may change their relative order.
			m_arrData.Sort(CompareCol1Data);
		}
		/// <summary>
		/// ソルトのための添字１のComparer
		/// </summary>
		/// <param name="a">小さい側、添字１がaよりbの方が大きい</param>
		/// <param name="b">大きい側</param>
		/// <returns>差分</returns>
		public static int CompareCol1Data(clsPlotData a, clsPlotData b)
		{
			// Col1 values are compared directly, so only the sign of the result is meaningful;
			// for example Col1 1.5 against 1.2 gives a positive value.
			return a.Col1.CompareTo(b.Col1);
		}
		/// <summary>
		/// 表示対象を添字２で並び替え（２昇順）　→　プロット表示のために使う
		/// </summary>
		public void SortDataCol2(ref clsPlotParam cRetParam)
		{
			// Sorts in place by Col2 for plotting; the ranges do not depend on order and are left
			// as they are.
			m_arrData.Sort(CompareCol2Data);
		}
		/// <summary>
		/// ソルトのための添字２のComparer
		/// </summary>
		/// <param name="a">小さい側、添字２がaよりbの方が大きい</param>
		/// <param name="b">大きい側</param>
		/// <returns>差分</returns>
		public static int CompareCol2Data(clsPlotData a, clsPlotData b)
		{
			// Same comparison as CompareCol1Data, applied to Col2.
			return a.Col2.CompareTo(b.Col2);
		}
		/// <summary>
		/// MaxMinの更新
		/// </summary>
		public void SetMaxMin()
		{
			// The seeds start at the opposite extremes. For example, points with Col1 3, 1, 2 and
			// Col2 10, 40, 20 give X [1,3] and Y [10,40].
			double dMaxX = Double.MinValue;
			double dMinX = Double.MaxValue;
			double dMaxY = Double.MinValue;
			double dMinY = Double.MaxValue;
			double dLogMaxX = Double.MinValue;
			double dLogMinX = Double.MaxValue;
			double dLogMaxY = Double.MinValue;
			double dLogMinY = Double.MaxValue;
			m_cMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
			m_cMaxMinY = new clsDblRange(Double.NaN, Double.NaN);
			m_cLogMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
			m_cLogMaxMinY = new clsDblRange(Double.NaN, Double.NaN);

			for (int i = 0; i < m_arrData.Count; i++) {
				// Col1 and Col2 are used without a validity check, but a NaN value never wins a
				// comparison, so it is skipped.
				if (dMaxX < m_arrData[i].Col1) {
					dMaxX = m_arrData[i].Col1;
				}
				if (dMinX > m_arrData[i].Col1) {
					dMinX = m_arrData[i].Col1;
				}
				if (dMaxY < m_arrData[i].Col2) {
					dMaxY = m_arrData[i].Col2;
				}
				if (dMinY > m_arrData[i].Col2) {
					dMinY = m_arrData[i].Col2;
				}
				// Log values are counted only when checkDoubleValueEnable accepts them. LogCol1
				// and LogCol2 default to NaN in clsPlotData, so points without log values leave
				// the log seeds to the checks below.
				if (clsCommonUtil.checkDoubleValueEnable(m_arrData[i].LogCol1)) {
					if (dLogMaxX < m_arrData[i].LogCol1) {
						dLogMaxX = m_arrData[i].LogCol1;
					}
					if (dLogMinX > m_arrData[i].LogCol1) {
						dLogMinX = m_arrData[i].LogCol1;
					}
				}
				if (clsCommonUtil.checkDoubleValueEnable(m_arrData[i].LogCol2)) {
					if (dLogMaxY < m_arrData[i].LogCol2) {
						dLogMaxY = m_arrData[i].LogCol2;
					}
					if (dLogMinY > m_arrData[i].LogCol2) {
						dLogMinY = m_arrData[i].LogCol2;
					}
				}
			}

			// The post-processing matches clsPlot.SetMaxMin: seeds flagged by
			// checkDoubleValueMaxMin become NaN, and a range is stored only when both of its ends
			// pass checkDoubleValueEnable.
			if (clsCommonUtil.checkDoubleValueMaxMin(dMinX, true)) { dMinX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMaxX, false)) { dMaxX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMinY, true)) { dMinY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMaxY, false)) { dMaxY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMinX, true)) { dLogMinX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMaxX, false)) { dLogMaxX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMinY, true)) { dLogMinY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMaxY, false)) { dLogMaxY = Double.NaN; }

			if (clsCommonUtil.checkDoubleValueEnable(dMinX) && clsCommonUtil.checkDoubleValueEnable(dMaxX)) {
				m_cMaxMinX = new clsDblRange(dMinX, dMaxX);
			}
			if (clsCommonUtil.checkDoubleValueEnable(dMinY) && clsCommonUtil.checkDoubleValueEnable(dMaxY)) {
				m_cMaxMinY = new clsDblRange(dMinY, dMaxY);
			}

			if (clsCommonUtil.checkDoubleValueEnable(dLogMinX) && clsCommonUtil.checkDoubleValueEnable(dLogMaxX)) {
				m_cLogMaxMinX = new clsDblRange(dLogMinX, dLogMaxX);
			}
			if (clsCommonUtil.checkDoubleValueEnable(dLogMinY) && clsCommonUtil.checkDoubleValueEnable(dLogMaxY)) {
				m_cLogMaxMinY = new clsDblRange(dLogMinY, dLogMaxY);
			}
		}
		/// <summary>
		/// 保持しているカテゴリ情報領域の確保
		/// </summary>
		public void InitCategory() {
			// CategoryData is kept if it already exists, but CategorySample is emptied on every
			// call.
			if (CategoryData == null) {
				CategoryData = new clsCategoryDataAll();
			}
			if (CategorySample == null) {
				CategorySample = new List<clsCategoryDataInfo>();
			}
			CategorySample.Clear();
		}
		/// <summary>
		/// カテゴリ情報を格納する（未設定時は初期化情報を作成する）
		/// </summary>
		/// <param name="emCat">格納する値種別</param>
		/// <param name="dAverage">平均値（未使用）</param>
		/// <param name="dAve0">Ch0の平均値（未使用）</param>
		/// <param name="dAve1">Ch1の平均値（未使用）</param>
		/// <param name="iIndex">Sampleの添え字、不要時は指定無し</param>
		public void SetAverage(emFileCategory emCat, double dAverage, double dAve0, double dAve1, Int32 iIndex = 0)
		{
			// The entry for emCat is looked up first. A category outside the switch, or a stored
			// entry that is null, gets a fresh clsCategoryDataInfo instead.
			clsCategoryDataInfo cRetInfo = null;
			switch (emCat) {
				case emFileCategory.Dark:
					cRetInfo = CategoryData.DarkData;
					break;
				case emFileCategory.Air:
					cRetInfo = CategoryData.AirData;
					break;
				case emFileCategory.Cell:
					cRetInfo = CategoryData.CellData;
					break;
				case emFileCategory.Background:
					cRetInfo = CategoryData.BackgroundData;
					break;
				case emFileCategory.Sample:
					// iIndex must already exist in CategorySample. Right after InitCategory
					// empties the list, even index 0 throws ArgumentOutOfRangeException until an
					// entry has been added.
					cRetInfo = CategorySample[iIndex];
					break;
			}
			if (cRetInfo == null) {
				cRetInfo = new clsCategoryDataInfo(null);
				cRetInfo.Category = emCat;
				// The Id comes from the category's integer value, padded by
				// clsCommonUtil.getDisitNumPadding with "0" to width 2.
				cRetInfo.Id = clsCommonUtil.getDisitNumPadding(((int)emCat).ToString(), "0", 2);
			}

			if (emCat.Equals(emFileCategory.Sample)) {
				// Removing and then inserting at the same index replaces the sample entry in place
				// and keeps the other samples at their positions.
				CategorySample.RemoveAt(iIndex);
				CategorySample.Insert(iIndex, cRetInfo);
			} else {
				// The entry is written back even when it was found in CategoryData, with 0 passed
				// as the last argument.
				CategoryData.SetCategoryDataInfo(emCat, cRetInfo, 0);
			}
		}
		/// <summary>
		/// カウンタファイルから値を取得するための情報を設定
		/// </summary>
		/// <param name="bDark">true:暗電流を取得、false:光量計測値</param>
		/// <param name="cCh">カウンタファイル</param>
		public void SetChCount(bool bDark, clsCounterCh cCh)
		{
			// Only one channel changes per call: bDark selects either the dark channel or the
			// measurement channel.
			if (bDark) {
				m_cDarkCh = new clsCounterCh(cCh);
			} else {
				m_cCh = new clsCounterCh(cCh);
			}
		}
		#endregion 内部関数
	}
}
