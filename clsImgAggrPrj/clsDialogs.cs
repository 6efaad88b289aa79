namespace clsImgAggrPrj
{
    /// <summary>
    /// ダイアログ (メンバなし).
    /// </summary>
    public static class clsDialogs
    {
    }
}
