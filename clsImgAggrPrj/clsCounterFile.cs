using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// one counter column definition of a facility counter file
    public class clsCounterFile
    {
        public int Col;
        public string Id;
        public string Name;
        public clsCounterFile Clone() => throw null; // copy
    }
}
