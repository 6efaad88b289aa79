using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stBeforeCmbValue { public int iName, iModel, iFileType; }
}
