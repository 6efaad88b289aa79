using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// element of SYSTEM_INFO.PointPickViewerMenu (PPV only)
    public class clsPointPickViewerMenu
    {
        public List<clsCustomFunc> CustomFunc;
        public string MenuName;
    }
}
