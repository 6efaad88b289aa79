namespace clsImgAggrPrj
{
    /// pixel data type (Float / Long); (emDataType)(-1) = the file's own type
    public enum emDataType
    {
        Float,
        Long,
    }
}
