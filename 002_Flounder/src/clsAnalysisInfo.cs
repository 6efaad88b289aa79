// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class clsAnalysisInfo
    {
        public bool bEnable, bStd; public emAnaPltMode emClass; public int iColor;
        public string sFileName, sId, sOutputType; public clsAnalysisData cOrgData, cShowData;
    }
}
