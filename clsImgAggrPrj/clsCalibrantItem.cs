using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Calibrant: its d-spacings [A], one per ring.
    /// </summary>
    public class clsCalibrantItem
    {
        public string Id = "";
        public string Name = "";
        [XmlElement("D")]
        public List<double?> D = new List<double?>();
    }
}
