using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// existence only (using static in uclPlot.3.cs; no member resolved through it)
    public static class clsCommonDef
    {
    }
}
