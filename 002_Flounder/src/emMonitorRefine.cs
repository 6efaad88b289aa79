namespace Flounder
{
    /// <summary>
    /// Autorun folder monitor filter.
    /// </summary>
    public enum emMonitorRefine
    {
        None,
        Prefix,
    }
}
