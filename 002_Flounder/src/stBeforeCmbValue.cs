namespace Flounder
{
    /// <summary>
    /// Detector combo box indexes before the change.
    /// </summary>
    public struct stBeforeCmbValue
    {
        public int iName;
        public int iModel;
        public int iFileType;
    }
}
