using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// standardisation state for analysis output
    public enum emStdState
    {
        CNorm,
        Factor,
        Scale,
    }
}
