/*
 * Checks end to end that clsRemoteTraceFunc's commands reach a clsRemoteServer running in another
 * process. The test compiles a small receiver from SERVER_SRC with mcs in a fresh temp folder and
 * starts it through StartServerExe. It then opens the client channel under the same process and
 * channel names, and sends one data command and three plain commands. The receiver appends each
 * event as a line of command, point and file list, and the test compares those lines, in order,
 * with the expected ones.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RemoteTrance;
using Xunit;

namespace Tests
{
    public class RemoteTranceTests
    {
        // Receiving side as PointPickViewer's StartServer has it (fmMain.cs:450): a clsRemoteServer on
        // Process=/Marshal= from the start line; every event is written beside the exe, Exit ends it.
        const string SERVER_SRC = @"
using System; using System.IO; using System.Linq; using System.Threading; using RemoteTrance;
class Server {
    static void Main(string[] args) {
        Func<string, string> arg = k => args.Where(s => s.StartsWith(k + ""="")).Select(s => s.Substring(k.Length + 1)).FirstOrDefault();
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ""received.txt"");
        var done = new ManualResetEvent(false);
        var server = new clsRemoteServer(arg(""Process""), arg(""Marshal""));
        server.FileInfo.OnTrance += e => {
            File.AppendAllText(log, e.Command + ""|"" + e.Point.ToString(System.Globalization.CultureInfo.InvariantCulture) + ""|"" + string.Join("","", e.FileList) + ""\n"");
            if (e.Command == (int)emRemoteTraceCommand.Exit) done.Set();
        };
        done.WaitOne(60000);
    }
}";

        [Fact]
        public void RemoteTraceFunc_SendsCommandsToServerProcess()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Server.exe is compiled against RemoteTrance.dll and loads it from its own folder, so
            // the library is copied beside it.
            string lib = typeof(clsRemoteServer).Assembly.Location;
            File.Copy(lib, Path.Combine(dir, Path.GetFileName(lib)));
            File.WriteAllText(Path.Combine(dir, "Server.cs"), SERVER_SRC);
            var mcs = Process.Start(new ProcessStartInfo("mcs", "-out:Server.exe -r:RemoteTrance.dll Server.cs") { WorkingDirectory = dir, UseShellExecute = false });
            mcs.WaitForExit();
            // A nonzero exit code means the receiver did not compile, and nothing after this could
            // run.
            Assert.Equal(0, mcs.ExitCode);

            // as Flounder starts PointPickViewer (StartPointPickViewer in fmMain_Autorun.cs) and drives it (fmMain_Autorun.cs, fmMain_Buttons.cs)
            string process = "PointPick_" + Guid.NewGuid().ToString("N").Substring(0, 5);
            var remote = new Flounder.clsRemoteTraceFunc();
            Assert.True(remote.StartServerExe(Path.Combine(dir, "Server.exe"), true, new System.Drawing.Point(20, 50),
                Process.GetCurrentProcess().Id, process, "message", 20, false));
            Assert.True(remote.StartClientChannel(process, "message"));

            // the server may still be registering its channel
            bool bSent = false;
            // Up to 50 tries 200 ms apart, about 10 seconds, before the send counts as failed.
            for (int i = 0; i < 50 && !bSent; i++)
            {
                bSent = remote.SendDataCommand(1.5, new[] { "a.dat", "b.dat" });
                if (!bSent) Thread.Sleep(200);
            }
            Assert.True(bSent, remote.ErrMsg);
            Assert.True(remote.SendCommand(emRemoteTraceCommand.StartMonitoring), remote.ErrMsg);
            Assert.True(remote.SendCommand(emRemoteTraceCommand.QuitMonitoring), remote.ErrMsg);
            Assert.True(remote.SendCommand(emRemoteTraceCommand.DIRECT_EXIT), remote.ErrMsg);
            // DIRECT_EXIT arrives as Exit, which releases the receiver's wait; without it the
            // receiver would only stop after its 60 second timeout.
            Assert.True(Process.GetProcessById(remote.ServerPid).WaitForExit(10000));
            File.Delete(Path.Combine(Path.GetTempPath(), process));   // Mono's unix socket stays after exit

            // Flounder's names arrive as the ones PointPickViewer's ReceiveCommand switches on (fmMain_Events.cs)
            string[] arrExpect = {
                (int)emRemoteTraceCommand.CommandInputData + "|1.5|a.dat,b.dat",
                (int)emRemoteTraceCommand.CommandMonitorStart + "|0|",
                (int)emRemoteTraceCommand.CommandMonitorEnd + "|0|",
                (int)emRemoteTraceCommand.Exit + "|0|" };
            // Non-data commands arrive with point 0 and an empty file list, and the array
            // comparison also checks the order of arrival.
            Assert.Equal(arrExpect, File.ReadAllLines(Path.Combine(dir, "received.txt")));
            // This line is reached only when every assertion passed, so a failed run leaves its
            // temp folder behind.
            Directory.Delete(dir, true);
        }
    }
}
