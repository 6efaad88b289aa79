namespace Flounder
{
    /// <summary>
    /// Column numbers of the uclSub3 file grids (Id, Unit, File, Conc, Multi).
    /// </summary>
    public enum eViewColumSub
    {
        Conc = 3,
        Multi = 4,
    }
}
