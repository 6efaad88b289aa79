namespace clsImgAggrPrj
{
    /// <summary>
    /// Search key of counter look-ups. Three keys under many spellings:
    /// No = the number/Id (counter file number in Flounder's clsCounterFiles, column Id in
    /// clsConfigProcess.getCounterFileInfo), FileName = the counter file path, Text = the column name.
    /// </summary>
    public enum emCounterFileSearch
    {
        No = 0,
        NO = No,
        ID = No,
        byId = No,
        Counter_No = No,
        KEY = No,
        CODE = No,
        eName = No,
        FileName = 1,
        FILENAME = FileName,
        FullPath = FileName,
        ePath = FileName,
        Name = FileName,
        Both = FileName,
        NearFileName = FileName,
        Text = 2,
    }
}
