// PLACEHOLDER (to be written for real by its issue)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public class clsProcessStartInfo { public string MenuName, Exe, Args; public int Pid; public clsProcessStartInfo(string n,string e,string a,int p){} }
}
