using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// folder-monitor filter mode
    public enum emMonitorRefine
    {
        None,
        Prefix,
    }
}
