namespace Flounder
{
    /// <summary>
    /// Analysis plot kind.
    /// </summary>
    public enum emAnaPltMode
    {
        Log,
        Kratky,
        Guinier,
    }
}
