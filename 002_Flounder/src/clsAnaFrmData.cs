using System.Collections.Generic;

namespace Flounder
{
    /// <summary>
    /// One analysis plot window: its plot kind and the files it shows.
    /// </summary>
    public class clsAnaFrmData
    {
        public emAnaPltMode emClass;
        public List<string> arrFile = new List<string>();
    }
}
