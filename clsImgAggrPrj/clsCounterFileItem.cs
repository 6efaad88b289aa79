namespace clsImgAggrPrj
{
    /// <summary>
    /// Counter file of the config: its number and path.
    /// </summary>
    public class clsCounterFileItem
    {
        public string No = "";
        public string File = "";
    }
}
