using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// auto-run mode (pick / no-pick x average / subtract1 / subtract3)
    /// VALUES: persisted as int CONFIG_INFO.Autorun.Mode (FL:fmMain.8.cs:332)
    public enum emAutorunMode
    {
        None,
        NoPickAverage,
        NoPickSubtract1,
        NoPickSubtract3,
        PickAverage,
        PickSubtract1,
        PickSubtract3,
    }
}
