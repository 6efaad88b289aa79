using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's Ave tab from its start (FlounderFormFixture): Run (images -> one .dat per unit) and Autorun.
    /// Images: 64 x 48, a ring of radius 15 px around (30, 22) on a background of 10, times a scale; a .cal puts the
    /// beam centre there.
    /// </summary>
    public class FlounderAveragingJobsTests : IDisposable
    {
        private const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private const int W = 64, H = 48;
        private readonly FlounderFormFixture fx = new FlounderFormFixture();
        private string Data(string sName) { return Path.Combine(fx.Dir, sName); }

        public void Dispose() { fx.Dispose(); }

        private T Ctl<T>(string sName) { return fx.Get<T>(sName); }
        private static T Fld<T>(object o, string sName) { return (T)o.GetType().GetField(sName, BF).GetValue(o); }
        private static void Call(object o, string sName, params object[] args)
        {
            o.GetType().GetMethods(BF).First(m => m.Name == sName && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
        private clsSetup Setup { get { return fx.Get<clsSetup>("CLS_SETUP"); } }

        private string Image(string sFile, double dScale)
        {
            clsImgData img = AggregationTests.MakeRing(W, H, 30, 22, new double[] { 15 });
            img.arrData = img.arrData.Select(v => v * dScale).ToArray();
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllBytes(sFile, new clsPilatusTif(img).SetImgByteData());
            return sFile;
        }

        // rows x / I of a .dat
        private static double[] Col(string sDat, int iCol)
        {
            return File.ReadAllLines(sDat).Where(s => char.IsDigit(s[0])).Select(s => double.Parse(s.Split('\t')[iCol])).ToArray();
        }

        // Detector tab (PILATUS, custom 64 x 48, tif) and a .cal loaded on the Cal tab; the Ave tab with input / output
        private void AveTab(string sInput)
        {
            fx.SetDetector(W, H);

            var cConf = new clsConfigProcess();
            cConf.CALIBRATION_INFO = new clsCalibrationInfo { Center = new System.Drawing.PointF(30, 22), WaveLength = 1.5, Distance = 1000,
                FileType = "PILATUS", DetectorType = "PILATUS_CUSTOM", ImgExtension = ".tif", PixWidth = 0.172, PixHeight = 0.172, ImgWidth = W, ImgHeight = H };
            Assert.True(cConf.saveCalibration(Data("a.cal")));
            fx.Tab("tbpCalibration");
            fx.Files.Enqueue(Data("a.cal"));
            fx.Click("btnCalLoad");

            fx.Tab("tbpAveraging");
            Directory.CreateDirectory(sInput);
            Ctl<TextBox>("txtAveInputPath").Text = sInput;
            Ctl<TextBox>("txtAveOutputPath").Text = Directory.CreateDirectory(Data("out")).FullName;
            fx.Messages.Clear();
        }

        // Run with "All individual", "All averaged" (all), a range (s_0001, s_0002: individual and averaged as r12) and the
        // threshold 1500: the range's files come from fmFileList as full paths and are read where they are
        [Fact]
        public void AveRun_AllUnitsAndRangeWithThreshold_OneDatPerUnit()
        {
            AveTab(Data("in"));
            string[] arrImg = { Image(Data("in/s_0001.tif"), 1), Image(Data("in/s_0002.tif"), 2), Image(Data("in/s_0003.tif"), 3) };
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            Ctl<CheckBox>("ckbPrcAllAve").Checked = true;
            Ctl<TextBox>("txtPrcAllAve").Text = "all";
            fx.OnDialog = f =>
            {
                ListBox lst = Fld<ListBox>(f, "lstFile");
                lst.SetSelected(0, true);
                lst.SetSelected(1, true);
                Fld<Button>(f, "btnAdd").PerformClick();
                Fld<CheckBox>(f, "ckbIndiv").Checked = true;
                Fld<CheckBox>(f, "ckbAve").Checked = true;
                Fld<TextBox>(f, "txtName").Text = "r12";
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnAddRange");
            Ctl<CheckBox>("ckbAveThreshold").Checked = true;
            Ctl<NumericUpDown>("ntbAveThreshold").Value = 1500;

            fx.Click("btnAveRun");

            Assert.Equal("Are you ready?", fx.Messages.Single());
            string[] arrDat = Directory.GetFiles(Data("out")).Select(Path.GetFileName).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "all.dat", "r12.dat", "s_0001.dat", "s_0002.dat", "s_0003.dat" }, arrDat);
            Assert.Equal(arrImg.Take(2).Select(s => "# Image: " + s), File.ReadAllLines(Data("out/r12.dat")).Where(s => s.StartsWith("# Image: ")));
            Assert.Equal(20, Col(Data("out/all.dat"), 1)[0], 6);                     // (10 + 20 + 30) / 3
            Assert.Equal(15, Col(Data("out/r12.dat"), 1)[0], 6);                     // (10 + 20) / 2
            Assert.InRange(Col(Data("out/s_0002.dat"), 1).Max(), 1000, 1500);         // the ring's 2000 left out
        }

        // serial coordinates (MaxParallelism 1) with the pitch 1 / 2: every half-pixel radius is averaged, and the ring
        // (15 px at 1000 mm, 0.172 mm pixels, 1.5 A) peaks at its q
        [Fact]
        public void AveRun_SerialHalfPitch_RingAtItsQ()
        {
            AveTab(Data("in"));
            Image(Data("in/s_0001.tif"), 1);
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            Ctl<ComboBox>("cmbAveMulti").SelectedItem = "1 / 2";
            Setup.CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism = 1;

            fx.Click("btnAveRun");

            Assert.Equal("Are you ready?", fx.Messages.Single());
            double[] arrQ = Col(Data("out/s_0001.dat"), 0), arrI = Col(Data("out/s_0001.dat"), 1);
            Assert.Equal(4 * Math.PI * Math.Sin(Math.Atan(15 * 0.172 / 1000) / 2) / 0.15, arrQ[Array.IndexOf(arrI, arrI.Max())], 3);
        }

        // counter file normalisation with dark images: I = (I - dark) / ((I0 - dark I0) * 0.1 * 1); s_0003 has no counter entry
        private void Normalise()
        {
            File.WriteAllLines(Data("counts.csv"), new[] { "img,I0,I1,Time", "s_0001.tif,1000,800,1", "s_0002.tif,2000,1600,1", "d_0001.tif,10,5,1" });
            string sDark = Image(Data("dark/d_0001.tif"), 0.2);       // 2 off the ring
            Ctl<CheckBox>("ckbNormlize").Checked = true;
            Ctl<RadioButton>("rdbUseFile").Checked = true;
            Ctl<ComboBox>("cmbFacility").SelectedIndex = 0;
            fx.OnDialog = f =>
            {
                Call(f, "SetList", new[] { Data("counts.csv") }.AsEnumerable());
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnCounterFile");
            Ctl<ComboBox>("cmbAveCounterFile").SelectedIndex = 0;
            Ctl<ComboBox>("cmbNormCol").SelectedItem = "I0";
            Ctl<ComboBox>("cmbSubDark").SelectedIndex = 1;
            Ctl<RadioButton>("rdbUseDark").Checked = true;
            fx.OnDialog = f =>
            {
                Call(f, "SetPath", Data("dark"));
                Fld<ListBox>(f, "lstFile").SetSelected(0, true);
                Fld<Button>(f, "btnAdd").PerformClick();
                Fld<Button>(f, "btnOK").PerformClick();
            };
            DataGridView dgv = Ctl<DataGridView>("dgvCategory");
            fx.Call("dgvCategory_CellContentClick", dgv, new DataGridViewCellEventArgs(1, 0));
            Assert.Equal(new[] { sDark }, fx.Get<clsCategoryDataAll>("m_cCategoryData").DarkData.Files);
            dgv.Rows[0].Cells[3].Value = "01";
        }

        [Fact]
        public void AveRun_CounterFileAndDark_NormalisedAndImageWithoutCounterEntryListed()
        {
            AveTab(Data("in"));
            Image(Data("in/s_0001.tif"), 1);
            Image(Data("in/s_0002.tif"), 2);
            string sNoEntry = Image(Data("in/s_0003.tif"), 3);
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            Normalise();

            fx.Click("btnAveRun");

            Assert.Equal("Are you ready?", fx.Messages.Single());
            Assert.False(File.Exists(Data("out/s_0003.dat")));
            Assert.Equal(sNoEntry, Ctl<DataGridView>("dgvInfoItem").Rows.Cast<DataGridViewRow>().Single().Cells[1].Value);
            Assert.Equal((10 - 2) / (990 * 0.1), Col(Data("out/s_0001.dat"), 1)[0], 9);
            Assert.Equal((20 - 2) / (1990 * 0.1), Col(Data("out/s_0002.dat"), 1)[0], 9);
            Assert.Contains("# Counter file: " + Data("counts.csv"), File.ReadAllLines(Data("out/s_0001.dat")));
        }

        // an empty input folder: with counter file normalisation the run is refused (the counter check finds no image),
        // without it the run writes nothing
        [Theory]
        [InlineData(true, "- There is no data for the specified image in the counter file you selected. [ImageFile/CounterFile].")]
        [InlineData(false, "Are you ready?")]
        public void AveRun_EmptyInputFolder_NothingWritten(bool bNormalise, string sMsg)
        {
            AveTab(Data("empty"));
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            if (bNormalise) { Normalise(); }

            fx.Click("btnAveRun");

            Assert.Contains(sMsg, fx.Messages.Single());
            Assert.Empty(Directory.GetFiles(Data("out")));
        }

        // Autorun (btnAveAuto): fmAutorunSetting's mode, the confirmation, then each tmAuto cycle averages the images that came
        // in since; in the Pick modes the new .dat files go to PointPickViewer over RemoteTrance
        private void Autorun(bool bPick)
        {
            Setup.CLS_CONF_PRC.SYSTEM_INFO.AutoCycle = 200;
            fx.OnDialog = f =>
            {
                Fld<RadioButton>(f, "rdbAverage").Checked = true;
                Fld<CheckBox>(f, "ckbPick").Checked = bPick;
                Fld<TextBox>(f, "txtPoint").Text = "0.1";
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnAveAuto");
            Assert.StartsWith("Autorun-mode start with the following settings.", fx.Messages.Single());
            Assert.True(Setup.AUTORUN_ON);

            Image(Data("in/a_0001.tif"), 1);
            fx.Pump(() => File.Exists(Data("out/a_0001.dat")) && Ctl<Label>("lblAutoStatus").Text == "Waiting...");
            Assert.Equal(new[] { Data("in/a_0001.tif") }, Setup.AUTORUN_PRCED_FILE);

            fx.Messages.Clear();
            fx.Click("btnAveAuto");
            Assert.Equal("Autorun-mode stop?", fx.Messages.Single());
            Assert.False(Setup.AUTORUN_ON);
        }

        [Fact]
        public void Autorun_NoPickAverage_NewImageAveragedOnNextCycle()
        {
            AveTab(Data("in"));
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;

            Autorun(false);

            Assert.Equal(emAutorunMode.NoPickAverage, fx.Get<stAverageAutorunInfo>("m_stAutorunInfo").emMode);
            Assert.Equal(1, fx.Main.Background.Multi);       // kept from the dialog's (disabled) subtraction group
            Assert.Single(Directory.GetFiles(Data("out")));
        }

        // the dialog's sample counter No 2 of the Ave tab's two counter files: autorun's base sample for new images takes the
        // second file
        [Fact]
        public void Autorun_SampleCounterNo_BaseSampleTakesItsCounterFile()
        {
            AveTab(Data("in"));
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            Normalise();
            File.Copy(Data("counts.csv"), Data("c2.csv"));
            fx.OnDialog = f =>
            {
                Call(f, "SetList", new[] { Data("counts.csv"), Data("c2.csv") }.AsEnumerable());
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnCounterFile");
            fx.OnDialog = f =>
            {
                Fld<RadioButton>(f, "rdbAverage").Checked = true;
                Fld<ComboBox>(f, "cmbSampleNo").SelectedIndex = 1;
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnAveAuto");
            string sCounter = fx.Get<clsCategoryDataInfo>("m_cAutorunBaseSample").CounterFile;
            fx.Click("btnAveAuto");

            Assert.Equal(Data("c2.csv"), sCounter);
        }

        // PickAverage: the test runner's exe folder has no PointPickViewer.exe, so the viewer from the build output is started
        // through fmMain's clsRemoteTraceFunc as StartPointPickViewer starts it; autorun then finds it running and sends it
        // the new .dat (the URI label is filled on the first send that gets through)
        [Fact]
        public void Autorun_PickAverage_NewDatSentToPointPickViewer()
        {
            AveTab(Data("in"));
            Ctl<CheckBox>("ckbPrcAllIndiv").Checked = true;
            var cRemote = new clsRemoteTraceFunc();
            string sProcess = "PointPick_" + Guid.NewGuid().ToString("N").Substring(0, 5);
            string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "out", "PointPickViewer.exe");
            try
            {
                Assert.True(cRemote.StartServerExe(sExe, true, new System.Drawing.Point(20, 50), System.Diagnostics.Process.GetCurrentProcess().Id, sProcess, "message", 20, false));
                fx.Pump(() => cRemote.StartClientChannel(sProcess, "message"));
                fx.Set("m_cRemote", cRemote);

                Autorun(true);

                Assert.Equal(cRemote.Client.ProcessUri, Ctl<Label>("lblAutoUri").Text);
                Assert.Equal(new[] { Data("out/a_0001.dat") }, fx.Get<System.Collections.Generic.List<string>>("m_arrAutoSendFile"));
            }
            finally
            {
                cRemote.CloseServerExe();
                IChannel ch = ChannelServices.GetChannel("ipc_client_" + sProcess);
                if (ch != null) { ChannelServices.UnregisterChannel(ch); }
            }
        }
    }
}
