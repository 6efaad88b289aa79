using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// search key kind for clsConfigProcess.getCounterFileInfo and app counter look-ups
    /// VALUES: many case/spelling variants of the same few keys (ID/byId, Name/eName, No/NO/Counter_No, FileName/FILENAME, ...)
    public enum emCounterFileSearch
    {
        Both,
        byId,
        CODE,
        Counter_No,
        eName,
        ePath,
        FILENAME,
        FileName,
        FullPath,
        ID,
        KEY,
        Name,
        NearFileName,
        NO,
        No,
        Text,
    }
}
