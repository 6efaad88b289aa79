namespace clsImgAggrPrj
{
    /// existence only (alias CLS_DLG in Flounder fmMain.9.cs)
    public static class clsDialogs
    {
    }
}
