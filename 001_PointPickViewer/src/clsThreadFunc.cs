/*
 * Loads dropped .dat files into plot data on a background thread and reports progress to the
 * parent form. ReceiveData replaces the queued file list under _syncFile. BeginPrc_PreparePlot
 * then starts a thread running DoPrc_PreparePlot, which hands a snapshot of that list to
 * EntryPlotFileList. There LoadPlotFile reads each file with a .dat extension, and the data is
 * kept only when its output type matches the first file loaded in the run. Kept data is appended
 * to _PlotDatas under _syncPlotData and renumbered, and on success DeleteOnTraceFile empties both
 * file lists once every queued file is done. All UI updates go through Parent.Invoke, which blocks
 * the worker until the UI thread runs each call.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PointPickViewer
{
	/// <summary>
	/// バックグラウンド実行処理
	/// </summary>

	public class clsThreadFunc
	{
		//誤差に対する警告判定基準値
		private const float ATENTION_ERROR_RATE = 0.8f;
		/// <summary>出力形式未確定を表す値</summary>
		private const emOutputType OUTPUT_TYPE_UNKNOWN = (emOutputType)(-1);
		/// <summary>親フォーム</summary>
		private fmMain Parent;
		public bool OnClose { get; set; }
		/// <summary>データ準備処理中か</summary>
		public bool OnPrc_PreparePlot { get; private set; }
		/// <summary>バックグラウンドで実行している処理の結果状態</summary>
		public emResultState Result { get; private set; } = emResultState.None;
		/// <summary>処理対象ファイル</summary>
		private List<string> _OnTraceFiles = new List<string>();
		/// <summary>
		/// Returns a new array, so DoPrc_PreparePlot works on a snapshot that a later ReceiveData
		/// call cannot change mid-loop.
		/// </summary>
		public string[] OnTraceFiles { get { return this._OnTraceFiles.ToArray(); } }
		private List<string> _DoneFiles = new List<string>();
		public string[] DoneFiles { get { return this._DoneFiles.ToArray(); } }
		/// <summary>ファイルから取得したデータリスト</summary>
		private List<clsPlotData> _PlotDatas = new List<clsPlotData>();
		/// <summary>
		/// Each read builds a fresh array from the list, and PlotCount uses it to count.
		/// </summary>
		public clsPlotData[] PlotDatas { get { return this._PlotDatas.ToArray(); } }
		public clsPlotData PlotData { get; private set; }
		public int PlotCount
		{
			get
			{
				int c = 0;
				if (this._PlotDatas != null) { c = this.PlotDatas.Length; }
				return c;
			}
		}
		/// <summary>バックグラウンドで実行中に発生したMessage</summary>
		public string ErrMsg { get; private set; } = "";
		public string ErrTrace { get; private set; } = "";
		/// <summary>データタイプ</summary>
		public emOutputType OutputType { get; private set; } = OUTPUT_TYPE_UNKNOWN;
		private int _BeforeProcessCount;
		//共有ﾘｿｰｽを保護
		private object _syncFile;
		private object _syncPlotData;
		/// <summary>定型メッセージ</summary>
		private string _fixedMsg = "";
		// デバッグフラグ
		private bool _bDebug;
		// 処理経過時間計測クラス
		private Stopwatch _sw;
		// 描画エリアの横軸範囲
		private clsDblRange _RangeX;

		/// <summary>バックグラウンドで処理を実行するスレッド</summary>
		private Thread PreparePlotThread;

		/// <summary>描画メインスレッドに渡すデリゲート（落とすデータ渡し)</summary>
		public delegate void DelegateRecieveData(double dPoint, string[] arrFiles);
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegateLockControl(bool bLock);
		/// <summary>描画メインスレッドに渡すデリゲート（プログレスバーセット）</summary>
		public delegate void DelegateSetProgress(int iMax, int iMin);
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegateSetStatus(string sStatus);
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegateSetStatusDone();
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegateSetStatusInterrupt();
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegateSetStatuslbl(string sMsg);
		/// <summary>描画メインスレッドに渡すデリゲート（プログレスバー更新)</summary>
		public delegate void DelegateUpdateProgress(int iValue);
		/// <summary>描画メインスレッドに渡すデリゲート（プログレスバー表示/非表示)</summary>
		public delegate void DelegateVisibleProgress(bool bVisible);
		/// <summary>描画メインスレッドに渡すデリゲート</summary>
		public delegate void DelegatePostProcessEntryFile();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="frm">親フォーム</param>
		/// <param name="bDebug">デバッグフラグ</param>
		public clsThreadFunc(fmMain frm, bool bDebug)
		{
			// 親フォーム
			this.Parent = frm;
			// デバッグフラグ
			this._bDebug = bDebug;
			//共有リソースにロックを掛ける為のオブジェクト
			this._syncFile = new object();
			// Separate locks guard the file lists and the plot data, so loading into one never
			// waits on the other.
			this._syncPlotData = new object();
			// 処理結果表示初期化
			this.ErrMsg = "";
			this.ErrTrace = "";
			this.Result = emResultState.None;
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~clsThreadFunc()
		{
			// Runs on the finalizer thread; nulling _syncFile makes any later ReceiveData call
			// take its error branch.
			try
			{
				if (_sw != null)
				{ _sw.Stop(); }
				_sw = null;
				_syncFile = null;
				_syncPlotData = null;
				return;
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// キューをクリアする
		/// </summary>
		public void ClearFiles()
		{
			_OnTraceFiles.Clear();
		}
		/// <summary>
		/// 処理済みのファイルをリストをクリアする
		/// </summary>
		public void ClearDoneFiles()
		{
			_DoneFiles.Clear();
		}
		/// <summary>
		/// 横軸の最大最小値をセットする
		/// </summary>
		/// <param name="range"></param>
		public void SetRangeX(clsDblRange range)
		{
			// Builds a new range from Min and Max, so later changes to the caller's object do not
			// reach this one.
			_RangeX = new clsDblRange(range.Min, range.Max);
		}
		/// <summary>
		/// ドロップされた全てのファイルパスを処理用にコピーする
		/// </summary>
		/// <param name="arrFiles">ドロップされた全てのファイルパス</param>
		/// <returns>成功したらtrue、失敗したらfalse</returns>
		public bool ReceiveData(string[] arrFiles)
		{
			bool bRet = false;
			this.ErrMsg = "";
			this.ErrTrace = "";
			// _syncFile is set in the constructor and nulled in the finalizer; when it is null the
			// call reports an error instead of locking on null, which would throw.
			if (_syncFile != null)
			{
				try
				{
					// Holding the same lock as DeleteOnTraceFile keeps that method from seeing a
					// half-filled list.
					lock (_syncFile)//処理中にｱｸｾｽさせない
					{
						// 内部保持リストを初期化
						_OnTraceFiles.Clear();
						// ドロップされたファイルをコピー
						_OnTraceFiles.AddRange(arrFiles);
						bRet = true;
					}
				}
				catch (Exception er)
				{
					// A null arrFiles makes AddRange throw and lands here, and by then the list
					// has already been cleared.
					bRet = false;
					this.ErrMsg = er.Message;
					this.ErrTrace = er.StackTrace;
				}
			}
			else
			{
				bRet = false;
				this.ErrMsg = "_sysLock not created.";
			}
			return bRet;
		}
		/// <summary>
		/// OnTraceFileに登録されているファイルの数が、
		/// doneFileに登録されているファイル数と同じなら、OnTraceFile要素を削除する。
		/// </summary>
		private void DeleteOnTraceFile()
		{
			if (this._DoneFiles != null)
			{
				lock (_syncFile)//処理中にｱｸｾｽさせない
				{
					//被っている項目数をカウント
					int iCnt = 0;
					// Counts done files that are still queued; for example, with queued {a,b,c}
					// and done {a,c} the count is 2, not 3, so both lists are kept.
					for (int i = 0; i < this._DoneFiles.Count; i++)
					{
						if (this._OnTraceFiles.IndexOf(_DoneFiles[i]) >= 0)
						{ iCnt++; }
					}
					//被っている項目数が_OnTraceFilesの要素数と等しいなら初期化
					if (iCnt == this._OnTraceFiles.Count)
					{
						this._DoneFiles.Clear();
						this._OnTraceFiles.Clear();
					}
				}
			}
		}
		/// <summary>
		/// Datファイルからデータを読み込み、表示用のデータを作る
		/// </summary>
		/// <param name="file">対象ファイル</param>
		/// <param name="emOutput">求める出力形式</param>
		/// <param name="retData">Datから変換されたデータ</param>
		/// <param name="retErr">エラー</param>
		/// <returns>成功したらtrue,失敗したらfalse</returns>
		private bool LoadPlotFile(string file, emOutputType emOutput, ref clsPlotData retData, ref string retErr)
		{
			bool bRet = false;
			retErr = "";
			retData = null;
			string sErr = "";
			clsPlotData pd = new clsPlotData();
			//SAngler形式からの変換を試みる
			if (!clsDatUtil.LoadDatToSAngler(file, ref pd, ref sErr))
			{
				//各軸データからの変換を試みる。
				pd = new clsPlotData();
				sErr = "";
				if (!clsDatUtil.LoadSubtractDataToAxis(file, ref pd, ref sErr))
				{
					//その他形式からの変換を試みる。
					pd = new clsPlotData();
					sErr = "";
					if (!clsDatUtil.LoadSubtractDataToOthers(file, ref pd, ref sErr))
					{ retErr = sErr; return bRet; }
				}
			}
			//出力形式を探している場合
			if (emOutput.Equals(OUTPUT_TYPE_UNKNOWN))
			{
				bRet = true;
				retData = new clsPlotData(pd);
			}
			//出力形式が一緒の場合
			else if (emOutput.Equals(pd.OutputType))
			{
				bRet = true;
				retData = new clsPlotData(pd);
			}
			return bRet;
		}
		/// <summary>
		/// エントリされたファイルリストから表示用データを作る
		/// </summary>
		/// <param name="arrFile">ｴﾝﾄﾘされたﾌｧｲﾙﾊﾟｽ</param>
		/// <returns>成功したらtrue,失敗したらfalse</returns>
		private bool EntryPlotFileList(string[] arrFile)
		{
			bool bRet = true;
			this.ErrMsg = "";
			this.ErrTrace = "";
			//過去処理結果をクリア
			_DoneFiles.Clear();
			// Results go into a local list first, and _PlotDatas receives them under the lock in
			// one step at the end.
			List<clsPlotData> lstPdata = new List<clsPlotData>();
			lstPdata.Clear();
			_fixedMsg = "File load ";
			string sMsg = "";
			//親フォームにページ処理を指示
			if (Parent != null)
			{
				//ステータス
				Parent.Invoke(new DelegateSetStatuslbl(Parent.SetStatuslbl),
					new object[] { _fixedMsg + "..." });
				//status barのposition変更
				Parent.Invoke(new DelegateSetProgress(Parent.SetProgress),
					new object[] { arrFile.Length, 0 }); //max,valueClear
				//プログレスバーを表示する
				Parent.Invoke(new DelegateVisibleProgress(Parent.VisibleProgress),
					new object[] { true });
			}
			_PlotDatas.Clear();
			string sErr = "";
			int iCnt = 0;
			//引数で受け取ったファイル分
			foreach (string file in arrFile)
			{
				sErr = "";
				//対象ファイルなら読み取りを試みる。
				if (CheckEntryFile(file, ref sErr))
				{
					sErr = "";
					clsPlotData pd = null;
					// The first file loaded in this run fixes the type that later files must
					// match. If file 1 reads as type A, a later type-B file is neither kept nor
					// added to _DoneFiles.
					emOutputType emOT = OUTPUT_TYPE_UNKNOWN;
					//保持しているリストがゼロも以上なら、チェック対象は最初の要素
					if (lstPdata.Count > 0)
					{ emOT = lstPdata[0].OutputType; }
					//読み込み処理できた場合
					if (LoadPlotFile(file, emOT, ref pd, ref sErr))
					{
						//読み込んだデータを保持する
						lstPdata.Add(pd);
						_DoneFiles.Add(file);
					}
				}

				// The counter advances for every file, including rejected or skipped ones, so the
				// bar reaches arrFile.Length. For example, with 4 files the status shows "[1/4]"
				// up to "[4/4]".
				if (Parent != null)
				{
					//親フォームに進捗を通知
					Parent.Invoke(new DelegateUpdateProgress(Parent.UpdateProgress),
					new object[] { ++iCnt });
					sMsg = $"{_fixedMsg}[{iCnt.ToString()}/{arrFile.Length.ToString()}] ...";

					Parent.Invoke(new DelegateSetStatus(Parent.tsStatus_SetText),
						new object[] { sMsg });
				}
			}
			//終了をお知らせ
			if (bRet)
			{
				if (Parent != null)
				{
					//親フォームにページ処理を指示
					Parent.Invoke(new DelegateUpdateProgress(Parent.UpdateProgress),
					new object[] { arrFile.Length });
				}
				//データを保持するデータにアクセスさせない。
				lock (_syncPlotData)
				{
					this._PlotDatas.AddRange(lstPdata);
					SetDataId();
					// OutputType is set once, from the first non-empty run, and later runs leave
					// it unchanged.
					if (OutputType.Equals(OUTPUT_TYPE_UNKNOWN) && _PlotDatas.Count > 0)
					{
						OutputType = _PlotDatas[0].OutputType;
					}
				}
				//読み込んだファイル数と変換したデータ数が一致するか
				if (_DoneFiles.Count == lstPdata.Count)
				{ bRet = true; }
				else
				{
					bRet = false;
					this.ErrMsg = "The number of files read and files converted to data are different.";
				}
			}
			else
			{
				this.ErrMsg = sErr;
				bRet = false;
			}
			return bRet;
		}
		/// <summary>
		/// ファイルがエントリー対象かどうか
		/// </summary>
		/// <param name="file">エントリーさせたいファイル</param>
		/// <param name="retErr">警告文</param>
		/// <returns>警告がなかったらtrue、警告があったらfalse</returns>
		private bool CheckEntryFile(string file, ref string retErr)
		{
			bool bRet = true;
			retErr = "";
			//拡張子
			if (!clsCommonUtil.getFileExtension(file).Equals(".dat"))
			{
				bRet = false;
				retErr = $"- This file is invalid.\r\n";
			}
			return bRet;
		}
		/// <summary>
		/// ファイルリスト順のIdを振りなおす
		/// </summary>
		private void SetDataId()
		{
			// Ids are 1-based positions in the list; three items get 1, 2 and 3.
			for (int i = 0; i < this._PlotDatas.Count; i++)
			{
				this._PlotDatas[i].Id = i + 1;
			}
		}

		/// <summary>
		/// バックグラウンド用スレッドの開始
		/// </summary>
		public void BeginPrc_PreparePlot()
		{
			string sMsg = "";
			// A call made while a run is active returns at once.
			if (OnPrc_PreparePlot)
			{ return; }
			if (PreparePlotThread == null)
			{
				sMsg = $"--> BeginPrc_PreparePlot()";
				// デバッグ表示
				if (_bDebug) { Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sMsg }); }
				PreparePlotThread = new Thread(new ThreadStart(DoPrc_PreparePlot));
				// The flag is set before Start, so a call arriving after this point is turned
				// away.
				OnPrc_PreparePlot = true;
				PreparePlotThread.Start();
			}
		}
		/// <summary>
		/// バックグラウンドで処理を実行する本体
		/// </summary>
		private void DoPrc_PreparePlot()
		{
			// backgroudで処理中を伝える
			this.Result = emResultState.Processing;
			//ErrMessageをクリア
			ErrMsg = "";
			ErrTrace = "";
			// デバッグ表示
			string sMsg = $"--> DoPrc_PreparePlot()";
			// Debug status text is sent only when debug mode is on.
			if (Parent != null && this._bDebug)
			{ Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sMsg }); }
			try
			{
				//処理前の対象ファイル数
				this._BeforeProcessCount = this.OnTraceFiles.Length;
				//対象ファイル数分
				if (EntryPlotFileList(OnTraceFiles))
				{
					//処理が出来たファイルをこちら側から削除する
					DeleteOnTraceFile();
					// 処理結果を成功にする
					Result = emResultState.Success;
				}
				else
				{
					// Reached when loading fails, for example when the count check fails; ErrMsg
					// then holds the reason.
					Result = emResultState.Error;
				}
				return;
			}
			catch (Exception e)
			{
				// エラー内容を保持
				ErrMsg = e.Message;
				// Exceptions from loading or from Invoke end here and are turned into an Error
				// result rather than leaving the thread.
				ErrTrace = e.StackTrace;
				// 処理結果を異常終了にする
				Result = emResultState.Error;
				return;
			}
			finally
			{
				// PostProcessEntryFile runs before the flag is cleared, so during that callback
				// OnPrc_PreparePlot is still true and BeginPrc_PreparePlot would return early.
				if (Parent != null)
				{
					// 親フォームに処理終了を伝える
					Parent.Invoke(new DelegatePostProcessEntryFile(Parent.PostProcessEntryFile), new object[] { });
				}
				// backgroudで処理中でないことを伝える
				OnPrc_PreparePlot = false;
				// Dropping the thread reference lets the next BeginPrc_PreparePlot create a new
				// thread.
				PreparePlotThread = null;
			}
		}
	}
}
