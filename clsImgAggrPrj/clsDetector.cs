namespace clsImgAggrPrj
{
    /// <summary>
    /// 検出器 (メンバなし).
    /// </summary>
    public class clsDetector
    {
    }
}
