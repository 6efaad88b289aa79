using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// User/measurement configuration (Config.xml): the last state of every tab. A new clsConfig is
    /// the empty config.
    /// </summary>
    [XmlRoot("Config")]
    public class clsConfig
    {
        // facility and counters (Col0/Col1/NormCol are counter column Ids)
        public string FacilityId = "";
        public string Col0 = "";
        public string Col1 = "";
        public double ConversionFactor;
        public int ConversionFactorType;        // (int)emAbsBaseType
        public List<clsCounterFileItem> CounterFiles = new List<clsCounterFileItem>();
        public List<clsCategoryItem> Categories = new List<clsCategoryItem>();

        // detector
        public string FileType = "";            // clsFileType.Id
        public string DetectorType = "";        // clsDetectorType.Id
        public string ImgExtension = "";        // ".tif"
        public double PixWidth;                 // [mm]
        public double PixHeight;                // [mm]
        public long ImgWidth;                   // [px]
        public long ImgHeight;                  // [px]

        // geometry and calibration
        public PointF Center;                   // beam centre [px]
        public double WaveLength;
        public double Distance;
        public double SlopeH;                   // horizontal tilt [deg]
        public double SlopeV;                   // vertical tilt [deg]
        public string Calibrant = "";           // clsCalibrantItem.Id

        // averaging
        public string InputFolder = "";
        public string OutputFolder = "";
        public int MaskFlg;                     // 1 = use MaskFile
        public string MaskFile = "";
        public int OutputType = (int)emOutputType.Q_nm;
        public double PixelPitch = 1.0;
        public int ProcessAll = 1;              // bits: 1 individual, 2 all averaged
        public string ProcessAllName = "";
        public List<clsRangeSpecification> Range = new List<clsRangeSpecification>();
        public clsNormalizationParam Normalize = new clsNormalizationParam();
        public string NormCol = "";

        // subtraction
        public clsSubtractFile Air = new clsSubtractFile();
        public clsSubtractFile Cell = new clsSubtractFile();
        public clsSubtractFile Background = new clsSubtractFile();
        public string DatAverageInputFolder = "";
        public string DatAverageOutputFolder = "";
        public clsSubtractFile Sub1Background = new clsSubtractFile();
        public string Sub1OutputFolder = "";
        public List<clsSubtractFile> Sub1Samples = new List<clsSubtractFile>();
        public string Sub2OutputFolder = "";
        public int UsePsv;
        public double Psv;
        public double Phi;
        public string Sub3OutputFolder = "";
        public string Sub3SampleCounterNo = "";
        public List<clsSubtractFile> Sub3Samples = new List<clsSubtractFile>();
        public string AbsWWaterFile = "";
        public string AbsGcGcFile = "";

        // autorun
        public clsAutorunSetting Autorun = new clsAutorunSetting();

        public clsConfig()
        {
        }

        /// <summary>
        /// Deep copy; a member that is null in source stays null.
        /// </summary>
        public clsConfig(clsConfig source)
        {
            foreach (FieldInfo f in typeof(clsConfig).GetFields())
            {
                object value = f.GetValue(source);
                if (value != null && !(value is string) && !f.FieldType.IsValueType)
                {
                    value = clsConfigProcess.copyObject(value);
                }
                f.SetValue(this, value);
            }
        }

        public clsConfig Clone()
        {
            return new clsConfig(this);
        }

        /// <summary>
        /// Path of the counter file numbered counterNo in CounterFiles, "" if none.
        /// </summary>
        public string getCounterFilePath(string counterNo)
        {
            clsCounterFileItem item = CounterFiles?.Find(c => c.No == counterNo);
            return item == null ? "" : item.File;
        }
    }
}
