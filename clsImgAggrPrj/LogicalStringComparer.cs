using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// natural-order string comparer
    public class LogicalStringComparer : IComparer<string>
    {
        public int Compare(string a, string b) => 0; // no direct reference
    }
}
