// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Formats of SaveImage.</summary>
    public enum ChartImageFormat
    {
        Jpeg = 0,
        Png = 1,
        Bmp = 2,
    }
}
