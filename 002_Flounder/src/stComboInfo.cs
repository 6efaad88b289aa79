namespace Flounder
{
    /// <summary>
    /// Combo box item: text and value (pixel pitch "1 / n").
    /// </summary>
    public struct stComboInfo
    {
        public string sName;
        public double dValue;
    }
}
