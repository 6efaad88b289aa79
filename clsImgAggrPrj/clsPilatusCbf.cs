using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// Pilatus CBF reader
    public class clsPilatusCbf : clsImgData
    {
        public string ErrMsg;
        public string ErrTrace;
        public bool SetImageFile(string path, emDataType dataType) => throw null; // read a Pilatus CBF (.cbf) [domain knowledge: text header + x-CBF_BYTE_OFFSET compressed binary]
        public bool SumImgData(clsPilatusCbf other) => throw null; // add other image pixel-wise
    }
}
