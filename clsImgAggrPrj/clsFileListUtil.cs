namespace clsImgAggrPrj
{
    /// existence only (alias FileListUtil in Flounder uclPlot.5.cs)
    public static class clsFileListUtil
    {
    }
}
