namespace Flounder
{
    /// <summary>
    /// Column numbers of the uclSub2 file grids (Id, Unit, File, Conc, Multi).
    /// </summary>
    public enum emDgvCategory
    {
        FILE = 2,
        MULTI = 4,
    }
}
