using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// one averaging job (output name, files, unit)
    public struct stAveragingProcess
    {
        public string[] arrFile;
        public emProcessUnit emUnit;
        public string sProcessName;
    }
}
