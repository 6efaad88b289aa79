/*
 * Gives a calibration ring only two surveyed points and checks that its centre dispersion comes
 * out negative and that RefineCenter then finds no centre.
 */
using System;
using System.Drawing;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        // λ = 1 Å、L = 200 mm、画素 0.172 mm で半径 radiusPx [px] になる d [Å]
        static double D(double radiusPx) => 1.0 / (2 * Math.Sin(Math.Atan(radiusPx * 0.172 / 200) / 2));

        [Fact]
        public void RingWithTooFewPoints_HasNegativeDispersionAndNoCentre()
        {
            var cal = new clsRefineCalibration();
            cal.init(100, 100, 8, 0.172, null, false);
            cal.setCalibrationTotal(1.0, 200 * 1e7, 0, 0, new PointF(50, 50));
            cal.setTheoryData(D(30));
            clsCalibrationCircle c = cal.getCalibrationCircle(0);
            // Both points sit exactly on their theoretical positions, so they carry no scatter;
            // the ring fails on their number alone.
            for (int i = 0; i < 2; i++)
                c.SetSurveyData(i, new stCalibrationPoint { bEnable = true, pfPos = c.GetTheoryPoint(i).pfPos });

            PointF center = new PointF();
            double value = 0;
            Assert.True(c.GetCircleCenterDispersion() < 0);
            Assert.False(c.RefineCenter(ref center, ref value));
        }
    }
}
