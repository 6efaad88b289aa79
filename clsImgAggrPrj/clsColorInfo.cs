namespace clsImgAggrPrj
{
    /// <summary>
    /// ARGB colour entry (argument order as Color.FromArgb)
    /// </summary>
    public class clsColorInfo
    {
        public int Alpha;
        public int R;
        public int G;
        public int B;

        public clsColorInfo(int alpha, int r, int g, int b)
        {
            Alpha = alpha;
            R = r;
            G = g;
            B = b;
        }
    }
}
