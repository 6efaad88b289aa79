namespace Flounder
{
    /// <summary>
    /// Selected detector: file type id, model, size, pixel size and image extension.
    /// </summary>
    public struct stSetDetector
    {
        public string sId;
        public string sModel;
        public long lWidth;
        public long lHeight;
        public double dPxWidth;
        public double dPxHeight;
        public string sImgExtension;
    }
}
