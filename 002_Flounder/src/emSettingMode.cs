using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public enum emSettingMode { Range, OutData, OutResult, Capture, Scale }
}
