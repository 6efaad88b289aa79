namespace clsImgAggrPrj
{
    /// <summary>
    /// 画像集計の補助ユーティリティ (メンバなし).
    /// </summary>
    public static class clsImgAggrSubUtil
    {
    }
}
