using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// all averaging options collected from the GUI
    public struct stAveragingInfo
    {
        public clsRangeSpecification[] arrRange;
        public bool bDarkCount;
        public bool bMaskFlg;
        public bool bNormlize;
        public bool bSubtractDark;
        public bool bUseFactor;
        public clsFacility cFacility;
        public double dDarkFactor;
        public double dMultiplier;
        public double dNormalizeFactor;
        public double dPixPitch;
        public double dSampleThickness;
        public double dThreshold;
        public emOutputType emOutputType;
        public int iColIndex;
        public int iProcessAll;
        public string sColNo;
        public string sCounterFile;
        public string sDarkCounterFile;
        public string sInputPath;
        public string sMaskFile;
        public string sOutputPath;
        public string sPrcAllAveName;
    }
}
