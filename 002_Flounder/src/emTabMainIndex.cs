using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public enum emTabMainIndex { Detector = 0, Mask = 1, Calibration = 2, Averaging = 3, AbsW = 4, Sub2 = 5, Subtract_2 = 5, Sub3 = 6, Subtract_3 = 6, Datk = 99 }
}
