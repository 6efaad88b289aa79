using System.Drawing;

namespace clsImgAggrPrj
{
    /// one sampled pixel (index, position, value, enabled)
    public struct stImageInfo
    {
        public bool bEnabled;
        public double dValue;
        public int i;
        public Point pPos; // pixel position (int; passed to GetMaskData(int,int))
    }
}
