/*
 * The object a server publishes over .NET remoting. A client calling DataTrance through its proxy
 * runs the method in the server process. There it packs the command, file list and point into a
 * clsFileInfoEventArg and raises OnTrance for the server's subscribers.
 */
using System;

namespace RemoteTranceObject
{
    /// <summary>
    /// 共有オブジェクト (サーバーが公開し、クライアントはプロキシ経由で呼ぶ)
    /// </summary>
    public class clsFileInfo : MarshalByRefObject
    {
        /// <summary>
        /// Trace イベント引数 (コマンド, ファイルリスト, ポイント)
        /// </summary>
        [Serializable]
        public class clsFileInfoEventArg : EventArgs
        {
            /// <summary>
            /// Properties have private setters, so an argument's values are fixed once constructed.
            /// </summary>
            public clsFileInfoEventArg(int iCommand, string[] arrFile, double dPoint)
            {
                Command = iCommand;
                FileList = arrFile;
                Point = dPoint;
            }

            public int Command { get; private set; }
            public string[] FileList { get; private set; }
            public double Point { get; private set; }
        }

        public delegate void CallEventHandler(clsFileInfoEventArg e);

        /// <summary>
        /// サーバー側で受信を通知する
        /// </summary>
        public event CallEventHandler OnTrance;

        /// <summary>
        /// クライアントから呼ばれ、サーバーのプロセス内で OnTrance を発生させる
        /// </summary>
        public void DataTrance(int iCommand, string[] arrFile, double dPoint)
        {
            // Copying the event to a local avoids a race where the last handler unsubscribes
            // between the null check and the call.
            CallEventHandler handler = OnTrance;
            if (handler != null)
            {
                handler(new clsFileInfoEventArg(iCommand, arrFile, dPoint));
            }
        }

        /// <summary>
        /// リース期限なし (サーバーが生きている間は公開し続ける)
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Returning null gives the object an infinite lease, so remoting never disconnects it
            // for lease expiry.
            return null;
        }
    }
}
