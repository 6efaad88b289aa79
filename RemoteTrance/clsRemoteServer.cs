// PLACEHOLDER (to be written for real by its issue)
using System;

namespace RemoteTrance
{
    /// <summary>IPC server: registers an IpcChannel named sProcessName and publishes a clsFileInfo as sMarshal.</summary>
    public class clsRemoteServer
    {
        public clsRemoteServer(string sProcessName, string sMarshal) { }
        public RemoteTranceObject.clsFileInfo FileInfo { get; } = new RemoteTranceObject.clsFileInfo();
        public string ProcessUri { get; } = "";
        public emRemoteTraceCommand GetCommandToString(string sCommand) => (emRemoteTraceCommand)(-1); // PPV only
    }
}
