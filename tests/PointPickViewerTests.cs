extern alias PPV;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Windows.Forms;
using Xunit;
using PPV::PointPickViewer;

namespace Tests
{
    /// <summary>
    /// PointPickViewer's jobs through its own code: loading .dat files, picking, outputs, 3D plot, dialogs, menus.
    /// </summary>
    public class PointPickViewerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder.
        /// </summary>
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "ppvtest_" + Guid.NewGuid().ToString("N"));

        public PointPickViewerTests() { Directory.CreateDirectory(m_sDir); }
        /// <summary>
        /// Any failure to delete the folder is swallowed, so cleanup never fails a test.
        /// </summary>
        public void Dispose() { try { Directory.Delete(m_sDir, true); } catch (Exception) { } }

        /// <summary>Flounder subtract output: Q 0.10..0.48 step 0.02, I = 10*Q + k, T_sample 0.5+0.1k.</summary>
        private string WriteDat(string sName, int k, string sType = "Subtract")
        {
            var sb = new StringBuilder();
            if (sType.Length > 0)
            {
                sb.Append("# Type: " + sType + "\n# X axis OutputType: Q [nm-1]\n# 1st. Column: Q [nm-1]\n# T_sample: " + (0.5 + 0.1 * k) + "\n##\n");
            }
            else
            {
                sb.Append("# 1st. Column: Q [nm-1]\n");
            }
            for (int i = 0; i < 20; i++)
            {
                double q = 0.1 + 0.02 * i;
                sb.Append(q.ToString("0.00") + (sType.Length > 0 ? "\t" : "   ") + (10 * q + k).ToString("0.000") + "\t0.1\n");
            }
            string sPath = Path.Combine(m_sDir, sName);
            File.WriteAllText(sPath, sb.ToString());
            return sPath;
        }

        private static object Get(object o, string sName)
        {
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static object Call(object o, string sName, params object[] args)
        {
            return o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        private static void WaitFor(Func<bool> cond)
        {
            // Polls for up to 60 seconds, pumping messages every 20 ms so work on the form's
            // thread, such as Invoke calls and timers, can run. The final assert fails the test on
            // timeout instead of letting it carry on.
            DateTime tEnd = DateTime.Now.AddSeconds(60);
            while (!cond() && DateTime.Now < tEnd) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(cond());
        }

        /// <summary>Runs act while modal dialogs (message boxes) are closed as they open; returns how many were.</summary>
        private static int Dismissing(Action act)
        {
            // The WinForms timer ticks on the UI thread, including inside the message loop a modal
            // form runs, so each tick closes every open modal form and counts it. ToArray copies
            // the list first because closing changes Application.OpenForms. The timer is stopped
            // and disposed even if act throws.
            int iCount = 0;
            var tm = new Timer { Interval = 200 };
            tm.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { iCount++; f.Close(); }
            };
            tm.Start();
            try { act(); } finally { tm.Stop(); tm.Dispose(); }
            return iCount;
        }

        /// <summary>fmMain with the files dropped on its list (the drag-drop job).</summary>
        private fmMain OpenWithFiles(params string[] arrFile)
        {
            // Built with no command-line arguments; the drop handler then gets the form as sender
            // and a FileDrop DataObject listing the files.
            var fm = new fmMain(new string[0]);
            var data = new DataObject(DataFormats.FileDrop, arrFile);
            Call(fm, "dgvFileList_DragDrop", fm, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            var th = (clsThreadFunc)Get(fm, "_cThread");
            // Returns only once loading has finished and every dropped file has become a plot, so
            // callers can pick at once.
            WaitFor(() => !th.OnPrc_PreparePlot && th.PlotCount == arrFile.Length);
            return fm;
        }

        private static void SetPoint(fmMain fm, decimal dPoint)
        {
            ((NumericUpDown)Get(fm, "ntbPoint")).Value = dPoint;
            // Sets the point box first, then runs the Set button's handler as a click would.
            Call(fm, "btnSetCondition_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void LoadDat_ThreeReadersFillPlotData_OtherExtensionRefused()
        {
            // The loader is used without a form: the files are handed in, preparing is started,
            // and the test waits for it to end.
            var th = new clsThreadFunc(null, false);
            string sTxt = Path.Combine(m_sDir, "c.txt");
            File.WriteAllText(sTxt, "0.1\t1\n");
            // a.dat, b.dat and c.dat are the Subtract, ImgAverage and header-less layouts; c.txt
            // is a fourth path with another extension.
            th.ReceiveData(new[] { WriteDat("a.dat", 1), WriteDat("b.dat", 2, "ImgAverage"), WriteDat("c.dat", 3, ""), sTxt });
            th.BeginPrc_PreparePlot();
            WaitFor(() => !th.OnPrc_PreparePlot);

            clsPlotData[] arr = th.PlotDatas;
            // Ids are 1, 2, 3 in the given order and only three plots exist, so the .txt file
            // produced none.
            Assert.Equal(new[] { 1, 2, 3 }, arr.Select(d => d.Id));
            Assert.All(arr, d => Assert.True(d.PlotFlg));
            Assert.All(arr, d => Assert.Equal(20, d.arrData.Length));
            Assert.Equal(Path.Combine(m_sDir, "a.dat"), arr[0].FileName);
            Assert.Equal(clsImgAggrPrj.emOutputType.Q_nm, arr[0].OutputType);
            // a.dat was written with k = 1, so its T_sample is 0.5 + 0.1 = 0.6. c.dat has no
            // header, so its transmittance stays 0, but its row 1 (Q 0.12) still reads I = 1.2 + 3
            // = 4.2 from the space-separated line.
            Assert.Equal(0.6, arr[0].Transmittance, 6);
            Assert.Equal(10 * 0.12 + 3, arr[2].arrData[1].Col2, 6);
            Assert.Equal(0, arr[2].Transmittance);
        }

        // started to watch a folder (External=True ... MonitorPath= Extension=), a point set, then StartMonitoring sent as
        // Flounder's clsRemoteTraceFunc sends it: each tmDraw cycle (Interval=1: every second) loads the folder's .dat
        // files, picks and charts them; a file copied in later comes in on a later cycle
        [Fact]
        public void Monitoring_FolderFilesLoadedPickedAndChartedEachCycle()
        {
            // A random process name keeps this run's IPC channel names and the temp file of that
            // name apart from any other run.
            string sProcess = "PointPick_" + Guid.NewGuid().ToString("N").Substring(0, 5);
            WriteDat("s_1.dat", 1);
            WriteDat("s_2.dat", 2);
            WriteDat("s_3.dat", 3);
            var remote = new Flounder.clsRemoteTraceFunc();
            using (var fm = new fmMain(new[] { "External=True", "Process=" + sProcess, "Marshal=message", "MonitorPath=" + m_sDir, "Extension=dat", "Interval=1" }))
            {
                try
                {
                    // The picking point 0.2 is set before monitoring starts, so each cycle picks
                    // at Q 0.20.
                    SetPoint(fm, 0.2m);
                    Assert.True(remote.StartClientChannel(sProcess, "message"), remote.ErrMsg);
                    // the server answers on the form's thread (Invoke), so the command goes from another one
                    bool? bSent = null;
                    new System.Threading.Thread(() => bSent = remote.SendCommand(RemoteTrance.emRemoteTraceCommand.StartMonitoring)).Start();
                    // WaitFor pumps messages meanwhile, which lets the form's thread run the
                    // server's Invoke so the send can return.
                    WaitFor(() => bSent.HasValue);
                    Assert.True(bSent.Value, remote.ErrMsg);

                    var th = (clsThreadFunc)Get(fm, "_cThread");
                    dynamic cht = Get(fm, "chtPointPick");
                    // Charted(n) holds when loading is idle, n plots exist and the first chart
                    // series has n points.
                    Func<int, bool> Charted = n => !th.OnPrc_PreparePlot && th.PlotCount == n && (int)cht.Series.Count > 0 && (int)cht.Series[0].Points.Count == n;
                    WaitFor(() => Charted(3));
                    // At Q 0.20 the files with k = 1, 2 and 3 give 10 x 0.2 + k = 3, 4 and 5.
                    Assert.Equal(new[] { 3.0, 4.0, 5.0 }, ((clsPlotPointData)Get(fm, "m_cPointData")).arrData.Select(p => Math.Round(p.Data.Col2, 6)));

                    // Written after the first cycle has charted three files, this file has to be
                    // picked up by a later cycle as the fourth plot.
                    WriteDat("s_4.dat", 4);
                    WaitFor(() => Charted(4));
                    Assert.Equal(Path.Combine(m_sDir, "s_4.dat"), th.PlotDatas[3].FileName);
                }
                finally
                {
                    // no cycle left running when the form goes
                    ((Timer)Get(fm, "tmDraw")).Stop();
                    // The draw timer is stopped and loading has ended, so no cycle is left
                    // touching the form. Both IPC channels for this process name are then
                    // unregistered so later tests can register channels again, and the temp file
                    // named after the process is removed.
                    WaitFor(() => !((clsThreadFunc)Get(fm, "_cThread")).OnPrc_PreparePlot);
                    ChannelServices.UnregisterChannel(ChannelServices.GetChannel("ipc_server_" + sProcess));
                    ChannelServices.UnregisterChannel(ChannelServices.GetChannel("ipc_client_" + sProcess));
                    File.Delete(Path.Combine(Path.GetTempPath(), sProcess));
                }
            }
        }

        [Fact]
        public void Set_PicksNearestCol1_AllAndRange()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1), WriteDat("b.dat", 2), WriteDat("c.dat", 3)))
            {
                // 0.305 lies between rows Q 0.30 and 0.32 and is nearer 0.30, so every file is
                // picked there, with I = 3 + k = 4, 5 and 6.
                SetPoint(fm, 0.305m);
                var pd = (clsPlotPointData)Get(fm, "m_cPointData");
                Assert.Equal(new[] { 0.30, 0.30, 0.30 }, pd.arrData.Select(p => Math.Round(p.Data.Col1, 6)));
                Assert.Equal(new[] { 4.0, 5.0, 6.0 }, pd.arrData.Select(p => Math.Round(p.Data.Col2, 6)));

                ((RadioButton)Get(fm, "rdbDisplayRange")).Checked = true;
                ((NumericUpDown)Get(fm, "nudDisplayStart")).Value = 2;
                ((NumericUpDown)Get(fm, "nudDisplayLast")).Value = 3;
                SetPoint(fm, 0.1m);
                var range = (stIntRange)Get(fm, "m_stMainLimitRangeIndex");
                Assert.Equal(1, range.Min);
                Assert.Equal(2, range.Max);
                Assert.Equal(2.0, Math.Round(((clsPlotPointData)Get(fm, "m_cPointData")).arrData[0].Data.Col2, 6));
            }
        }

        [Fact]
        public void Set_ZeroPoint_IsRefused()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1)))
            {
                // Setting 0 brings up exactly one dialog, and both the stored point and the picked
                // data stay in their empty state.
                Assert.Equal(1, Dismissing(() => SetPoint(fm, 0m)));
                Assert.Equal(0.0, (double)Get(fm, "m_dPoint"));
                Assert.Empty(((clsPlotPointData)Get(fm, "m_cPointData")).arrData);
            }
        }

        [Fact]
        public void Output_PointDataAndAllData_FileFormats()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1), WriteDat("b.dat", 2)))
            {
                SetPoint(fm, 0.2m);
                var pd = (clsPlotPointData)Get(fm, "m_cPointData");
                string sErr = "";
                string sPoint = Path.Combine(m_sDir, "point.out");
                // The header is built with a fixed date so the written lines are predictable.
                var args = new object[] { sPoint, Call(fm, "GetOutputHeaderLine", pd, "2024/01/01 00:00:00"), pd, sErr };
                Assert.True((bool)Call(fm, "SaveOutputData", args));
                string[] arrPoint = File.ReadAllLines(sPoint, Encoding.GetEncoding("shift_jis"));
                Assert.Contains("# Type: Point pick DATA", arrPoint);
                Assert.Contains("# File: [0002] " + Path.Combine(m_sDir, "b.dat"), arrPoint);
                Assert.Equal(new[] { "# Number of DATA: 2", "# FileID\tI\tTransmittance", "0001\t3\t0.60000", "0002\t4\t0.70000" }, arrPoint.Skip(arrPoint.Length - 4));

                string sAll = Path.Combine(m_sDir, "all.out");
                // The 3D output is given every loaded plot rather than the picked points.
                args = new object[] { sAll, Call(fm, "GetOutput3dHeaderLine", pd, "2024/01/01 00:00:00"), ((clsThreadFunc)Get(fm, "_cThread")).PlotDatas, sErr };
                Assert.True((bool)Call(fm, "SaveOutput3dData", args));
                string[] arrAll = File.ReadAllLines(sAll, Encoding.GetEncoding("shift_jis"));
                Assert.Contains("# Type: Point pick 3D data", arrAll);
                // The column header line names Q and then each file id. It is preceded by the row
                // count and followed by all 20 rows to the end of the file, the first being Q 0.1
                // with I 2 and 3 for k = 1 and 2.
                int iHead = Array.IndexOf(arrAll, "# Q [nm-1]\t0001\t0002");
                Assert.Equal("# Number of DATA: 20", arrAll[iHead - 1]);
                Assert.Equal("0.1\t2\t3", arrAll[iHead + 1]);
                Assert.Equal(20, arrAll.Length - iHead - 1);
            }
        }

        [Fact]
        public void RowSelectAndChartClick_SelectTheFile()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1), WriteDat("b.dat", 2), WriteDat("c.dat", 3)))
            {
                SetPoint(fm, 0.2m);
                // Entering row 2 (zero-based) selects the third file, c.dat.
                Call(fm, "dgvFileList_RowEnter", null, new DataGridViewCellEventArgs(0, 2));
                Assert.Equal(2, (int)Get(fm, "m_iSelectIndex"));
                Assert.Contains("c.dat", ((Label)Get(fm, "lblFile")).Text);

                // the point of b.dat: X = its Id 2, Y = its I at the picking point, 10 * 0.2 + 2
                dynamic cht = Get(fm, "chtPointPick");
                // Axis values are turned into pixel positions so the synthetic click lands on that
                // point; selecting it sets index 1, one less than the file's Id.
                int x = (int)cht.ChartAreas[0].AxisX.ValueToPixelPosition(2);
                int y = (int)cht.ChartAreas[0].AxisY.ValueToPixelPosition(4);
                Call(fm, "chtPointPick_MouseClick", (object)cht, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                Assert.Equal(1, (int)Get(fm, "m_iSelectIndex"));
                Assert.Contains("b.dat", ((Label)Get(fm, "lblFile")).Text);
            }
        }

        [Fact]
        public void Plot3d_SavesSurfaceImage()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1), WriteDat("b.dat", 2), WriteDat("c.dat", 3)))
            {
                SetPoint(fm, 0.2m);
                // The 3D data is set before the plot thread is started.
                Call(fm, "Set3dData");
                // the module is in <test output>/py; the program adds <exe folder>/py (the runner's)
                Environment.SetEnvironmentVariable("PYTHONPATH", Path.Combine(Path.GetDirectoryName(typeof(fmMain).Assembly.Location), "py"));
                var py = (clsPythonFunc)Get(fm, "_cPython");
                string sImage = Path.Combine(m_sDir, "plot.png");
                // The plot runs on its own thread. The test waits for that thread to end and then
                // requires the image to be larger than 1000 bytes, which an empty file would not
                // reach.
                py.BeginPrc_ShowPlot("Q [nm-1]", "Data range", "I", false, 1, sImage);
                var thPlot = (System.Threading.Thread)Get(py, "ShowPlotThread");
                WaitFor(() => !thPlot.IsAlive);
                Assert.True(new FileInfo(sImage).Length > 1000);
            }
        }

        [Fact]
        public void LogAndClear_ToggleThePaneAndEmptyIt()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1)))
            {
                // The first click makes the form narrower and the second brings back the exact
                // width. Loading the file has already written to the log, which the clear handler
                // then empties.
                int iWidth = fm.Width;
                Call(fm, "btnLog_Click", null, EventArgs.Empty);
                Assert.True(fm.Width < iWidth);
                Call(fm, "btnLog_Click", null, EventArgs.Empty);
                Assert.Equal(iWidth, fm.Width);
                Assert.NotEmpty(((TextBox)Get(fm, "txtLog")).Text);
                Call(fm, "btnLogClear_Click", null, EventArgs.Empty);
                Assert.Empty(((TextBox)Get(fm, "txtLog")).Text);
            }
        }

        [Fact]
        public void ConfigMenuEntry_StartsItsProgram()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1)))
            {
                // This System.xml defines one custom menu entry running /bin/echo with argument x;
                // loadSystem is given the folder with a trailing separator.
                File.WriteAllText(Path.Combine(m_sDir, "System.xml"), "<System><PointPickViewerMenu><MenuName>Tools</MenuName><CustomFunc><Menu>Echo</Menu><Exe>/bin/echo</Exe><Args>x</Args></CustomFunc></PointPickViewerMenu></System>");
                var conf = new clsImgAggrPrj.clsConfigProcess();
                Assert.True(conf.loadSystem(m_sDir + Path.DirectorySeparatorChar));
                // The loaded configuration replaces the form's own before the menu is rebuilt, so
                // the first menu item is that entry.
                fm.GetType().GetField("CLS_CONFPRC", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fm, conf);
                Call(fm, "InitControlMenu");
                ToolStripMenuItem item = ((ToolStripMenuItem[])Get(fm, "MenuItem"))[0];
                Assert.Equal("Echo", item.Text);
                Call(fm, "MenuItem_Click", item, EventArgs.Empty);
                // A positive Pid shows a process was started for the entry, so /bin/echo must
                // exist on the machine running the test.
                Assert.True(((clsProcessStartInfo[])Get(fm, "m_arrMenuItem"))[0].Pid > 0);
            }
        }

        [Fact]
        public void Close_WithPickedData_AsksToSave()
        {
            using (fmMain fm = OpenWithFiles(WriteDat("a.dat", 1)))
            {
                SetPoint(fm, 0.2m);
                // Closing with picked data shows exactly one dialog; once Dismissing closes it,
                // the form still ends up disposed.
                Assert.Equal(1, Dismissing(fm.Close));
                Assert.True(fm.IsDisposed);
            }
        }
    }
}
