using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// peak found in a radial profile
    public struct stSurveyPeak
    {
        public stImageInfo stPeak;
    }
}
