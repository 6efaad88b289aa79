namespace clsImgAggrPrj
{
    /// <summary>
    /// 画素データの型 (Float / Long). (emDataType)(-1) はファイル自身の型.
    /// </summary>
    public enum emDataType
    {
        Float,
        Long,
    }
}
