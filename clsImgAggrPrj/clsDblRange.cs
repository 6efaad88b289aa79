namespace clsImgAggrPrj
{
    /// <summary>
    /// Min/Max pair of doubles (NaN = not set)
    /// </summary>
    public class clsDblRange
    {
        public double Min;  // lower bound
        public double Max;  // upper bound

        public clsDblRange(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }
}
