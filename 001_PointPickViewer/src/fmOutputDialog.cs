// PLACEHOLDER (to be written for real by its issue)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public class fmOutputDialog : Form { public fmOutputDialog(bool b){} public int OutputItem; }
}
