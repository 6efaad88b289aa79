namespace clsImgAggrPrj.Math
{
    // 名前空間 clsImgAggrPrj.Math を定義するための空の型
    internal static class clsMathNamespace
    {
    }
}
