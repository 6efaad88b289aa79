namespace clsImgAggrPrj
{
    /// <summary>
    /// Config groups kept from the previous setting; bit (1 &lt;&lt; value) of SYSTEM_INFO.PreviousSettingType
    /// (255 = all). The third group has no name in the callers.
    /// </summary>
    public enum emSettingType
    {
        FIRST = 0,
        SECOND = 1,
        FOURTH = 3,
        FIVETH = 4,
        SIXTH = 5,
        SEVENTH = 6,
        EIGHTTH = 7,
        NINETH = 8,
    }
}
