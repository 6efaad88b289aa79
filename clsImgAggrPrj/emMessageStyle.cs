using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// message box style (int-cast)
    /// VALUES: passed as (int) to showMsg(string,int); showMsg(msg, 0) = plain information
    public enum emMessageStyle
    {
        Question,
        Warning,
    }
}
