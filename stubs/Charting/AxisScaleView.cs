// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// The shown part of an axis: Position..Position+Size when zoomed (Size set), else the whole
    /// axis Minimum..Maximum.
    /// </summary>
    public class AxisScaleView
    {
        private readonly Axis m_cAxis;

        internal AxisScaleView(Axis axis)
        {
            m_cAxis = axis;
        }

        public bool Zoomable { get; set; } = true;
        public double Position { get; set; } = double.NaN;
        public double Size { get; set; } = double.NaN;
        public double SmallScrollSize { get; set; } = double.NaN;

        internal bool IsZoomed
        {
            get { return !double.IsNaN(Size); }
        }

        public double ViewMinimum
        {
            get {
                double dMin, dMax;
                m_cAxis.GetView(out dMin, out dMax);
                return dMin;
            }
        }

        public double ViewMaximum
        {
            get {
                double dMin, dMax;
                m_cAxis.GetView(out dMin, out dMax);
                return dMax;
            }
        }

        public void Zoom(double viewStart, double viewEnd)
        {
            Position = System.Math.Min(viewStart, viewEnd);
            Size = System.Math.Abs(viewEnd - viewStart);
            m_cAxis.Changed();
        }

        public void ZoomReset()
        {
            Position = double.NaN;
            Size = double.NaN;
            m_cAxis.Changed();
        }
    }
}
