using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// detector file type: id, name, pixel size, models, extension
    public class clsFileType
    {
        public List<clsDetectorType> DetectorType;
        public string Id;
        public string ImgExtension;
        public string Name;
        public double PixHeight;
        public double PixWidth;
    }
}
