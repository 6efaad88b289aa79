using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// source image type for .dat header lines
    public enum emDataImage
    {
        CBF,
        Raw,
        STL,
        TIFF,
    }
}
