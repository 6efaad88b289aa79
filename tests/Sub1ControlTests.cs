/*
 * Drives Flounder's Sub_1 subtraction tab the way a user would, reaching the control's and
 * fmMain's private handlers and fields through reflection. It drops a background file and three
 * sample files onto the grids, edits their multipliers, builds the subtraction condition and runs
 * fmMain's Subtract_1 worker directly on the test thread. It then checks the values in the written
 * _sub.dat files and that a sample with a different row count is refused and recorded. It also
 * checks that a second control loaded from the same setup shows the saved settings. Each test gets
 * its own temp folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Flounder;
using PointPickViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's Sub_1 tab (uclSub1Control): entries -> fmMain's Subtract_1 run -> &lt;out&gt;/&lt;stem&gt;_sub.dat.
    /// </summary>
    public class Sub1ControlTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "Sub1ControlTests_" + Guid.NewGuid().ToString("N"));

        public Sub1ControlTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private static object Call(object o, string sName, params object[] args)
        {
            // Only non-public instance methods are searched; a misspelt name leaves GetMethod null
            // and fails with a NullReferenceException rather than an assertion.
            return o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        private static FieldInfo Fld(object o, string sName)
        {
            // Uses the same lookup rules as Call, but for fields; a wrong name returns null.
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private static T Field<T>(object o, string sName) { return (T)Fld(o, sName).GetValue(o); }

        // the user drops files onto one of the control's grids and edits a cell (as the grid's events run)
        private static void Drop(uclSub1Control ctl, string sGrid, params string[] arrFile)
        {
            var data = new DataObject(DataFormats.FileDrop, arrFile);
            // The grid goes in as sender, as it would from that grid's own DragDrop event.
            Call(ctl, "dgvFile_DragDrop", Field<DataGridView>(ctl, sGrid), new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        private static void Edit(uclSub1Control ctl, string sGrid, int iCol, int iRow, string sValue)
        {
            var dgv = Field<DataGridView>(ctl, sGrid);
            dgv[iCol, iRow].Value = sValue;
            // Setting Value in code does not raise CellEndEdit, so the handler is called by hand
            // to let the control take up the new value.
            Call(ctl, "dgvFile_CellEndEdit", dgv, new DataGridViewCellEventArgs(iCol, iRow));
        }

        [Fact]
        public void Sub1TabSubtractsBackgroundIntoSubDatAndRefusesOtherRowCounts()
        {
            string sBack = PlotPaneTests.WriteDat(m_sDir, "back.dat", 10);
            // s3 gets 9 rows against 10 for the others, which makes it the sample the run must
            // refuse.
            string[] arrSmp = { PlotPaneTests.WriteDat(m_sDir, "s1.dat", 100), PlotPaneTests.WriteDat(m_sDir, "s2.dat", 200), PlotPaneTests.WriteDat(m_sDir, "s3.dat", 300, 9) };
            string sOut = Directory.CreateDirectory(Path.Combine(m_sDir, "out")).FullName;

            // fmMain holding what the Sub_1 run uses; the control as fmMain_Init joins it
            var fm = (fmMain)FormatterServices.GetUninitializedObject(typeof(fmMain));
            var setup = new clsSetup();
            var plt = new uclPlot(fm);
            plt.Init(setup);
            plt.SetPlotMode(emPlotMode.Subtract, emSubtractType.Subtract_1);
            Fld(fm, "uclPlt").SetValue(fm, plt);
            Fld(fm, "CLS_SETUP").SetValue(fm, setup);
            Fld(fm, "m_arrAutoSubFile").SetValue(fm, new List<string>());
            Fld(fm, "m_arrAutoSubSampleErr").SetValue(fm, new List<string>());
            var ctl = new uclSub1Control();
            ctl.Init(fm, plt, setup, new clsLog(), false);
            ctl.Load();

            Field<TextBox>(ctl, "txtOutput").Text = sOut;
            // The calibration factor divides every result; it is the 4 in the expected values.
            Field<NumericUpDown>(ctl, "ntbSub1CalFactor").Value = 4;
            Drop(ctl, "dgSubBkFile", sBack);
            Drop(ctl, "dgSmplFile", arrSmp);
            // Column 4 holds the multiplier, 0.5 for the background and 2 for the first sample; s2
            // keeps its default, which the s2 result shows to be 1.
            Edit(ctl, "dgSubBkFile", 4, 0, "0.5");
            Edit(ctl, "dgSmplFile", 4, 0, "2");

            // the Subtract button without its two dialogs: the control's condition, then fmMain's Subtract_1 worker
            Call(ctl, "SetSubtractionData");
            // funcAutoSubtract1 reads its condition from this fmMain field, so the condition the
            // control just built is copied in.
            Fld(fm, "m_cAutoSubtract1Cond").SetValue(fm, Field<clsSubtractCondition1Info>(ctl, "m_cSubtraction"));
            // The worker is never run: it goes straight to funcAutoSubtract1, so the whole
            // subtraction happens on the test thread.
            var bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            Assert.True((bool)Call(fm, "funcAutoSubtract1", bw, new DoWorkEventArgs(null)));

            // row 1: s1 (101*2 - 11*0.5)/4, SE ((2*2)^2 + (2*0.5)^2)^(1/2)/4, s2 (201 - 11*0.5)/4; s3 (9 rows) refused and
            // listed for the message
            string[] arrRow = File.ReadAllLines(Path.Combine(sOut, "s1_sub.dat")).Where(s => char.IsDigit(s[0])).ToArray();
            Assert.Equal(10, arrRow.Length);
            // (101*2 - 11*0.5)/4 = (202 - 5.5)/4 = 49.125.
            Assert.Equal(49.125, double.Parse(arrRow[0].Split('\t')[1]), 6);
            // sqrt(4^2 + 1^2)/4 = sqrt(17)/4, about 1.0308.
            Assert.Equal(Math.Sqrt(17) / 4, double.Parse(arrRow[0].Split('\t')[2]), 6);
            arrRow = File.ReadAllLines(Path.Combine(sOut, "s2_sub.dat")).Where(s => char.IsDigit(s[0])).ToArray();
            Assert.Equal((201 - 11 * 0.5) / 4, double.Parse(arrRow[0].Split('\t')[1]), 6);
            Assert.False(File.Exists(Path.Combine(sOut, "s3_sub.dat")));
            // Only s3 is listed, so s1 and s2 passed the row-count check.
            Assert.Equal(new[] { arrSmp[2] }, Field<List<string>>(fm, "m_arrAutoSubSampleErr"));

            // the settings went to CONFIG_INFO (saved on close) and a fresh control restores them
            var ctl2 = new uclSub1Control();
            // The new control shares setup with the first, so whatever it shows must come from
            // CONFIG_INFO.
            ctl2.Init(fm, plt, setup, new clsLog(), false);
            ctl2.Load();
            Assert.Equal(sOut, Field<TextBox>(ctl2, "txtOutput").Text);
            Assert.Equal(4m, Field<NumericUpDown>(ctl2, "ntbSub1CalFactor").Value);
            Assert.Equal(sBack, Field<DataGridView>(ctl2, "dgSubBkFile")[2, 0].Value);
            Assert.Equal(0.5, setup.CLS_CONF_PRC.CONFIG_INFO.Sub1Background.Multi);
            // All three samples come back, the refused s3 included.
            Assert.Equal(3, Field<DataGridView>(ctl2, "dgSmplFile").Rows.Count);
            Assert.Equal(2.0, setup.CLS_CONF_PRC.CONFIG_INFO.Sub1Samples[0].Multi);
        }
    }
}
