using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// averaging unit: individual file vs all-average
    /// VALUES: names of values 0..2 are written to / parsed from ".dat" "# Unit:" lines (FL:clsDatUtil.cs:204,912, FL:clsDatFile.cs:189): AllAverage and Individual must be among values 0..2
    public enum emProcessUnit
    {
        AllAverage,
        Individual,
        None,
    }
}
