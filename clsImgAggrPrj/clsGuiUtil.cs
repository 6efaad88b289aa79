using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// static WinForms helpers: redraw suspension, dialogs, grid/list helpers, shared event handlers (GUI, Windows-only)
    public static class clsGuiUtil
    {
        public static void BeginUpdate(Control ctrl) => throw null; // suspend redraw of a control (WM_SETREDRAW false / SuspendLayout); GUI
        public static bool checkFacilityColEntry(ComboBox facility, ComboBox col0, ComboBox col1, ref string errMsg) => throw null; // verify facility and both counter-column combos have a selection; message lists the empty ones
        public static bool checkRunProcCancel(BackgroundWorker worker, DoWorkEventArgs e) => throw null; // if worker.CancellationPending set e.Cancel=true and return false; else true
        public static void control_DragEnter(object sender, DragEventArgs e) => throw null; // DragEnter handler: Copy effect when data is FileDrop
        public static void control_Enter(object sender, EventArgs e) => throw null; // Enter handler: select all text of the TextBox/NumericUpDown
        public static void control_Leave(object sender, EventArgs e) => throw null; // Leave handler (PPV) — restore/validate text
        public static void dgv_Clear(DataGridView dgv) => throw null; // remove all rows of the grid
        public static void dgv_ClearSelection(DataGridView dgv) => throw null; // clear selection and current cell
        public static void dgv_DragEnter(object sender, DragEventArgs e) => throw null; // DataGridView DragEnter handler: Copy effect for FileDrop
        public static void dgv_setBackColorToEnabled(DataGridViewCell cell, bool enabled, Color enabledColor, Color disabledColor) => throw null; // set cell back colour by state
        public static void dgv_setBackColorToValue(DataGridViewCell cell, Color withValueColor, Color emptyColor) => throw null; // set cell back colour depending on whether cell.Value is empty
        public static void dgv_setCmbItem(DataGridView dgv, string[] items, int column, string header, int width, Color backColor) => throw null; // fill/replace a DataGridViewComboBoxColumn with items
        public static void EndUpdate(Control ctrl) => throw null; // resume redraw and Invalidate; GUI
        public static string[] getClipboardTextSingle() => throw null; // clipboard text split into lines (single column paste)
        public static string[] getCounterCmbItemArr(string[] counterFiles) => throw null; // combo items for counter files (file names from full paths)
        public static string getFileFilter(string[] extensions) => throw null; // OpenFileDialog filter string from extensions ("*.tif|*.tif|...")
        public static string getSaveFile(string filter, string defaultExt, string title, string initialDir, string fileName) => throw null; // SaveFileDialog; returns chosen path or ""
        public static string getSaveFile(string filter, string defaultExt, string title) => throw null; // SaveFileDialog (PPV); returns chosen path or ""
        public static void lbl_SetTextDouble(Label label, double value, string format, bool showDefault) => throw null; // label.Text = value.ToString(format), or "---" when NaN/showDefault (PPV)
        public static void lblFileNum_SetText(Label label, DataGridView dgv, int count) => throw null; // show a file count in label (grid for colour/selection context)
        public static void lblFileNum_SetText(Label label, int count) => throw null; // show a file count in label (PPV)
        public static void lstFile_SetItem(ListBox list, string[] files, bool fileNameOnly) => throw null; // fill ListBox with files (file names only if flag)
        public static void ntb_Leave(object sender, EventArgs e) => throw null; // NumericUpDown Leave handler: commit/validate typed value
        public static bool selectFileMulti(string filter, string initialDir, ref string[] files, ref string errMsg) => throw null; // OpenFileDialog multi-select
        public static bool selectFileOne(string filter, string initialDir, ref string folder, ref string fileName) => throw null; // OpenFileDialog single file; returns folder and name
        public static void selectFolder(string initialPath, ref string folder) => throw null; // FolderBrowserDialog; folder stays unchanged on cancel
    }
}
