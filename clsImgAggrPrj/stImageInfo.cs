using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 採取した 1 画素 (インデックス、位置、値、有効フラグ).
    /// </summary>
    public struct stImageInfo
    {
        public bool bEnabled;
        public double dValue;
        public int i;
        public Point pPos; // pixel position (int)
    }
}
