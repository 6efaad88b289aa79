/*
 * Pairs a file name with its date, both held as plain strings.
 */
namespace RemoteTrance
{
    /// <summary>
    /// ファイル名と日時
    /// </summary>
    public struct stFileInfo
    {
        public string sFileName;
        public string sDate;

        public stFileInfo(string sFile, string sDateTime)
        {
            sFileName = sFile;
            sDate = sDateTime;
        }
    }
}
