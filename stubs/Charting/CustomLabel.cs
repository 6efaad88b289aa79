// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A label of an axis shown centred between FromPosition and ToPosition (axis values),
    /// in place of the automatic labels.
    /// </summary>
    public class CustomLabel
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = "";
        public int RowIndex { get; set; }
        public LabelMarkStyle LabelMark { get; set; } = LabelMarkStyle.None;
    }
}
