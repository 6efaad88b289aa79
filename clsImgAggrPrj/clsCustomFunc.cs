namespace clsImgAggrPrj
{
    /// <summary>
    /// External program of a menu entry (Flounder's Tools menu, PointPickViewer's own menus).
    /// </summary>
    public class clsCustomFunc
    {
        public string Menu = "";    // menu text
        public string Exe = "";     // program path
        public string Args = "";    // arguments
    }
}
