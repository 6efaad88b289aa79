namespace clsImgAggrPrj
{
    /// <summary>
    /// One counter column of a facility's counter file (Col is 1-based).
    /// </summary>
    public class clsCounterFile
    {
        public string Id = "";
        public string Name = "";
        public int Col;

        public clsCounterFile Clone()
        {
            return (clsCounterFile)MemberwiseClone();
        }
    }
}
