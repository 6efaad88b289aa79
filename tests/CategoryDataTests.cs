/*
 * Loads one tab-separated counter file into the Dark, Air and Cell categories. It then checks
 * per-image channels, dark subtraction, the category averages and the Cell-to-Air transmittance,
 * including a Cell image with no row in the file.
 */
using System.Collections.Generic;
using System.IO;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    public class CategoryDataTests
    {
        [Fact]
        public void SetCounterFile_FileMissingFromCounterFile_EmptyChannelsAndNoFile()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "h-util-" + Path.GetRandomFileName());
            Directory.CreateDirectory(sDir);
            string sCounter = Path.Combine(sDir, "counter.txt");
            // The columns are image name, I0 and I1, matching ImgCol 1 and the channel Col values
            // 2 and 3 set below.
            File.WriteAllLines(sCounter, new[] { "d1.tif\t100\t50", "a1.tif\t1000\t800", "a2.tif\t1000\t600", "c1.tif\t600\t300" });
            try
            {
                clsFacility cFac = new clsFacility();
                cFac.Split = "TAB";
                cFac.ImgCol = 1;
                cFac.CounterFile = new List<clsCounterFile>
                {
                    new clsCounterFile { Id = "1", Name = "I0", Col = 2 },
                    new clsCounterFile { Id = "2", Name = "I1", Col = 3 },
                };
                clsCategoryDataAll cAll = new clsCategoryDataAll();
                cAll.SetFacility(cFac);
                Assert.True(cAll.SetCounterFileInfo(new[] { sCounter }));

                // c9.tif has no row in the counter file, so it must end up with no channels and be
                // listed in NoFiles.
                string sMissing = Path.Combine(sDir, "c9.tif");
                cAll.SetFile(emFileCategory.Dark, new[] { Path.Combine(sDir, "d1.tif") });
                cAll.SetFile(emFileCategory.Air, new[] { Path.Combine(sDir, "a1.tif"), Path.Combine(sDir, "a2.tif") });
                cAll.SetFile(emFileCategory.Cell, new[] { Path.Combine(sDir, "c1.tif"), sMissing });
                // All three categories read the same counter file under No 01.
                cAll.SetCounterFile(emFileCategory.Dark, "01", sCounter);
                cAll.SetCounterFile(emFileCategory.Air, "01", sCounter);
                cAll.SetCounterFile(emFileCategory.Cell, "01", sCounter);

                clsCategoryDataInfo cCell = cAll.CellData;
                Assert.Equal(0, cCell.GetChInfo(sMissing).ChCount);
                Assert.Equal(new[] { sMissing }, cCell.NoFiles);
                clsCounterCh cCh = cCell.GetChInfo(Path.Combine(sDir, "c1.tif"));
                Assert.Equal(300, cCh.GetCh("I1").dCh);
                // Channel index 1 is I1: c1's 300 minus the dark image's I1 of 50 gives 250.
                Assert.Equal(250, cCh.GetCh(1).dChSubDark);
                Assert.Equal(2, cCell.CountCh);                 // average over c1 alone
                // Air's channel average over a1 and a2 is (800 + 600) / 2.
                Assert.Equal(700, cAll.AirData.ChAve.GetCh("I1").dCh);
                // (I1 - dark I1) / (I0 - dark I0) over the same ratio of Air; Dark has none
                Assert.Equal((250.0 / 500) / (650.0 / 900), cAll.GetTransmittance(emFileCategory.Cell, 0, 1), 10);
                Assert.Equal(-1.0, cAll.GetTransmittance(emFileCategory.Dark, 0, 1));
            }
            finally
            {
                // The recursive delete sits in finally, so the temp folder and its counter file go
                // even when an assertion throws.
                Directory.Delete(sDir, true);
            }
        }
    }
}
