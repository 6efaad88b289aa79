namespace clsImgAggrPrj
{
    /// <summary>
    /// Calibrant のスケール (値なし).
    /// </summary>
    public enum emCalibrantScale
    {
    }
}
