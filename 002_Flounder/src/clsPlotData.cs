using System;

namespace Flounder
{
	/// <summary>
	/// Plot実情報を保持するクラス
	/// Plot実情報には以下を保持
	/// １：添字１の生データ
	/// ２：添字１のLogデータ
	/// ３：添字２の１生データ
	/// ４：添字２の１Logデータ
	/// ★TreeView上で同じ階層にいるのが複数あるクラスの縦情報を一つの配列に押し込めて、Plotエリアに表示するイメージ　縦の原理
	/// </summary>
	public class clsPlotData : ICloneable
	{
		/// <summary>
		/// 添字１i（TPDPath.csv）「添字１」
		/// </summary>
		public double Col1 { get; set; }
		/// <summary>
		/// 添字１Log（TPDPath.csv）「添字１のLog」
		/// </summary>
		public double LogCol1 { get; set; }
		/// <summary>
		/// 添字２ii（TPDPath.csv）「添字１に対応する値（カウント等）」
		/// </summary>
		public double Col2 { get; set; }
		/// <summary>
		/// 添字２Log（TPDPath.csv）「添字２のLog値」
		/// </summary>
		public double LogCol2 { get; set; }
		/// <summary>
		/// 添字２の表示はしないが、ユーザが求めればファイル上記録する
		/// </summary>
		public double Se { get; set; }
	
		/// <summary>
		/// Cloneを作る
		/// </summary>
		/// <returns>Cloneオブジェクト</returns>
		public clsPlotData Clone()
		{
			// All members are values, so this copy shares nothing with the source.
			clsPlotData cRet = new clsPlotData();
			cRet.Col1 = Col1;
			cRet.LogCol1 = LogCol1;
			cRet.Col2 = Col2;
			cRet.LogCol2 = LogCol2;
			cRet.Se = Se;
			return cRet;
		}
		object ICloneable.Clone() { return Clone(); }
		/// <summary>
		/// 初期化
		/// </summary>
		public clsPlotData()
		{
			Col1 = 0.0;
			// Log values start as NaN so that clsPlotParam.SetMaxMin leaves a point out of the log
			// ranges until a log value is set.
			LogCol1 = Double.NaN;
			Col2 = 0.0;
			LogCol2 = Double.NaN;
			Se = 0.0;
		}
	}
}
