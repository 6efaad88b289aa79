using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// kind of information/warning item collected during processing
    public enum emInformationMode
    {
        CounterFile,
        DenominatorNegative,
        None,
        Other,
        Subtraction,
    }
}
