namespace Flounder
{
    /// <summary>
    /// Information panel message kind.
    /// </summary>
    public enum emInformationMode
    {
        None,
        CounterFile,
        DenominatorNegative,
        Subtraction,
        Other,
    }
}
