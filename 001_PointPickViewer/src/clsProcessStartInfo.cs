/*
 * Plain record tying a menu item name to the executable and arguments it launches and to the
 * launched process ID; the constructor sets all four and checks none.
 */
namespace PointPickViewer
{
	/// <summary>
	/// 拡張メニューから起動するプロセスの情報
	/// </summary>
	public class clsProcessStartInfo
	{
		/// <summary>メニュー項目名 (ToolStripMenuItem.Name)</summary>
		public string MenuName { get; set; }
		/// <summary>実行ファイル</summary>
		public string Exe { get; set; }
		/// <summary>引数</summary>
		public string Args { get; set; }
		/// <summary>起動したプロセスID (未起動は -1)</summary>
		public int Pid { get; set; }

		public clsProcessStartInfo(string sMenuName, string sExe, string sArgs, int iPid)
		{
			MenuName = sMenuName;
			Exe = sExe;
			Args = sArgs;
			Pid = iPid;
		}
	}
}
