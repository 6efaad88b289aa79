namespace Flounder
{
    /// <summary>
    /// Autorun mode. Saved as int in CONFIG_INFO.Autorun.Mode.
    /// </summary>
    public enum emAutorunMode
    {
        None = 0,
        NoPickAverage = 1,
        NoPickSubtract1 = 2,
        NoPickSubtract3 = 3,
        PickAverage = 4,
        PickSubtract1 = 5,
        PickSubtract3 = 6,
    }
}
