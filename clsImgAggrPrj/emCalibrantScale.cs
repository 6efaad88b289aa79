namespace clsImgAggrPrj
{
    /// existence only (alias Scale in Flounder fmMain.9.cs)
    public enum emCalibrantScale
    {
    }
}
