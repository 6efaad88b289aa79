// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A data series: its points and how they are drawn (Line/FastLine as lines, Point/FastPoint
    /// as markers; markers of Line where MarkerStyle is set). Color.Empty takes a palette colour.
    /// </summary>
    public class Series : ChartNamedElement
    {
        public Series()
        {
        }

        public Series(string name)
        {
            Name = name;
        }

        public DataPointCollection Points { get; } = new DataPointCollection();
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public AxisType YAxisType { get; set; } = AxisType.Primary;
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;
        public string Legend { get; set; } = "";
        public string LegendText { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
    }
}
