// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Scroll bar settings of an axis; held only (the stand-in draws no scroll bar).
    /// </summary>
    public class AxisScrollBar
    {
        public bool Enabled { get; set; } = true;
        public double Size { get; set; } = 14.0;
        public ScrollBarButtonStyles ButtonStyle { get; set; } = ScrollBarButtonStyles.SmallScroll;
        public bool IsPositionedInside { get; set; } = true;
        public Color BackColor { get; set; } = Color.Empty;
        public Color ButtonColor { get; set; } = Color.Empty;
        public Color LineColor { get; set; } = Color.Empty;
    }
}
