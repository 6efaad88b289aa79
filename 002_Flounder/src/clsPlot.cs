/*
 * Groups the clsPlotParam children shown under one tree node and keeps the combined X, Y, log X
 * and log Y ranges of the children whose PlotFlg is set. AddParam and RemoveParam recompute those
 * ranges with SetMaxMin after each change, while ClearParam and Clear reset them to NaN directly.
 * Params hands out a copied array whose elements are the stored objects, so a caller that changes
 * a child's PlotFlg or data must call SetMaxMin itself to refresh the totals. The eight string
 * properties are tree and axis labels that start as "---".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// PlotViewに表示する内容を保有するクラス
	///  Graph表示情報は１個、データ情報はclsPlotParam保存して複数保有
	/// </summary>
	public class clsPlot : ICloneable
	{
		/// <summary>
		/// TreeView表示内容のカラム２、３は３レベル表示項目　ここでは"---"としておく
		/// </summary>
		private const string DEF_STR = "---";

		#region パラメータ群　Getでのみ参照させるパラメータ

		/// <summary>
		/// TreeView表示内容 カラム１
		/// </summary>
		public string Col1st { get; set; }
		/// <summary>
		/// TreeView表示内容 カラム２
		/// </summary>
		public string Col2nd { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string CenterX { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string CenterY { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string Wavelength { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string Distance { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string Horizontal { get; set; }
		/// <summary>
		/// 自動振動用　軸表示や名称に表示する
		/// </summary>
		public string Vertical { get; set; }
		#endregion パラメータ群　Getでのみ参照させるパラメータ

		#region 内部パラメータ群

		/// <summary>
		/// 保持している全情報のMaxMinのX
		/// </summary>
		private clsDblRange m_cMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
		/// <summary>
		/// 保持している全情報のMaxMinのY
		/// </summary>
		private clsDblRange m_cMaxMinY = new clsDblRange(Double.NaN, Double.NaN);
		/// <summary>
		/// 保持している全情報のLogMaxMinのX
		/// </summary>
		private clsDblRange m_cLogMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
		/// <summary>
		/// 保持している全情報のLogMaxMinのY
		/// </summary>
		private clsDblRange m_cLogMaxMinY = new clsDblRange(Double.NaN, Double.NaN);

		/// <summary>
		/// Plot実パラメータ格納
		/// ツリー上ではclsPlotParamの情報はこの親一つに引き纏められる
		/// </summary>
		private List<clsPlotParam> m_arrParam = null;
		#endregion 内部パラメータ群

		#region コンストラクタ・デストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsPlot()
		{
			// The list is created before Init and InitMaxMin so that every later member can rely
			// on it being non-null.
			m_arrParam = new List<clsPlotParam>();
			Init();
			InitMaxMin();
		}
		/// <summary>
		/// 破棄するタイミングで呼ばれる
		/// </summary>
		~clsPlot()
		{
			m_arrParam = null;
			GC.Collect();
		}
		#endregion コンストラクタ・デストラクタ

		#region 内部パラメータ群　Getでのみ参照させるパラメータ

		/// <summary>
		/// 保持している全情報のMaxMinのX
		/// </summary>
		public clsDblRange MaxMinX { get { return m_cMaxMinX; } }
		/// <summary>
		/// 保持している全情報のMaxMinのY
		/// </summary>
		public clsDblRange MaxMinY { get { return m_cMaxMinY; } }
		/// <summary>
		/// 保持している全情報のLogMaxMinのX
		/// </summary>
		public clsDblRange LogMaxMinX { get { return m_cLogMaxMinX; } }
		/// <summary>
		/// 保持している全情報のLogMaxMinのY
		/// </summary>
		public clsDblRange LogMaxMinY { get { return m_cLogMaxMinY; } }

		/// <summary>
		/// 保持しているPlot Parameter読み取りのみ
		/// </summary>
		public clsPlotParam[] Params { get { return m_arrParam.ToArray(); } }

		#endregion 内部パラメータ群　Getでのみ参照させるパラメータ

		#region 主要関数群

		/// <summary>
		/// 親情報に保持しているPlotParameterを追加 MaxMinはSetMaxMin()で取るので省略
		/// </summary>
		/// <param name="cParam">追加Plot Parameter</param>
		public void AddParam(clsPlotParam cParam)
		{
			// Ranges are recomputed over every child after each add, so adding n children one at a
			// time scans the list n times.
			m_arrParam.Add(cParam);
			SetMaxMin();
		}
		/// <summary>
		/// 保持しているPlot Parameterを削除
		/// </summary>
		/// <param name="iIndex">SelectedNodeの添え字</param>
		public void RemoveParam(int iIndex)
		{
			// iIndex must be within 0..Count-1; otherwise List.RemoveAt throws
			// ArgumentOutOfRangeException before SetMaxMin runs, and the ranges keep their
			// previous values.
			m_arrParam.RemoveAt(iIndex);
			SetMaxMin();
		}
		/// <summary>
		/// 保持しているPlot Parameterをクリア
		/// </summary>
		public void ClearParam()
		{
			// With no children left, the ranges go straight back to NaN instead of running
			// SetMaxMin.
			m_arrParam.Clear();
			InitMaxMin();
		}

		/// <summary>
		/// クローンオブジェクトを作る
		/// </summary>
		/// <returns>自分のクローンオブジェクト</returns>
		public clsPlot Clone()
		{
			clsPlot cRet = new clsPlot();
			cRet.Col1st = Col1st;
			cRet.Col2nd = Col2nd;

			cRet.CenterX = CenterX;
			cRet.CenterY = CenterY;
			cRet.Wavelength = Wavelength;
			cRet.Distance = Distance;
			cRet.Horizontal = Horizontal;
			cRet.Vertical = Vertical;

			cRet.InitMaxMin();

			if (this.m_arrParam != null) {
				// Only the list is new: it holds the same clsPlotParam objects, so changing
				// PlotFlg or data on a child affects both plots. The ranges are then recomputed
				// from those children rather than copied.
				cRet.m_arrParam = new List<clsPlotParam>(m_arrParam);
				cRet.SetMaxMin();
			}

			return cRet;
		}
		object ICloneable.Clone() { return Clone(); }

		/// <summary>
		/// 全情報をクリアにする
		/// </summary>
		public void Clear()
		{
			// Unlike ClearParam, this resets the labels as well as the children and ranges, which
			// returns the object to its freshly constructed state.
			Col1st = DEF_STR;
			Col2nd = DEF_STR;

			CenterX = DEF_STR;
			CenterY = DEF_STR;
			Wavelength = DEF_STR;
			Distance = DEF_STR;
			Horizontal = DEF_STR;
			Vertical = DEF_STR;

			InitMaxMin();

			m_arrParam.Clear();
		}
		/// <summary>
		/// 渡された情報が本クラスのPlotParamであるか否か
		/// </summary>
		/// <param name="col1">col1st</param>
		/// <returns>true:本クラスPlotParam</returns>
		public bool CheckPlotParam(string col1)
		{
			// String.Equals is an ordinal, case-sensitive comparison, so "abc" and "ABC" differ. A
			// null col1 throws NullReferenceException, while a null Col1st simply gives false.
			bool bRet = true;
			//col1
			if (!col1.Equals(this.Col1st)) {
				bRet = false;
			}
			return bRet;
		}
		#endregion 主要関数群

		#region 内部関数群

		/// <summary>
		/// メンバ変数初期化(コンストラクタで使用するのみ)
		/// </summary>
		private void Init()
		{
			Col1st = DEF_STR;
			Col2nd = DEF_STR;
			CenterX = DEF_STR;
			CenterY = DEF_STR;
			Wavelength = DEF_STR;
			Distance = DEF_STR;
			Horizontal = DEF_STR;
			Vertical = DEF_STR;
		}
		/// <summary>
		/// MaxMin初期化
		/// </summary>
		private void InitMaxMin()
		{
			m_cMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
			m_cMaxMinY = new clsDblRange(Double.NaN, Double.NaN);
			m_cLogMaxMinX = new clsDblRange(Double.NaN, Double.NaN);
			m_cLogMaxMinY = new clsDblRange(Double.NaN, Double.NaN);
		}
		/// <summary>
		/// 子情報が変化したことを受けて、親情報である本クラスのMaxMinも変化させる
		/// </summary>
		public void SetMaxMin()
		{
			// The seeds start at the opposite extremes so that the first plotted child always
			// replaces them. For example, children with X ranges [1,5] and [2,8] give dMinX 1 and
			// dMaxX 8.
			double dMaxX = Double.MinValue;
			double dMinX = Double.MaxValue;
			double dMaxY = Double.MinValue;
			double dMinY = Double.MaxValue;
			double dLogMaxX = Double.MinValue;
			double dLogMinX = Double.MaxValue;
			double dLogMaxY = Double.MinValue;
			double dLogMinY = Double.MaxValue;

			// Ranges are reset to NaN first, so any range that fails the checks below is left as
			// NaN rather than keeping an older value.
			InitMaxMin();

			for (int i = 0; i < m_arrParam.Count; i++) {
				// Children with PlotFlg false contribute nothing. If no child is plotted, the
				// seeds reach the checks below unchanged.
				if (m_arrParam[i].PlotFlg) {
					//X
					if (dMaxX < m_arrParam[i].MaxMinX.Max) {
						dMaxX = m_arrParam[i].MaxMinX.Max;
					}
					if (dMinX > m_arrParam[i].MaxMinX.Min) {
						dMinX = m_arrParam[i].MaxMinX.Min;
					}
					//Y
					if (dMaxY < m_arrParam[i].MaxMinY.Max) {
						dMaxY = m_arrParam[i].MaxMinY.Max;
					}
					if (dMinY > m_arrParam[i].MaxMinY.Min) {
						dMinY = m_arrParam[i].MaxMinY.Min;
					}

					//logX
					if (dLogMaxX < m_arrParam[i].LogMaxMinX.Max) {
						dLogMaxX = m_arrParam[i].LogMaxMinX.Max;
					}
					if (dLogMinX > m_arrParam[i].LogMaxMinX.Min) {
						dLogMinX = m_arrParam[i].LogMaxMinX.Min;
					}

					//logY
					if (dLogMaxY < m_arrParam[i].LogMaxMinY.Max) {
						dLogMaxY = m_arrParam[i].LogMaxMinY.Max;
					}
					if (dLogMinY > m_arrParam[i].LogMaxMinY.Min) {
						dLogMinY = m_arrParam[i].LogMaxMinY.Min;
					}
				}
			}

			// Each result goes through clsCommonUtil.checkDoubleValueMaxMin, with true for
			// minimums and false for maximums, and is replaced with NaN when that check reports a
			// match.
			if (clsCommonUtil.checkDoubleValueMaxMin(dMinX, true)) { dMinX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMaxX, false)) { dMaxX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMinY, true)) { dMinY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dMaxY, false)) { dMaxY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMinX, true)) { dLogMinX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMaxX, false)) { dLogMaxX = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMinY, true)) { dLogMinY = Double.NaN; }
			if (clsCommonUtil.checkDoubleValueMaxMin(dLogMaxY, false)) { dLogMaxY = Double.NaN; }

			// A range is stored only when both ends pass checkDoubleValueEnable, so X, Y, log X
			// and log Y can each end up valid or NaN independently.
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
		#endregion 内部関数群

	}
}
