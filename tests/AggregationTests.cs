using System;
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
            var img = new clsImgData { Width = w, Height = h, arrData = new double[w * h] };
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    double r = Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
                    double v = 10;
                    foreach (double R in radii) v += 1000 * Math.Exp(-(r - R) * (r - R) / (2 * 1.5 * 1.5));
                    img.arrData[y * w + x] = v;
                }
            return img;
        }

        // fmMain.12 funcMakeCoordinate + clsAveragingFunc.MakeImgAggrData + clsOutputAveraging の X 列の流れ
        [Theory]
        [InlineData(emOutputType.Q_A, 0.0288183650779805)]
        [InlineData(emOutputType.Q_nm, 0.28818365077980496)]
        [InlineData(emOutputType.S_A, 0.004586585253987451)]
        [InlineData(emOutputType.d_A, 218.02712576434237)]
        [InlineData(emOutputType.d_nm, 21.80271257643424)]
        [InlineData(emOutputType.TwoTheta, 0.3941887435659564)]
        [InlineData(emOutputType.r_mm, 6.88)]
        public void RingPattern_AveragesToPeakAtRingRadius(emOutputType type, double expected)
        {
            const int W = 120, H = 100;
            const double pixW = 0.172, dist = 1000, lambda = 1.5, pitch = 0.5;
            var center = new PointF(55, 48);
            var aggr = new clsImgAggr(null, false, null);
            aggr.ImageObjectList = new object[1];
            aggr.ImageObjectList[0] = MakeRing(W, H, center.X, center.Y, new double[] { 40 });
            aggr.SetMaskData(null);
            aggr.SetCircleCenter(center.X, center.Y);

            long rings = (long)Math.Floor(aggr.GetCenterEdge(center.X, center.Y, W, H) / pitch);
            var slope = new clsSlopeCoordinate(center, dist * 1e7, pixW * 1e7, pixW * 1e7, pitch, 0, 0);
            aggr.ResultData.ClearAggrData();
            for (int i = 0; i < rings; i++)
            {
                Point[] pts = null;
                aggr.GetAllCoordinatesCircle(slope, W, H, (i + 1) * pitch, ref pts);
                var a = new clsAggregateData();
                string s1 = "", s2 = "", s3 = "";
                if (a.SetAggregateDist((clsImgData)aggr.ImageObjectList[0], pts, aggr.MaskData, i + 1, 1, 0.0, 0, false, ref s1, ref s2, ref s3))
                    aggr.ResultData.AddrangeAggrData(new[] { a });
            }

            clsAggregateData peak = aggr.ResultData.GetAggrData(0);
            for (int i = 0; i < aggr.ResultData.GetAggrCnt(); i++)
                if (aggr.ResultData.GetAggrData(i).Average > peak.Average) peak = aggr.ResultData.GetAggrData(i);
            double x = clsSettingUtil.getOutputTypeValueToR(type, peak.Distance * (pixW * pitch) * Math.Pow(10.0, 7.0), dist, lambda);
            Assert.Equal(expected, x, expected * 1e-9);
        }

        [Fact]
        public void MaskedDeadAndOverThresholdPixels_AreLeftOut()
        {
            var img = new clsImgData { Width = 4, Height = 1, arrData = new double[] { 8, 1000, -1, 500 } };
            int[][] mask = { new[] { 0, 1, 0, 0 } };
            Point[] ring = { new Point(0, 0), new Point(1, 0), new Point(2, 0), new Point(3, 0), new Point(3, 5) };
            var a = new clsAggregateData();
            string s1 = "", s2 = "", s3 = "";

            // 2 枚の和: 1 枚あたり 4, 500(マスク), dead, 250(閾値 100 超え)
            Assert.True(a.SetAggregateDist(img, ring, mask, 7, 2, 0.2, 100, false, ref s1, ref s2, ref s3));
            Assert.Equal(4, a.Count);
            Assert.Equal(1, a.Dead);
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
