using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Averaging range: its files and the process bits (1 individual, 2 all-averaged as Name).
    /// </summary>
    public class clsRangeSpecification
    {
        public string Id = "";
        public string Name = "";
        public int Process;
        public List<clsFileItem> RangeItem = new List<clsFileItem>();
    }
}
