namespace clsImgAggrPrj
{
    /// <summary>
    /// rounding mode of clsCommonUtil.getRoundNumeric (0 = truncate)
    /// </summary>
    public enum EN_FORMAT_ROUND
    {
        EN_CEILING = 1,
        EN_FLOOR = 2,
    }
}
