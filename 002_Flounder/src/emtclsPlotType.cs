namespace Flounder
{
    /// <summary>
    /// uclPlot tabPlot page number.
    /// </summary>
    public enum emtclsPlotType
    {
        Plot = 0,
        Excerpt = 1,
    }
}
