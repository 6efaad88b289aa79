// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Line dash styles of grid lines.</summary>
    public enum ChartDashStyle
    {
        Dash = 1,
        Solid = 5,
    }
}
