// PLACEHOLDER (to be written for real by its issue)
using System;

namespace RemoteTranceObject
{
    public class clsFileInfo : MarshalByRefObject
    {
        public class clsFileInfoEventArg : EventArgs
        {
            public clsFileInfoEventArg(int iCommand, string[] arrFile, double dPoint) { Command = iCommand; FileList = arrFile; Point = dPoint; }
            public int Command { get; private set; }      // PPV fmMain.8.cs:563
            public string[] FileList { get; private set; } // PPV fmMain.8.cs:567,570
            public double Point { get; private set; }      // PPV fmMain.8.cs:566,570
        }
        public delegate void CallEventHandler(clsFileInfoEventArg e);
        public event CallEventHandler OnTrance;
        // client -> server; raises OnTrance in the server process
        public void DataTrance(int iCommand, string[] arrFile, double dPoint) { OnTrance?.Invoke(new clsFileInfoEventArg(iCommand, arrFile, dPoint)); }
        public override object InitializeLifetimeService() => null;
    }
}
