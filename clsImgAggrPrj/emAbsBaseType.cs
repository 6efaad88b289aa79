namespace clsImgAggrPrj
{
    /// <summary>
    /// Base of the conversion factor (absolute intensity); kept as int in CONFIG_INFO.ConversionFactorType,
    /// 0 (None/none, default) = unset. Names are written to and read from .dat "# CF Type:" lines.
    /// </summary>
    public enum emAbsBaseType
    {
        None = 0,
        none = None,
        Water = 1,
        GlassyCarbon = 2,
        Thickness = 3,
        absorbance = 4,
        EXP_TIME = 5,
        Calc = 6,
        LiquidChromatography = 7,
        Verification = 8,
    }
}
