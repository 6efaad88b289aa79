using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// normalisation settings (type of CONFIG_INFO.Normalize is an assumption: alias NormParam exists in fmMain.9.cs but is unused)
    public class clsNormalizationParam
    {
        public double DarkFactor;
        public double Multiplier;
        public int NormFlg;
        public string SampleCounterNo;
        public double SampleThickness;
        public int SubDark;
        public int UseDarkCount;
        public int UseFactor;
    }
}
