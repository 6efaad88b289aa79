namespace clsImgAggrPrj
{
    /// existence only (alias Detector in Flounder fmMain.9.cs)
    public class clsDetector
    {
    }
}
