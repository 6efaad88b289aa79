namespace clsImgAggrPrj
{
    /// <summary>
    /// image file category. Sub_3's grid maps rows 0..2 to Dark, Air, Cell and row 3 to (emFileCategory)4,
    /// its Background row (uclSub3Control.4.cs); (int)Total is the number of Sub_2's rows. Names are written to the config (Categories[].Type) and parsed back by
    /// trying the values 0..6 (clsCategoryDataAll.GetCategoryToString), so every name keeps its own value.
    /// </summary>
    public enum emFileCategory
    {
        None = -1,
        Dark = 0,
        Air = 1,
        Cell = 2,
        Sample = 3,
        Background = 4,
        Total = 5,
        Water = 6,
        Gc = 7,
        DriftCorrection = 8,
    }
}
