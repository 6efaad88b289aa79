namespace clsImgAggrPrj
{
    /// <summary>
    /// A file of a subtraction with its concentration and multiplier.
    /// </summary>
    public class clsSubtractFile
    {
        public string File = "";
        public double Conc;
        public double Multi = 1.0;

        public clsSubtractFile()
        {
        }

        public clsSubtractFile(string file, double conc, double multi)
        {
            File = file;
            Conc = conc;
            Multi = multi;
        }
    }
}
