using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// config groups restored from the previous setting
    /// VALUES: FIRST..NINETH = config groups tested by clsConfigProcess.checkSettingType (bit or ordinal)
    public enum emSettingType
    {
        EIGHTTH,
        FIRST,
        FIVETH,
        FOURTH,
        NINETH,
        SECOND,
        SEVENTH,
        SIXTH,
    }
}
