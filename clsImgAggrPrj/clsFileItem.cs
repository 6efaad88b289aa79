using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// numbered file entry
    public class clsFileItem
    {
        public string FileName;
        public string No;
    }
}
