namespace Flounder
{
    /// <summary>
    /// One point of a plot: x, x^2, y, log y and the error of y.
    /// </summary>
    public struct stPlotParam
    {
        public double dX;
        public double dXsq;
        public double dY;
        public double dYlog;
        public double dSigmaY;
    }
}
