using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// analysis plot kind
    public enum emAnaPltMode
    {
        Guinier,
        Kratky,
        Log,
    }
}
