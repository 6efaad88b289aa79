using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// existence only (alias FileTypeInfo in fmMain.9.cs, unused)
    public class clsFileTypeInfo
    {
    }
}
