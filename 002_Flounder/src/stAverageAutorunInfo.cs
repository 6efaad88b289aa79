/*
 * Carries every setting for one average autorun step in public fields: the mode and sample point,
 * the output path, the air, cell and background files with their multipliers, the conversion
 * factor type and value, and text identifiers for prefix, sample counter number, facility and two
 * columns. Being a value type, plain assignment copies all of it.
 */
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// Average Autorun Information Struct
    /// </summary>
    public struct stAverageAutorunInfo
    {
        /// <summary>
        /// Constructor defaults: mode None, point -1, multipliers and conversion factor 1,
        /// conversion type Calc, strings empty.
        /// </summary>
        public emAutorunMode emMode;
        public double dPoint;
        public string sOutputPath;
        public string sAirFile;
        public double dAirMulti;
        public string sCellFile;
        public double dCellMulti;
        public string sBackgroundFile;
        public double dBackgroundMulti;
        public clsImgAggrPrj.emAbsBaseType emConversionFactorType;
        public double dConversionFactor;
        public string sPrefix;
        public string sSampleCounterNo;
        public string sFacilityId;
        public string sCol0Id;
        public string sCol1Id;

        /// <summary>
        /// Construcor
        /// </summary>
        /// <param name="emEntMode">Autorun Mode</param>
        /// <param name="dEntPoint">Sample Point</param>
        /// <param name="sEntOutputPath">Output Path</param>
        /// <param name="sEntAirFile">Air File</param>
        /// <param name="dEntAirMulti">Air Multiplier</param>
        /// <param name="sEntCellFile">Cell File</param>
        /// <param name="dEntCellMulti">Cell Multiplier</param>
        /// <param name="sEntBackgroundFile">Background File</param>
        public stAverageAutorunInfo(emAutorunMode emEntMode = emAutorunMode.None,
                               double dEntPoint = -1,
                               string sEntOutputPath = "",
                               string sEntAirFile = "",
                               double dEntAirMulti = 1,
                               string sEntCellFile = "",
                               double dEntCellMulti = 1,
                               string sEntBackgroundFile = "",
                               clsImgAggrPrj.emAbsBaseType emEntConversionFactorType = emAbsBaseType.Calc, 
                               double dEntConversionFactor = 1,
                               string sEntPrefix = "",
                               string sEntSampleCounterNo = "",
                               string sEntFacilityId = "",
                               string sEntCol0Id="",
                               string sEntCol1Id="")
        {
            // Every parameter is optional, but new stAverageAutorunInfo() with no arguments gives
            // the zeroed default value instead of calling this constructor, so dPoint is 0 and the
            // strings are null; pass at least one argument to get the defaults listed above.
            this.emMode = emEntMode;
            this.dPoint = dEntPoint;
            this.sOutputPath = sEntOutputPath;
            this.sAirFile = sEntAirFile;
            this.dAirMulti = dEntAirMulti;
            this.sCellFile = sEntCellFile;
            this.dCellMulti = dEntCellMulti;
            this.sBackgroundFile = sEntBackgroundFile;
            // No parameter feeds the background multiplier; this constructor always sets it to 1,
            // and only assigning the field afterwards changes it.
            this.dBackgroundMulti = 1;
            this.emConversionFactorType = emEntConversionFactorType;
            this.dConversionFactor = dEntConversionFactor;
            this.sPrefix = sEntPrefix;
            this.sSampleCounterNo = sEntSampleCounterNo;
            this.sFacilityId = sEntFacilityId;
            this.sCol0Id = sEntCol0Id;
            this.sCol1Id = sEntCol1Id;
        }
    }
}
