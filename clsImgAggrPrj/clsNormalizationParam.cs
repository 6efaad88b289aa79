namespace clsImgAggrPrj
{
    /// <summary>
    /// Normalisation of the averaging (CONFIG_INFO.Normalize); the flags are 1 = on.
    /// </summary>
    public class clsNormalizationParam
    {
        public int NormFlg;                     // normalise
        public int UseFactor;                   // by the fixed factor Multiplier (else by counter file)
        public double Multiplier = 1.0;
        public int SubDark;                     // subtract the dark
        public int UseDarkCount;                // dark counts (else DarkFactor)
        public double DarkFactor;
        public double SampleThickness = 0.1;
        public string SampleCounterNo = "";
    }
}
