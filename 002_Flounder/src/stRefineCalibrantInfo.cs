using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// one calibrant ring choice for refinement
    public struct stRefineCalibrantInfo
    {
        public stRefineCalibrantInfo(bool enable, int n, double d, int width, double rate) { } // one calibrant ring used in refinement
        public bool bEnable;
        public double d;
        public double dRate;
        public int iWidth;
        public int n;
    }
}
