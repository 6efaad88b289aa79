using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public enum emFormMainTab { Trace = 6 /* value unknown; compared with fmMain.SelectTabIndex, uclSub3Control.4.cs:506 */ }
}
