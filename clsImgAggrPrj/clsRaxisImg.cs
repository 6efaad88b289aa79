using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// Rigaku R-AXIS (.osc/.stl) reader
    public class clsRaxisImg : clsImgData
    {
        public string ErrMsg;
        public string ErrTrace;
        public bool SetImageFile(string path) => throw null; // read a Rigaku R-AXIS image (.osc/.stl; app maps both to emDataImage.STL, FL:clsAveragingFunc.cs:238) [domain knowledge: big-endian header, 16-bit pixels with overflow scaling]
        public bool SumImgData(clsRaxisImg other) => throw null; // add other image pixel-wise
    }
}
