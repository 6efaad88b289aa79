// PLACEHOLDER (to be written for real by its issue)
using System;

namespace RemoteTrance
{
    /// <summary>IPC client: connects to ipc://sProcessName/sMarshal.</summary>
    public class clsRemoteClient
    {
        public clsRemoteClient(string sProcessName, string sMarshal) { }
        public bool StartClient() => false;
        public bool CheckClientChannel() => false;
        public string ErrMsg { get; } = "";
        public RemoteTranceObject.clsFileInfo FileInfo { get; }
        public string ProcessUri { get; } = "";
    }
}
