using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Flounder;
using PointPickViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's plot pane (uclPlot) point-pick export and the Subtract_3 rule.
    /// </summary>
    public class PlotPaneTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "PlotPaneTests_" + Guid.NewGuid().ToString("N"));

        public PlotPaneTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        // ImgAverage .dat: rows q = 0.01 .. 0.10, I = base + row number
        private string WriteDat(string sName, double dBase, int iRows = 10)
        {
            string sFile = Path.Combine(m_sDir, sName);
            using (var sw = new StreamWriter(sFile))
            {
                sw.WriteLine("# Type: ImgAverage");
                sw.WriteLine("# 1st. Column: q [nm^-1]");
                sw.WriteLine("# Image: a.tif");
                for (int i = 1; i <= iRows; i++) sw.WriteLine((0.01 * i) + "\t" + (dBase + i) + "\t2");
            }
            return sFile;
        }

        private static object Call(object o, string sName, params object[] args)
        {
            return o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        private static T Field<T>(object o, string sName)
        {
            return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void DroppedDatFilesArePickedAndExportedAsPointPickData()
        {
            string[] arrFile = { WriteDat("s1.dat", 100), WriteDat("s2.dat", 200) };
            var fm = (fmMain)FormatterServices.GetUninitializedObject(typeof(fmMain));
            var plt = new uclPlot(fm);
            plt.Init(new clsSetup());
            plt.SetPlotMode(emPlotMode.Average, emSubtractType.None);

            // drop onto the file grid, then pick at 0.052 (nearest row q = 0.05)
            var data = new DataObject(DataFormats.FileDrop, arrFile);
            Call(plt, "dgvPlotFile_DragDrop", Field<DataGridView>(plt, "dgvPlotFile"), new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Field<TabControl>(plt, "tabPlot").SelectedIndex = 1;
            Field<NumericUpDown>(plt, "ntbExcVal").Value = 0.052m;
            Call(plt, "btnExPlot_Click", plt, EventArgs.Empty);
            Assert.True(Field<Button>(plt, "btnExOutput").Enabled);

            string sOut = Path.Combine(m_sDir, "pick.dat");
            string sErr = "";
            var header = (string[])Call(plt, "GetOutputHeaderLine", plt.PLOT_EX_AVE, "2024/01/01 10:00:00");
            var args = new object[] { sOut, header, plt.PLOT_EX_AVE, sErr };
            Assert.True((bool)Call(plt, "SaveOutputExData", args));

            string[] lines = File.ReadAllLines(sOut, System.Text.Encoding.GetEncoding("shift_jis"));
            Assert.Equal(new[] {
                "# Date: 2024/01/01 10:00:00",
                "# " + fm.AppName + " Version: " + fm.Version,
                "# Type: Point pick DATA",
                "# Output type: q [nm^-1]",
                "# Picking point: 0.0520000 (0.05)",
                "# File: [001] " + arrFile[0],
                "# File: [002] " + arrFile[1],
                "##",
                "# Number of DATA: 2",
                "# FileID\tI",
                "001\t105",
                "002\t205" }, lines);
        }

        [Theory]
        [InlineData(10, true)]    // I = S*Multi/T(Samp) - B*Multi/T(Back)
        [InlineData(9, false)]    // rows differ: nothing subtracted, reported by message
        public void Subtract3UsesTransmittanceOfSampleAndBackground(int iBackRows, bool bSame)
        {
            string sSample = WriteDat("smp.dat", 100);
            string sBack = WriteDat("back.dat", 10, iBackRows);
            var cond = new clsSubtractCondition3Info();
            cond.SetBackground(sBack, 2.0);

            var sub = new clsSubtract3Func(clsImgAggrPrj.emAbsBaseType.Verification, cond.Background.OutputType, 1.0);
            sub.Background = cond.Background.Clone();
            sub.TransmittanceBack = 0.5;
            Assert.True(sub.SubtractSample(sSample, 1.0, 3.0, 0.8));

            if (!bSame)
            {
                Assert.Equal("The number of data is different.", sub.ErrMsg);
                return;
            }
            // row 1: (101 * 3 / 0.8) - (11 * 2 / 0.5) = 378.75 - 44
            Assert.Equal(10, sub.Data.Length);
            Assert.Equal(334.75, sub.Data[0].Col2, 6);
        }
    }
}
