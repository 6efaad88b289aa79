using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using PointPickViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's dialogs: progress (fmProgress), image file pick (fmFileList), system settings (fmConf),
    /// autorun settings (fmAutorunSetting).
    /// </summary>
    public class DialogTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "DialogTests_" + Guid.NewGuid().ToString("N"));

        public DialogTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private static T Field<T>(object o, string sName)
        {
            return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Click(Form fm, string sHandler)
        {
            fm.GetType().GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fm, new object[] { fm, EventArgs.Empty });
        }

        // the work runs with tagged progress; an exception ends in Abort with its message, e.Cancel in Cancel
        [Theory]
        [InlineData("ok", DialogResult.OK, "")]
        [InlineData("throw", DialogResult.Abort, "broken")]
        [InlineData("cancel", DialogResult.Cancel, "")]
        public void ProgressRunsTheWorkAndReportsItsEnd(string sCase, DialogResult drExpected, string sErr)
        {
            bool bRan = false;
            var fm = new fmProgress("", (s, e) =>
            {
                var bw = (BackgroundWorker)s;
                bw.ReportProgress(0, "<max>4\t<cap>Averaging...\t<vis>\t<percent>");
                bw.ReportProgress(9, "<cap>All Complete!\t<notvis>");
                bRan = true;
                if (sCase == "throw") throw new InvalidOperationException("broken");
                if (sCase == "cancel") e.Cancel = true;
            });
            Assert.Equal(drExpected, fm.ShowDialog());
            Assert.True(bRan);
            Assert.Equal(sErr, fm.ErrMsg);
            fm.Dispose();
        }

        // only the folder's files of the given extension are offered; OK hands back full paths and the range info
        [Fact]
        public void FileListOffersTheExtensionAndReturnsFullPaths()
        {
            foreach (string s in new[] { "img10.tif", "img2.tif", "note.txt" }) File.WriteAllText(Path.Combine(m_sDir, s), "");
            var fm = new fmFileList(null, emDatType.Average, Color.White, m_sDir, new[] { ".tif" }, false, false);
            fm.SetInitAverage(new List<string> { "001", "1", "" }, new List<string> { "img10.tif" },
                new List<stFileListInfo> { new stFileListInfo { Id = 0, File = "first" } });

            ListBox lstFile = Field<ListBox>(fm, "lstFile");
            Assert.Equal(new[] { "img2.tif", "img10.tif" }, lstFile.Items.Cast<string>());
            lstFile.SelectedIndex = 0;
            Click(fm, "btnAdd_Click");
            Field<CheckBox>(fm, "ckbAve").Checked = true;
            Field<TextBox>(fm, "txtName").Text = "second";
            Click(fm, "btnOK_Click");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            Assert.Equal(new[] { "img2.tif", "img10.tif" }.Select(s => Path.Combine(m_sDir, s)), fm.ARR_LIST_ENTRY);
            Assert.Equal(new[] { "001", "3", "second" }, fm.ARR_ENTRY_INFO);
            fm.Dispose();
        }

        // OK writes the edited system settings into the config and into System.xml
        [Fact]
        public void ConfSavesTheSystemSettings()
        {
            var conf = new clsConfigProcess();
            var fm = new fmConf(null, conf, null, new clsLog(false));
            typeof(fmConf).GetField("m_sConfPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fm, m_sDir);
            Field<TextBox>(fm, "txtLogPath").Text = "mylog";
            Field<NumericUpDown>(fm, "ntbParallel").Value = 3;
            Field<NumericUpDown>(fm, "ntbAutoCycle").Value = 2000;
            Field<CheckBox>(fm, "ckbDebug").Checked = true;
            Click(fm, "btnOK_Click");

            var saved = new clsConfigProcess();
            Assert.True(saved.loadSystem(m_sDir), saved.ErrMsg);
            foreach (clsSystemSetting s in new[] { conf.SYSTEM_INFO, saved.SYSTEM_INFO })
            {
                Assert.Equal(new object[] { "mylog", 3, 2000, "1" }, new object[] { s.SysLogPath, s.MaxParallelism, s.AutoCycle, s.Debug });
            }
            fm.Dispose();
        }

        // the autorun job reads the mode and an output folder with its separator; Cancel leaves the category data
        [Fact]
        public void AutorunSettingReturnsTheModeAndOutputFolder()
        {
            string sBack = Path.Combine(m_sDir, "back.dat");
            File.WriteAllText(sBack, "");
            var cat = new clsCategoryDataAll();
            var fm = new fmAutorunSetting(null, new clsSetup(), null, new stSetDetector(), emAutorunMode.None, cat,
                0.05, m_sDir, "", "", sBack, 1.0, emAbsBaseType.None, "", "", new string[0], "", "", "", false);
            Field<RadioButton>(fm, "rdbSubtract1").Checked = true;
            Field<CheckBox>(fm, "ckbPick").Checked = true;
            Field<TextBox>(fm, "txtBackgroundMulti").Text = "2.5";
            Click(fm, "btnOK_Click");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            Assert.Equal(emAutorunMode.PickSubtract1, fm.AutorunMode);
            Assert.Equal(m_sDir + Path.DirectorySeparatorChar, fm.OutputPath);
            Assert.Equal(new object[] { 0.05, sBack, 2.5 }, new object[] { fm.Point, fm.BackgroundFile, fm.BackgroundMulti });
            Assert.NotSame(cat, fm.CategoryData);
            fm.Dispose();
        }
    }
}
