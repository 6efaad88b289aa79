/*
 * Drives fmConf without showing it. Reflection points its private config path at a temp folder,
 * fills its controls and invokes the OK handler. System.xml is then read back and compared with
 * the settings held in memory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's system settings dialog (fmConf).
    /// </summary>
    public class DialogTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "DialogTests_" + Guid.NewGuid().ToString("N"));

        public DialogTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private static T Field<T>(object o, string sName)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null, and
            // the GetValue call then throws a NullReferenceException.
            return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // OK writes the edited system settings into the config and into System.xml
        [Fact]
        public void ConfSavesTheSystemSettings()
        {
            var conf = new clsConfigProcess();
            var fm = new fmConf(null, conf, null, new clsLog(false));
            // Redirects where the dialog saves, so System.xml lands in this test's temp folder.
            typeof(fmConf).GetField("m_sConfPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fm, m_sDir);
            Field<TextBox>(fm, "txtLogPath").Text = "mylog";
            Field<NumericUpDown>(fm, "ntbParallel").Value = 3;
            Field<NumericUpDown>(fm, "ntbAutoCycle").Value = 2000;
            Field<CheckBox>(fm, "ckbDebug").Checked = true;
            typeof(fmConf).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fm, new object[] { fm, EventArgs.Empty });

            var saved = new clsConfigProcess();
            Assert.True(saved.loadSystem(m_sDir), saved.ErrMsg);
            foreach (clsSystemSetting s in new[] { conf.SYSTEM_INFO, saved.SYSTEM_INFO })
            {
                // A checked Debug box is stored as the string "1"; the live SYSTEM_INFO and the
                // reloaded one must both match.
                Assert.Equal(new object[] { "mylog", 3, 2000, "1" }, new object[] { s.SysLogPath, s.MaxParallelism, s.AutoCycle, s.Debug });
            }
            fm.Dispose();
        }
    }
}
