using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// Min/Max pair of doubles
    public class clsDblRange
    {
        public clsDblRange(double min, double max) { } // closed range (NaN = unset)
        public double Max; // upper bound
        public double Min; // lower bound
    }
}
