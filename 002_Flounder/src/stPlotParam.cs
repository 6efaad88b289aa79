using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stPlotParam { public double dX, dXsq, dY, dYlog, dSigmaY; }
}
