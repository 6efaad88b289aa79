/*
 * Holds the fmAnaPlt settings as one object that is copied as a whole. Clone copies every field
 * and gives the copy its own clsDblRange for the scale range, so editing that range leaves the
 * source intact. PointF and the other value fields copy by value, and the strings cannot be
 * changed in place.
 */
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// fmAnaPlt settings (fmAnaPltSettings): shown range, scale fitting, data output and capture.
    /// </summary>
    public class clsSettingInfo
    {
        // Range
        public PointF cRngStart;
        public PointF cRngLast;
        public PointF cDefResetRangeStart;
        public PointF cDefResetRangeLast;
        public SeriesChartType emRngPltType = SeriesChartType.Line;
        public bool bRngPltMark;
        // Scale (iSclFitMode 0: peak, 1: range)
        public clsDblRange cSclRange;
        public int iSclFitMode;
        // OutData
        public string sOutPath = "";
        public bool bOutIndiv;
        public bool bOutCollect;
        public string sOutCollect = "";
        // Capture (iCapInfoSpace 0: information above the plot, 1: below)
        public string sCapFile = "";
        public bool bCapInfo;
        public bool bCapScale;
        public int iCapInfoSpace;
        public int iCapImgWidth;
        public int iCapImgHeight;
        public double dCapImgRaito;

        public clsSettingInfo Clone()
        {
            clsSettingInfo cRet = (clsSettingInfo)MemberwiseClone();
            // A null scale range stays null in the copy.
            if (cSclRange != null)
            {
                cRet.cSclRange = new clsDblRange(cSclRange.Min, cSclRange.Max);
            }
            return cRet;
        }
    }
}
