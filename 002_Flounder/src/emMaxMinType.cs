namespace Flounder
{
    /// <summary>
    /// Value whose max/min is taken over an analysis range.
    /// </summary>
    public enum emMaxMinType
    {
        None,
        I,
        IQ2,
    }
}
