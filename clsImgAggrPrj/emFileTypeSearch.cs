namespace clsImgAggrPrj
{
    /// <summary>
    /// Search key of clsConfigProcess.getFileType: Id = the file type Id; KEY = its Id or its Name.
    /// </summary>
    public enum emFileTypeSearch
    {
        Id = 0,
        KEY = 1,
    }
}
