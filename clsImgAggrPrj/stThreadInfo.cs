using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// thread diagnostics
    public struct stThreadInfo
    {
        public int ThreadId;
    }
}
