using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// detector model: id, name, size in px
    public class clsDetectorType
    {
        public decimal Height;
        public string Id;
        public string Name;
        public decimal Width;
    }
}
