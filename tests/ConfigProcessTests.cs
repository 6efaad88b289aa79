using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class ConfigProcessTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ConfigProcessTests_" + Guid.NewGuid().ToString("N"));

        public ConfigProcessTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // Flounder's start (clsStartInfoFunc: FixSpell, LoadXmlConfig) on the shipped files, folder given
        // with '\' as fmMain hands it over
        [Fact]
        public void StartUp_ShippedFiles_FixSpellAndLoadAll()
        {
            foreach (string name in new[] { "System.xml", "Facility.xml", "Detector.xml", "Calibrant.xml", "Config.xml" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(_dir, name));
            }
            var start = new Flounder.clsStartInfoFunc(null, null, _dir + "\\", "test", false);
            typeof(Flounder.clsStartInfoFunc).GetProperty("Prc").SetValue(start, new clsConfigProcess());
            foreach (string step in new[] { "FixSpell", "LoadXmlConfig" })
            {
                object[] args = { "" };
                object ok = typeof(Flounder.clsStartInfoFunc).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(start, args);
                Assert.True((bool)ok, step + ": " + args[0]);
            }
            clsConfigProcess prc = start.Prc;
            Assert.Equal("CUSTOM", prc.getDetectorTypeId(prc.DETECTOR_INFO.FileType[0].DetectorType.Last().Id));
            Assert.Equal(487m, prc.getDetectorType("PILATUS_300K").Width);
            Assert.Equal(58.38, prc.CALIBRANT_INFO.Calibrant[0].D[0].Value);
            Assert.Single(prc.SYSTEM_INFO.PointPickViewerMenu);
            Assert.NotNull(prc.CONFIG_INFO.Normalize);
        }

        [Fact]
        public void SaveConfig_ThenLoad_GivesSameValues()
        {
            var p = new clsConfigProcess();
            p.CONFIG_INFO.FacilityId = "FAC01";
            p.CONFIG_INFO.Center = new PointF(243.5f, 310.25f);
            p.CONFIG_INFO.WaveLength = 1.5418;
            p.CONFIG_INFO.ImgHeight = 619;
            p.CONFIG_INFO.OutputType = (int)emOutputType.TwoTheta;
            p.CONFIG_INFO.Normalize.SampleThickness = 0.25;
            p.CONFIG_INFO.Sub3Samples.Add(new clsSubtractFile("s.dat", 2.5, 0.5));
            var range = new clsRangeSpecification { Id = "001", Process = 3 };
            range.RangeItem.Add(new clsFileItem { No = "000", FileName = "a.tif" });
            p.CONFIG_INFO.Range.Add(range);
            p.CONFIG_INFO.Air = null;   // reset group (closing): comes back as the default
            Assert.True(p.saveConfig(_dir), p.ErrMsg);

            var q = new clsConfigProcess();
            Assert.True(q.loadConfig(_dir), q.ErrMsg);
            clsConfig c = q.CONFIG_INFO;
            Assert.Equal("FAC01", c.FacilityId);
            Assert.Equal(new PointF(243.5f, 310.25f), c.Center);
            Assert.Equal(1.5418, c.WaveLength);
            Assert.Equal(619, c.ImgHeight);
            Assert.Equal((int)emOutputType.TwoTheta, c.OutputType);
            Assert.Equal(0.25, c.Normalize.SampleThickness);
            Assert.Equal(2.5, c.Sub3Samples[0].Conc);
            Assert.Equal(0.5, c.Sub3Samples[0].Multi);
            Assert.Equal("a.tif", c.Range[0].RangeItem[0].FileName);
            Assert.Equal("", c.Air.File);
        }

        [Fact]
        public void LoadCalibration_ThenSetConfCali_TakesGeometry()
        {
            string file = Path.Combine(_dir, "a.cal");
            var p = new clsConfigProcess();
            p.CALIBRATION_INFO.Center = new PointF(100.5f, 200f);
            p.CALIBRATION_INFO.Distance = 2000;
            p.CALIBRATION_INFO.DetectorType = "PILATUS_300K";
            Assert.True(p.saveCalibration(file), p.ErrMsg);

            var q = new clsConfigProcess();
            Assert.True(q.loadCalibration(file), q.ErrMsg);
            q.setConfCali();
            Assert.Equal(new PointF(100.5f, 200f), q.CONFIG_INFO.Center);
            Assert.Equal(2000, q.CONFIG_INFO.Distance);
            Assert.Equal("PILATUS_300K", q.CONFIG_INFO.DetectorType);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<Config><WaveLength>abc</WaveLength></Config>")]
        public void LoadConfig_MissingOrBrokenFile_FalseWithErrMsg(string content)
        {
            if (content != null) File.WriteAllText(Path.Combine(_dir, "Config.xml"), content);
            var p = new clsConfigProcess();
            clsConfig before = p.CONFIG_INFO;
            Assert.False(p.loadConfig(_dir));
            Assert.NotEqual("", p.ErrMsg);
            Assert.Same(before, p.CONFIG_INFO);
        }

        [Fact]
        public void FixSpell_RenamesCaseVariant_ReportsMissing()
        {
            File.WriteAllText(Path.Combine(_dir, "system.xml"), "<System />");
            var p = new clsConfigProcess();
            Assert.False(p.fixSpell(_dir));
            Assert.Contains("Facility.xml", p.ErrMsg);
            Assert.DoesNotContain("System.xml", p.ErrMsg);
            Assert.Equal(new[] { "System.xml" }, Directory.GetFiles(_dir).Select(Path.GetFileName).ToArray());
        }

        [Fact]
        public void OutputType_TextRoundTrip()
        {
            var p = new clsConfigProcess();
            Assert.Equal(8, p.CONFIG_OUTPUT_TYPE.Length);
            for (int i = 0; i < p.CONFIG_OUTPUT_TYPE.Length; i++)
            {
                string text = p.getOutputType((emOutputType)i);
                Assert.Equal(p.CONFIG_OUTPUT_TYPE[i], text);
                Assert.Equal((emOutputType)i, p.getOutputTypeToString(" " + text + " "));
            }
            Assert.Equal("Q [nm-1]", p.getOutputType(emOutputType.Q_nm));
            Assert.Equal("", p.getOutputType(emOutputType.None));
            Assert.Equal(emOutputType.UNKNOWN, p.getOutputTypeToString("Unkown"));
        }

        [Fact]
        public void LookUps_FacilityCounterDetector()
        {
            var p = new clsConfigProcess();
            var fac = new clsFacility { Id = "F1", Name = "BL-1", Split = "TAB" };
            fac.CounterFile.Add(new clsCounterFile { Id = "F1_I0", Name = "I0", Col = 2 });
            fac.CounterFile.Add(new clsCounterFile { Id = "F1_I1", Name = "I1", Col = 3 });
            p.FACILITY_INFO.Facility.Add(fac);
            var ft = new clsFileType { Id = "PIL" };
            ft.DetectorType.Add(new clsDetectorType { Id = "PIL_300K", Width = 487, Height = 619 });
            ft.DetectorType.Add(new clsDetectorType { Id = "PIL_CUSTOM" });
            p.DETECTOR_INFO.FileType.Add(ft);

            clsFacility f = null;
            Assert.True(p.getFacilityInfo("F1", emFacilitySearch.BY_FACILITY_ID, ref f));
            Assert.Same(fac, f);
            f = null;
            Assert.True(p.getFacilityInfo("BL-1", emFacilitySearch.Text, ref f));
            Assert.Same(fac, f);
            Assert.False(p.getFacilityInfo("BL-1", emFacilitySearch.ID, ref f));

            clsCounterFile c = null;
            Assert.True(p.getCounterFileInfo("F1_I1", emCounterFileSearch.Counter_No, ref c));
            Assert.Equal("I1", c.Name);
            Assert.True(p.getCounterFileInfo("I0", emCounterFileSearch.Text, ref c));
            Assert.Equal("F1_I0", c.Id);
            Assert.Equal("F1_I1", p.getCounterFileId("F1", "I1"));
            Assert.Equal("", p.getCounterFileId("F1", "I9"));
            string sSplit = "";
            char cSplit = ' ';
            Assert.True(p.getCountFileSplit(fac.Split, ref sSplit, ref cSplit));
            Assert.Equal('\t', cSplit);

            Assert.True(p.checkDetectorTypeCustom("PIL_CUSTOM"));
            Assert.False(p.checkDetectorTypeCustom("PIL_300K"));
            Assert.Equal(619m, p.getDetectorType("PIL_300K").Height);
            Assert.True(p.getPrcIndiv(3) && p.getPrcAverage(3) && !p.getPrcAverage(1));
        }
    }
}
