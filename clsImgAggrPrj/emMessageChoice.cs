namespace clsImgAggrPrj
{
    /// <summary>
    /// message box buttons, passed as (int) to clsCommonUtil.showMsg(string, int)
    /// </summary>
    public enum emMessageChoice
    {
        OK = 0,
        YES_NO = 3,
    }
}
