namespace clsImgAggrPrj
{
    /// <summary>
    /// ファイルタイプ情報 (メンバなし).
    /// </summary>
    public class clsFileTypeInfo
    {
    }
}
