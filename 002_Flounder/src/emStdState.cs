namespace Flounder
{
    /// <summary>
    /// Analysis standardisation state.
    /// </summary>
    public enum emStdState
    {
        Scale,
        CNorm,
        Factor,
    }
}
