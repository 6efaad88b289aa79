namespace clsImgAggrPrj
{
    /// <summary>
    /// X axis output type of the radial profiles. -1 = none (four spellings, callers cast -1 and the
    /// combo SelectedIndex directly); 0..7 follow CONFIG_OUTPUT_TYPE and PointPickViewer's label table.
    /// </summary>
    public enum emOutputType
    {
        None = -1,
        UNKNOWN = -1,
        Unknown = -1,
        Undefined = -1,
        Q_A = 0,        // Q
        Q_nm = 1,       // Q [nm-1]
        S_A = 2,        // S
        S_nm = 3,       // S [nm-1]
        d_A = 4,        // d [A]
        d_nm = 5,       // d [nm]
        TwoTheta = 6,   // 2Theta [degree]
        r_mm = 7,       // r [mm]
        SLOPE = 8,
    }
}
