namespace PointPickViewer
{
    /// <summary>処理結果の状態</summary>
    public enum emResultState
    {
        /// <summary>Default -1</summary>
        None = -1,

        /// <summary>Processing 0</summary>
        Processing = 0,

        /// <summary>Success 1</summary>
        Success = 1,

        /// <summary>Interruption 2</summary>
        Interruption = 2,

        /// <summary>Error 3</summary>
        Error = 3,
    }

    /// <summary>Outputの3D出力モード</summary>
    public enum emOutput3DMode
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>Image 1</summary>
        Image = 1,

        /// <summary>Data 2</summary>
        Data = 2,
    }

    /// <summary>付加する出力情報</summary>
    public enum emOutputItem
    {
        /// <summary>Default 0</summary>
        None = 0,

        /// <summary>AllText 1</summary>
        AllText = 1,

        /// <summary>PointPickText 2</summary>
        PointPickText = 2,

        /// <summary>PointPickImage 4</summary>
        PointPickImage = 4,
    }
}
