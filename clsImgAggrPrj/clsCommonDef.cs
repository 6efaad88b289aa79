namespace clsImgAggrPrj
{
    /// <summary>
    /// 共通定義 (メンバなし).
    /// </summary>
    public static class clsCommonDef
    {
    }
}
