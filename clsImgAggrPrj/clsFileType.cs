using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Detector (file type): pixel size [mm], image extensions (";" or "," separated) and its models.
    /// </summary>
    public class clsFileType
    {
        public string Id = "";
        public string Name = "";
        public double PixWidth;
        public double PixHeight;
        public string ImgExtension = "";
        [XmlElement("DetectorType")]
        public List<clsDetectorType> DetectorType = new List<clsDetectorType>();
    }
}
