// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Legend table layout (held only).</summary>
    public enum LegendTableStyle
    {
        Auto = 0,
        Wide = 1,
    }
}
