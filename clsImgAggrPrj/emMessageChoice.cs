using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// message box buttons (int-cast)
    /// VALUES: passed as (int) to showMsg(string,int)
    public enum emMessageChoice
    {
        OK,
        YES_NO,
    }
}
