// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class uclSub3Control
    {
        private void cmbCol_SelectedIndexChanged(object s, EventArgs e) { }
        private void cmbFacility_SelectedIndexChanged(object s, EventArgs e) { }
        private void txtDir_DragDrop(object s, DragEventArgs e) { }
        private void btnBackgroundClear_Click(object s, EventArgs e) { }
        private void btnCategoryClear_Click(object s, EventArgs e) { }
        private void btnCounterFile_Click(object s, EventArgs e) { }
        private void btnSampleClear_Click(object s, EventArgs e) { }
        private void btnSampleDel_Click(object s, EventArgs e) { }
        private void btnSubtract_Click(object s, EventArgs e) { }
        private void cmbSampleCounter_SetItem() { }
        private void dgvCategory_CounterFileSet() { }
        private void dgvCategory_SetAll(bool b) { }
    }
}
