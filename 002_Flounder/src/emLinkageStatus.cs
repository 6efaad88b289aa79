namespace Flounder
{
    /// <summary>
    /// Linkage start state (fmMain_Shown, linkage timers).
    /// </summary>
    public enum emLinkageStatus
    {
        None,
        CheckDirectory,
    }
}
