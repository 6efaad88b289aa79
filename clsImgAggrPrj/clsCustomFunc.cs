using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// element of SYSTEM_INFO.CustomFunc (external tool menu entry)
    public class clsCustomFunc
    {
        public string Args;
        public string Exe;
        public string Menu;
    }
}
