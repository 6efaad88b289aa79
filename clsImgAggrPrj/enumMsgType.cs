using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// message kind (FL uclSub3Control.2.cs spelling)
    public enum enumMsgType
    {
        Error,
    }
}
