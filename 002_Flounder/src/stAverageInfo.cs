using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// counter-average options of subtraction 2
    public struct stAverageInfo
    {
        public string[] arrCounterFile;
        public double dAverage;
        public int iCol0Index;
        public int iCol1Index;
        public string sCol0Id;
        public string sCol0Name;
        public string sCol1Id;
        public string sCol1Name;
        public string sFacilityId;
    }
}
