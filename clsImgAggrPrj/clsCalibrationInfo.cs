using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of CALIBRATION_INFO
    public class clsCalibrationInfo
    {
        public string Calibrant;
        public PointF Center;
        public string DetectorType;
        public double Distance;
        public string FileType;
        public string ImgExtension;
        public long ImgHeight;
        public long ImgWidth;
        public double Match;
        public double PixHeight;
        public double PixWidth;
        public int Sector;
        public double SlopeH;
        public double SlopeV;
        public double WaveLength;
    }
}
