/*
 * XmlSerializer maps Detector.xml onto this root; each FileType element becomes one clsFileType
 * entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Contents of Detector.xml.
    /// </summary>
    [XmlRoot("DetectorInfo")]
    public class clsDetectorInfo
    {
        [XmlElement("FileType")]
        public List<clsFileType> FileType = new List<clsFileType>();
    }
}
