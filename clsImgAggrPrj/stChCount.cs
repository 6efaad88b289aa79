namespace clsImgAggrPrj
{
    /// <summary>
    /// one counter channel value
    /// </summary>
    public struct stChCount
    {
        public string sColName;     // counter column name
        public double dCh;          // counter value
        public double dChSubDark;   // counter value minus dark

        /// <summary>a value with no dark to subtract (read from a .dat file)</summary>
        public stChCount(string colName, double value) : this(colName, value, value)
        {
        }

        public stChCount(string colName, double value, double valueSubDark)
        {
            sColName = colName;
            dCh = value;
            dChSubDark = valueSubDark;
        }
    }
}
