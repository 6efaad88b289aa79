namespace clsImgAggrPrj
{
    /// existence only (alias FileUtil in Flounder uclPlot.5.cs)
    public static class clsFileUtil
    {
    }
}
