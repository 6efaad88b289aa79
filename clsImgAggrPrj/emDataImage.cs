namespace clsImgAggrPrj
{
    /// source image type for .dat header lines
    public enum emDataImage
    {
        Raw,
        TIFF,
        STL,
        CBF,
    }
}
