namespace PointPickViewer
{
    /// <summary>PointPick物性画像の特殊な画像データ</summary>
    public enum emDatType
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>Average 1</summary>
        Average = 1,

        /// <summary>DatAverage 2</summary>
        DatAverage = 2,

        /// <summary>Subtract 3</summary>
        Subtract = 3,

        /// <summary>Analysis 4</summary>
        Analysis = 4,

        /// <summary>AbsSubtract 5</summary>
        Abs = 5,
    }

    /// <summary>PointPickデータのデータ部分の列の取得モード</summary>
    public enum emDataMode
    {
        /// <summary>Default -1</summary>
        None = -1,

        /// <summary>Column1 - 2 0</summary>
        Col1 = 0,

        /// <summary>Log(Column1 - 2) 1</summary>
        LogCol1 = 1,

        /// <summary>(Column2 - 3) 2</summary>
        Col2 = 2,

        /// <summary>Log(Column2 - 3) 3</summary>
        LogCol2 = 3,

        /// <summary>Se 4</summary>
        Se = 4,
    }

    /// <summary>構成要素</summary>
    public enum emPlotMode
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>1点平均差分化○○○/平均差分化</summary>
        Average = 1,

        /// <summary>減算差分化(○○○-基準).allbmp</summary>
        Subtract = 2,
    }

    /// <summary>コンポーネント識別文字列</summary>
    public enum emPlotType
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>"平均差分化"</summary>
        ImgAverage = 1,

        /// <summary>"dat平均差分化"</summary>
        DatAverage = 2,

        /// <summary>"減算差分化"</summary>
        Subtract = 3,

        /// <summary>"解析Ln差分化"</summary>
        AnalysisLn = 4,

        /// <summary>"絶対値差分化"</summary>
        AbsSubtract = 5,

        /// <summary>"結合平均差分化" (Flounder)</summary>
        MgdAverage = 6,
    }

    /// <summary>Python等で処理するグラフの内容</summary>
    public enum emPythonPlotType
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary> Surfaceグラフ 1</summary>
        Surface = 1,

        /// <summary> Wireグラフ 2</summary>
        Wire = 2,
    }

    /// <summary>1点平均で行われる差分処理の種類について</summary>
    public enum emSubtractType
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>1点_DATAverageで差分化(内部で使われる为dat平均差分化出力ファイルは出来ない) 1</summary>
        DatAverage = 1,

        /// <summary>1点_○○○-基準_01で差分化されたものから平均する 2</summary>
        Subtract_1 = 2,

        /// <summary>1点_○○○-基準_02で差分化されたものから平均する 3</summary>
        Subtract_2 = 3,

        /// <summary>1点_○○○-基準_03で差分化されたものから平均する 4</summary>
        Subtract_3 = 4,
    }
}
