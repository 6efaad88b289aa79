/*
 * Groups calibration geometry (centre, distance, tilts, wavelength, pitch and image size) with
 * result counts and scores in one struct, so assignment copies every field.
 */
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// キャリブレーションのジオメトリと結果の統計.
    /// </summary>
    public struct stCalibrationParam
    {
        public PointF Center;
        public double D;
        public double Distance;
        public int EnableDataNum;
        public double Horizontal;
        public int ImgHeight;
        public int ImgWidth;
        public double Match;
        public int N;
        public double PixPitch;
        public double Reliability;
        public double Vertical;
        public double WaveLength;
    }
}
