// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class clsSettingInfo
    {
        public PointF cRngStart, cRngLast, cDefResetRangeStart, cDefResetRangeLast;
        public SeriesChartType emRngPltType;
        public clsImgAggrPrj.clsDblRange cSclRange;
        public string sOutPath, sOutCollect, sCapFile; public bool bOutIndiv, bOutCollect, bCapInfo, bCapScale;
        public int iCapInfoSpace, iCapImgWidth, iCapImgHeight, iSclFitMode; public double dCapImgRaito; public bool bRngPltMark;
        public clsSettingInfo Clone() => (clsSettingInfo)MemberwiseClone();
    }
}
