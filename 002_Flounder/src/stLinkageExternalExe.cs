namespace Flounder
{
    /// <summary>
    /// External program linkage switches.
    /// </summary>
    public struct stLinkageExternalExe
    {
        public bool bLinkageAtsas;
        public bool bLinkageGnuplot;
        public bool bLinkageAutorgKek;
    }
}
