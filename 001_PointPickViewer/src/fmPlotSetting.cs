// PLACEHOLDER (to be written for real by its issue)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public class fmPlotSetting : Form { public fmPlotSetting(clsDblRange r,double a,double b,bool lx,bool ly){}
		public double XRangeStart, XRangeLast; public bool LogX, LogY; public int PlotMode; public string ImagePath, TextPath; }
}
