// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Marks of custom labels (held only).</summary>
    public enum LabelMarkStyle
    {
        None = 0,
    }
}
