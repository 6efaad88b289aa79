using System.Drawing;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Calibration result (.cal file): geometry, detector and the calibrant it was made with.
    /// </summary>
    [XmlRoot("Calibration")]
    public class clsCalibrationInfo
    {
        public PointF Center;
        public double WaveLength;
        public double Distance;
        public double SlopeH;
        public double SlopeV;
        public string Calibrant = "";
        public string FileType = "";
        public string DetectorType = "";
        public string ImgExtension = "";
        public double PixWidth;
        public double PixHeight;
        public long ImgWidth;
        public long ImgHeight;
        public int Sector;
        public double Match;        // ring match ratio (0..1)
    }
}
