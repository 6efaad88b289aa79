// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// An element of the chart found by its name (chart area, series, legend, title).
    /// </summary>
    public abstract class ChartNamedElement
    {
        public virtual string Name { get; set; } = "";

        /// <summary>The chart whose collection holds this element (null while outside one).</summary>
        internal Chart Chart;
    }
}
