namespace clsImgAggrPrj
{
    /// <summary>
    /// ファイルのユーティリティ (メンバなし).
    /// </summary>
    public static class clsFileUtil
    {
    }
}
