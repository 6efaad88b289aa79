/*
 * XmlSerializer maps Facility.xml onto this root; each Facility element under it becomes one
 * clsFacility entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Contents of Facility.xml.
    /// </summary>
    [XmlRoot("FacilityInfo")]
    public class clsFacilityInfo
    {
        [XmlElement("Facility")]
        public List<clsFacility> Facility = new List<clsFacility>();
    }
}
