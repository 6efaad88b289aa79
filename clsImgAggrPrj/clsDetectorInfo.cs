using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of DETECTOR_INFO
    public class clsDetectorInfo
    {
        public List<clsFileType> FileType;
    }
}
