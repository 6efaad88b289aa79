namespace clsImgAggrPrj
{
    /// <summary>
    /// image file category. Grid rows are 0 Dark, 1 Air, 2 Cell, 3 Background, 4 Sample, and (int)Total is
    /// the number of those rows. Names are written to the config (Categories[].Type) and parsed back by
    /// trying the values 0..6 (clsCategoryDataAll.GetCategoryToString), so every name keeps its own value.
    /// </summary>
    public enum emFileCategory
    {
        None = -1,
        Dark = 0,
        Air = 1,
        Cell = 2,
        Background = 3,
        Sample = 4,
        Total = 5,
        Water = 6,
        Gc = 7,
        DriftCorrection = 8,
    }
}
