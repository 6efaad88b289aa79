using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// detector-output image mode: average or sum
    public enum emDetcOutputType
    {
        Add,
        Ave,
        None,
    }
}
