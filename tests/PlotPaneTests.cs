/*
 * Exercises the plot pane on a shown form. Three generated .dat files are dropped on its file grid
 * through the private drop handler. One row's check box is then clicked off and on with a real
 * mouse click, and the chart series and plot flags are checked after each click. Finally a value
 * is picked on the second tab, and the pick is written through the private export method and
 * compared line by line. The pane is built on a main form created without its constructors.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Flounder;
using PointPickViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's plot pane (uclPlot): files dropped on its grid, ticked off and on, picked and exported.
    /// </summary>
    public class PlotPaneTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder, removed with its files by Dispose.
        /// </summary>
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "PlotPaneTests_" + Guid.NewGuid().ToString("N"));

        public PlotPaneTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        // ImgAverage .dat in sDir: rows q = 0.01 .. , I = base + row number, SE 2 (also Sub_1's input)
        internal static string WriteDat(string sDir, string sName, double dBase, int iRows = 10)
        {
            // Writes three header lines, then rows i = 1..iRows of q = 0.01 i, I = dBase + i and
            // 2, separated by tabs; with dBase 100, row 5 is q 0.05, I 105.
            string sFile = Path.Combine(sDir, sName);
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
            // Reads a private field declared on the runtime type; the cast throws if the field
            // holds another type, and a wrong name fails on null.
            return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // a real mouse click on a grid cell (xdotool on the test's X display), the form's messages run meanwhile
        private static void ClickCell(DataGridView dgv, int iCol, int iRow)
        {
            // GetCellDisplayRectangle gives the cell's visible area in grid client coordinates,
            // and its centre is turned into screen coordinates for xdotool, so the form must be
            // shown with the cell on screen.
            Rectangle rc = dgv.GetCellDisplayRectangle(iCol, iRow, false);
            Point pt = dgv.PointToScreen(new Point(rc.X + rc.Width / 2, rc.Y + rc.Height / 2));
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", "mousemove " + pt.X + " " + pt.Y + " click 1") { UseShellExecute = false }))
            {
                // Messages are pumped while xdotool runs so the form stays responsive. Afterwards
                // about half a second more (50 x 10 ms) lets the click's events and the handlers
                // they trigger run before the caller asserts.
                while (!p.HasExited) { Application.DoEvents(); Thread.Sleep(10); }
            }
            for (int i = 0; i < 50; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        [Fact]
        public void DroppedDatFilesTickedOffAndOnArePickedAndExportedAsPointPickData()
        {
            string[] arrFile = { WriteDat(m_sDir, "s1.dat", 100), WriteDat(m_sDir, "s2.dat", 200), WriteDat(m_sDir, "s3.dat", 300) };
            // The pane gets a main form whose constructors never ran; its AppName and Version are
            // still read later to build the expected header.
            var fm = (fmMain)FormatterServices.GetUninitializedObject(typeof(fmMain));
            var plt = new uclPlot(fm);
            plt.Init(new clsSetup());
            plt.SetPlotMode(emPlotMode.Average, emSubtractType.None);

            // The pane sits on a visible form placed at the screen origin, so the real mouse click
            // can land on the grid.
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(1000, 700) };
            plt.Dock = DockStyle.Fill;
            form.Controls.Add(plt);
            form.Show();
            Application.DoEvents();

            // drop onto the file grid; s2's check box clicked off, then on again: its line goes and comes back
            var data = new DataObject(DataFormats.FileDrop, arrFile);
            DataGridView dgv = Field<DataGridView>(plt, "dgvPlotFile");
            // Calling the drop handler directly with a FileDrop DataObject takes the place of
            // dragging the three files, and each file becomes a chart series.
            Call(plt, "dgvPlotFile_DragDrop", dgv, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            var cht = Field<System.Windows.Forms.DataVisualization.Charting.Chart>(plt, "chtMain");
            Assert.Equal(3, cht.Series.Count);
            // Column 0 of row 1 is s2's check box. Unticking it clears only that file's PlotFlg
            // and removes its series; ticking it again restores both.
            ClickCell(dgv, 0, 1);
            Assert.Equal(new[] { true, false, true }, plt.PLOT_MAIN_AVE.Params.Select(p => p.PlotFlg));
            Assert.Equal(2, cht.Series.Count);
            ClickCell(dgv, 0, 1);
            Assert.Equal(new[] { true, true, true }, plt.PLOT_MAIN_AVE.Params.Select(p => p.PlotFlg));
            Assert.Equal(3, cht.Series.Count);

            // pick at 0.052 (nearest row q = 0.05)
            Field<TabControl>(plt, "tabPlot").SelectedIndex = 1;
            Field<NumericUpDown>(plt, "ntbExcVal").Value = 0.052m;
            Call(plt, "btnExPlot_Click", plt, EventArgs.Empty);
            Assert.True(Field<Button>(plt, "btnExOutput").Enabled);

            string sOut = Path.Combine(m_sDir, "pick.dat");
            string sErr = "";
            // A fixed date string goes into the header so the expected date line is known.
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
                "# File: [003] " + arrFile[2],
                "##",
                "# Number of DATA: 3",
                "# FileID\tI",
                "001\t105",
                "002\t205",
                "003\t305" }, lines);
            form.Dispose();
        }
    }
}
