using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// scale unit conversions; only its nested enum is named (alias ScaleCvt), no member used
    public class clsScaleUnit
    {
        public enum emUnit { } // named only by alias "ScaleCvt" in FL:fmMain.9.cs:30; no member used
    }
}
