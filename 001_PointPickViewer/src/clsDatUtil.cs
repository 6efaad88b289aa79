// PLACEHOLDER (to be written for real by its issue)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public static class clsDatUtil {
		public static bool LoadDatToSAngler(string f, ref clsPlotData d, ref string e){return false;}
		public static bool LoadSubtractDataToAxis(string f, ref clsPlotData d, ref string e){return false;}
		public static bool LoadSubtractDataToOthers(string f, ref clsPlotData d, ref string e){return false;}
	}
}
