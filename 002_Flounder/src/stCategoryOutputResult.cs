using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// per-category summary (average of counter ratios, files)
    public struct stCategoryOutputResult
    {
        public stCategoryOutputResult(emFileCategory category, string counterFile, string[] files, double average, double i0Average, double i1Average) { } // per-category summary row for category output files
        public string[] arrFiles;
        public double dAverage;
        public double dI0Average;
        public double dI1Average;
        public emFileCategory emCat;
        public string sCounterFile;
    }
}
