using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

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
