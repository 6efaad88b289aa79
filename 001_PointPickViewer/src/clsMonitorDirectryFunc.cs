/*
 * Lists the files directly inside one folder, not its subfolders, by running the linked Flounder
 * search and waiting for it. Extension and prefix filters are stored on the search object and
 * apply to every later GetFileList call.
 */
using System.IO;
using System.Threading;

namespace PointPickViewer
{
	/// <summary>
	/// 監視フォルダのファイル一覧 (Flounderの clsFileSearch をリンクして使う)
	/// </summary>
	public class clsMonitorDirectryFunc
	{
		private Flounder.clsFileSearch m_cSearch = new Flounder.clsFileSearch();

		/// <summary>監視フォルダ</summary>
		public string MonitorPath { get; set; } = "";
		/// <summary>拡張子 (未指定は空)</summary>
		public string[] Extension { get { return m_cSearch.Extension ?? new string[0]; } }
		/// <summary>前方一致 (未指定は空)</summary>
		public string[] Prefix { get { return m_cSearch.Prefix ?? new string[0]; } }

		public clsMonitorDirectryFunc()
		{
			m_cSearch.Option = SearchOption.TopDirectoryOnly;
			m_cSearch.OnSearchBroadcast = delegate { };
		}

		public void SetFileExtension(string[] arrExtension)
		{
			m_cSearch.Extension = arrExtension;
		}

		public void SetFilePrefix(string[] arrPrefix)
		{
			m_cSearch.Prefix = arrPrefix;
		}

		/// <summary>
		/// 監視フォルダの該当ファイルすべて (毎回全件、無い時は空)
		/// </summary>
		public string[] GetFileList()
		{
			// The completion handler is replaced on each call so it signals this call's event.
			// WaitOne has no timeout, so the caller blocks until the search reports completion.
			using (ManualResetEvent evDone = new ManualResetEvent(false))
			{
				m_cSearch.OnSearchComplete = delegate { evDone.Set(); };
				m_cSearch.SearchCriteria = MonitorPath;
				m_cSearch.BeginSearch();
				evDone.WaitOne();
			}
			return m_cSearch.Target;
		}
	}
}
