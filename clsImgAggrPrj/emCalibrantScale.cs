using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// existence only (alias Scale in FL:fmMain.9.cs:26)
    public enum emCalibrantScale
    {
    }
}
