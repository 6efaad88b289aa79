namespace clsImgAggrPrj
{
    /// <summary>
    /// Numbered file entry.
    /// </summary>
    public class clsFileItem
    {
        public string No = "";
        public string FileName = "";
    }
}
