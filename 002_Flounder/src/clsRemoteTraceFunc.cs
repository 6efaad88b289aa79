/*
 * Controls a separate trace server process and the remoting client that talks to it.
 * StartServerExe launches the server executable with a space-separated Key=Value argument line and
 * keeps its process id in ServerPid, asking the user first when one is already running.
 * StartClientChannel opens the client and remembers the process name and marshal that worked.
 * SendServer uses them to rebuild a dropped channel before passing a command, a file list and a
 * point to the server. Client-side failures come back as a false return, with details in ErrMsg
 * and ErrTrace.
 */
using System;
using System.Linq;
using System.Threading;
using clsImgAggrPrj;

using RemoteTrance;

namespace Flounder
{
    /// <summary>
    /// Remote Trace Common Function (Client)
    /// </summary>
    public class clsRemoteTraceFunc
    {
        #region Properties

        /// <summary>
        /// Remote Client
        /// </summary>
        public clsRemoteClient Client { get; private set; } = null;

        /// <summary>
        /// Server Proccess PID
        /// </summary>
        public int ServerPid { get; private set; } = -1;

        /// <summary>
        /// Error Messge
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// Error Trace
        /// </summary>
        public string ErrTrace { get; private set; } = "";

        #endregion

        #region Fields

        /// <summary>
        /// Set only by a successful StartClientChannel and reused by SendServer to reconnect; until
        /// then both are empty, so a reconnect would be tried with empty values.
        /// </summary>
        private string _sProcessName = "";
        private string _sMarshal = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public clsRemoteTraceFunc()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~clsRemoteTraceFunc()
        {
            // Only the reference is dropped here; no stop or close call is made on the client.
            if (Client != null)
            {
                Client = null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Start Client Channel
        /// </summary>
        /// <param name="sProcessName">Process Name</param>
        /// <param name="sMarshal">Marshal</param>
        /// <returns>true : Success / false : Failure</returns>
        public bool StartClientChannel(string sProcessName, string sMarshal)
        {
            bool bRetVal = false;
            // Any earlier client is dropped before the new one is built, so a failed start leaves
            // Client null rather than the old channel.
            if (Client != null)
            {
                Client = null;
            }

            Client = new clsRemoteClient(sProcessName, sMarshal);
            if (!Client.StartClient())
            {
                // The client's message is copied before the reference is cleared, since it can no
                // longer be read afterwards.
                ErrMsg = Client.ErrMsg;
                Client = null;
                bRetVal = false;
            }
            else
            {
                // Stored only on success, so a later reconnect in SendServer reuses the last
                // settings that worked.
                _sProcessName = sProcessName;
                _sMarshal = sMarshal;
                bRetVal = true;
            }

            return bRetVal;
        }

        private string GetStartServerCommand(bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            string sCommand = "";

            // Example: false, point (10,20), pid 1234, process P, marshal M, interval 500 and
            // debug on give "External=False Location=10,20 ParentPID=1234 Process=P Marshal=M
            // Interval=500 Debug=1".
            sCommand = "External=" + bExternal.ToString();
            sCommand = sCommand + " Location=" + pLocation.X.ToString() + "," + pLocation.Y.ToString();
            sCommand = sCommand + " ParentPID=" + iPid.ToString();
            sCommand = sCommand + " Process=" + sProcessName;
            sCommand = sCommand + " Marshal=" + sMarshal;

            sCommand = sCommand + " Interval=" + iInterval.ToString();

            // The Debug key is appended only when requested; otherwise it is left out entirely.
            if (bDebug) { sCommand = sCommand + " Debug=1"; }

            return sCommand;
        }

        private bool StartExe(string sStartExe, bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            bool bRetVal = false;

            string sCommand = GetStartServerCommand(bExternal, pLocation, iPid, sProcessName, sMarshal, iInterval, bDebug);

            string sStdOut = "";
            string sStdErr = "";

            // Up to ten launch attempts; the loop stops early at the first process that is still
            // alive one second after it starts.
            int iRetryCnt = 10, iTemp = 0;
            bool blnLoop = true;

            int iPidTemp = -1;

            ServerPid = -1;
            while (blnLoop)
            {
                // A failed launch only shows a message; the attempt still counts toward the ten
                // and the loop goes on.
                if (!clsCommonUtil.startProcess(sStartExe, sCommand, false, ref iPidTemp, ref sStdOut, ref sStdErr))
                {
                    string sMsg = string.Format("Err: {0} starting error. ---{1}", sStartExe, sStdErr);
                    clsCommonUtil.showMsg(sMsg, 0);
                }

                // ServerPid takes whatever id this attempt produced, so after ten failed attempts
                // it can still hold the last id rather than -1.
                ServerPid = iPidTemp;

                if (ServerPid >= 0)
                {
                    // The one-second wait lets a process that exits at once do so, so the liveness
                    // check below sees it gone and another attempt runs.
                    System.Threading.Thread.Sleep(1000);
                    if (clsCommonUtil.checkProcessByPid(ServerPid))   // when active
                    {
                        blnLoop = false;
                        bRetVal = true;
                    }
                }

                iTemp++;
                if (iTemp >= iRetryCnt) { blnLoop = false; }
            }

            return bRetVal;
        }

        /// <summary>
        /// Start Server Eexcute File
        /// </summary>
        /// <param name="sStartExe">Start Executable File</param>
        /// <param name="bExternal">Server Mode</param>
        /// <param name="pLocation">Server UI Locaion</param>
        /// <param name="iPid">Parent Pid</param>
        /// <param name="sProcessName">Process Name</param>
        /// <param name="sMarshal">Marshal</param>
        /// <param name="iInterval">Server Disply Interval</param>
        /// <param name="bDebug">Debug Mode</param>
        /// <returns>true : Success / false : Failure</returns>
        public bool StartServerExe(string sStartExe, bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            bool bRetVal = false;
            bool bStart = true;

            // A live server is not replaced silently: the user chooses to close and restart it,
            // and declining returns false with nothing started.
            if (CheckServerExe())
            {
                if (clsCommonUtil.showMsg("Do you want to restart it?", 3) == System.Windows.Forms.DialogResult.Yes)
                {
                    CloseServerExe();
                }
                else
                {
                    bStart = false;
                }
            }

            if (bStart)
            {
                bRetVal = StartExe(sStartExe, bExternal, pLocation, iPid, sProcessName, sMarshal, iInterval, bDebug);
            }

            return bRetVal;
        }

        /// <summary>
        /// Close Server Exe
        /// </summary>
        public void CloseServerExe()
        {
            // A pid whose process has already exited stays in ServerPid, but CheckServerExe then
            // reports false, so nothing is closed.
            if (CheckServerExe())
            {
                clsCommonUtil.closeProcess(ServerPid);
                ServerPid = -1;
            }
        }

        /// <summary>
        /// Check Server Exe
        /// </summary>
        /// <returns>true : Success / false : Failure</returns>
        public bool CheckServerExe()
        {
            bool bRetVal = false;

            // A negative id means no server was started or it was closed here, so no process
            // lookup is made.
            if (ServerPid >= 0)
            {
                bRetVal = clsCommonUtil.checkProcessByPid(ServerPid);
            }

            return bRetVal;
        }

        /// <summary>
        /// Check Client
        /// </summary>
        /// <returns>true : Success / false : Failure</returns>
        public bool CheckClient()
        {
            bool bRetVal = true;

            if (Client == null)
            {
                bRetVal = false;
            }
            else
            {
                // A client object can exist while its channel no longer works; that case also
                // counts as not connected.
                if (!Client.CheckClientChannel())
                {
                    bRetVal = false;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Send Server
        /// </summary>
        /// <param name="emCommand">Process Command</param>
        /// <param name="arrFile">File Array</param>
        /// <param name="dPoint">Point</param>
        /// <returns>true : Success / false : Failure</returns>
        private bool SendServer(emRemoteTraceCommand emCommand, string[] arrFile, double dPoint)
        {
            bool bRetVal = false;

            // Cleared first so the messages after a call describe only that call, including a
            // reconnect failure message set by StartClientChannel.
            ErrMsg = "";
            ErrTrace = "";

            // When Connection is Fail
            if (!CheckClient())
            {
                // The broken client is dropped and rebuilt with the remembered name and marshal;
                // if that fails Client stays null, the send below is skipped and false is
                // returned.
                Client = null;

                if (!StartClientChannel(_sProcessName, _sMarshal))
                {
                    bRetVal = false;
                }
            }

            // Communication With Server (RemotingTrace)
            if (Client != null)
            {
                try
                {
                    // The command travels as its integer value, together with the file array and
                    // the point.
                    Client.FileInfo.DataTrance(((int)emCommand), arrFile, dPoint);
                    bRetVal = true;
                }
                catch (Exception ex)
                {
                    // Exceptions from the remote call are turned into a false return, keeping the
                    // command name, message and stack trace.
                    ErrMsg = "sendServer Err: Cmd=" + emCommand.ToString() + " Msg=" + ex.Message;
                    ErrTrace = ex.StackTrace;
                    bRetVal = false;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Send To Data Command
        /// </summary>
        /// <param name="dPoint">Point</param>
        /// <param name="arrFile">File Array</param>
        /// <returns>true : Success / false : Failure</returns>
        public bool SendDataCommand(double dPoint, string[] arrFile)
        {
            // The file list is copied before sending; a null array makes ToArray throw
            // ArgumentNullException instead of reaching the server.
            bool bRetVal = SendServer(emRemoteTraceCommand.Data, arrFile.ToArray(), dPoint);

            return bRetVal;
        }

        /// <summary>
        /// Send To Command
        /// </summary>
        /// <param name="emCom">Process Command</param>
        /// <returns>true : Success / false : Failure</returns>
        public bool SendCommand(emRemoteTraceCommand emCom)
        {
            // Commands that carry no data send an empty file array and a point of zero.
            bool bRetVal = SendServer(emCom, new string[0], 0);

            return bRetVal;
        }

        #endregion
    }
}
