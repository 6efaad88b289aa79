using System.Drawing;

namespace Flounder
{
    /// <summary>
    /// Calibration summary shown on the plot.
    /// </summary>
    public struct stAverageParametor
    {
        public string sDetectorName;
        public string sDetectorModel;
        public PointF pfCenter;
        public double dWavelength;
        public double dDistance;
        public double dHorizontal;
        public double dVertical;
    }
}
