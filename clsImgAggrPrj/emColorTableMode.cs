using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// colour table style
    public enum emColorTableMode
    {
        GC_CUSTOM_16_2,
        MONOCHROME,
        SpectrumRevRGB,
    }
}
