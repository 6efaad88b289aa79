/*
 * Loads the program's startup state on a worker thread. BeginProcess starts DoProcess, which runs
 * a fixed sequence of steps: the spell fix on CurrentPath, loading the XML configuration into Prc,
 * log setup, process info, and system and OS info. Each step reports progress to the parent form's
 * status bar through Invoke. A failure in the first two steps ends the run; later failures append
 * to ErrMsg, set ResultState to Error and let the sequence continue. Order matters because the
 * steps share this instance's properties: SetLog reads settings loaded by LoadXmlConfig, and the
 * closing parallelism check uses the processor count from GetSystemInfo. At the end the form's
 * ReflectForm is invoked unless OnClose is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// Flounder起動情報のプロセスクラス
	/// </summary>
	public class clsStartInfoFunc
	{
		/// <summary>
		/// Divisor applied to the total logical processor count when MaxParallelism is -1; with 8
		/// logical processors the thread count becomes 8 / 2 = 4, and with 7 it becomes 3 through
		/// integer division.
		/// </summary>
		private const int LOGICAL_PROCESSOR_DIV = 2;											//Logical processor divisor.

		/// <summary>
		/// Target of every Invoke; when null, every configuration step in DoProcess is skipped,
		/// leaving only the closing log and parallelism code to run.
		/// </summary>
		private fmMain FormParent = null;												//Call Function Paren Object.

		//***** Public  Event. *****
		//
		public delegate void	BroadcastStatus(string str);							//Broadcast set message to status bar.
		/// <summary>
		/// Matches the form's ReflectForm so the finished result can be marshalled to the UI
		/// thread.
		/// </summary>
		public delegate void	DelegateReflectForm();									//Reflect on form.
		public EventHandler		OnCompleted = null;										//Thread Complete event.

		public BroadcastStatus	broadcastStatus = null;									/* Status message event.(*) */

		public string	FacilityName	{ get; private set; } = "";							//Facility name.
		public string	Col0Name		{ get; private set; } = "";							//Counter file column0 name.
		public string	Col1Name		{ get; private set; } = "";							//Counter file column1 name.

		public string		AppVersion	{ get; private set; } = "";							//This program version.
		public bool			Linkage		{ get; private set; } = false;						//External Exe Linkage Flg.
		public bool			DebugFlg	{ get; private set; } = false;						//Debug Flg.

		public stLinkageExternalExe LinkageExe { get; private set; }							//External Exe Linkage info.

		public stSetDetector Detector { get; private set; }										//Detector data.
		public clsCategoryDataAll CategoryData { get; private set; } = null;							//Counter data.
		public clsImgAggrPrj.clsSubtractFile Air			{ get; private set; } = null;		//Air setting data.
		public clsImgAggrPrj.clsSubtractFile Cell			{ get; private set; } = null;		//Cell setting data.
		public clsImgAggrPrj.clsSubtractFile Background	{ get; private set; } = null;		//Background setting data.

		public emResultState	ResultState	{ get; private set; } = emResultState.None;	//Result state.
		public emNeedConfig		NeedConfig	{ get; private set; } = emNeedConfig.None;	//Need config state.
		public bool				OnClose		{ get; set; } = false;						//Closing process flg.
		public string			ErrMsg		{ get; private set; } = "";					//Error message.
		public string			ErrTrace	{ get; private set; } = "";					//Error stack trace.

		public clsSystemInfoFunc	Sys	{ get; private set; } = null;			//System info.
		public clsLog				Log	{ get; private set; } = null;			//Log info.
		public bool					LogOn	{ get; private set; } = false;		//Log flg.

		public clsImgAggrPrj.clsConfigProcess	Prc { get; private set; } = null;	//Config process.

		public int		TotalLogicalProcessor		{ get; private set; } = 0;		//Cpu total logical process count.
		public int		PID				{ get; private set; } = 0;		//Process ID.
		public string	ProcessName			{ get; private set; } = "";		//Process name.
		public string	CurrentPath			{ get; private set; } = "";		//Current path.
		public string	OSVersion			{ get; private set; } = "";		//Operating System version.
		public string	Platform			{ get; private set; } = "";		//Operating System platform.

		/// <summary>
		/// Returns a new array from ToArray, so callers cannot change the internal list through it.
		/// </summary>
		public string[]	CounterFiles	{ get{ return _arrCounterFiles.ToArray(); }}

		private List<string> _arrCounterFiles = new List<string>();	//Counter file list.
		/// <summary>
		/// Set by BeginProcess and cleared in DoProcess's finally block; while it is true, further
		/// BeginProcess calls return at once.
		/// </summary>
		private bool _bOnProcess	= false;	//Thread run Flg.
		/// <summary>
		/// Created only when null and never cleared afterwards, so one instance starts its worker
		/// thread at most once.
		/// </summary>
		private Thread LoadStartInfoThread = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sPath">Current path.</param>
		/// <param name="sAppVer">Current app version.</param>
		/// <param name="bLinkage">Linkage flg.</param>
		public clsStartInfoFunc(fmMain frm, clsLog cLog, string sPath, string sAppVer, bool bLinkage)
		{
			FormParent		= frm;
			Log				= cLog;

			CurrentPath		= sPath;
			AppVersion	= sAppVer;
			Linkage		= bLinkage;
		}

		/// <summary>
		/// Flounder起動情報スレッドビギン
		/// </summary>
		public void BeginProcess()
		{
			// Guard against starting a second run while one is still in progress.
			if( _bOnProcess ) return;

			// ResultState is reset before Start, so a caller checking it right after this call
			// never sees a stale value from an earlier state.
			if( LoadStartInfoThread == null ) {
				LoadStartInfoThread = new Thread(DoProcess);
				_bOnProcess = true;
				ResultState = emResultState.None;
				LoadStartInfoThread.Start();
			}
		}



		/// <summary>
		/// Flounder起動情報プロセス
		/// </summary>
		private void DoProcess()
		{
			// On success ResultState stays None; only failing steps set it to Error.
			ResultState	= emResultState.None;	//戻り値
			ErrMsg		= "";
			ErrTrace	= "";

			string		sMsg = "";

			// Setup lines are buffered here because the log is not ready until SetLog has run;
			// they are written out together after that step.
			List<string>	arr_setupLine	= new List<string>();	//セットアップログ情報リスト

			arr_setupLine.Add("-->> Set Startup info.");

			try
			{
				string sErr = "";

				// A fresh config process is created on every run, so all settings are reloaded
				// from disk.
				this.Prc = new clsConfigProcess();

				//***** Fix Spell. *****

				if( !this.OnClose ) {
					if( FormParent != null ) {
						sMsg = " - Check fix spell ...";
						// Control.Invoke blocks this worker thread until the form has updated its
						// status text on the UI thread.
						FormParent.Invoke(new BroadcastStatus(FormParent.tsStatus_SetText), new object[] { "Fix spell..." });

						//Fix spell.
						if( !FixSpell(ref sErr) ) {
							this.ErrMsg = sErr;
							this.ResultState = emResultState.Error;
							return;
						}
						sMsg += "OK.";
						arr_setupLine.Add(sMsg);
					}
				}
				//***** END Fix Spell.*****

				//***** Load config file. *****

				if( !this.OnClose ) {
					if( FormParent != null ) {
						sMsg = " - Load xml config file ...";
						FormParent.Invoke(new BroadcastStatus(FormParent.tsStatus_SetText), new object[] { "Load config file..." });

						//Load config file.
						sErr = "";
						// A failure here also ends the run, because SetLog and the parallelism
						// check depend on Prc.SYSTEM_INFO.
						if( !LoadXmlConfig(ref sErr) ) {
							this.ErrMsg = sErr;
							this.ResultState = emResultState.Error;
							return;
						}
						sMsg += "OK.";
						arr_setupLine.Add(sMsg);
					}
				}
				//***** END Load config file.*****

				//***** Log information. *****

				if( !this.OnClose ) {
					if( FormParent != null ) {
						sMsg = " - Set log file ...";
						FormParent.Invoke(new BroadcastStatus(FormParent.tsStatus_SetText), new object[] { "Init Log info..." });

						//Load log info.
						sErr = "";
						// A log setup failure is recorded with += so earlier messages are kept,
						// and startup continues without logging.
						if( !SetLog(ref sErr) ) {
							this.ErrMsg += sErr;
							sMsg += "NG.";
							this.ResultState = emResultState.Error;
						}
						else {
							sMsg += "OK.";
						}

						arr_setupLine.Add(sMsg);

						// Flushes the buffered setup lines only when logging was enabled by
						// SetLog.
						if( LogOn ) {
							Log.Write( arr_setupLine.ToArray(), true );
						}
					}
				}
				//***** End Log information.*****
				
				//***** Process information. *****

				if( !this.OnClose ) {
					if( FormParent != null ) {
						sMsg = " - Get process info ...";
						FormParent.Invoke(new BroadcastStatus(FormParent.tsStatus_SetText), new object[] { "Get process info..." });

						//Get process info.
						sErr = "";
						// Process info is read after the log is set up, so its status line goes
						// straight to the log instead of the buffer.
						if( !GetProcessInfo(ref sErr) ) {
							sMsg += "NG.";
							this.ErrMsg += sErr;
							this.ResultState = emResultState.Error;
						}
						else {
							sMsg += "OK.";
						}

						if( LogOn ) {
							Log.WriteOneLine(sMsg, true);
						}
					}
				}
				//***** END Process information.*****

				//***** System information. *****

				if( !this.OnClose ) {
					sMsg = " - Get System & OS info ...";
					if( FormParent != null ) {
						FormParent.Invoke(new BroadcastStatus(FormParent.tsStatus_SetText), new object[] { "Get System info..." });

						//Get System and OS info.
						sErr = "";
						// Fills TotalLogicalProcessor, which the MaxParallelism check below relies
						// on.
						if( !GetSystemInfo(ref sErr) ) {
							this.ErrMsg += sErr;
							this.ResultState = emResultState.Error;
							sMsg += "NG.";
						}
						else
						{
							sMsg += "OK.";
						}

						if( LogOn ) {
							Log.WriteOneLine(sMsg, true);
						}
					}
				}
				//***** END System information.*****

				sMsg = "  -- Version: " + this.AppVersion;
				if( this.Linkage ) sMsg += " LINKAGE";
				if( this.DebugFlg ) sMsg += " DEBUG mode";
				// Version, OS and platform lines are written on every run, regardless of OnClose.
				Log.HandleMessage( sMsg,false,true,this.DebugFlg );

				var osInfo = Environment.OSVersion;
				sMsg = string.Format("  -- OS: {0}",osInfo.VersionString );
				Log.HandleMessage(sMsg,false,true,this.DebugFlg);

				sMsg = string.Format("  -- Platform: {0}", osInfo.Platform);
				Log.HandleMessage(sMsg,false,true,this.DebugFlg);

				sMsg = "<<-- Set Startup info.";
				Log.WriteOneLine( sMsg, true );

				// A MaxParallelism of -1 means no thread count is configured, so one is derived
				// from the processor count and saved.
				if (Prc.SYSTEM_INFO.MaxParallelism == -1)
				{
					int cpuLogiProcessor = TotalLogicalProcessor;
					int realVal = cpuLogiProcessor / LOGICAL_PROCESSOR_DIV;

					string strNextMsg = string.Format("The number of threads for parallel processing is set to 1/{0} the number of logical processors in this PC.\r\n\r\n", LOGICAL_PROCESSOR_DIV);
					strNextMsg += string.Format(" Number of threads for parallel processing: {0}\r\n", realVal);
					strNextMsg += string.Format(" [Logical processors: {0}]\r\n\r\n", cpuLogiProcessor);
					strNextMsg += "(*) To change the settings, open [Options] - [ConfigSetting].";

					// ServiceNotification lets the message box show from this non-UI thread
					// without an owner window, and the call blocks until the user closes it.
					MessageBox.Show(strNextMsg, "FLOUNDER", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

					//設定値に上書きして保存
					Prc.SYSTEM_INFO.MaxParallelism = realVal;

					// Saving the derived value replaces -1 in the stored system settings, so this
					// prompt does not show again unless the value is reset.
					Prc.saveSystem(CurrentPath);
				}
			}
			catch( Exception ex )
			{
				// An exception records its message and trace but leaves ResultState unchanged, so
				// callers should check ErrMsg as well as ResultState.
				this.ErrMsg		= ex.Message;
				this.ErrTrace	= ex.StackTrace;
			}
			finally
			{
				// Runs on every exit path, including the early returns, so BeginProcess is not
				// locked out by an error.
				_bOnProcess = false;
				
				if( !this.OnClose ) {
					if( FormParent != null ) {
						// Skipped when OnClose is set, since the form may be closing and must not
						// be invoked.
						FormParent.Invoke(new DelegateReflectForm(FormParent.ReflectForm));
					}
				}
				else {
				}
			}
			return;
		}

		
		/// <summary>
		/// Prc.fixSpell(カレントディレクトリにある指定ファイルのスペルを修正)
		/// </summary>
		/// <param name="retErr">Key Err.</param>
		/// <returns>False or True.</returns>
		private bool FixSpell( ref string retErr )
		{
			// Returns true with an empty message when Prc.fixSpell succeeds; otherwise retErr
			// carries Prc.ErrMsg.
			bool bRes = true;
			retErr = "";

			//File spell fix.
			if( !this.Prc.fixSpell(this.CurrentPath) ) {
				bRes = false;
				retErr += string.Format("Err FixSpell: {0}\r\n", this.Prc.ErrMsg);
			}
			return bRes;
		}

		/// <summary>
		/// ログ出力スレッドOPEN(Log フォルダ作成+システムログファイル作成＆ログファイル削除)
		/// </summary>
		/// <param name="retErr">Key Err.</param>
		/// <returns>False or True.</returns>
		private bool SetLog( ref string retErr )
		{
			bool bRes = true;
			retErr = "";

			// Log is supplied by the constructor; without it no logging can be set up.
			if( this.Log == null ) {
				bRes = false;
				retErr += string.Format("Err SetLog: Could not create object.\r\n");
			}
			else {
				string sLogPath = "";

				//リンケージバージョンはログファイルを作らない。
				if( this.Linkage ) {
					// In linkage mode no log file is created and logging runs in temporary mode,
					// yet LogOn is still set so later steps write to it.
					this.Log.SetTempStart();
					this.LogOn = true;
				}
				else {
					// An empty SysLogPath leaves LogOn false and the method returns true, so a
					// missing log path is not treated as an error.
					if( this.Prc.SYSTEM_INFO.SysLogPath.Length > 0 ) {
						sLogPath = clsCommonUtil.chkPathEnd( this.Prc.SYSTEM_INFO.SysLogPath );
					}

					if( sLogPath.Length > 0 ) {
						// The PID is passed along with the path; if SetPath fails, the method
						// returns before any old log files are deleted.
						if( this.Log.SetPath( sLogPath, this.PID ) ) {
							this.LogOn = true;
						}
						else {
							retErr += string.Format("Err SetPath: {0}.\r\n", this.Log.ErrMsg );
							bRes = false;
							return bRes;
						}
					}
				}

				//ログ機能On＆リンケージバージョンの場合は、ログ削除はしない。
				if( this.LogOn ) {
					// Cleanup runs only in non-linkage mode with logging on; a cleanup failure
					// makes the result false, but LogOn stays true.
					if( !this.Linkage ) {

						string sErr = "";
						if( !this.DeleteLogFile(ref sErr) ) {
							retErr += sErr;
							bRes = false;
						}
					}
				}
			}
			return bRes;
		}
		
		/// <summary>
		/// xmlconfig＆Detector の設定ファイルをロード
		/// </summary>
		/// <param name="retErr">Key Err.</param>
		/// <returns>False or True.</returns>
		private bool LoadXmlConfig( ref string retErr )
		{
			// Every loader is tried even after an earlier one fails, so retErr can list several
			// tagged errors at once, such as both [SYSTEM] and [DETECTOR].
			bool bRes = true;
			retErr = "";

			//Setup config.
			if( !this.Prc.loadSystem(CurrentPath) ) {
				retErr = string.Format("[SYSTEM] {0}\r\n", this.Prc.ErrMsg );
				bRes = false;
			}

			//Status config.
			if( !this.Prc.loadFacility(CurrentPath) ) {
				retErr += string.Format("[FACILITY] {0}\r\n", this.Prc.ErrMsg );
				bRes = false;
			}

			//Detector config.
			if( !this.Prc.loadDetector(CurrentPath) ) {
				retErr += string.Format("[DETECTOR] {0}\r\n", this.Prc.ErrMsg );
				bRes = false;
			}

			//Calibrant config.
			if( !this.Prc.loadCalibrant(CurrentPath) ) {
				retErr += string.Format("[CALIBRANT] {0}\r\n", this.Prc.ErrMsg );
				bRes = false;
			}

			// Linkage mode loads the system, facility, detector and calibrant settings but skips
			// the execution config.
			if( this.Linkage ) {
			}
			else {
				//Exec config.
                if( !this.Prc.loadConfig(CurrentPath) ) {
					retErr += string.Format("[CONFIG] {0}\r\n", this.Prc.ErrMsg );
					bRes = false;
				}
			}
			return bRes;
		}

		
		/// <summary>
		/// システム＆OS情報を取得
		/// </summary>
		/// <param name="retErr">Key Err.</param>
		/// <returns>False or True.</returns>
		private bool GetSystemInfo( ref string retErr )
		{
			bool bRes		= true;
			retErr			= "";

			//***** CPU. *****

			this.Sys = new clsSystemInfoFunc();
			// Reset before summing so a repeated call does not add to the old total.
			this.TotalLogicalProcessor = 0;

			if( this.Sys != null ) {
				// Adds the logical processor count of each CPU index; two CPUs reporting 8 each
				// give 16.
				for( int i = 0; i < this.Sys.CpuNum; i++ ) {
					stSystemInfo cInfo = this.Sys.GetSystemInfo(i);
					this.TotalLogicalProcessor += (int)cInfo.uiLogicalProcessorNum;
				}
			}
			else {
				bRes = false;
				retErr = string.Format("Err GetSystemInfo: Could not Fetching the System info.\r\n");
			}

			//***** OS. *****

			OperatingSystem cOs = Environment.OSVersion;
			// OS version and platform are stored as strings for display and logging.
			if( cOs != null ) {
				this.OSVersion = cOs.VersionString;
				this.Platform = cOs.Platform.ToString();
				cOs = null;
			}
			else {
				bRes = false;
				retErr += string.Format("Err GetSystemInfo: Could not Fetching the OS info.\r\n");
			}
			return bRes;
		}

		/// <summary>
		/// Copies the current process ID and name into properties and disposes the Process object;
		/// only the copied values are kept.
		/// </summary>
		private bool GetProcessInfo( ref string retErr )
		{
			bool bRes = true;
			retErr = "";

			Process cProc = Process.GetCurrentProcess();

			if( cProc != null ) {
				this.PID = cProc.Id;
				this.ProcessName = cProc.ProcessName;
				cProc.Dispose();
				cProc = null;
			}
			else {
				bRes = false;
				retErr += string.Format("Err GetProcessInfo: Could not Fetching the process.\r\n");
			}
			return bRes;
		}


		
		/// <summary>
		/// Logファイルを削除する。
		/// </summary>
		/// <param name="retErr">Key Err.</param>
		/// <returns>False or True.</returns>
		private bool DeleteLogFile( ref string retErr )
		{
			// Both deletions are attempted, and the errors from each are added to retErr.
			bool bRes = true;
			retErr = "";

			//log debris deleteterminate. 
			if( !this.Log.DeleteDebrisLog() ) {
				bRes = false;
				retErr += string.Format("Err DeleteLogFile: {0}\r\n", this.Log.ErrMsg );
			}

			//Deert erase day of log file.
			if( this.Prc.SYSTEM_INFO.SysLogDelFlg > 0 ) {
				// Age-based deletion runs only when SysLogDelFlg is positive and uses
				// SysLogDelDays as the limit.
				if( !this.Log.DeleteLogFile( this.Prc.SYSTEM_INFO.SysLogDelDays ) ) {
					bRes = false;
					retErr += string.Format("Err DeleteLogFile: {0}", this.Log.ErrMsg );
				}
			}
			return bRes;
		}
	}
}
