namespace Flounder
{
    /// <summary>
    /// 処理単位. The name is written as "# Unit: " and read back over the values 0..2.
    /// </summary>
    public enum emProcessUnit
    {
        None = 0,
        Individual = 1,     //個別
        AllAverage = 2,     //全平均
    }
}
