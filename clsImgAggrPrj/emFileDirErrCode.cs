using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// bit flags returned by clsCommonUtil.CheckFileDirEntry
    public enum emFileDirErrCode
    {
        eExpectWrong,
        eNoInput,
        Enty,
        FileNothing,
    }
}
