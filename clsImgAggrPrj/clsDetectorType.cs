namespace clsImgAggrPrj
{
    /// <summary>
    /// Detector model: size in pixels. An Id ending in "_" + clsConfigProcess.CODE_CUSTOM is the
    /// user-sized model.
    /// </summary>
    public class clsDetectorType
    {
        public string Id = "";
        public string Name = "";
        public decimal Width;
        public decimal Height;
    }
}
