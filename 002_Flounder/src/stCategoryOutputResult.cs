using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Category result for the output file (counter file, files, counter averages).
    /// </summary>
    public struct stCategoryOutputResult
    {
        public emFileCategory emCat;
        public string sCounterFile;
        public string[] arrFiles;
        public double dAverage;
        public double dI0Average;
        public double dI1Average;

        public stCategoryOutputResult(emFileCategory emCategory, string sCounter, string[] arrFile, double dAve, double dI0Ave, double dI1Ave)
        {
            emCat = emCategory;
            sCounterFile = sCounter;
            // Only the array reference is stored, so later changes to the caller's array show
            // here.
            arrFiles = arrFile;
            dAverage = dAve;
            dI0Average = dI0Ave;
            dI1Average = dI1Ave;
        }
    }
}
