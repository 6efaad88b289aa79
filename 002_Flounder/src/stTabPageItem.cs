namespace Flounder
{
    /// <summary>
    /// Tab page name and its caption.
    /// </summary>
    public struct stTabPageItem
    {
        public string sName;
        public string sDisplay;

        public stTabPageItem(string sTabName, string sTabDisplay)
        {
            sName = sTabName;
            sDisplay = sTabDisplay;
        }
    }
}
