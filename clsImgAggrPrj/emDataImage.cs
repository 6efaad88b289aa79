namespace clsImgAggrPrj
{
    /// <summary>
    /// .dat ヘッダ行に書く元画像の種類.
    /// </summary>
    public enum emDataImage
    {
        Raw,
        TIFF,
        STL,
        CBF,
    }
}
