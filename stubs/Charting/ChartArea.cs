// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A plot area with its four axes. Position places it in the chart, InnerPlotPosition places
    /// the plot rectangle inside it (percent); Auto leaves room for tick labels and titles.
    /// </summary>
    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this, false, false);
            AxisY = new Axis(this, true, false);
            AxisX2 = new Axis(this, false, true);
            AxisY2 = new Axis(this, true, true);
        }

        public Axis AxisX { get; }
        public Axis AxisY { get; }
        internal Axis AxisX2 { get; }
        public Axis AxisY2 { get; }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
        public ElementPosition Position { get; } = new ElementPosition();
        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();

        internal Axis[] Axes
        {
            get { return new Axis[] { AxisX, AxisY, AxisX2, AxisY2 }; }
        }

        /// <summary>True where the series is drawn in this area (series are drawn in the first area).</summary>
        internal bool Holds(Series series)
        {
            return Chart != null && Chart.ChartAreas.Count > 0 && Chart.ChartAreas[0] == this;
        }

        /// <summary>The area's rectangle in the chart's pixels.</summary>
        internal RectangleF GetAreaRectangle()
        {
            if (Chart == null) {
                return RectangleF.Empty;
            }
            RectangleF rcChart = new RectangleF(0, 0, Chart.Width, Chart.Height);
            if (!Position.Auto) {
                return Percent(rcChart, Position);
            }
            float fTop = Chart.GetTitlesHeight();
            return new RectangleF(0, fTop, rcChart.Width, rcChart.Height - fTop);
        }

        /// <summary>The plot rectangle (inside the axes) in the chart's pixels.</summary>
        internal RectangleF GetPlotRectangle()
        {
            RectangleF rc = GetAreaRectangle();
            if (!InnerPlotPosition.Auto) {
                return Percent(rc, InnerPlotPosition);
            }
            float fLeft = 60 + (string.IsNullOrEmpty(AxisY.Title) ? 0 : 20);
            float fRight = AxisY2.IsShown() ? 60 + (string.IsNullOrEmpty(AxisY2.Title) ? 0 : 20) : 15;
            float fTop = AxisX2.IsShown() ? 30 : 10;
            float fBottom = 25 + (string.IsNullOrEmpty(AxisX.Title) ? 0 : 20);
            return new RectangleF(rc.X + fLeft, rc.Y + fTop,
                System.Math.Max(1, rc.Width - fLeft - fRight), System.Math.Max(1, rc.Height - fTop - fBottom));
        }

        private static RectangleF Percent(RectangleF rc, ElementPosition pos)
        {
            return new RectangleF(rc.X + rc.Width * pos.X / 100f, rc.Y + rc.Height * pos.Y / 100f,
                rc.Width * pos.Width / 100f, rc.Height * pos.Height / 100f);
        }
    }
}
