/*
 * Drives the fixture's main form through the Detector, Mask and Calibration tabs by setting
 * controls and clicking its buttons, then checks the configuration, the picture box and the
 * controls. xUnit builds a new instance, and so a new fixture and temp folder, for each test, and
 * Dispose removes it. Each test first sets the detector with SetDetector, then writes a synthetic
 * image into the fixture folder and loads it with the tab's Draw button. File dialogs are answered
 * from the fixture's Files queue, and confirmations are read back from Messages.
 */
using System;
using System.Diagnostics;
using System.Drawing;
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
    /// Flounder's Detector, Mask and Cal tabs from its start (FlounderFormFixture), through the form's own buttons.
    /// </summary>
    public class FlounderSetupJobsTests : IDisposable
    {
        /// <summary>
        /// One size serves both the custom detector and the test image, so the image matches the
        /// detector that is set.
        /// </summary>
        private const int W = 120, H = 100;
        private readonly FlounderFormFixture fx = new FlounderFormFixture();
        private string Data(string sName) { return Path.Combine(fx.Dir, sName); }

        public void Dispose() { fx.Dispose(); }

        private T Ctl<T>(string sName) { return fx.Get<T>(sName); }
        /// <summary>
        /// Only non-public instance fields; used on the modal forms handed to OnDialog and on the
        /// form's user controls.
        /// </summary>
        private static T Fld<T>(object o, string sName) { return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        /// <summary>
        /// The configuration object that the Detector tab's Set button writes into.
        /// </summary>
        private clsConfig Config { get { return fx.Get<clsSetup>("CLS_SETUP").CLS_CONF_PRC.CONFIG_INFO; } }

        /// <summary>
        /// Writes the image as a PILATUS tif; the folder is created first so that names in
        /// subfolders work too.
        /// </summary>
        private static void WriteTif(string sFile, clsImgData img)
        {
            var tif = new clsPilatusTif(img) { Offset = 4096, DataByte = 4, DataType = emDataType.Long };
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllBytes(sFile, tif.SetImgByteData());
        }

        private static clsImgData Flat(int w, int h, double v)
        {
            // Pixel i gets v + i % 7, so for v = 10 the values cycle 10..16 (pixel 8 gives 11).
            // The uniformity test relies on this range.
            return new clsImgData { Width = w, Height = h, arrData = Enumerable.Range(0, w * h).Select(i => v + i % 7).ToArray() };
        }

        [Fact]
        public void DetectorSet_WritesDetectorToConfigAndTabs()
        {
            fx.Tab("tbpDetector");
            fx.Click("btnDetcSet");
            // With no detector name chosen, Set shows one message listing what is missing and
            // writes nothing, so FileType stays empty.
            Assert.Contains("- Please select the detector name.", fx.Messages.Single());
            Assert.Equal("", Config.FileType);
            fx.Messages.Clear();

            Assert.Equal(new[] { "Set as the initial value?" }, fx.SetDetector(W, H));

            // The sizes are cast to long because Assert.Equal on object arrays compares with
            // Equals, and an int 120 is not equal to a long 120.
            Assert.Equal(new object[] { "PILATUS", "PILATUS_CUSTOM", ".tif", (long)W, (long)H, 0.172 },
                new object[] { Config.FileType, Config.DetectorType, Config.ImgExtension, Config.ImgWidth, Config.ImgHeight, Config.PixWidth });
            Assert.Contains("120 x 100", Ctl<Label>("lblMskDetcModel").Text);
        }

        // Mask tab: detector, an image drawn with "Draw"
        private void DrawOnMaskTab()
        {
            fx.SetDetector(W, H);
            WriteTif(Data("img.tif"), Flat(W, H, 10));
            fx.Tab("tbpMask");
            Ctl<TextBox>("txtMskImgFile").Text = Data("img.tif");
            fx.Click("btnMskDraw");
            // The first image object's width proves that Draw loaded the file.
            Assert.Equal(W, fx.Get<clsSetup>("CLS_SETUP").CLS_IMG_OPE.ImageObjectList[0].Width);
        }

        // Mask tab "Drawing" (fmMain_mask.cs:148): a rectangle drawn in the editor is shown as mask after OK
        [Fact]
        public void MaskDrawing_RectangleFromEditorShownAsMask()
        {
            DrawOnMaskTab();
            fx.OnDialog = f =>
            {
                Fld<RadioButton>(f, "rdbRect").Checked = true;
                // The points are bitmap coordinates, which include a margin of 10, so the
                // rectangle covers image pixels (2,3) to (5,4).
                f.GetType().GetMethod("DrawDecision", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f, new object[] { new[] { new Point(10 + 2, 10 + 3), new Point(10 + 5, 10 + 4) } });   // bitmap, margin 10
                Fld<Button>(f, "btnOK").PerformClick();
            };
            fx.Click("btnMskPaint");

            // GetMaskData fills this H-row by W-column array through ref.
            int[][] arrMask = Enumerable.Range(0, H).Select(y => new int[W]).ToArray();
            string sErr = "";
            Assert.True(Ctl<uclPictBox>("uclPict").GetMaskData(ref arrMask, ref sErr), sErr);
            // An inclusive rectangle from x 2..5 and y 3..4 is 4 × 2 = 8 pixels. Row 3 from x = 1
            // to 6 therefore reads 0,1,1,1,1,0.
            Assert.Equal(8, arrMask.Sum(r => r.Sum()));
            Assert.Equal(new[] { 0, 1, 1, 1, 1, 0 }, arrMask[3].Skip(1).Take(6));
        }

        // Mask tab "Save" then "Uniformity" (fmMain_Workers.cs): Flounder opens its RemoteTrance server and starts
        // AzimuthalIntensityHistogram.exe from its exe folder; the test runner's exe folder has none, so the test starts the
        // stand-in from the build output with the arguments Flounder passes. Its Flounder_FilterSum answer goes through
        // clsFileInfo_OnTrance into ReceiveData (fmMain_RefineReceive.cs): threshold and mask file to the Ave tab.
        [Fact]
        public void MaskUniformity_ThresholdOfStandInReachesAveTab()
        {
            DrawOnMaskTab();
            // This path answers the save dialog.
            fx.Files.Enqueue(Data("img.mask"));
            fx.Click("btnMskSave");
            Assert.Equal(new[] { "Save Mask Data?", "Complete!" }, fx.Messages);
            Assert.Equal(Data("img.mask"), Ctl<TextBox>("txtMskMaskFile").Text);
            fx.Messages.Clear();

            fx.Click("btnMskUniformity");
            // The program is not in the runner's folder, so starting it fails with a message
            // naming it. The labels still hold what the form prepared.
            Assert.Contains("AzimuthalIntensityHistogram.exe", fx.Messages.Single());
            string sProcess = Ctl<Label>("lblMskProcessName").Text;
            string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "out", "AzimuthalIntensityHistogram.exe");
            // These are the arguments built from the labels the form filled: parent PID, process
            // name and marshal name, with Debug left empty.
            string sArg = string.Format("ParentPID={0} Process={1} Marshal={2} MaskFile=\"{3}\" Ext=.tif Debug=",
                Ctl<Label>("lblMskPid").Text, sProcess, Ctl<Label>("lblMskProcessMarshal").Text, Data("img.mask"));
            try
            {
                using (Process proc = Process.Start(new ProcessStartInfo(sExe, sArg) { UseShellExecute = false }))
                {
                    // Waits for both the exit and the reply, since the reply reaches the controls
                    // only through the form's message loop, which Pump runs.
                    fx.Pump(() => proc.HasExited && Ctl<TextBox>("txtAveMaskFile").Text.Length > 0);
                    Assert.Equal(0, proc.ExitCode);
                }
                Assert.Equal(Data("img.mask"), Ctl<TextBox>("txtAveMaskFile").Text);
                decimal dThreshold = Ctl<NumericUpDown>("ntbAveThreshold").Value;
                Assert.True(dThreshold > 16, dThreshold.ToString());   // above the image's 10..16
                Assert.Equal(dThreshold.ToString(), Ctl<Label>("lblMskThreshold").Text);
                Assert.True(Ctl<Label>("lblMskReflectUniformity").Visible);
            }
            finally
            {
                // Unregisters the IPC server channel named after the process and deletes the temp
                // file of the same name, so neither outlives this test.
                ChannelServices.UnregisterChannel(ChannelServices.GetChannel("ipc_server_" + sProcess));
                File.Delete(Path.Combine(Path.GetTempPath(), sProcess));
            }
        }

        // Cal tab: rings of AgBeh's first two d at λ = 1 Å, L = 300 mm, 0.172 mm pixels, centre (101.3, 78.6)
        private const int CW = 200, CH = 160;
        /// <summary>
        /// Radius in pixels of the ring with spacing d: 2θ = 2·asin(λ/2d) with λ = 1, then L·tan 2θ
        /// / pixel width. For d = 58.38 this gives 2θ ≈ 0.01713 rad, 5.139 mm and about 29.88 px.
        /// </summary>
        private static double R(double d) { return 300 * Math.Tan(2 * Math.Asin(1 / (2 * d))) / 0.172; }

        private void DrawCalibrant()
        {
            fx.SetDetector(CW, CH);
            // The rings are centred at (101.3, 78.6), while the controls below start at (104, 76),
            // so a refinement has an offset of about 3.8 px to remove.
            WriteTif(Data("agbeh.tif"), AggregationTests.MakeRing(CW, CH, 101.3, 78.6, new[] { R(58.38), R(29.19) }));
            fx.Tab("tbpCalibration");
            Ctl<TextBox>("txtCalImgFile").Text = Data("agbeh.tif");
            fx.Click("btnCalDraw");
            Ctl<ComboBox>("cmbCalibrant").SelectedIndex = 0;
            Ctl<NumericUpDown>("ntbCenterX").Value = 104;
            Ctl<NumericUpDown>("ntbCenterY").Value = 76;
            Ctl<NumericUpDown>("ntbWaveLength").Value = 1;
            Ctl<NumericUpDown>("ntbDistance").Value = 300;
        }

        // Cal tab: Draw, calibrant chosen (its d list), "Display" draws the rings where the calibrant puts them
        [Fact]
        public void CalDrawAndRingOverlay_RingsAtCalibrantRadii()
        {
            DrawCalibrant();
            // Calibrant 0 fills ten d controls, the first being 58.38.
            Assert.Equal(58.38m, fx.Get<NumericUpDown[]>("myD_Values")[0].Value);
            Assert.Equal(10, fx.Get<NumericUpDown[]>("myD_Values").Length);
            Assert.True(Ctl<CheckBox>("ckbRefDisplay").Enabled);
            Ctl<CheckBox>("ckbRefDisplay").Checked = true;

            var arrRing = Ctl<uclPictBox>("uclPict").ARR_RANGERING;
            Assert.Equal(10, arrRing.Count);
            // The overlay radii must agree with R to 3 decimals, which ties the form's ring
            // geometry to the formula above.
            Assert.Equal(R(58.38), arrRing[0].dRadius, 3);
            Assert.Equal(R(29.19), arrRing[1].dRadius, 3);
            Assert.Empty(fx.Messages);
        }

        // Cal tab "Start" (bwRefCalibration -> RefCalibrationParam) from a shifted centre, then the history row "Set"
        [Fact]
        public void CalRefineThenHistorySet_CentreFoundAndTakenIntoConfig()
        {
            DrawCalibrant();
            Ctl<CheckBox>("ckbRefBC").Checked = true;
            fx.Click("btnRefine");

            Assert.Equal("Run refinement?", fx.Messages.Single());
            var pCentre = new PointF((float)Ctl<NumericUpDown>("ntbCenterX").Value, (float)Ctl<NumericUpDown>("ntbCenterY").Value);
            // The refined centre must lie within 0.5 px of the true one.
            Assert.InRange(clsSettingUtil.getDistance2Point(pCentre, new PointF(101.3f, 78.6f)), 0, 0.5);
            DataGridView dgv = Ctl<DataGridView>("dgvCalParamHistory");
            Assert.Equal(1, dgv.Rows.Count);

            // X is moved away first, so the history row's Set has to bring it back.
            Ctl<NumericUpDown>("ntbCenterX").Value = 50;
            dgv.Rows[0].Selected = true;
            fx.Click("btnParamSet");
            // Both the configuration and the control take the refined X.
            Assert.Equal(pCentre.X, Config.Center.X, 3);
            Assert.Equal(pCentre.X, (double)Ctl<NumericUpDown>("ntbCenterX").Value, 3);
        }

        // Cal tab "Save" writes the .cal, "File" loads it back into the controls
        [Fact]
        public void CalSaveThenLoad_SettingsComeBack()
        {
            DrawCalibrant();
            // The same path is queued twice: once for the save dialog and once for the load
            // dialog.
            fx.Files.Enqueue(Data("a.cal"));
            fx.Click("btnCalSave");
            Assert.Equal(new[] { "Save Calibration File?", "Complete!" }, fx.Messages);

            Ctl<NumericUpDown>("ntbCenterX").Value = 50;
            // Values are changed after saving, so only loading can restore them; Y was never
            // changed and checks that it is kept.
            Ctl<NumericUpDown>("ntbDistance").Value = 900;
            fx.Files.Enqueue(Data("a.cal"));
            fx.Click("btnCalLoad");

            Assert.Equal(new[] { 104m, 76m, 300m }, new[] { Ctl<NumericUpDown>("ntbCenterX").Value, Ctl<NumericUpDown>("ntbCenterY").Value, Ctl<NumericUpDown>("ntbDistance").Value });
            Assert.Equal(Data("a.cal"), Ctl<TextBox>("txtCalLoadFile").Text);
        }

        [Fact]
        public void CalLoad_FileThatDoesNotLoad_ErrorAndSettingsKept()
        {
            DrawCalibrant();
            // The file exists but is not a calibration file, so loading fails with one error
            // message and the centre keeps its 104.
            File.WriteAllText(Data("bad.cal"), "not a calibration");
            fx.Files.Enqueue(Data("bad.cal"));
            fx.Click("btnCalLoad");

            Assert.StartsWith("Err LoadCalibrationFile: ", fx.Messages.Single());
            Assert.Equal(104m, Ctl<NumericUpDown>("ntbCenterX").Value);
        }
    }
}
