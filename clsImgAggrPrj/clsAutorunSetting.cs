using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of CONFIG_INFO.Autorun
    public class clsAutorunSetting
    {
        public int Mode;
        public string OutputFolder;
        public double Point;
        public string RefinePrefix;
        public string SampleCounterNo;
    }
}
