using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Beamline/facility (Facility.xml): the layout of its counter files. Each line of a counter file is
    /// split by Split; column ImgCol (1-based) holds the image name, CounterFile[].Col the counters.
    /// </summary>
    public class clsFacility
    {
        public string Id = "";
        public string Name = "";
        public string Extension = "";   // counter file extension (".csv")
        public string Split = "";       // TAB, COMMA, SPACE, SEMICOLON or one character
        public int ImgCol = 1;
        [XmlElement("CounterFile")]
        public List<clsCounterFile> CounterFile = new List<clsCounterFile>();

        public clsFacility Clone()
        {
            clsFacility ret = (clsFacility)MemberwiseClone();
            ret.CounterFile = CounterFile?.ConvertAll(c => c?.Clone());
            return ret;
        }

        public int indexOfCounterFileToId(string id)
        {
            return CounterFile.FindIndex(c => c.Id == id);
        }

        public int indexOfCounterFileToName(string name)
        {
            return CounterFile.FindIndex(c => c.Name == name);
        }
    }
}
