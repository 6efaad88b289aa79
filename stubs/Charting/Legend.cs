// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A legend: lists the series shown in legends (Series.Legend names it; a series naming no
    /// legend goes to the first), drawn in the top right corner of the plot area.
    /// </summary>
    public class Legend : ChartNamedElement
    {
        public Legend()
        {
        }

        public Legend(string name)
        {
            Name = name;
        }

        public string DockedToChartArea { get; set; } = "NotSet";
        public LegendTableStyle TableStyle { get; set; } = LegendTableStyle.Auto;
        public ElementPosition Position { get; } = new ElementPosition();
    }
}
