using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// thread-pool diagnostics (no member used)
    public struct stThreadPoolInfo
    {
    }
}
