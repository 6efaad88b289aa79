using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// existence only (alias DefImgAggr in uclPlot.5.cs, unused)
    public static class clsDefImgAggr
    {
    }
}
