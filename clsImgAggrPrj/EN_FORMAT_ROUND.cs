using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// rounding mode for getRoundNumeric
    /// VALUES: same modes as getRoundNumeric(double,int,int): 1 ceiling (max), 2 floor (min), 0 truncate (FL:fmAnaPlt.2.cs:1171 comment)
    public enum EN_FORMAT_ROUND
    {
        EN_CEILING = 1,
        EN_FLOOR = 2,
    }
}
