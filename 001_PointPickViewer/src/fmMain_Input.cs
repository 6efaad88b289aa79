using System.Windows.Forms;

//This module is a common processing of all input processing.

namespace PointPickViewer {
    public partial class fmMain : Form {
    }
}
