// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class fmAutorunSetting : Form
    {
        public fmAutorunSetting(fmMain owner, clsSetup setup, clsLog log, stSetDetector det, emAutorunMode mode, clsCategoryDataAll cat,
            double dPoint, string sOutputPath, string sAirFile, string sCellFile, string sBackgroundFile, double dConversionFactor,
            clsImgAggrPrj.emAbsBaseType emFactorType, string sPrefix, string sSampleCounterNo, string[] arrCounterFile,
            string sFacName, string sCol0Name, string sCol1Name, bool bDebug) { }
        public emAutorunMode AutorunMode; public double Point; public string OutputPath;
        public string AirFile, CellFile, BackgroundFile; public double AirMulti, CellMulti, BackgroundMulti;
        public double ConversionFactor; public clsImgAggrPrj.emAbsBaseType ConversionFactorType;
        public string SampleCounterNo, FacilityId, Col0Id, Col1Id, RefinePrefix; public string[] CounterFiles;
        public clsCategoryDataAll CategoryData; public emMonitorRefine RefineMode;
    }
}
