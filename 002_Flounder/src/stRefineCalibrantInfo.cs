namespace Flounder
{
    /// <summary>
    /// Calibrant ring used in the refinement: number, d, width and weight.
    /// </summary>
    public struct stRefineCalibrantInfo
    {
        public bool bEnable;
        public int n;
        public double d;
        public int iWidth;
        public double dRate;

        public stRefineCalibrantInfo(bool bEnt, int iN, double dD, int iWid, double dRt)
        {
            bEnable = bEnt;
            n = iN;
            d = dD;
            iWidth = iWid;
            dRate = dRt;
        }
    }
}
