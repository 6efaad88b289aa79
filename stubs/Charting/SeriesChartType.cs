// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Chart types the programs draw (values as the framework's).</summary>
    public enum SeriesChartType
    {
        Point = 0,
        FastPoint = 1,
        Line = 3,
        FastLine = 6,
    }
}
