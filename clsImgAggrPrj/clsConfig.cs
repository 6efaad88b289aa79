using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// user/measurement configuration (CONFIG_INFO)
    public class clsConfig
    {
        public clsConfig(clsConfig source) { } // copy constructor
        public clsConfig() { } // defaults
        public string AbsGcGcFile;
        public string AbsWWaterFile;
        public clsSubtractFile Air;
        public clsAutorunSetting Autorun;
        public clsSubtractFile Background;
        public string Calibrant;
        public List<clsCategoryItem> Categories;
        public clsSubtractFile Cell;
        public PointF Center; // beam centre px (struct field mutated by callers)
        public string Col0;
        public string Col1;
        public double ConversionFactor;
        public int ConversionFactorType; // (int)emAbsBaseType
        public List<clsCounterFileItem> CounterFiles;
        public string DatAverageInputFolder;
        public string DatAverageOutputFolder;
        public string DetectorType;
        public double Distance; // sample-detector distance (unit not visible; callers multiply by 1e7 "to 10 nm units", FL:fmMain.12.cs:92)
        public string FacilityId;
        public string FileType;
        public string ImgExtension;
        public long ImgHeight;
        public long ImgWidth;
        public string InputFolder;
        public string MaskFile;
        public int MaskFlg; // 1 = use MaskFile
        public clsNormalizationParam Normalize;
        public string NormCol;
        public string OutputFolder;
        public int OutputType; // (int)emOutputType
        public double Phi; // phi value (subtraction 2)
        public double PixelPitch;
        public double PixHeight; // pixel height (same unit as PixWidth)
        public double PixWidth; // pixel width (example value 0.172 in FL:clsOutputAveraging.cs:580 comment, i.e. mm)
        public int ProcessAll;
        public string ProcessAllName;
        public double Psv; // PSV value (subtraction 2) used when UsePsv=1
        public List<clsRangeSpecification> Range;
        public double SlopeH; // horizontal tilt (deg)
        public double SlopeV; // vertical tilt (deg)
        public clsSubtractFile Sub1Background;
        public string Sub1OutputFolder;
        public List<clsSubtractFile> Sub1Samples;
        public string Sub2OutputFolder;
        public string Sub3OutputFolder;
        public string Sub3SampleCounterNo;
        public List<clsSubtractFile> Sub3Samples;
        public int UsePsv;
        public double WaveLength; // wavelength
        public clsConfig Clone() => throw null; // deep copy
        public string getCounterFilePath(string counterNo) => throw null; // path of the counter file with that number from CounterFiles
    }
}
