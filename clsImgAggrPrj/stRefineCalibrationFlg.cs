using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// which calibration parameters to refine
    public struct stRefineCalibrationFlg
    {
        public bool bCenter;
        public bool bDistance;
        public bool bTilts;
        public bool bWaveLength;
    }
}
