using System;
using System.Collections.Generic;

namespace Flounder
{
	/// <summary>
	/// 上合波形における計算のための情報を格納する
	/// 複数ファイル→添字１のData※添付１の全部まとめて１データ(Dataは２つの値を内包)
	/// 保持している最大MAX MINがそれよりも小さいか否かを判定するために
	/// </summary>
	public class clsPlotEx : ICloneable
	{
		/// <summary>
		/// 添付１の単一データとして計算するためのID
		/// </summary>
		public Int32 iId = 0;
		/// <summary>
		/// 添付データ識別名
		/// </summary>
		public String s1stCol = "";
		/// <summary>
		/// 全添付ファイルで同じ添付１の値（上合波形において添付ファイルの添付１はすべて同一で出力しているため）
		/// </summary>
		public Double dExcerptVal = 0;
		/// <summary>
		/// アウトレンジ判定するためのマックス値
		/// </summary>
		public Double dMaxY = 0;
		/// <summary>
		/// アウトレンジ判定するためのミニマム値
		/// </summary>
		public Double dMinY = 0;
		/// <summary>
		/// 同じ添付１データ
		/// </summary>
		public List<clsPlotExParam> arrParam = new List<clsPlotExParam>();

		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns>Cloneオブジェクト</returns>
		public clsPlotEx Clone()
		{
			clsPlotEx cRet = new clsPlotEx();
			cRet.iId = this.iId;
			cRet.s1stCol = this.s1stCol;
			cRet.dExcerptVal = this.dExcerptVal;
			cRet.dMaxY = this.dMaxY;
			cRet.dMinY = this.dMinY;
			// The list is new but its clsPlotExParam items are shared with the source object.
			cRet.arrParam = new List<clsPlotExParam>(this.arrParam);
			return cRet;
		}
		object ICloneable.Clone() { return Clone(); }

		/// <summary>
		/// 対象情報を初期化する
		/// </summary>
		public void Clear()
		{
			// Clear sets the name to "---" while a new object starts with an empty string, so the
			// two states differ. iId is left unchanged.
			s1stCol = "---";
			dExcerptVal = 0;
			dMaxY = 0;
			dMinY = 0;
			arrParam.Clear();
		}
	}
}
