using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// radial profiles sampled for one d (calibration)
    public class clsSurveyCalData
    {
        public bool bEnabled;
        public double d;
        public stImageInfo[] stArrData;
    }
}
