using System.Collections.Concurrent;
using System.Windows.Forms;

namespace PointPickViewer {
    public partial class fmMain : Form {
       
    }
}
