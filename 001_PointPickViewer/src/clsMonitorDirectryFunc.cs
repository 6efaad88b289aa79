// PLACEHOLDER (to be written for real by its issue)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public class clsMonitorDirectryFunc { public string MonitorPath; public string[] Extension; public string[] Prefix;
		public void SetFileExtension(string[] a){} public void SetFilePrefix(string[] a){} public string[] GetFileList(){return null;} }
}
