using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// message kind (FL fmMain.6.cs spelling)
    public enum emMsgType
    {
        Information,
    }
}
