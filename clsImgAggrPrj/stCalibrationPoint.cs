using System.Drawing;

namespace clsImgAggrPrj
{
    /// one sector point of a calibration ring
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
