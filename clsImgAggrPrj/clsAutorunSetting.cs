namespace clsImgAggrPrj
{
    /// <summary>
    /// Autorun settings (CONFIG_INFO.Autorun); Mode is an emAutorunMode value.
    /// </summary>
    public class clsAutorunSetting
    {
        public int Mode;
        public double Point;
        public string OutputFolder = "";
        public string RefinePrefix = "";
        public string SampleCounterNo = "";
    }
}
