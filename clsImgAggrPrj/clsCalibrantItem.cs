using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// calibrant: id, name, d-spacings
    public class clsCalibrantItem
    {
        public List<double?> D;
        public string Id;
        public string Name;
    }
}
