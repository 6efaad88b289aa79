using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// file + multiplier + concentration used by subtraction
    public class clsSubtractFile
    {
        public clsSubtractFile(string file, double multi, double conc) { } // subtraction file entry
        public clsSubtractFile() { } // empty
        public double Conc;
        public string File;
        public double Multi;
    }
}
