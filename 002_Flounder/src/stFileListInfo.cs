using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stFileListInfo { public int Id; public string File; }
}
