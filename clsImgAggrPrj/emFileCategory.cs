namespace clsImgAggrPrj
{
    /// <summary>
    /// 画像ファイルの区分. (int)Total は Dark から Background までの区分の数.
    /// 名前は設定 (Categories[].Type) に保存され、名前から値に読み戻される.
    /// 名前ごとに別の値を持つ.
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
