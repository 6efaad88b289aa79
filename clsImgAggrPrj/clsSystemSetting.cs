using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of SYSTEM_INFO (system config)
    public class clsSystemSetting
    {
        public int AdoptionDetailOutput; // 1 = write Total/Count/Dead+Invalid/Proportion columns
        public double AdoptionThreshold; // minimum valid-pixel ratio for a ring to be kept
        public int AnalysisMaxPlot;
        public int AutoCycle;
        public List<clsCustomFunc> CustomFunc;
        public string Debug; // debug switch text
        public int ImgMarginHeight;
        public int ImgMarginWidth;
        public int LinkageAutorg;
        public int MaxParallelism; // worker count; 1 = serial
        public string PixPitch; // averaging pixel-pitch choices (text list)
        public List<clsPointPickViewerMenu> PointPickViewerMenu;
        public int PreviousSetting;
        public int PreviousSettingType;
        public int SysLogDelDays; // log retention days
        public int SysLogDelFlg; // 1 = delete old logs
        public string SysLogPath;
    }
}
