using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Files of a .dat averaging.
    /// </summary>
    public class clsAverageSpecification
    {
        public List<clsFileItem> AveItem = new List<clsFileItem>();
    }
}
