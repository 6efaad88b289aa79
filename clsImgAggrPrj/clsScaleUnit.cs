namespace clsImgAggrPrj
{
    /// <summary>
    /// スケール単位 (値のない入れ子の列挙型 emUnit のみ).
    /// </summary>
    public class clsScaleUnit
    {
        public enum emUnit { }
    }
}
