using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// one sampled pixel (index, position, value, enabled)
    public struct stImageInfo
    {
        public bool bEnabled;
        public double dValue;
        public int i;
        public Point pPos; // pixel position (int; passed to GetMaskData(int,int))
    }
}
