using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// quantity for analysis range max/min
    public enum emMaxMinType
    {
        I,
        IQ2,
        None,
    }
}
