using System.Drawing;

namespace PointPickViewer
{
    /// <summary>
    /// Flounder から開く時のコンストラクタ (フォーム本体は PointPickViewer の fmAbout)
    /// </summary>
    public partial class fmAbout
    {
        public fmAbout(Flounder.clsLog log, Color clr, string app, string ver, string[] memo) : this(clr, app, ver, memo) { }
    }
}
