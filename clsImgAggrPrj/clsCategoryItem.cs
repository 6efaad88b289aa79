using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// config entry: a file category (Type) with files and counter number
    public class clsCategoryItem
    {
        public string CounterNo;
        public List<string> File;
        public string Type;
    }
}
