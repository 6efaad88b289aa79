/*
 * Drives the image program's Mask tab without opening its window. A main form is created without
 * running its constructors, and only the fields that Set and Save read are filled by reflection. A
 * 4 x 3 test image is shown on a real picture-box control. The Set test calls the private click
 * handler, then checks the mask the control holds and the mask colour on its bitmap. The Save test
 * puts a mask on the control, writes it through the private save method and loads it back with
 * clsSetup.LoadMaskData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    public class MaskImageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder under
        /// the temp path, and Dispose deletes it with all its files afterwards.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "MaskImageTests_" + Guid.NewGuid().ToString("N"));
        public MaskImageTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// Minimal image object: the constructor hands the pixel array straight to setImage with a
        /// fixed file name, so the aggregator sees one w x h image without reading any file.
        /// </summary>
        private class TestImg : clsImgData
        {
            public TestImg(int w, int h, double[] d) { setImage("img.tif", w, h, d, null); }
        }

        // 4 x 3 image, [y][x]
        private static readonly double[] PIX = { -1, 0, 5, 100,
                                                  3, 200, 7, 0,
                                                  1, 2, 3, 4 };

        private static void Set(object o, string name, object value)
        {
            // Only fields declared on the runtime type are found. A misspelt or missing name makes
            // GetField return null, and the test then fails with a NullReferenceException rather
            // than a clear message.
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        private static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        // fmMain holding only what the Mask tab's Set / Save use, the image shown as fmMain.LoadImage shows it (fmMain_CalibrationMask.cs)
        private static fmMain MaskTab(uclPictBox uclPict)
        {
            clsSetup cSetup = new clsSetup();
            cSetup.CLS_IMG_OPE = new clsImgAggr(cSetup.CLS_CONF_PRC, false, null);
            // The aggregator's image list holds just the test image, and InitMaskData then sizes
            // the setup's mask to the same 4 x 3.
            cSetup.CLS_IMG_OPE.ImageObjectList = new object[] { new TestImg(4, 3, PIX) };
            cSetup.InitMaskData(4, 3);
            clsShowImg cImg = new clsShowImg(10, 10);
            cImg.SetImgData(cSetup);
            cImg.SetImgInfo(4, 3, 1);
            cImg.SetDataIntensityInit(-1, 200, 500, 200, true);
            cImg.MakeBitmap();
            uclPict.SetImgData(cImg, cSetup.CLS_IMG_OPE, new PointF(1, 1));

            // GetUninitializedObject skips every constructor, so designer-created controls and all
            // other fields stay null until set below; the tab code under test may touch only the
            // fields filled here.
            fmMain fm = (fmMain)FormatterServices.GetUninitializedObject(typeof(fmMain));
            // Keeps the finalizer from running later on a form whose constructors never ran.
            GC.SuppressFinalize(fm);
            Set(fm, "CLS_SETUP", cSetup);
            Set(fm, "CLS_LOG", new clsLog());
            Set(fm, "PBX_IMG", cImg);
            Set(fm, "uclPict", uclPict);
            Set(fm, "ARR_MASK_RANGE", new System.Collections.Generic.List<stRangePoint>());
            return fm;
        }

        // Mask tab "Set" (fmMain_mask.cs:19): <0 (<=0 with Include0), >value, and checked rectangles (ends inclusive)
        [Theory]
        [InlineData(true, "1101|0101|0110")]
        [InlineData(false, "1001|0100|0110")]
        public void Set_ThresholdsAndRectangles_MaskShownAndSaved(bool bInclude0, string expected)
        {
            using (uclPictBox uclPict = new uclPictBox(null))
            {
                fmMain fm = MaskTab(uclPict);
                Set(fm, "ckbMskLess0", new CheckBox { Checked = true });
                Set(fm, "ckbMskInclude0", new CheckBox { Checked = bInclude0 });
                Set(fm, "ckbMskGreater", new CheckBox { Checked = true });
                Set(fm, "ntbMskGreater", new NumericUpDown { Maximum = 1000, Value = 50 });
                Set(fm, "ckbMskRange", new CheckBox { Checked = true });
                DataGridView dgv = new DataGridView();
                dgv.Columns.Add(new DataGridViewCheckBoxColumn());
                dgv.Rows.Add(true);
                dgv.Rows.Add(false);
                Set(fm, "dgvMskRange", dgv);
                var arrRange = (System.Collections.Generic.List<stRangePoint>)typeof(fmMain).GetField("ARR_MASK_RANGE", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fm);
                arrRange.Add(new stRangePoint { pStart = new Point(1, 2), pLast = new Point(2, 2) });
                // If this rectangle were applied it would cover all 12 pixels, so the expected
                // rows also show that only rows ticked in the grid (first true, second false) are
                // used.
                arrRange.Add(new stRangePoint { pStart = new Point(0, 0), pLast = new Point(3, 2) });   // unchecked

                Call(fm, "btnMskSet_Click", null, EventArgs.Empty);

                int[][] arrMask = { new int[4], new int[4], new int[4] };
                string sErr = "";
                Assert.True(uclPict.GetMaskData(ref arrMask, ref sErr), sErr);
                // Rows are joined as y = 0 | 1 | 2. With Include0, row 0 (-1, 0, 5, 100) masks -1,
                // 0 and 100 (>50), giving 1101. Row 1 (3, 200, 7, 0) masks 200 and 0, giving 0101.
                // Row 2 (1, 2, 3, 4) is hit only by the ticked rectangle x 1..2, giving 0110.
                // Without Include0 the two zeros stay unmasked, giving 1001 and 0100.
                Assert.Equal(expected, string.Join("|", Array.ConvertAll(arrMask, r => string.Concat(r))));
                // shown in the mask colour over the image (margin 10)
                Assert.Equal(Color.Gold.ToArgb(), uclPict.PBX_MAIN.bmpOriginal.GetPixel(10 + 3, 10 + 0).ToArgb());
                // Pixel (3, 0) holds 100 and is masked, so it appears in gold at the 10-pixel
                // offset; pixel (2, 0) holds 5, is not masked and must not be gold.
                Assert.NotEqual(Color.Gold.ToArgb(), uclPict.PBX_MAIN.bmpOriginal.GetPixel(10 + 2, 10 + 0).ToArgb());
            }
        }

        // Mask tab "Save" (SaveMaskData in fmMain_LockAndCheck.cs) writes the shown mask, "Read" / Draw (clsSetup.LoadMaskData) loads it back
        [Fact]
        public void SaveMask_ThenLoadMaskData_SameMask()
        {
            using (uclPictBox uclPict = new uclPictBox(null))
            {
                fmMain fm = MaskTab(uclPict);
                // The mask is put straight on the control, bypassing the Set button, so the save
                // path is tested on its own.
                int[][] arrSet = { new[] { 1, 0, 0, 1 }, new[] { 0, 0, 0, 0 }, new[] { 0, 1, 1, 0 } };
                uclPict.AddMaskData(arrSet);
                uclPict.FLG_PROCESS = true;
                string sFile = Path.Combine(_dir, "a.mask");
                Set(fm, "MSK_SAVE_FILE", sFile);
                // ReportProgress on a BackgroundWorker throws unless WorkerReportsProgress is
                // true, so this worker, passed as sender, allows any progress reports from the
                // save method.
                BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true };
                // Calling the method directly with an empty DoWorkEventArgs runs the save
                // synchronously on the test thread.
                Call(fm, "SaveMaskData", bw, new DoWorkEventArgs(null));

                // ReadAllLines counts from index 0, so this checks the exact text of the file's
                // fourth line.
                Assert.Equal("0 0\t3 0", File.ReadAllLines(sFile)[3]);
                clsSetup cRead = new clsSetup();
                cRead.InitMaskData(4, 3);
                Assert.True(cRead.LoadMaskData(sFile, 4, 3), cRead.ErrMsg);
                // xUnit compares the jagged arrays element by element, so the loaded mask must
                // match all 12 cells of arrSet.
                Assert.Equal(arrSet, cRead.MaskData);
            }
        }
    }
}
