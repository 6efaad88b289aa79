/*
 * Builds a synthetic ring image, which other test classes reuse. The tests then convert a ring
 * radius into each output axis and check how clsAggregateData.SetAggregateDist counts pixels. They
 * cover pixels dropped as masked, dead, over threshold or outside the image, and rings it gives up
 * on for too few usable points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class AggregationTests
    {
        // 幅 W x H、中心 (cx, cy)、半径 R [px] のリング (背景 10)
        internal static clsImgData MakeRing(int w, int h, double cx, double cy, double[] radii)
        {
            // Pixels are stored row by row, so (x, y) lives at index y * w + x.
            var img = new clsImgData { Width = w, Height = h, arrData = new double[w * h] };
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    double r = Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
                    double v = 10;
                    // Each radius adds a Gaussian of height 1000 and sigma 1.5 px. With one
                    // radius, a pixel on the ring reads about 1010 and one 3 px off reads about 10
                    // + 1000·e^-2 ≈ 145.
                    foreach (double R in radii) v += 1000 * Math.Exp(-(r - R) * (r - R) / (2 * 1.5 * 1.5));
                    img.arrData[y * w + x] = v;
                }
            return img;
        }

        // the X column of an averaged .dat (clsOutputAveraging): ring 80 of pitch 0.5 with 0.172 mm pixels (6.88 mm)
        // at L = 1000 mm, λ = 1.5 Å, in each output type
        [Fact]
        public void RingDistance_ConvertedToEachOutputType()
        {
            var expected = new Dictionary<emOutputType, double>
            {
                { emOutputType.Q_A, 0.0288183650779805 }, { emOutputType.Q_nm, 0.28818365077980496 },
                { emOutputType.S_A, 0.004586585253987451 }, { emOutputType.d_A, 218.02712576434237 },
                { emOutputType.d_nm, 21.80271257643424 }, { emOutputType.TwoTheta, 0.3941887435659564 }, { emOutputType.r_mm, 6.88 },
            };
            foreach (var kv in expected)
            {
                // The radius is 80 × 0.086 = 6.88 mm, passed times 1e7, the number of ångströms in
                // a millimetre. The third argument to Assert.Equal is an absolute tolerance, set
                // to a billionth of each expected value.
                Assert.Equal(kv.Value, clsSettingUtil.getOutputTypeValueToR(kv.Key, 80 * (0.172 * 0.5) * 1e7, 1000, 1.5), kv.Value * 1e-9);
            }
        }

        [Fact]
        public void MaskedDeadAndOverThresholdPixels_AreLeftOut()
        {
            var img = new clsImgData { Width = 4, Height = 1, arrData = new double[] { 8, 1000, -1, 500 } };
            int[][] mask = { new[] { 0, 1, 0, 0 } };
            // The fifth point, (3, 5), lies below the one-row image, so only four points are
            // counted.
            Point[] ring = { new Point(0, 0), new Point(1, 0), new Point(2, 0), new Point(3, 0), new Point(3, 5) };
            var a = new clsAggregateData();
            string s1 = "", s2 = "", s3 = "";

            // 2 枚の和: 1 枚あたり 4, 500(マスク), dead, 250(閾値 100 超え)
            Assert.True(a.SetAggregateDist(img, ring, mask, 7, 2, 0.2, 100, false, ref s1, ref s2, ref s3));
            Assert.Equal(4, a.Count);
            Assert.Equal(1, a.Dead);
            // Invalid holds the masked pixel and the one over threshold. Only the first pixel is
            // used, 8 over 2 images = 4, and 1 usable point of 4 clears the 0.2 adoption rate.
            Assert.Equal(2, a.Invalid);
            Assert.Equal(4.0, a.Average);
            Assert.Equal(7.0, a.Distance);
        }

        [Theory]
        [InlineData(new[] { 1, 1, 1, 1 }, 0.0)]   // 使える点なし
        [InlineData(new[] { 1, 1, 0, 0 }, 0.6)]   // 採用率 0.5 < 0.6
        public void RingWithoutEnoughUsablePoints_IsReportedNotANumber(int[] maskRow, double adoption)
        {
            var img = new clsImgData { Width = 4, Height = 1, arrData = new double[] { 5, 5, 5, 5 } };
            Point[] ring = { new Point(0, 0), new Point(1, 0), new Point(2, 0), new Point(3, 0) };
            var a = new clsAggregateData();
            string s1 = "", s2 = "", s3 = "";

            Assert.False(a.SetAggregateDist(img, ring, new[] { maskRow }, 3, 1, adoption, 0, false, ref s1, ref s2, ref s3));
            Assert.True(double.IsNaN(a.Average));
            Assert.Contains("Ring 3", s3);
        }
    }
}
