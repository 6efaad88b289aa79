using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// category handling mode (average / subtraction 2 / 3)
    public enum emCategoryMode
    {
        Average,
        None,
        Subtract_2,
        Subtract_3,
    }
}
