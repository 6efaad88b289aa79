using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's Sub_2 and Sub_3 tabs and its menus from its start (FlounderFormFixture), through the form's own code.
    /// Data: one counter file (dark 100/50, air 1100/850, back 1100/550, s1 1100/450 for I0/I1), so
    /// T(back) = (500/1000)/(800/1000) = 0.625 and T(s1) = 0.5.
    /// </summary>
    public class FlounderSubtractJobsTests : IDisposable
    {
        private const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private readonly FlounderFormFixture fx = new FlounderFormFixture();
        private string Data(string sName) { return Path.Combine(fx.Dir, sName); }
        private string Out { get { return Directory.CreateDirectory(Data("out")).FullName; } }

        public void Dispose() { fx.Dispose(); }

        private T Ctl<T>(string sName) { return fx.Get<T>(sName); }
        private static T Fld<T>(object o, string sName) { return (T)o.GetType().GetField(sName, BF).GetValue(o); }
        private static object Call(object o, string sName, params object[] args)
        {
            return o.GetType().GetMethods(BF).First(m => m.Name == sName && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
        private clsConfigProcess Conf { get { return fx.Get<clsSetup>("CLS_SETUP").CLS_CONF_PRC; } }

        // the shipped facility: .csv, image name in column 1, I0/I1/Time in 2/3/4
        private string Counter(params string[] arrSample)
        {
            string sFile = Data("counts.csv");
            File.WriteAllLines(sFile, new[] { "img,I0,I1,Time", "dark.tif,100,50,1", "air.tif,1100,850,1", "back.tif,1100,550,1" }
                .Concat(arrSample.Select(s => s + ".tif,1100,450,1")));
            File.WriteAllText(Data("dark.tif"), "");
            return sFile;
        }

        // .dat as Flounder's averaging writes it (clsOutputAveraging), I = dBase + ring, SE 2; normalised by the counter
        // file (sCounter) it has the "# Counter file:" and "# Ch:" lines, else neither
        private string Dat(string sName, double dBase, double dI1, string sCounter)
        {
            var cOut = new clsOutputAveraging(emOutputDataType.ImgAverage, "FLOUNDER", "1.0.35", false)
            {
                OutputType = emOutputType.Q_nm, Wavelength = 1, Distance = 1000, PixWidth = 0.172, ProcessUnit = emProcessUnit.Individual,
            };
            cOut.SetFile(new[] { Data(sName + ".tif") });
            if (sCounter != null)
            {
                cOut.Facility = Conf.FACILITY_INFO.Facility[0];
                cOut.Normlize = true;
                cOut.CounterFile = sCounter;
                var ch = new clsCounterCh(null);
                ch.SetCh("I0", 1100);
                ch.SetCh("I1", dI1);
                ch.SetCh("Time", 1);
                cOut.SetChCount(null, ch);
            }
            var res = new clsResultData();
            res.AddrangeAggrData(Enumerable.Range(1, 10).Select(i => new clsAggregateData { Distance = i, Average = dBase + i, StdDev = 2, Count = 1 }).ToArray());
            cOut.SetData(res);
            cOut.SetOutputFile(fx.Dir, sName);
            Assert.True(cOut.OutputData(), cOut.ErrMsg);
            return cOut.OutputFileName;
        }

        private static double[] Intensity(string sFile)
        {
            return File.ReadAllLines(sFile).Where(s => char.IsDigit(s[0])).Select(s => double.Parse(s.Split('\t')[1])).ToArray();
        }

        private static void ClickIn(Control ctl, string sButton)
        {
            Fld<Button>(ctl, sButton).PerformClick();
            Application.DoEvents();
        }

        // Detector set (custom 64 x 48, tif), then on the Sub tab: output folder, facility, I0/I1, the counter file
        // ("CounterFile entry" dialog), the Dark row's image ("Entry" dialog) and counter No, the .dat files by "Browse"
        private T EnterSub<T>(string sPage, string sField, string sCounter, string[] arrBrowse, string[] arrDat) where T : Control
        {
            fx.SetDetector(64, 48);
            fx.Tab(sPage);
            T ctl = Ctl<T>(sField);

            Fld<TextBox>(ctl, "txtOutput").Text = Out;
            Fld<ComboBox>(ctl, "cmbFacility").SelectedIndex = 0;
            Fld<ComboBox>(ctl, "cmbColI0").SelectedItem = "I0";
            Fld<ComboBox>(ctl, "cmbColI1").SelectedItem = "I1";
            fx.OnDialog = f =>
            {
                Call(f, "SetList", new List<string> { sCounter });
                Fld<Button>(f, "btnOK").PerformClick();
            };
            ClickIn(ctl, "btnCounterFile");

            DataGridView dgv = Fld<DataGridView>(ctl, "dgvCategory");
            fx.OnDialog = f =>
            {
                Call(f, "SetPath", fx.Dir);
                Fld<ListBox>(f, "lstFile").SelectedItem = "dark.tif";
                Fld<Button>(f, "btnAdd").PerformClick();
                Fld<Button>(f, "btnOK").PerformClick();
            };
            Call(ctl, "dgvCategory_CellContentClick", dgv, new DataGridViewCellEventArgs(1, 0));
            dgv[3, 0].Value = "01";

            for (int i = 0; i < arrBrowse.Length; i++)
            {
                fx.Files.Enqueue(arrDat[i]);
                ClickIn(ctl, arrBrowse[i]);
            }
            fx.Messages.Clear();
            return ctl;
        }

        // rows (Air, Back, ...) of the category grid whose counter No the user picks
        private static void CounterNo(Control ctl, params int[] arrRow)
        {
            foreach (int i in arrRow) Fld<DataGridView>(ctl, "dgvCategory")[3, i].Value = "01";
            Application.DoEvents();
        }

        private string[] Plotted()
        {
            return Ctl<uclPlot>("uclPlt").PLOT_MAIN_SUB.Params.Select(p => p.FileName).ToArray();
        }

        // Sub_2 "Subtract": I = S/T(s1) - Phi*B/T(back), Phi = Factor 1
        [Fact]
        public void Sub2_SubtractsSampleByTransmittanceIntoSubDatAndPlots()
        {
            string sCounter = Counter("s1");
            var ctl = EnterSub<uclSub2Control>("tbpSubtract2", "uclSub2", sCounter,
                new[] { "btnAirFileBrowse", "btnBackgroundFileBrowse", "btnSampleFileBrowse" },
                new[] { Dat("air", 5, 850, sCounter), Dat("back", 20, 550, sCounter), Dat("s1", 100, 450, sCounter) });
            Fld<RadioButton>(ctl, "rdbUseFactor").Checked = true;
            Fld<NumericUpDown>(ctl, "ntbFactor").Value = 1;
            ClickIn(ctl, "btnSubtract");

            Assert.Equal(new[] { "Do you want to start the Subtraction process?" }, fx.Messages);
            string sSub = Path.Combine(Out, "s1_sub.dat");
            Assert.Equal(Enumerable.Range(1, 10).Select(i => (100 + i) / 0.5 - (20 + i) / 0.625), Intensity(sSub), new DoubleTolerance());
            Assert.Equal(new[] { sSub }, Plotted());
        }

        // Sub_3 "Subtract" of several samples: I = S/T(s) - B/T(back); the transmittances come from the .dat's
        // "# Ch:" lines, or, for .dat files averaged without a counter file, from the counter Nos picked for the
        // Air and Background rows and the samples' counter file
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Sub3_SubtractsSamplesByTransmittanceIntoSubDatAndPlots(bool bCounterInDat)
        {
            string sCounter = Counter("s1", "s2");
            string sDatCounter = bCounterInDat ? sCounter : null;
            var ctl = EnterSub<uclSub3Control>("tbpSubtract3", "uclSub3", sCounter,
                new[] { "btnAirFileBrowse", "btnBackgroundBrowse" }, new[] { Dat("air", 5, 850, sDatCounter), Dat("back", 20, 550, sDatCounter) });
            string[] arrSample = { Dat("s1", 100, 450, sDatCounter), Dat("s2", 200, 450, sDatCounter) };
            if (!bCounterInDat)
            {
                CounterNo(ctl, 1, 3);
                Fld<ComboBox>(ctl, "cmbSampleCounter").SelectedIndex = 0;
            }
            Call(ctl, "dgvSample_DragDrop", Fld<DataGridView>(ctl, "dgvSample"), new DragEventArgs(new DataObject(DataFormats.FileDrop, arrSample), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            ClickIn(ctl, "btnSubtract");

            Assert.Equal(new[] { "Do you want to start the Subtraction process?" }, fx.Messages);
            string[] arrSub = { Path.Combine(Out, "s1_sub.dat"), Path.Combine(Out, "s2_sub.dat") };
            Assert.Equal(Enumerable.Range(1, 10).Select(i => (200 + i) / 0.5 - (20 + i) / 0.625), Intensity(arrSub[1]), new DoubleTolerance());
            Assert.Equal(arrSub, Plotted());
        }

        // a sample whose image is not in the counter file is not subtracted and is listed in the information panel
        [Fact]
        public void Sub3_SampleMissingFromCounterFile_NotSubtractedAndListed()
        {
            string sCounter = Counter("s1");
            var ctl = EnterSub<uclSub3Control>("tbpSubtract3", "uclSub3", sCounter,
                new[] { "btnAirFileBrowse", "btnBackgroundBrowse" }, new[] { Dat("air", 5, 850, null), Dat("back", 20, 550, null) });
            CounterNo(ctl, 1, 3);
            Fld<ComboBox>(ctl, "cmbSampleCounter").SelectedIndex = 0;
            string[] arrSample = { Dat("s1", 100, 450, null), Dat("s2", 200, 450, null) };
            Call(ctl, "dgvSample_DragDrop", Fld<DataGridView>(ctl, "dgvSample"), new DragEventArgs(new DataObject(DataFormats.FileDrop, arrSample), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            ClickIn(ctl, "btnSubtract");

            Assert.True(File.Exists(Path.Combine(Out, "s1_sub.dat")));
            Assert.False(File.Exists(Path.Combine(Out, "s2_sub.dat")));
            Assert.Equal(emInformationMode.CounterFile, fx.Get<emInformationMode>("m_emInformation"));
            Assert.Equal(new object[] { Data("s2.tif") }, Ctl<DataGridView>("dgvInfoItem").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
        }

        // .dat files averaged without a counter file and no counter No picked for Air and Background: refused
        [Theory]
        [InlineData("tbpSubtract2", "uclSub2", "btnBackgroundFileBrowse")]
        [InlineData("tbpSubtract3", "uclSub3", "btnBackgroundBrowse")]
        public void SubtractWithoutCounterOfAirAndBackground_Refused(string sPage, string sField, string sBackBrowse)
        {
            string sCounter = Counter("s1");
            Control ctl = sField == "uclSub2"
                ? (Control)EnterSub<uclSub2Control>(sPage, sField, sCounter, new[] { "btnAirFileBrowse", sBackBrowse }, new[] { Dat("air", 5, 850, null), Dat("back", 20, 550, null) })
                : EnterSub<uclSub3Control>(sPage, sField, sCounter, new[] { "btnAirFileBrowse", sBackBrowse }, new[] { Dat("air", 5, 850, null), Dat("back", 20, 550, null) });
            ClickIn(ctl, "btnSubtract");

            string sMsg = fx.Messages.Single();
            Assert.Contains("- Please select the Counter No.[Air].", sMsg);
            Assert.Contains("- Please select the Counter No.[Back].", sMsg);
            Assert.Empty(Directory.GetFiles(Out));
        }

        // the programs Flounder starts from its exe folder (here the test runner's, which has none): the start fails
        // with a message naming the program
        [Fact]
        public void ProgramMenu_ProgramMissing_MessageNamesIt()
        {
            Ctl<ToolStripMenuItem>("AnalysisToolToolStripMenuItem").PerformClick();
            Assert.EndsWith("[" + Path.Combine(Application.StartupPath, "AnalysisTool.exe") + "]", fx.Messages.Single());
        }

        // Tools entry from System.xml's CustomFunc: its program starts with {loc.x} {loc.y} as the form's position,
        // and the expanded arguments are kept in the system settings
        [Fact]
        public void ToolsEntryStartsItsProgramWithFormPosition()
        {
            string sScript = Data("tool.sh");
            File.WriteAllText(sScript, "echo \"$@\" > \"" + Data("args.txt") + "\"\n");
            clsCustomFunc cFunc = Conf.SYSTEM_INFO.CustomFunc[0];
            cFunc.Exe = "/bin/sh";
            cFunc.Args = sScript + " {loc.x} {loc.y}";

            ToolStripMenuItem item = fx.Get<ToolStripMenuItem[]>("toolsMenuItem")[0];
            Assert.Equal("Echo", item.Text);
            item.PerformClick();

            fx.Pump(() => File.Exists(Data("args.txt")) && File.ReadAllText(Data("args.txt")).Length > 0);
            string sPos = fx.Main.Location.X + " " + fx.Main.Location.Y;
            Assert.Equal(sPos, File.ReadAllText(Data("args.txt")).Trim());
            Assert.Equal(" " + sScript + " " + sPos, cFunc.Args);
        }

        // File > Close saves the configuration beside the exe (here the test runner's; put back after): with
        // PreviousSetting off it is reset, with it on and "Yes" to the question it is kept
        [Theory]
        [InlineData(0, "")]
        [InlineData(1, "PILATUS")]
        public void CloseSavesConfiguration(int iPrevious, string sFileType)
        {
            string sConfig = Path.Combine(Application.StartupPath, "Config.xml");
            string sBefore = File.Exists(sConfig) ? File.ReadAllText(sConfig) : null;    // other jobs save there too
            Conf.CONFIG_INFO.FileType = "PILATUS";
            Conf.SYSTEM_INFO.PreviousSetting = iPrevious;
            try
            {
                Ctl<ToolStripMenuItem>("closeToolStripMenuItem").PerformClick();

                Assert.Equal(iPrevious > 0 ? new[] { "Do you want to save the previous settings?" } : new string[0], fx.Messages);
                Assert.True(fx.Main.IsDisposed);
                var saved = new clsConfigProcess();
                Assert.True(saved.loadConfig(Application.StartupPath), saved.ErrMsg);
                Assert.Equal(sFileType, saved.CONFIG_INFO.FileType);
            }
            finally
            {
                if (sBefore == null) File.Delete(sConfig); else File.WriteAllText(sConfig, sBefore);
            }
        }

        private class DoubleTolerance : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
            public int GetHashCode(double d) { return 0; }
        }
    }
}
