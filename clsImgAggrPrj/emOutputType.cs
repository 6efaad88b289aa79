using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// X-axis output type of radial profiles (2theta/q/d ... from config)
    /// VALUES: -1 = none: callers cast -1 and the combo SelectedIndex directly (FL:fmMain.7.cs:871,1057); None/UNKNOWN/Unknown/Undefined are presumably spellings of that value (set to -1 here); real X-axis types are 0..n-1 in CONFIG_OUTPUT_TYPE order and are not named by callers except SLOPE (PPV:fmMain.8.cs:481)
    public enum emOutputType
    {
        None = -1,
        SLOPE,
        Undefined = -1,
        Unknown = -1,
        UNKNOWN = -1,
    }
}
