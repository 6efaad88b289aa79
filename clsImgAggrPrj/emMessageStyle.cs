namespace clsImgAggrPrj
{
    /// <summary>
    /// message box style, passed as (int) to clsCommonUtil.showMsg(string, int)
    /// </summary>
    public enum emMessageStyle
    {
        Warning = 1,
        Question = 3,
    }
}
