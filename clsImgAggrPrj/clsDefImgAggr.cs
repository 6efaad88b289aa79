namespace clsImgAggrPrj
{
    /// <summary>
    /// 画像集計の定義 (メンバなし).
    /// </summary>
    public static class clsDefImgAggr
    {
    }
}
