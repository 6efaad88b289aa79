// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Label auto-fit styles (held only).</summary>
    public enum LabelAutoFitStyles
    {
        DecreaseFont = 2,
        StaggeredLabels = 8,
    }
}
