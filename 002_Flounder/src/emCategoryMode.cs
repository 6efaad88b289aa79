namespace Flounder
{
    /// <summary>
    /// Category grid owner (Average tab, Subtraction 2 / 3).
    /// </summary>
    public enum emCategoryMode
    {
        None,
        Average,
        Subtract_2,
        Subtract_3,
    }
}
