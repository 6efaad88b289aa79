using System.Collections.Generic;
using System.IO;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class CommonUtilTests
    {
        [Fact]
        public void SortList_NumbersInNames_NaturalOrder()
        {
            List<string> lst = new List<string>();
            string sErr = "";
            Assert.True(clsCommonUtil.sortList(new[] { "img10.dat", "IMG2.dat", "img1.dat", "img02b.dat", "a.dat" }, ref lst, ref sErr));
            Assert.Equal(new[] { "a.dat", "img1.dat", "IMG2.dat", "img02b.dat", "img10.dat" }, lst);
        }

        [Theory]
        [InlineData(37, 0, 5)]          // 1 -> 37 steps, 2 -> 18.5, 5 -> 7.4
        [InlineData(0.37, 0, 0.05)]
        [InlineData(100, 0, 10)]
        [InlineData(1.5, 0.3, 0.2)]     // 0.1 gives 12 steps
        [InlineData(-3, 7, 1)]
        [InlineData(5, 5, 0)]           // empty span: automatic
        public void GetIntervalMaxMin_Span_Smallest125StepWithAtMost10(double max, double min, double expected)
        {
            Assert.Equal(expected, clsCommonUtil.getIntervalMaxMin(max, min));
        }

        [Theory]
        [InlineData(5, 7, 2)]
        [InlineData(0.1, 0.3, 0)]       // 0.3 is a multiple despite 0.3 % 0.1 = 0.0999...
        [InlineData(5, -7, -2)]
        public void GetOffsetValue_Min_DistanceToMultipleOfInterval(double interval, double min, double expected)
        {
            Assert.Equal(expected, clsCommonUtil.getOffsetValue(interval, min));
        }

        [Theory]
        [InlineData(1.234561, 0, 1.23456)]
        [InlineData(1.234561, 1, 1.23457)]
        [InlineData(1.234561, 2, 1.23456)]
        [InlineData(-1.234561, 0, -1.23456)]
        [InlineData(-1.234561, 2, -1.23457)]
        [InlineData(0.30000000000000004, 1, 0.3)]   // 0.1 * 3: noise is not rounded up
        public void GetRoundNumeric_Mode_TruncCeilFloorAt5Decimals(double value, int mode, double expected)
        {
            Assert.Equal(expected, clsCommonUtil.getRoundNumeric(value, 5, mode));
            if (mode > 0) Assert.Equal(expected, clsCommonUtil.getRoundNumeric(value, 5, (EN_FORMAT_ROUND)mode));
        }

        [Fact]
        public void GetFileList_ExtensionAndPrefix_FilteredNaturalOrder()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "h-util-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(sDir, "sub"));
            foreach (string s in new[] { "a10.tif", "a2.TIF", "a1.tif", "b1.tif", "a3.log", "sub/a4.tif" })
            {
                File.WriteAllText(Path.Combine(sDir, s), "");
            }
            try
            {
                List<string> lst = null;
                string sErr = "";
                Assert.True(clsCommonUtil.getFileList(sDir, new[] { ".tif" }, false, ref lst, ref sErr));
                Assert.Equal(new[] { "a1.tif", "a2.TIF", "a10.tif", "b1.tif" }, lst);
                Assert.Equal(new[] { "a1.tif", "a2.TIF", "a10.tif" }, clsCommonUtil.getFileListPrefix(lst.ToArray(), new[] { "a" }));

                Assert.True(clsCommonUtil.getFileList(sDir, new[] { ".tif" }, true, ref lst, ref sErr));
                Assert.Equal(Path.Combine(sDir, "b1.tif"), lst[3]);
                Assert.Equal(new[] { Path.Combine(sDir, "b1.tif") }, clsCommonUtil.getFileListPrefix(lst.ToArray(), new[] { "b" }));

                Assert.False(clsCommonUtil.getFileList(Path.Combine(sDir, "none"), new[] { ".tif" }, false, ref lst, ref sErr));
                Assert.NotEqual("", sErr);
            }
            finally
            {
                Directory.Delete(sDir, true);
            }
        }
    }
}
