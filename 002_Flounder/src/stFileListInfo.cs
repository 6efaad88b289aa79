namespace Flounder
{
    /// <summary>
    /// File list entry (number and path).
    /// </summary>
    public struct stFileListInfo
    {
        public int Id;
        public string File;
    }
}
