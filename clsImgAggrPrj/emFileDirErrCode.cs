namespace clsImgAggrPrj
{
    /// <summary>
    /// bit flags returned by clsCommonUtil.CheckFileDirEntry (two spellings of each flag)
    /// </summary>
    public enum emFileDirErrCode
    {
        Enty = 1,           // nothing entered
        eNoInput = 1,
        FileNothing = 2,    // file/folder does not exist
        eExpectWrong = 2,
    }
}
