namespace Flounder
{
    /// <summary>
    /// fmAnaPlt settings page.
    /// </summary>
    public enum emSettingMode
    {
        Range,
        OutData,
        OutResult,
        Capture,
        Scale,
    }
}
