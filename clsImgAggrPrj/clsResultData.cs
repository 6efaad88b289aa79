using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// list of clsAggregateData (one per ring)
    public class clsResultData
    {
        public void AddrangeAggrData(clsAggregateData[] rings) => throw null; // append ring results
        public void ClearAggrData() => throw null; // clear results
        public int GetAggrCnt() => throw null; // number of ring results
        public clsAggregateData GetAggrData(int index) => throw null; // ring result by index
    }
}
