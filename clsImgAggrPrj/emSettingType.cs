namespace clsImgAggrPrj
{
    /// <summary>
    /// 前回の設定から引き継ぐ設定グループ. SYSTEM_INFO.PreviousSettingType のビット (1 &lt;&lt; 値)、
    /// 255 は全グループ. 3 番目のグループ (値 2) は名前なし.
    /// </summary>
    public enum emSettingType
    {
        FIRST = 0,
        SECOND = 1,
        FOURTH = 3,
        FIVETH = 4,
        SIXTH = 5,
        SEVENTH = 6,
        EIGHTTH = 7,
        NINETH = 8,
    }
}
