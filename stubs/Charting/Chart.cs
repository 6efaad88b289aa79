// PLACEHOLDER: chart stand-in (issue 4)
namespace System.Windows.Forms.DataVisualization.Charting { }
