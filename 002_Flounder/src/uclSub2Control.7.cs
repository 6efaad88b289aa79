// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class uclSub2Control
    {
        private void cmbCol_SelectedIndexChanged(object s, EventArgs e) { }
        private void cmbFacility_SelectedIndexChanged(object s, EventArgs e) { }
        private void ntbPsv_Leave(object s, EventArgs e) { }
        private void rdbPsvFactor_CheckedChange(object s, EventArgs e) { }
        private void txtDir_DragDrop(object s, DragEventArgs e) { }
    }
}
