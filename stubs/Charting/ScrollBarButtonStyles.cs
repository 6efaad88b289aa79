// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Scroll bar buttons (held only).</summary>
    public enum ScrollBarButtonStyles
    {
        SmallScroll = 1,
    }
}
