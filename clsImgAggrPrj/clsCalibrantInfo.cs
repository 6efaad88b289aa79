/*
 * Root object of Calibrant.xml for XmlSerializer, holding the list of calibrants.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Contents of Calibrant.xml.
    /// </summary>
    [XmlRoot("CalibrantInfo")]
    public class clsCalibrantInfo
    {
        /// <summary>
        /// With XmlElement, each Calibrant element sits directly under the root, with no wrapping
        /// list element.
        /// </summary>
        [XmlElement("Calibrant")]
        public List<clsCalibrantItem> Calibrant = new List<clsCalibrantItem>();
    }
}
