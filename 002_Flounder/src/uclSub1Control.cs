// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    /// <summary>Subtract-1 tab page control (fmMain.19.cs:327); siblings uclSub2Control/uclSub3Control exist.</summary>
    public class uclSub1Control : UserControl
    {
        public void Init(fmMain fm, uclPlot plt, clsSetup setup, clsLog log, bool bDebug) { }
        public new void Load() { }
    }
}
