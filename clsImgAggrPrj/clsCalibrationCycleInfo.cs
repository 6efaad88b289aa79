/*
 * Holds one calibration point as plain public fields with no behaviour: enable flag, angles,
 * distance, value and position.
 */
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// キャリブレーション点のデバッグ記録.
    /// </summary>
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
