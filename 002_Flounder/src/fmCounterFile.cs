// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class fmCounterFile : Form { public fmCounterFile(string sExt, string[] arrCounterFile, Color back, bool bDebug) { } public string[] CounterFiles; }
}
