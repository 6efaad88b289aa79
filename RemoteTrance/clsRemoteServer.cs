using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTranceObject;

namespace RemoteTrance
{
    /// <summary>
    /// Remote Trace サーバー: IpcChannel (ポート名 = プロセス名) に clsFileInfo をマーシャル名で公開する
    /// </summary>
    public class clsRemoteServer
    {
        /// <summary>
        /// 公開している共有オブジェクト (OnTrance で受信する)
        /// </summary>
        public clsFileInfo FileInfo { get; private set; } = null;

        /// <summary>
        /// チャンネルの URI (ipc://プロセス名)
        /// </summary>
        public string ProcessUri { get; private set; } = "";

        private IpcServerChannel _cChannel = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sProcessName">プロセス名 (ポート名)</param>
        /// <param name="sMarshal">マーシャル名</param>
        public clsRemoteServer(string sProcessName, string sMarshal)
        {
            // サーバーとクライアントを兼ねるプロセスのため、チャンネル名はサーバーごとに分ける
            _cChannel = new IpcServerChannel("ipc_server_" + sProcessName, sProcessName);
            ChannelServices.RegisterChannel(_cChannel, false);

            FileInfo = new clsFileInfo();
            RemotingServices.Marshal(FileInfo, sMarshal, typeof(clsFileInfo));

            ProcessUri = _cChannel.GetChannelUri();
        }

        /// <summary>
        /// コマンド名からコマンドを返す (不明な名前は -1)
        /// </summary>
        public emRemoteTraceCommand GetCommandToString(string sCommand)
        {
            emRemoteTraceCommand emRet = (emRemoteTraceCommand)(-1);
            if (Enum.IsDefined(typeof(emRemoteTraceCommand), sCommand))
            {
                emRet = (emRemoteTraceCommand)Enum.Parse(typeof(emRemoteTraceCommand), sCommand);
            }
            return emRet;
        }
    }
}
