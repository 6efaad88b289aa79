namespace clsImgAggrPrj
{
    /// <summary>
    /// ファイルリストのユーティリティ (メンバなし).
    /// </summary>
    public static class clsFileListUtil
    {
    }
}
