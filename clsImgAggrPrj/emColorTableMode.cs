namespace clsImgAggrPrj
{
    /// <summary>
    /// colour table style of clsColorFunc.createColorTable
    /// </summary>
    public enum emColorTableMode
    {
        MONOCHROME,
        SpectrumRevRGB,
        GC_CUSTOM_16_2,
    }
}
