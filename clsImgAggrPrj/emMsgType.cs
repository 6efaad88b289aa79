namespace clsImgAggrPrj
{
    /// <summary>
    /// message kind for clsCommonUtil.showMsg
    /// </summary>
    public enum emMsgType
    {
        Information,
    }
}
