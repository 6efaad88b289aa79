namespace clsImgAggrPrj
{
    /// existence only: its nested enum is named by the alias ScaleCvt (Flounder fmMain.9.cs)
    public class clsScaleUnit
    {
        public enum emUnit { }
    }
}
