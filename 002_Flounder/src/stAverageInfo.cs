namespace Flounder
{
    /// <summary>
    /// Subtraction 2 averaging settings (facility, counter columns, average).
    /// </summary>
    public struct stAverageInfo
    {
        public double dAverage;
        public string[] arrCounterFile;
        public string sFacilityId;
        public string sCol0Id;
        public string sCol0Name;
        public string sCol1Id;
        public string sCol1Name;
        public int iCol0Index;
        public int iCol1Index;
    }
}
