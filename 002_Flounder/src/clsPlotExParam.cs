using System;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
	/// <summary>
	/// 上合波形のために添字１に一致する添字２..群を保持するクラス
	/// 例)(Time,k1,k2,k3,k4,k5)のときTimeを添字１として持つクラス
	/// (Time0,k1,k2,k3,k4,k5)→プロットのために相当する文字列に変更済み
	/// (Time10,k1,k2,k3,k4,k5)(Time0,k1,k2,k3,k4,k5)⇒２つの情報となる
	/// </summary>
	public class clsPlotExParam : ICloneable
	{
		/// <summary>
		/// 識別ID
		/// </summary>
		public String sId = "";
		/// <summary>
		/// 表示対象となっているか
		/// </summary>
		public Boolean bPlot = false;
		/// <summary>
		/// Chartで表示する際の添付の名称
		/// </summary>
		public String sName = "";
		/// <summary>
		/// Chartで表示する際の添付の名称にファイル名を追加したもの
		/// </summary>
		public String sFileName = "";
		/// <summary>
		/// 添付ファイル群
		/// </summary>
		public String[] arrFile = null;
		/// <summary>
		/// 添付させる2次元分データ
		/// </summary>
		public clsPlotData cData = new clsPlotData();

		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns>Cloneオブジェクト</returns>
		public clsPlotExParam Clone()
		{
			clsPlotExParam cRet = new clsPlotExParam();
			cRet.sId = this.sId;
			cRet.bPlot = this.bPlot;
			cRet.sName = this.sName;
			cRet.sFileName = this.sFileName;
			if (this.arrFile != null) {
				// The file array is copied so that the clone and the source can be changed
				// independently.
				cRet.arrFile = new String[this.arrFile.Length];
				Array.Copy(this.arrFile, cRet.arrFile, this.arrFile.Length);
			}
			// The data point is cloned as well, so this copy shares no mutable state with the
			// source.
			cRet.cData = cData.Clone();
			return cRet;
		}
		object ICloneable.Clone() { return Clone(); }
	}
}
