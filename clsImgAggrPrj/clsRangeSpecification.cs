using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// named averaging range: a list of files and a process flag
    public class clsRangeSpecification
    {
        public string Id;
        public string Name;
        public int Process;
        public List<clsFileItem> RangeItem;
    }
}
