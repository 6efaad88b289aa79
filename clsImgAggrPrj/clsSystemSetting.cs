using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// システム設定 (System.xml).
    /// </summary>
    [XmlRoot("System")]
    public class clsSystemSetting
    {
        public string SysLogPath = "";          // log folder (relative = under the exe folder)
        public int SysLogDelFlg;                // 1 = delete old logs
        public int SysLogDelDays;               // log retention days
        public string Debug = "";               // integer > 0 = debug mode
        public int MaxParallelism = 1;          // worker count; -1 = half the logical processors (asked at start), 1 = serial
        public double AdoptionThreshold;        // minimum valid-pixel ratio for a ring to be kept
        public int AdoptionDetailOutput;        // 1 = write Total/Count/Dead+Invalid/Proportion columns
        public string PixPitch = "1";           // averaging pitch divisors ("8,-3,-5": 1/1..1/8 without 1/3, 1/5)
        public int ImgMarginWidth;
        public int ImgMarginHeight;
        public int LinkageAutorg;               // index of the autorg program (0 autorg, 1 autorg_talvitec)
        public int AnalysisMaxPlot = 10;
        public int AutoCycle = 5000;            // autorun interval [ms]
        public int PreviousSetting;             // 1 = ask at closing whether to keep the previous settings
        public int PreviousSettingType = 255;   // emSettingType bits kept (255 = all)
        [XmlElement("CustomFunc")]
        public List<clsCustomFunc> CustomFunc = new List<clsCustomFunc>();
        [XmlElement("PointPickViewerMenu")]
        public List<clsPointPickViewerMenu> PointPickViewerMenu = new List<clsPointPickViewerMenu>();
    }
}
