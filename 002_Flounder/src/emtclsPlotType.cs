using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public enum emtclsPlotType { Plot, Excerpt }
}
