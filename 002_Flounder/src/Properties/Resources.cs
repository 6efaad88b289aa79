// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder.Properties
{
    internal static class Resources
    {
        internal static Bitmap Flounder_back => null;            // fmMain.2.cs:489,502-504
        internal static Bitmap formula_w_sub2 => null;           // uclPlot.cs:929
        internal static Bitmap formula_w_sub3 => null;           // uclPlot.cs:933
        internal static Bitmap phi => null;                      // uclSub2Control.Designer.cs:313
    }
}
