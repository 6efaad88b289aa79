using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// debug record of a survey point
    public struct stDebugSurveyPoint
    {
        public int iIdxD;
        public int iNo;
        public Point pos;
    }
}
