/*
 * Round-trips clsConfigProcess settings through a temp folder made for each test instance. Values
 * written by saveConfig come back from loadConfig. A missing or malformed Config.xml makes
 * loadConfig return false with a message and keep its current config object. fixSpell renames a
 * wrongly cased system.xml and reports the missing Facility.xml.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class ConfigProcessTests : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits with no hyphens, so each test instance gets its own
        /// folder; the constructor creates it and Dispose deletes it recursively.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ConfigProcessTests_" + Guid.NewGuid().ToString("N"));

        public ConfigProcessTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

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
            // ErrMsg is the assertion's failure message, so a failed save shows its reason.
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

        [Theory]
        [InlineData(null)]
        [InlineData("<Config><WaveLength>abc</WaveLength></Config>")]
        public void LoadConfig_MissingOrBrokenFile_FalseWithErrMsg(string content)
        {
            // Null content writes no file, covering the missing case; the other case has a
            // non-numeric WaveLength.
            if (content != null) File.WriteAllText(Path.Combine(_dir, "Config.xml"), content);
            var p = new clsConfigProcess();
            clsConfig before = p.CONFIG_INFO;
            Assert.False(p.loadConfig(_dir));
            Assert.NotEqual("", p.ErrMsg);
            // Assert.Same compares references: a failed load must leave the very same config
            // object in place.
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
            // Only System.xml remains, so the lower-case file was renamed rather than copied.
            Assert.Equal(new[] { "System.xml" }, Directory.GetFiles(_dir).Select(Path.GetFileName).ToArray());
        }
    }
}
