using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// beamline/facility definition from Facility.conf: counter-file layout
    public class clsFacility
    {
        public List<clsCounterFile> CounterFile;
        public string Extension;
        public string Id;
        public int ImgCol;
        public string Name;
        public string Split;
        public clsFacility Clone() => throw null; // deep copy
        public int indexOfCounterFileToId(string id) => throw null; // index in CounterFile by Id, -1 if none
        public int indexOfCounterFileToName(string name) => throw null; // index in CounterFile by Name, -1 if none
    }
}
