using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// image file category (Dark/Air/Cell/Background/Sample/Water/Gc/...)
    /// VALUES: grid rows are 0 Dark,1 Air,2 Cell,3 Background,4 Sample (FL:uclSub2Control.cs:928); (int)Total sizes per-row arrays (FL:uclSub2Control.4.cs:547, 5 rows); names of values 0..6 are parsed from files (FL:clsCategoryDataAll.cs:1480); names are persisted (Sample.ToString() vs config Type)
    public enum emFileCategory
    {
        Air,
        Background,
        Cell,
        Dark,
        DriftCorrection,
        Gc,
        None,
        Sample,
        Total,
        Water,
    }
}
