namespace clsImgAggrPrj
{
    /// existence only (using static in Flounder uclPlot.3.cs)
    public static class clsCommonDef
    {
    }
}
