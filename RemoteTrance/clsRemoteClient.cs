/*
 * Client side of the remote trace link. The constructor builds the ipc URI from a process name and
 * a marshal name. StartClient registers a client IpcChannel once per channel name and obtains a
 * proxy for clsFileInfo. On failure, FileInfo is null and ErrMsg holds the exception text.
 * CheckClientChannel reports whether both the proxy and the channel are present.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTranceObject;

namespace RemoteTrance
{
    /// <summary>
    /// Remote Trace クライアント: ipc://プロセス名/マーシャル名 の clsFileInfo を取得する
    /// </summary>
    public class clsRemoteClient
    {
        /// <summary>
        /// サーバーの共有オブジェクト (プロキシ)
        /// </summary>
        public clsFileInfo FileInfo { get; private set; } = null;

        /// <summary>
        /// 接続先 URI (ipc://プロセス名/マーシャル名)
        /// </summary>
        public string ProcessUri { get; private set; } = "";

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// Derived from the target process name, so clients for different servers register separate
        /// channels.
        /// </summary>
        private string _sChannelName = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sProcessName">サーバーのプロセス名</param>
        /// <param name="sMarshal">マーシャル名</param>
        public clsRemoteClient(string sProcessName, string sMarshal)
        {
            // サーバーチャンネルと同じプロセスに登録できるよう、接続先ごとに名前を分ける
            _sChannelName = "ipc_client_" + sProcessName;
            ProcessUri = "ipc://" + sProcessName + "/" + sMarshal;
        }

        /// <summary>
        /// クライアントチャンネルを登録し、サーバーのオブジェクトを取得する
        /// </summary>
        /// <returns>true : Success / false : Failure</returns>
        public bool StartClient()
        {
            // FileInfo and ErrMsg are reset first, so a failed retry never leaves the previous
            // proxy in place.
            bool bRetVal = false;
            ErrMsg = "";
            FileInfo = null;
            try
            {
                // 再接続では登録済みのチャンネルを使う
                if (ChannelServices.GetChannel(_sChannelName) == null)
                {
                    IDictionary dicProp = new Hashtable();
                    dicProp["name"] = _sChannelName;
                    // The second argument is ensureSecurity, turned off here.
                    ChannelServices.RegisterChannel(new IpcClientChannel(dicProp, null), false);
                }

                // プロキシの取得のみ (サーバーへの接続は呼び出し時)
                FileInfo = (clsFileInfo)Activator.GetObject(typeof(clsFileInfo), ProcessUri);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                // Any exception is caught and turned into ErrMsg, with a false return instead of a
                // throw.
                ErrMsg = "StartClient Err: " + ex.Message;
                FileInfo = null;
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// クライアントチャンネルが登録され、オブジェクトを持っているか
        /// </summary>
        /// <returns>true : Success / false : Failure</returns>
        public bool CheckClientChannel()
        {
            // A true result does not show that the server process is running, since only the proxy
            // and channel are checked.
            return (FileInfo != null) && (ChannelServices.GetChannel(_sChannelName) != null);
        }
    }
}
