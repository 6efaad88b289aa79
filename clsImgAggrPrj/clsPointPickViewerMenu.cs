using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// One menu of PointPickViewer's menu bar with its entries.
    /// </summary>
    public class clsPointPickViewerMenu
    {
        public string MenuName = "";
        [XmlElement("CustomFunc")]
        public List<clsCustomFunc> CustomFunc = new List<clsCustomFunc>();
    }
}
