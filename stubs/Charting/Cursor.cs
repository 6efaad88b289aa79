// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Cursor settings of a chart area; held only (the stand-in draws no cursor).
    /// </summary>
    public class Cursor
    {
        public bool AutoScroll { get; set; } = true;
        public bool IsUserSelectionEnabled { get; set; }
    }
}
