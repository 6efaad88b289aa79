using System.Collections.Generic;

namespace Flounder
{
    /// <summary>
    /// The open analysis plot windows (fmAnaPlt) and their files, for fmMain's list.
    /// </summary>
    public class clsAnaPlt
    {
        public List<clsAnaFrmData> ARR_ANA_LIST = new List<clsAnaFrmData>();

        /// <summary>
        /// Adds the file to the window's files once.
        /// </summary>
        public void AddFileToFrmInfo(string sFile, ref clsAnaFrmData retData)
        {
            if (!retData.arrFile.Contains(sFile))
            {
                retData.arrFile.Add(sFile);
            }
        }

        /// <summary>
        /// Enters the window in the list (once).
        /// </summary>
        public void UpdateArrAnaListInfo(clsAnaFrmData cData)
        {
            if (!ARR_ANA_LIST.Contains(cData))
            {
                ARR_ANA_LIST.Add(cData);
            }
        }
    }
}
