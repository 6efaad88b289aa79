namespace Flounder
{
    /// <summary>
    /// Output data type. The name is written as "# Type: " (same values as emPlotType).
    /// </summary>
    public enum emOutputDataType
    {
        None = 0,
        ImgAverage = 1,
        DatAverage = 2,
        Subtract = 3,
    }
}
