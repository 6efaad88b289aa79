using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Files of one category (Type = emFileCategory name) and the number of their counter file.
    /// </summary>
    public class clsCategoryItem
    {
        public string Type = "";
        public string CounterNo = "";
        public List<string> File = new List<string>();
    }
}
