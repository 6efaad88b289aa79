// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class clsAnalysisData
    {
        public List<stAnalysisData> arrData = new List<stAnalysisData>(); public double dFactor, dConc;
        public bool getIndexRangeToAxisXSqRange(clsImgAggrPrj.clsDblRange cRange, ref clsImgAggrPrj.clsDblRange retIndex) => false;
        public bool getMaxMinToRangeX(clsImgAggrPrj.clsDblRange cRange, emMaxMinType emType, ref clsImgAggrPrj.clsDblRange retY, ref clsImgAggrPrj.clsDblRange retX) => false;
        public bool getMaxMinToRangeXSq(clsImgAggrPrj.clsDblRange cRange, emMaxMinType emType, ref clsImgAggrPrj.clsDblRange retY, ref clsImgAggrPrj.clsDblRange retX) => false;
        public bool getArrDataToRange(clsImgAggrPrj.clsDblRange cRange, ref List<stAnalysisData> retArr) => false;
    }
}
