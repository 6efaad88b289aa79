namespace clsImgAggrPrj
{
    /// existence only (alias DefImgAggr in Flounder uclPlot.5.cs)
    public static class clsDefImgAggr
    {
    }
}
