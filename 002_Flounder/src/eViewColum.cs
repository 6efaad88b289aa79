namespace Flounder
{
    /// <summary>
    /// Column numbers of the uclSub3 category grid.
    /// </summary>
    public enum eViewColum
    {
        CounterNo = 3,
    }
}
