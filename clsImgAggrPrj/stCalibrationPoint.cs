using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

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
