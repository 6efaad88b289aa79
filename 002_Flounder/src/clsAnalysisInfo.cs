namespace Flounder
{
    /// <summary>
    /// One file of the analysis plot: the curve as read (cOrgData) and as shown (cShowData, times
    /// its factor).
    /// </summary>
    public class clsAnalysisInfo
    {
        public bool bEnable;
        public bool bStd;
        public emAnaPltMode emClass;
        public int iColor;
        public string sFileName = "";
        public string sId = "";
        public string sOutputType = "";
        public clsAnalysisData cOrgData = new clsAnalysisData();
        public clsAnalysisData cShowData = new clsAnalysisData();
    }
}
