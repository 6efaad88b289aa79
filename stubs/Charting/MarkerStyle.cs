// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Marker shapes.</summary>
    public enum MarkerStyle
    {
        None = 0,
        Circle = 2,
    }
}
