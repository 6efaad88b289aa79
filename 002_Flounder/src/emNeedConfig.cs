namespace Flounder
{
    /// <summary>
    /// Config state at start.
    /// </summary>
    public enum emNeedConfig
    {
        None,
    }
}
