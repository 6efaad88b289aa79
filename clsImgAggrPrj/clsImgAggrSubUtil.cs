namespace clsImgAggrPrj
{
    /// existence only (alias ImgAggrSubUtil in Flounder uclPlot.5.cs)
    public static class clsImgAggrSubUtil
    {
    }
}
