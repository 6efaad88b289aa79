// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Tick marks of an axis, placed like its grid lines, drawn outside the plot area.
    /// </summary>
    public class TickMark : Grid
    {
        internal TickMark(Axis axis, bool bMajor) : base(axis, bMajor)
        {
        }
    }
}
