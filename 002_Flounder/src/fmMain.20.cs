// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class fmMain
    {
        private void ctrlAveDark_SetEnabled() { }
        private void cmbDetcOutputFileType_SetItem() { }
        private void pnlAuto_MouseDown(object s, MouseEventArgs e) { }
        private void pnlAuto_MouseMove(object s, MouseEventArgs e) { }
        private void pnlAuto_MouseUp(object s, MouseEventArgs e) { }
        private void txtDetcInput_TextChanged(object s, EventArgs e) { }
        private void txtDir_DragDrop(object s, DragEventArgs e) { }
        private void txtFile_DragDrop(object s, DragEventArgs e) { }
        private void txtCalLoadFile_DragDrop(object s, DragEventArgs e) { }
        private void dgvAveRangeList_Enter(object s, EventArgs e) { }
    }
}
