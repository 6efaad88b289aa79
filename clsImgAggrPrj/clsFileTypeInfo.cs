namespace clsImgAggrPrj
{
    /// existence only (alias FileTypeInfo in Flounder fmMain.9.cs)
    public class clsFileTypeInfo
    {
    }
}
