using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of CALIBRANT_INFO (never named by callers)
    public class clsCalibrantInfo
    {
        public List<clsCalibrantItem> Calibrant;
    }
}
