using System.Drawing;

namespace clsImgAggrPrj
{
    /// debug record of a calibration point
    public class clsCalibrationCycleInfo
    {
        public bool bEnable;
        public double dAngle;
        public double dDistance;
        public double dTheta;
        public double dValue;
        public PointF pfPos;
    }
}
