// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Flounder
{
    public class fmFileList : Form
    {
        public fmFileList(clsLog log, emDatType type, Color back, string sPath, string[] arrExt, bool bDebug, bool b2) { }
        public void SetInitAverage(List<string> sData, List<string> aList, List<stFileListInfo> aCmb) { }
        public void SetInitOther(List<string> files) { }
        public List<string> ARR_LIST_ENTRY = new List<string>();
        public List<string> ARR_ENTRY_INFO = new List<string>();
    }
}
