// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Flounder
{
    public class fmConf : Form { public fmConf(fmMain owner, clsImgAggrPrj.clsConfigProcess conf, clsSystemInfoFunc sys, clsLog log) { } }
}
