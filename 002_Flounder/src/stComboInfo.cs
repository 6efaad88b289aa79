using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stComboInfo { public string sName; public double dValue; }
}
