/*
 * Declares a private value type, nested in the partial plot control, that pairs a flag with a
 * start point and a last point.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class uclPlot : UserControl
    {
        #region Constants ///////////////////////////////////////////////////
        /// <summary>
        /// Being a struct, it is copied on assignment, so a changed copy must be stored back.
        /// </summary>
        private struct stChartAreaInfo
        {
            public bool     bDefault;
            public PointF   pfStart;
            public PointF   pfLast;
        };
        #endregion

        ///////////////////////////////////////////////////////////////////////
        #region Local member data
        #endregion

    }
}
