// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Primary or secondary axis of a series.</summary>
    public enum AxisType
    {
        Primary = 0,
        Secondary = 1,
    }
}
