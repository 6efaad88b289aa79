namespace clsImgAggrPrj
{
    /// <summary>
    /// 動径プロファイルの X 軸の出力型. -1 は未指定 (4 つの名前)、
    /// 0..7 は CONFIG_OUTPUT_TYPE の並び.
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
