using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// drag rectangle start/end (mask editing)
    public struct stRangePoint
    {
        public Point pLast;
        public Point pStart;
    }
}
