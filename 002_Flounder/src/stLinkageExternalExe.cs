using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stLinkageExternalExe { public bool bLinkageAtsas, bLinkageGnuplot, bLinkageAutorgKek; }
}
