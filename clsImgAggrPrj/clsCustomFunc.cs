namespace clsImgAggrPrj
{
    /// <summary>
    /// メニュー項目から起動する外部プログラム.
    /// </summary>
    public class clsCustomFunc
    {
        public string Menu = "";    // menu text
        public string Exe = "";     // program path
        public string Args = "";    // arguments
    }
}
