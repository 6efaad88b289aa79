using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// existence only (List<stFacilityInfo> field in fmMain.2.cs; no member used; owner uncertain)
    public struct stFacilityInfo
    {
    }
}
