/*
 * Each writer writes a .dat into a temp folder, and the readers load it back. The tests compare
 * header lines, type, unit, image list, counter channels and rows. The last test parses a counter
 * file, averages channels over images, subtracts a value from one entry and exercises
 * clsCounterFiles' add and lookup rules.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;
using Flounder;
using PointPickViewer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Flounder's .dat files: its writers (clsOutputAveraging, clsOutputSubtract/2/3) read back by its readers
    /// (clsDatFile, clsDatUtil), and the counter file (clsCounterFileInfo, clsCounterFiles).
    /// </summary>
    public class FlounderDataTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "FlounderDataTests_" + Guid.NewGuid().ToString("N"));

        public FlounderDataTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        /// <summary>
        /// The third argument fills StdDev, which comes back as the row's third column (Col3).
        /// </summary>
        private static clsAggregateData Ring(double dDistance, double dAverage, double dSe)
        {
            return new clsAggregateData { Distance = dDistance, Average = dAverage, StdDev = dSe };
        }

        // "# Unit:" is read by name; without a known unit the image count decides (1: Individual, more: AllAverage)
        [Theory]
        [InlineData(emProcessUnit.Individual, emProcessUnit.Individual)]
        [InlineData(emProcessUnit.None, emProcessUnit.AllAverage)]
        public void AveragedDat_ReadBackByDatFileAndPlotLoader(emProcessUnit emWritten, emProcessUnit emRead)
        {
            var cOut = new clsOutputAveraging(emOutputDataType.ImgAverage, "FLOUNDER", "1.0.35", false);
            cOut.OutputType = emOutputType.r_mm;
            cOut.PixWidth = 0.5;
            cOut.ProcessUnit = emWritten;
            cOut.CounterFile = "WIC_CNTR_data.txt";
            cOut.Facility = new clsFacility();
            cOut.Normlize = true;
            var cCh = new clsCounterCh(null);
            cCh.SetCh("I0", 100);
            cCh.SetCh("I1", 50);
            // I0 100 and I1 50 become one tab-separated "# Ch:" header line.
            cOut.SetChCount(null, cCh);
            cOut.SetFile(new[] { "a_0001.tif", "a_0002.tif" });
            var cResult = new clsResultData();
            // The rings are added out of order (distances 3, 1, 2); the reader returns the rows
            // sorted by x.
            cResult.AddrangeAggrData(new[] { Ring(3, 30, 3), Ring(1, 10, 1), Ring(2, 20, 2) });
            cOut.SetData(cResult);
            cOut.SetOutputFile(m_sDir, "a.tif");
            // OutputData returns false on failure and leaves its reason in ErrMsg, shown here as
            // the assertion message.
            Assert.True(cOut.OutputData(), cOut.ErrMsg);
            Assert.Contains("# Type: ImgAverage", cOut.Lines);
            Assert.Contains("# 1st. Column: r [mm]", cOut.Lines);
            Assert.Contains("# Ch: [I0]100\t[I1]50", cOut.Lines);

            var cDat = new clsDatFile();
            Assert.True(cDat.LoadDatFile(cOut.OutputFileName), cDat.ErrMsg);
            Assert.Equal(emDatType.Average, cDat.Type);
            Assert.Equal(emOutputType.r_mm, cDat.OutputType);
            // For None, clsDatFile infers the unit from the two image files.
            Assert.Equal(emRead, cDat.Unit);
            Assert.Equal(new[] { "a_0001.tif", "a_0002.tif" }, cDat.ImageFiles);
            Assert.Equal("WIC_CNTR_data.txt", cDat.CounterFile);
            // Channels are looked up by their bracketed name from the "# Ch:" line.
            Assert.Equal(50, cDat.Ch.GetCh("I1").dCh);
            // rows sorted by x = ring * PixWidth [mm]
            Assert.Equal(new[] { 0.5, 1.0, 1.5 }, cDat.Data.Select(d => d.Col1));
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, cDat.Data.Select(d => d.Col2));
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, cDat.Data.Select(d => d.Col3));

            var cPlot = new clsPlotParam();
            string sErr = "";
            Assert.True(clsDatUtil.LoadDatToSAngler(cOut.OutputFileName, ref cPlot, ref sErr));
            Assert.Equal(emPlotType.ImgAverage, cPlot.PlotType);
            // The plot loader keeps the written unit, None included, whereas clsDatFile inferred
            // AllAverage for None.
            Assert.Equal(emWritten, cPlot.ProcessUnit);
            // One plot point per ring.
            Assert.Equal(3, cPlot.Datas.Length);
        }

        // each subtract writer names its class, and the plot loader reads it back
        [Theory]
        [InlineData(1, emSubtractType.Subtract_1)]
        [InlineData(2, emSubtractType.Subtract_2)]
        [InlineData(3, emSubtractType.Subtract_3)]
        public void SubtractDat_ClassReadBackByPlotLoader(int iClass, emSubtractType emSub)
        {
            // Rows are given with x descending (0.02 then 0.01); the plot loader returns them
            // ascending.
            var arrData = new[] { new clsDatDataParam { Col1 = 0.02, Col2 = 7, Col3 = 0.5 }, new clsDatDataParam { Col1 = 0.01, Col2 = 9, Col3 = 0.6 } };
            string sAir = Path.Combine(m_sDir, "air_0001.tif");
            clsOutputBase cOut;
            if (iClass == 1)
            {
                var cOut1 = new clsOutputSubtract("FLOUNDER", "1.0.35");
                cOut1.SetOutputFile(m_sDir, "s.dat");
                cOut1.SetData(arrData);
                // The background's multiplier 2 and the sample's 1.5 come back as BackgroundMulti
                // and SampleConc.
                cOut1.SetCategoryCondition(emFileCategory.Background, "b.dat", 2, -1);
                cOut1.SetCategoryCondition(emFileCategory.Sample, "s.dat", 3, 1.5);
                Assert.True(cOut1.OutputData(), cOut1.ErrMsg);
                cOut = cOut1;
            }
            else
            {
                // dynamic binds these calls at run time on whichever class was built, so one block
                // serves both classes 2 and 3.
                dynamic cOutN = iClass == 2 ? (clsOutputCategory)new clsOutputSubtract2("FLOUNDER", "1.0.35") : new clsOutputSubtract3("FLOUNDER", "1.0.35");
                cOutN.SetOutputFile(m_sDir, "s.dat");
                cOutN.SetData(arrData);
                // The numbers are written as double literals because dynamic overload resolution
                // goes by the arguments' run-time types.
                cOutN.SetCategoryCondition(emFileCategory.Background, "b.dat", 2.0, -1.0);
                cOutN.SetCategoryCondition(emFileCategory.Sample, "s.dat", 3.0, 1.5);
                cOutN.SetFacilityInfo("1", "BL-10C");
                cOutN.SetColInfo(true, "1", "I0");
                cOutN.SetColInfo(false, "2", "I1");
                // One Air file and the counter file cntr.txt feed the Air header block; 0.8 is the
                // ratio printed on the "# Air I1/I0:" line.
                cOutN.SetOutputCategoryResult(emFileCategory.Air, new stCategoryOutputResult(emFileCategory.Air, "cntr.txt", new[] { sAir }, 0.8, 1000, 800), 0);
                // Casting ErrMsg to string keeps this Assert call bound at compile time.
                Assert.True(cOutN.OutputData(), (string)cOutN.ErrMsg);
                cOut = cOutN;
            }
            string[] arrLine = File.ReadAllLines(cOut.OutputFileName, System.Text.Encoding.GetEncoding("shift_jis"));
            // The writer adds a _sub suffix before the extension of the name it is given.
            Assert.Equal(Path.Combine(m_sDir, "s_sub.dat"), cOut.OutputFileName);
            Assert.Contains("# Type: Subtract", arrLine);
            Assert.Contains("# Class: " + emSub, arrLine);
            if (iClass > 1)
            {
                // the Air counter block: counter file and files of the category result
                int iAir = Array.IndexOf(arrLine, "# Air");
                // The Air block is five lines: its name, the counter file, a file count, one line
                // per file, and a closing "##".
                Assert.Equal(new[] { "# Air", "# Counter file: cntr.txt", "# File ... 1 file", "#  - " + sAir, "##" }, arrLine.Skip(iAir).Take(5));
                Assert.Contains("# Air I1/I0: 0.8", arrLine);
            }

            var cPlot = new clsPlotParam();
            string sErr = "";
            Assert.True(clsDatUtil.LoadDatToSAngler(cOut.OutputFileName, ref cPlot, ref sErr));
            Assert.Equal(emPlotType.Subtract, cPlot.PlotType);
            Assert.Equal(emSub, cPlot.SubType);
            Assert.Equal(2, cPlot.BackgroundMulti);
            Assert.Equal(1.5, cPlot.SampleConc);
            // Only classes 2 and 3 record the facility, through SetFacilityInfo.
            if (iClass > 1) Assert.Equal("BL-10C", cPlot.FacilityName);
            Assert.Equal(new[] { 0.01, 0.02 }, cPlot.Datas.Select(d => d.Col1));
        }

        [Fact]
        public void CounterFile_RowsParsedAndImagesMatchedWithOrWithoutExtension()
        {
            string sCounter = Path.Combine(m_sDir, "WIC_CNTR_data.txt");
            File.WriteAllLines(sCounter, new[] {
                "Image\tI0\tI1",            // header: not numbers, dropped
                "s_0001.tif\t1000\t-800",   // stored as |v|
                "s_0002\t3000\t600",        // name without extension
                "s_0003.tif\t500",          // too few fields, dropped
            });
            var cFac = new clsFacility { Id = "1", Split = "TAB", ImgCol = 1 };
            cFac.CounterFile.Add(new clsCounterFile { Id = "1", Name = "I0", Col = 2 });
            cFac.CounterFile.Add(new clsCounterFile { Id = "2", Name = "I1", Col = 3 });

            var cInfo = new clsCounterFileInfo { No = "01", FileName = sCounter };
            Assert.True(cInfo.LoadFile(cFac), cInfo.ErrMsg);
            Assert.Equal(new[] { "s_0001.tif", "s_0002" }, cInfo.Items.Select(i => i.ImgName));
            // An entry's No comes from the number part of its image name: 0002 for s_0002.
            Assert.Equal("0002", cInfo.Items[1].No);

            double dAve = 0;
            string[] arrImg = { "/data/s_0001.tif", "/data/s_0002.tif", "/data/s_0003.tif" };
            // Channel Id 2 is I1. s_0001.tif matches exactly and s_0002.tif matches the row
            // without an extension, so the average is taken over those two. s_0003.tif has no
            // valid row and goes to NoFileList.
            Assert.True(cInfo.GetAverageValue(arrImg, "2", ref dAve));
            Assert.Equal(700, dAve);                                        // (800 + 600) / 2
            Assert.Equal(new[] { "/data/s_0003.tif" }, cInfo.NoFileList);
            // Channel Id 1 is I0: s_0002's 3000 minus 100 gives 2900.
            Assert.True(cInfo.GetValueConsiderationSubtract("/data/s_0002.tif", "1", 100, ref dAve));
            Assert.Equal(2900, dAve);

            cFac.Split = "PIPE";
            // With the separator set to PIPE this tab-separated file fails to load, and so does a
            // path with no file.
            Assert.False(new clsCounterFileInfo { FileName = sCounter }.LoadFile(cFac));
            Assert.False(new clsCounterFileInfo { FileName = Path.Combine(m_sDir, "none.txt") }.LoadFile(cFac));

            // a file added again replaces the entry in its place
            var cFiles = new clsCounterFiles();
            cFiles.AddCounterFileInfo(cInfo);
            cFiles.AddCounterFileInfo(new clsCounterFileInfo { No = "02", FileName = "other.txt" });
            // No 03 names the same file as No 01, so it takes entry 0's place: the count stays 2
            // and No 01 can no longer be found.
            cFiles.AddCounterFileInfo(new clsCounterFileInfo { No = "03", FileName = sCounter });
            Assert.Equal(2, cFiles.Count);
            Assert.Equal(0, cFiles.indexOfToNo("03"));
            Assert.Equal(-1, cFiles.indexOfToNo("01"));
            // Lookup by No finds the entry that was added second, still at its own place.
            Assert.Equal("other.txt", cFiles.GetCounterFileInfo("02", emCounterFileSearch.No).FileName);
        }
    }
}
