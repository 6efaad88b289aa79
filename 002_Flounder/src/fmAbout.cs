// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Flounder
{
    public class fmAbout : Form { public fmAbout(clsLog log, Color back, string sApplication, string sVersion, string[] arrMemo) { } }
}
