using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// list of files for dat averaging
    public class clsAverageSpecification
    {
        public List<clsFileItem> AveItem;
    }
}
