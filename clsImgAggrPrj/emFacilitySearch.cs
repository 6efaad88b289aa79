using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// search key kind for clsConfigProcess.getFacilityInfo
    /// VALUES: variants of id / name search keys
    public enum emFacilitySearch
    {
        BY_FACILITY_ID,
        byId,
        byName,
        eNo,
        FACILITY,
        Id,
        ID,
        NAME,
        Name,
        Text,
    }
}
