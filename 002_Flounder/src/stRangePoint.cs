using System.Drawing;

namespace Flounder
{
    /// <summary>
    /// Mask range: start and end point.
    /// </summary>
    public struct stRangePoint
    {
        public Point pStart;
        public Point pLast;
    }
}
