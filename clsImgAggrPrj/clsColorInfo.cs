using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// ARGB colour entry
    public class clsColorInfo
    {
        public clsColorInfo(int alpha, int r, int g, int b) { } // ARGB colour entry (argument order as Color.FromArgb; uclPlot.cs:384 passes 255,0,0,255)
        public int Alpha;
        public int B;
        public int G;
        public int R;
    }
}
