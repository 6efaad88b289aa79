/*
 * Collects file paths under a directory on a background thread, optionally filtered by extension
 * and by file-name prefix, and reports progress through two delegate fields. BeginSearch resets
 * the result list and status and starts ThreadProcedure. That method walks the folder tree through
 * RecurseDirectory and, in its finally block, clears the searching flag and invokes
 * OnSearchComplete. Each visited folder's matches are sorted, appended to a shared list read
 * through Target, and announced through OnSearchBroadcast. StopSearch and the Interruption setter
 * end a running search by aborting the thread, and ComplateResult records whether it ended in
 * Success, Interruption or Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;                         // Thread.
using System.IO;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// フォルダパスの探索クラス.
    /// 拡張子と前方一致でサーチを行える。
    /// </summary>
    public class clsFileSearch
    {
        /// <summary>
        /// 完了時のステータス.
        /// </summary>
        public enum emResultState
        {
            /// <summary>
            /// None marks a search not yet finished; ThreadProcedure turns it into Success only if
            /// nothing else was recorded during the walk.
            /// </summary>
            None = -1,
            Success = 0,
            Interruption = 1,
            Error = 2
        }
        #region メンバ変数..
        // Declare an event for the search complete handler.
        public event EventHandler SearchComplete;
        private string _sSearchCriteria;                    // サーチ条件.    
        private bool _bSearching;                           // 探索フラグ.    
        private bool _bDeferSearch;                         // サーチ遅延.    
        private Thread searchThread;                        // Thread.
        #endregion

        #region プロパティ..
        /// <summary>
        /// 拡張子.複数はカンマ区切りで指定.
        /// ※未指定はすべてのファイルが検索対象となる。
        /// </summary>
        public string[] Extension
        {
            set
            {
                if (value != null)
                {
                    this._arrExt = new string[value.Length];
                    // The array is copied, so later edits to the caller's array do not change a
                    // search. Null means no extension filter, and RecurseDirectory then lists
                    // every file in each folder.
                    Array.Copy(value, this._arrExt, value.Length);
                }
                else
                {
                    this._arrExt = null;
                }
            }
            get
            {
                return this._arrExt;
            }
        }

        /// <summary>
        /// ファイル名前方一致.複数はカンマ区切りで指定.
        /// ※未指定の場合はワイルドカードで検索される。
        /// </summary>
        public string[] Prefix
        {
            set
            {
                if (value != null)
                {
                    this._arrPrefix = new string[value.Length];
                    // Same copy rule as Extension; null skips the prefix filter entirely.
                    Array.Copy(value, this._arrPrefix, value.Length);
                }
                else {
                    this._arrPrefix = null;
                }
            }
            get
            {
                return this._arrPrefix;
            }
        }

        /// <summary>
        /// サーチ対象.
        /// </summary>
        public string[] Target
        {
            get
            {
                // Returns a new array built from the list at the moment of the call, while the
                // worker thread may keep appending to the list.
                return this._arrTarget.ToArray();
            }
        }

        /// <summary>
        /// 展開結果の処理状態.
        /// </summary>
        public String State { get; private set; } = "";

        /// <summary>
        /// 展開結果のファイル数.
        /// </summary>
        public long FileCount { get; private set; } = 0;

        /// <summary>
        /// デバッグ用.
        /// </summary>
        public bool DebugFlg { get; set; } = true;

        /// <summary>
        /// 選出件数.
        /// </summary>
        public long SelectCount { get; private set; } = 0;

        /// <summary>
        /// 割り込みステータス..
        /// </summary>
        public bool Interruption
        {
            set
            {
                if (value)
                {
                    // Set before Abort so that the catch blocks in RecurseDirectory, which receive
                    // the ThreadAbortException, find Interruption already recorded and do not
                    // overwrite it with Error.
                    this.ComplateResult = emResultState.Interruption;       // 先に設定する.
                    searchThread.Abort();
                }
                // The same flag is checked at the top of each RecurseDirectory call.
                this._bInterruption = value;
            }
            get
            {
                return this._bInterruption;
            }
        }
        private bool _bInterruption = false;

        /// <summary>
        /// サーチオプション(デフォルトはAllDirectories).
        /// </summary>
        public SearchOption Option { get; set; } = SearchOption.AllDirectories;

        /// <summary>
        /// サーチ終了ステータス.
        /// </summary>
        public emResultState ComplateResult { get; private set; } = emResultState.None;
        #endregion

        #region 静的メンバ変数..
        private string[] _arrExt = null;                        // 拡張子.
        private string[] _arrPrefix = null;                     // ファイル名前方一致.
        private List<string> _arrTarget = null;                 // ファイルパスリスト.
        private List<string> _arrSelect = null;                    //ファイルパスリスト.
        #endregion

        #region 静的プロパティ..
        public int StartIndex { get; private set; } = 0;
        #endregion

        #region 静的メソッド（プロパティ他）..

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsFileSearch()
        {

        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsFileSearch()
        {
            // =============================================================
            // ここでStopSearchを呼ぶと、フォーム終了の処理過程でクラスのオブジェクトを
            //  破棄するタイミングでも呼び出されるため
            //  スレッド要請オブジェクトが破棄されてしまい、スレッドの終了待ちでエラーとなる
            //  スレッドが終了していない場合にオブジェクトが破棄されるのを防ぐために
            //  スレッドの終了待ちを行っているが、デストラクタでスレッドの終了待ちを行うと、
            //  スレッドが終了するまでフォームを破棄しないことになるので、タイミングが悪い。
            // =============================================================
            // 上記理由でStopSearchはデストラクタでは呼ばない。
        }

        /// <summary>
        /// データの初期化
        /// </summary>
        private void Init()
        {
            _arrExt = null;
            _arrPrefix = null;
            _arrTarget = null;
            this.State = "";
            this.FileCount = 0;
        }
        #endregion
        #endregion

        #region プロパティ（公開プロパティ）..
        // ==================================================================
        // 検索対象.
        // ==================================================================
        /// <summary>
        /// サーチパス.
        /// </summary>
        public string SearchCriteria
        {
            get
            {
                return _sSearchCriteria;
            }
            set
            {
                // Captured before StopSearch, because StopSearch clears _bSearching; a running
                // search is thus restarted from scratch with the new criteria.
                bool isSearching = _bSearching;

                if (isSearching)
                {
                    this.StopSearch();
                }
                _sSearchCriteria = value;
                if (isSearching)
                {
                    this.BeginSearch();
                }
            }
        }

        /// <summary>
        /// サーチ状況
        /// </summary>
        public bool Searching
        {
            get
            {
                return _bSearching;
            }
        }
        #endregion

        #region メソッド..
        // ==================================================================
        // 静的メソッド
        // ==================================================================
        /// <summary>
        /// サーチ開始
        /// </summary>
        public void BeginSearch()
        {
            // 既に探索中なら処理しない
            if (this.Searching) return;

            // A new list is created for each run, so the results of a previous search are dropped.
            this._arrTarget = new List<string>();
            this.ComplateResult = emResultState.None;
            _bInterruption = false;
            this.State = "Searching...";
            this.FileCount = 0;
            searchThread = new Thread(new ThreadStart(ThreadProcedure));
            // Set before Start, so Searching already reads true when BeginSearch returns and stays
            // true until the worker's finally block clears it.
            _bSearching = true;
            searchThread.Start();
        }

        /// <summary>
        /// 終了イベント
        /// </summary>
        public EventHandler OnSearchComplete;
        /// <summary>
        /// Both delegates are called directly from the worker thread, so their handlers run on that
        /// thread and must be assigned before BeginSearch.
        /// </summary>
        public EventHandler OnSearchBroadcast;

        /// <summary>
        /// サーチの中止
        /// </summary>
        public void StopSearch()
        {
            if (!_bSearching) return;       // サーチ実行中じゃない

            // Abort raises ThreadAbortException in the worker, and Join waits until the worker's
            // finally block has cleared the flag and invoked OnSearchComplete; the state set below
            // therefore comes last.
            if (searchThread.IsAlive)
            {
                // Thread を強制終了し、処理を終了する
                searchThread.Abort();
                //完全にスレッドが終了するまで待機
                searchThread.Join();
            }
            searchThread = null;
            this._bSearching = false;
            // Set after Join, so Interruption is the value left in place once StopSearch returns.
            this.ComplateResult = emResultState.Interruption;

            this.State = "Interruption.";
            this.FileCount = 0;
        }

        /// <summary>
        /// 検索
        /// <remarks>
        /// Recursively Search Bulletin post
        /// </remarks>
        /// </summary>
        /// <param name="searchPath">検索開始ディレクトリ</param>
        private void RecurseDirectory(string searchPath)
        {
            if (_bInterruption)
            {
                this.ComplateResult = emResultState.Interruption;
                return;
            }

            // searchPath is split into a folder and a file part, e.g. "C:\data\*.csv" gives
            // "C:\data" and "*.csv"; Path.GetDirectoryName returns null for a root such as "C:\",
            // and the walk then ends here.
            string sPath = Path.GetDirectoryName(searchPath);
            string sFile = Path.GetFileName(searchPath);

            if ((sPath == null) || (sFile == null))
            {
                return;
            }

            string[] arrFilePath = null;
            string errMsg = "";
            bool bIflag = false;

            try
            {
                // ===================================
                // 拡張子指定なしの時
                // ===================================
                if (_arrExt == null)
                {
                    // Without an extension filter every file in the folder is taken; the file part
                    // of searchPath is not applied here and is only carried into the subfolder
                    // paths.
                    arrFilePath = Directory.GetFiles(sPath);
                    if (arrFilePath != null)
                    {
                        bIflag = true;
                    }
                }
                // ===================================
                // 拡張子指定の時
                // ===================================
                else
                {
                    // TopDirectoryOnly, because subfolders are walked by this method's own
                    // recursion below.
                    bIflag = clsCommonUtil.getFileList(searchPath, Extension, true, SearchOption.TopDirectoryOnly,
                                                        ref arrFilePath, ref errMsg);
                }

                // 前方一致が指定されていたら、サーチをする. 
                // これもディレクトリ情報を含めておかないとBrawyerへ渡かない。
                if (_arrPrefix != null)
                {
                    this.State = "Get Prefix...";
                    // The filter runs on the already-collected full paths, so the entries keep
                    // their directory part.
                    arrFilePath = clsCommonUtil.getFileListPrefix(arrFilePath, _arrPrefix);
                }

                if (arrFilePath != null)
                {
                    // Sorting is per folder and the walk is depth-first, so the list holds a
                    // folder's sorted files followed by each subfolder's whole subtree in the
                    // order GetDirectories returns them.
                    Array.Sort(arrFilePath);
                    _arrTarget.AddRange(arrFilePath);
                }
            }
            // アクセス権エラー
            catch (UnauthorizedAccessException)
            {
                // An access error ends this folder and its subfolders only; sibling folders are
                // still walked by the caller's loop, and ComplateResult records Error.
                this.ComplateResult = emResultState.Error;
                return;
            }
            // パス名不正
            catch (DirectoryNotFoundException)
            {
                this.ComplateResult = emResultState.Error;
                return;
            }
            catch (Exception)
            {
                // This also catches the ThreadAbortException from Abort; the check keeps an
                // Interruption set earlier, and the runtime rethrows the abort after this block,
                // so the walk still ends.
                if (!this.ComplateResult.Equals(emResultState.Interruption))
                {
                    this.ComplateResult = emResultState.Error;
                }
                return;
            }

            // ファイルが見つかったため、ファイル情報をブロードキャスト.
            if (bIflag)
            {
                // In the unfiltered branch bIflag is true for every listed folder, even one with
                // no files, so the broadcast also fires for empty folders.
                this.State = string.Format("Set data...");
                OnSearchBroadcast(null, null);
            }

            // A running total over all folders visited so far, not a count for this folder alone.
            this.FileCount = _arrTarget.Count;
            // ===================================
            // サーチのオプションが「再帰呼出」の時
            // ===================================
            if (this.Option.Equals(SearchOption.AllDirectories))
            {
                // A failure while listing subfolders is recorded as Error and ends this branch.
                string[] files;
                try
                {
                    files = Directory.GetDirectories(sPath);
                }
                catch (Exception)
                {
                    if (!this.ComplateResult.Equals(emResultState.Interruption))
                    {
                        this.ComplateResult = emResultState.Error;
                    }
                    return;
                }
                foreach (string file in files)
                {
                    this.State = string.Format("[{0}]", file);
                    // The file part is re-attached so the child call can split it off again, e.g.
                    // "C:\data\sub" with "*.csv" gives "C:\data\sub\*.csv".
                    RecurseDirectory(System.IO.Path.Combine(file, sFile));
                }
            }
        }

        /// <summary>
        /// サーチの処理.
        /// </summary>
        private void ThreadProcedure()
        {
            try
            {
                string sSearchPath = this.SearchCriteria;
                // The normalized criteria becomes the path passed into the first RecurseDirectory
                // call.
                sSearchPath = clsCommonUtil.chkPathEnd(sSearchPath);

                RecurseDirectory(sSearchPath);          // 検索.
                if (this.ComplateResult.Equals(emResultState.None))
                {
                    // Any Error or Interruption recorded during the walk is left as it is.
                    this.ComplateResult = emResultState.Success;       // 正常終了.
                }
            }
            finally
            {
                // The finally block runs on success, error and abort alike, so OnSearchComplete
                // fires once for each started thread, and Searching already reads false when it
                // does.
                this._bSearching = false;
                this.OnSearchComplete(null, null);         // 検索終了.
            }
        }
        #endregion
    }
}
