using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// selected detector (file type id, model, size, pixel size, extension)
    public struct stSetDetector
    {
        public double dPxHeight;
        public double dPxWidth;
        public long lHeight;
        public long lWidth;
        public string sId;
        public string sImgExtension;
        public string sModel;
    }
}
