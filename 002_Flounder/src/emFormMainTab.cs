namespace Flounder
{
    /// <summary>
    /// fmMain のタブ番号 (SelectTabIndex と比べる).
    /// </summary>
    public enum emFormMainTab
    {
        Trace = 6,          //Subtraction_3 (uclSub3 自身のタブ)
    }
}
