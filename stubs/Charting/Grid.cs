// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Grid lines of an axis. Interval and IntervalOffset left NaN follow the axis (the minor grid
    /// draws nothing without its own interval).
    /// </summary>
    public class Grid
    {
        internal Axis m_cAxis;
        internal bool m_bMajor;
        private double m_dInterval = double.NaN;

        internal Grid(Axis axis, bool bMajor)
        {
            m_cAxis = axis;
            m_bMajor = bMajor;
            Enabled = bMajor;
        }

        public bool Enabled { get; set; }
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;

        public double Interval
        {
            get { return double.IsNaN(m_dInterval) && m_bMajor ? m_cAxis.Interval : m_dInterval; }
            set { m_dInterval = value; }
        }

        public double IntervalOffset { get; set; } = double.NaN;

        internal double OwnInterval
        {
            get { return m_dInterval; }
        }
    }
}
