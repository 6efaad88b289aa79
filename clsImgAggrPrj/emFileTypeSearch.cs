using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// search key kind for clsConfigProcess.getFileType
    public enum emFileTypeSearch
    {
        Id,
        KEY,
    }
}
