using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// config entry: counter file number + path
    public class clsCounterFileItem
    {
        public string File;
        public string No;
    }
}
