using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Averaging settings taken from the Averaging tab.
    /// </summary>
    public struct stAveragingInfo
    {
        /// <summary>
        /// Struct copies share this array and cFacility. The default value leaves strings, the
        /// array and cFacility null.
        /// </summary>
        public clsRangeSpecification[] arrRange;    //積算範囲
        public bool bDarkCount;
        public bool bMaskFlg;
        public bool bNormlize;
        public bool bSubtractDark;
        public bool bUseFactor;
        public double dDarkFactor;
        public double dMultiplier;
        public double dNormalizeFactor;
        public double dSampleThickness;
        public emOutputType emOutputType;
        /// <summary>
        /// The default value leaves every flag false and every number zero.
        /// </summary>
        public int iProcessAll;
        public string sColNo;
        public int iColIndex;
        public string sCounterFile;
        public string sDarkCounterFile;
        public string sInputPath;
        public string sMaskFile;
        public string sOutputPath;
        public string sPrcAllAveName;
        public double dPixPitch;
        public double dThreshold;
        public clsFacility cFacility;
    }
}
