using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// type of FACILITY_INFO
    public class clsFacilityInfo
    {
        public List<clsFacility> Facility;
    }
}
