/*
 * One sampled point on a calibration ring sector: position, angle, distance, 2θ, value and enable
 * flag, held by value.
 */
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// キャリブレーションリングのセクター上の 1 点.
    /// </summary>
    public struct stCalibrationPoint
    {
        public bool bEnable;
        public double dAngle;
        public double dDistance;
        public double dTwoTheta;
        public double dValue;
        public PointF pfPos;
    }
}
