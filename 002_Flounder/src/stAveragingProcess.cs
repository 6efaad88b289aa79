namespace Flounder
{
    /// <summary>
    /// One averaging job: output name, files and unit.
    /// </summary>
    public struct stAveragingProcess
    {
        public string sProcessName;
        public string[] arrFile;
        public emProcessUnit emUnit;
    }
}
