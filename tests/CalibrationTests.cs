using System;
using System.Collections.Generic;
using System.Drawing;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        // λ = 1 Å、L = 200 mm、画素 0.172 mm で半径 60 px と 120 px になる d [Å]
        static double D(double radiusPx) => 1.0 / (2 * Math.Sin(Math.Atan(radiusPx * 0.172 / 200) / 2));

        // fmMain.10 GetSurveyData (セクター毎に理論点を通る幅 ±width の走査、ピーク位置) → fmMain.11 RefCalibrationParam の中心・距離
        [Fact]
        public void Refinement_FromShiftedCentre_ReturnsTrueCentreAndDistance()
        {
            const int W = 300, H = 300, SECTORS = 36, WIDTH = 10;
            var trueCenter = new PointF(150.4f, 146.7f);
            double[] ds = { D(60), D(120) };
            clsImgData img = AggregationTests.MakeRing(W, H, trueCenter.X, trueCenter.Y, new double[] { 60, 120 });

            var cal = new clsRefineCalibration();
            cal.init(W, H, SECTORS, 0.172, null, false);
            cal.setCalibrationTotal(1.0, 203 * 1e7, 0, 0, new PointF(154, 142));
            foreach (double d in ds) cal.setTheoryData(d);
            for (int i = 0; i < SECTORS; i++)
            {
                var profiles = new clsSurveyCalData[ds.Length];
                for (int t = 0; t < ds.Length; t++)
                {
                    stCalibrationPoint th = cal.getCalibrationCircle(t).GetTheoryPoint(i);
                    var ls = new List<stImageInfo>();
                    clsSettingUtil.getCoordinate2Distance(th.pfPos, th.dAngle, WIDTH, ref ls);
                    for (int k = 0; k < ls.Count; k++)
                    {
                        stImageInfo o = ls[k];
                        o.dValue = img.getImgData(o.pPos.X, o.pPos.Y);
                        ls[k] = o;
                    }
                    profiles[t] = new clsSurveyCalData { d = ds[t], bEnabled = true, stArrData = ls.ToArray() };
                }
                stSurveyPeak[] peaks = null;
                Assert.True(cal.getPeakToGnuplot(cal.getCalibrationCircle(0).GetTheoryPoint(i).dAngle, false, ds, profiles, ref peaks));
                for (int t = 0; t < ds.Length; t++)
                {
                    var sp = new stCalibrationPoint { bEnable = peaks[t].stPeak.bEnabled, dAngle = i * 10.0, pfPos = peaks[t].stPeak.pPos };
                    cal.getCalibrationCircle(t).SetSurveyData(i, sp);
                }
            }

            clsCalibrationCircle c = cal.getCalibrationCircle(1);
            double before = c.GetCircleCenterDispersion();
            PointF center = new PointF();
            double rms = 0, lambda = 0, dist = 0;
            Assert.True(c.RefineCenter(ref center, ref rms));
            c.Center = center;
            Assert.True(c.RefineWavelengthDistance(new stRefineCalibrationFlg { bDistance = true }, 0, 0, ref lambda, ref dist));
            c.CreateTheoryCircle(new stCalibrationParam { Center = center, Distance = dist, WaveLength = lambda });

            Assert.InRange(clsSettingUtil.getDistance2Point(center, trueCenter), 0, 1);
            Assert.InRange(Math.Abs(dist - 200) / 200 * 120, 0, 1);   // リング半径の差 [px]
            Assert.Equal(1.0, lambda);
            Assert.InRange(c.GetCircleCenterDispersion(), 0, 1);
            Assert.True(before > 2);
        }

        [Fact]
        public void RingWithTooFewPoints_HasNegativeDispersionAndNoCentre()
        {
            var cal = new clsRefineCalibration();
            cal.init(100, 100, 8, 0.172, null, false);
            cal.setCalibrationTotal(1.0, 200 * 1e7, 0, 0, new PointF(50, 50));
            cal.setTheoryData(D(30));
            clsCalibrationCircle c = cal.getCalibrationCircle(0);
            for (int i = 0; i < 2; i++)
                c.SetSurveyData(i, new stCalibrationPoint { bEnable = true, pfPos = c.GetTheoryPoint(i).pfPos });

            PointF center = new PointF();
            double value = 0;
            Assert.True(c.GetCircleCenterDispersion() < 0);
            Assert.False(c.RefineCenter(ref center, ref value));
        }
    }
}
