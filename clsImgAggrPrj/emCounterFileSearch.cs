namespace clsImgAggrPrj
{
    /// <summary>
    /// カウンタ検索のキー. 3 種類のキーがそれぞれ複数の名前を持つ:
    /// No = 番号/Id (カウンタファイル番号、clsConfigProcess.getCounterFileInfo では列の Id)、
    /// FileName = カウンタファイルのパス、Text = 列名.
    /// </summary>
    public enum emCounterFileSearch
    {
        No = 0,
        NO = No,
        ID = No,
        byId = No,
        Counter_No = No,
        KEY = No,
        CODE = No,
        eName = No,
        FileName = 1,
        FILENAME = FileName,
        FullPath = FileName,
        ePath = FileName,
        Name = FileName,
        Both = FileName,
        NearFileName = FileName,
        Text = 2,
    }
}
