using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// kind of output file written by the app output classes
    public enum emOutputDataType
    {
        DatAverage,
        ImgAverage,
        None,
        Subtract,
    }
}
