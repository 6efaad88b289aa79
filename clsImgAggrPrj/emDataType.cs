using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// pixel data type (Float / Long)
    /// VALUES: (emDataType)(-1) = "use the file's own type" (FL:clsImageObject.cs:490)
    public enum emDataType
    {
        Float,
        Long,
    }
}
