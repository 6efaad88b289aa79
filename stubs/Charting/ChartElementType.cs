// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>What HitTest found under a pixel.</summary>
    public enum ChartElementType
    {
        Nothing = 0,
        PlottingArea = 2,
        DataPoint = 16,
    }
}
