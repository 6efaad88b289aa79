using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// geometry shown in the plot header
    public struct stAverageParametor
    {
        public double dDistance;
        public double dHorizontal;
        public double dVertical;
        public double dWavelength;
        public PointF pfCenter;
        public string sDetectorModel;
        public string sDetectorName;
    }
}
