/*
 * Wraps common WinForms chores in static helpers that forms call directly or attach as event
 * handlers. Helpers that touch a label, list or grid from another thread go through the private
 * Invoke, which switches to the control's UI thread only when InvokeRequired says so. The dialog,
 * clipboard and grid-column helpers use controls directly and so must run on the UI thread.
 * BeginUpdate and EndUpdate must be called as a pair on the same control, since only EndUpdate
 * resumes what BeginUpdate suspends. The dialog helpers report results through return values and
 * ref parameters; only the two open-file helpers catch exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// <summary>
    /// static WinForms helpers: redraw suspension, dialogs, grid/list helpers, shared event handlers
    /// </summary>
    public static class clsGuiUtil
    {
        /// <summary>
        /// Placeholder that lbl_SetTextDouble shows instead of a number.
        /// </summary>
        private const string DEF_STR = "---";

        #region 描画

        /// <summary>suspend layout (and item redraw of a list or combo box) until EndUpdate</summary>
        public static void BeginUpdate(Control ctrl)
        {
            // A null control is ignored.
            if (ctrl == null) return;
            Invoke(ctrl, () =>
            {
                // ListBox and ComboBox also get their own BeginUpdate, which stops item redraw
                // while items change; other controls only suspend layout.
                if (ctrl is ListBox) ((ListBox)ctrl).BeginUpdate();
                else if (ctrl is ComboBox) ((ComboBox)ctrl).BeginUpdate();
                ctrl.SuspendLayout();
            });
        }

        /// <summary>resume what BeginUpdate suspended and redraw</summary>
        public static void EndUpdate(Control ctrl)
        {
            if (ctrl == null) return;
            Invoke(ctrl, () =>
            {
                // Steps run in reverse of BeginUpdate: layout resumes first, then item redraw, and
                // Invalidate(true) then repaints the control and its children once.
                ctrl.ResumeLayout();
                if (ctrl is ListBox) ((ListBox)ctrl).EndUpdate();
                else if (ctrl is ComboBox) ((ComboBox)ctrl).EndUpdate();
                ctrl.Invalidate(true);
            });
        }

        // UIスレッドで実行
        private static void Invoke(Control ctrl, Action act)
        {
            // InvokeRequired is true off the thread that owns the control's handle; Control.Invoke
            // then blocks until act has run there, so each caller returns only after the change is
            // made.
            if (ctrl.InvokeRequired)
            {
                ctrl.Invoke(act);
            }
            else
            {
                act();
            }
        }

        #endregion

        #region ダイアログ

        /// <summary>dialog filter of extensions: ".tif" gives "tif file(*.tif)|*.tif"</summary>
        public static string getFileFilter(string[] extensions)
        {
            List<string> lst = new List<string>();
            foreach (string sExt in extensions ?? new string[0])
            {
                // Spaces, leading '*' characters and then leading dots are trimmed, e.g. "*.tif"
                // becomes "tif"; null and blank entries are skipped, and a null array yields "".
                string sName = (sExt ?? "").Trim().TrimStart('*').TrimStart('.');
                if (sName.Length == 0) continue;
                lst.Add(string.Format("{0} file(*.{0})|*.{0}", sName));
            }
            // Entries are joined with '|', e.g. tif and img give "tif file(*.tif)|*.tif|img
            // file(*.img)|*.img", the description|pattern sequence that a dialog's Filter takes.
            return string.Join("|", lst);
        }

        /// <summary>open one file; retFile gets its path; false on cancel or with retErr on error</summary>
        public static bool selectFileOne(string filter, string initialDir, ref string retFile, ref string retErr)
        {
            // Any exception from the dialog, such as an ArgumentException from a malformed Filter
            // string, becomes false with its message in retErr.
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = filter;
                    dlg.Multiselect = false;
                    // InitialDirectory is set only for an existing folder; otherwise the dialog
                    // keeps its own start folder.
                    if (clsCommonUtil.chkDirExists(initialDir)) dlg.InitialDirectory = initialDir;
                    // Cancel returns false with retFile and retErr unchanged; only the catch path
                    // writes retErr.
                    if (dlg.ShowDialog() != DialogResult.OK) return false;
                    retFile = dlg.FileName;
                    return true;
                }
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
        }

        /// <summary>open several files; false on cancel or with retErr on error</summary>
        public static bool selectFileMulti(string filter, string initialDir, ref string[] retFiles, ref string retErr)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = filter;
                    // Same flow as selectFileOne, except that several files may be picked and
                    // retFiles receives the whole FileNames array.
                    dlg.Multiselect = true;
                    if (clsCommonUtil.chkDirExists(initialDir)) dlg.InitialDirectory = initialDir;
                    if (dlg.ShowDialog() != DialogResult.OK) return false;
                    retFiles = dlg.FileNames;
                    return true;
                }
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
        }

        /// <summary>choose a folder; on cancel folder gets initialPath back</summary>
        public static void selectFolder(string initialPath, ref string folder)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (clsCommonUtil.chkDirExists(initialPath)) dlg.SelectedPath = initialPath;
                // Cancel gives back initialPath even when it failed the existence check above, and
                // a null initialPath becomes "", so folder is never set to null.
                folder = dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedPath : (initialPath ?? "");
            }
        }

        /// <summary>file name to save to, "" on cancel</summary>
        public static string getSaveFile(string filter, string defaultExt, string title, string initialDir, string fileName)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = filter;
                // A leading dot is stripped because DefaultExt takes the bare extension, e.g.
                // ".csv" becomes "csv"; with AddExtension the dialog appends it to a typed name
                // that has no extension.
                dlg.DefaultExt = (defaultExt ?? "").TrimStart('.');
                dlg.AddExtension = true;
                if (!string.IsNullOrEmpty(title)) dlg.Title = title;
                if (clsCommonUtil.chkDirExists(initialDir)) dlg.InitialDirectory = initialDir;
                // Only a non-empty title or file name replaces the dialog's defaults.
                if (!string.IsNullOrEmpty(fileName)) dlg.FileName = fileName;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }

        /// <summary>
        /// Short form with no start folder and no suggested name: the two "" arguments fail the
        /// existence check and the IsNullOrEmpty test, so the dialog's defaults stay.
        /// </summary>
        public static string getSaveFile(string filter, string defaultExt, string title)
        {
            return getSaveFile(filter, defaultExt, title, "", "");
        }

        /// <summary>lines of the clipboard text, first column only (a column copied from a spreadsheet)</summary>
        public static string[] getClipboardTextSingle()
        {
            if (!Clipboard.ContainsText()) return new string[0];
            // CRLF is folded to LF before the split, and each line keeps the text before its first
            // tab, e.g. "a<TAB>b<CRLF>c<CRLF>" gives "a", "c", "".
            List<string> lst = Clipboard.GetText().Replace("\r\n", "\n").Split('\n').Select(s => s.Split('\t')[0]).ToList();
            // The empty element left by a final line break is dropped, so the example above ends
            // as "a", "c"; only one such element is removed.
            if (lst.Count > 0 && lst[lst.Count - 1].Length == 0) lst.RemoveAt(lst.Count - 1);
            return lst.ToArray();
        }

        #endregion

        #region DataGridView

        public static void dgv_Clear(DataGridView dgv)
        {
            // An empty grid returns early without switching to the UI thread.
            if (dgv == null || dgv.Rows.Count == 0) return;
            Invoke(dgv, () => dgv.Rows.Clear());
        }

        public static void dgv_ClearSelection(DataGridView dgv)
        {
            if (dgv == null) return;
            Invoke(dgv, () =>
            {
                dgv.ClearSelection();
                // Clearing CurrentCell also drops the current cell, which ClearSelection leaves in
                // place.
                dgv.CurrentCell = null;
            });
        }

        /// <summary>
        /// replace column of dgv by a combo box column of items (header, width, back colour); values
        /// that are still among the items stay in their cells
        /// </summary>
        public static void dgv_setCmbItem(DataGridView dgv, string[] items, int column, string header, int width, Color backColor)
        {
            // A null grid or a column index out of range leaves the grid untouched.
            if (dgv == null || column < 0 || column >= dgv.Columns.Count) return;
            string[] arrItem = items ?? new string[0];
            DataGridViewColumn colOld = dgv.Columns[column];

            // Values are saved per row before the column is replaced, because removing the column
            // discards its cells. A value survives only if its text equals an item, since a combo
            // cell holding a value outside its Items raises DataError. E.g. items "01", "02" and
            // values "02", "05", null keep "02", null, null.
            List<object> lstValue = new List<object>();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                object val = row.Cells[column].Value;
                lstValue.Add(val != null && arrItem.Contains(val.ToString()) ? val.ToString() : null);
            }

            DataGridViewComboBoxColumn colCmb = new DataGridViewComboBoxColumn();
            colCmb.Items.AddRange(arrItem);
            // Name, resize and sort settings are carried over, so lookups of the column by name
            // still find it.
            colCmb.Name = colOld.Name;
            colCmb.HeaderText = header;
            colCmb.Width = width;
            colCmb.Resizable = colOld.Resizable;
            colCmb.SortMode = colOld.SortMode;
            colCmb.DefaultCellStyle.BackColor = backColor;
            colCmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            // The drop-down button is drawn only on the current cell; other cells look like plain
            // text.
            colCmb.DisplayStyleForCurrentCellOnly = true;
            colCmb.ReadOnly = false;

            // RemoveAt followed by Insert at the same index keeps the column's position.
            dgv.Columns.RemoveAt(column);
            dgv.Columns.Insert(column, colCmb);
            // Values go back by row index, and the new-row placeholder of an editable grid is
            // skipped.
            for (int i = 0; i < lstValue.Count && i < dgv.Rows.Count; i++)
            {
                if (!dgv.Rows[i].IsNewRow) dgv.Rows[i].Cells[column].Value = lstValue[i];
            }
        }

        public static void dgv_setBackColorToEnabled(DataGridViewCell cell, bool bEnabled, Color enabledColor, Color disabledColor)
        {
            if (cell == null) return;
            cell.Style.BackColor = bEnabled ? enabledColor : disabledColor;
        }

        /// <summary>back colour by whether the cell holds a value</summary>
        public static void dgv_setBackColorToValue(DataGridViewCell cell, Color withValueColor, Color emptyColor)
        {
            if (cell == null) return;
            // A cell counts as filled only when its value's text is non-empty, so null and "" both
            // get emptyColor.
            bool bValue = cell.Value != null && cell.Value.ToString().Length > 0;
            cell.Style.BackColor = bValue ? withValueColor : emptyColor;
        }

        /// <summary>combo items of the counter files: their numbers "01", "02", ... (CounterNo)</summary>
        public static string[] getCounterCmbItemArr(string[] counterFiles)
        {
            // Only the number of files is used, not the names: a null array gives no items, and
            // three files give "01", "02", "03".
            int iNum = counterFiles == null ? 0 : counterFiles.Length;
            return Enumerable.Range(1, iNum).Select(i => clsCommonUtil.getDisitNumPadding(i.ToString(), "0", 2)).ToArray();
        }

        #endregion

        #region Label, ListBox, ComboBox

        /// <summary>file count text ("3 files", clsCommonUtil.getFileNumStr)</summary>
        public static void lblFileNum_SetText(Label label, int count)
        {
            if (label == null) return;
            // The text is built before Invoke, so only the assignment runs on the UI thread.
            string sText = clsCommonUtil.getFileNumStr(count);
            Invoke(label, () => label.Text = sText);
        }

        /// <summary>file count text, the label's right edge placed on the grid's right edge</summary>
        public static void lblFileNum_SetText(Label label, DataGridView dgv, int count)
        {
            // The text is set first because an AutoSize label's Width changes with its text, and
            // the position below depends on that Width.
            lblFileNum_SetText(label, count);
            if (label == null || dgv == null) return;
            // E.g. a grid at Left 10 with Width 400 and a label 60 wide puts the label at Left
            // 350, so both right edges are at 410.
            Invoke(label, () => label.Left = dgv.Left + dgv.Width - label.Width);
        }

        /// <summary>value in format, or "---" when bDef or the value is not a number</summary>
        public static void lbl_SetTextDouble(Label label, double value, string format, bool bDef)
        {
            if (label == null) return;
            // clsCommonUtil.checkDoubleValueEnable decides which values are shown; the rest are
            // formatted with format in the current culture.
            string sText = (bDef || !clsCommonUtil.checkDoubleValueEnable(value)) ? DEF_STR : value.ToString(format);
            Invoke(label, () => label.Text = sText);
        }

        /// <summary>fill list with files (file names only if bFileNameOnly)</summary>
        public static void lstFile_SetItem(ListBox list, string[] files, bool bFileNameOnly)
        {
            if (list == null) return;
            // Names are mapped before Invoke, and a null array empties the list.
            string[] arrItem = (files ?? new string[0]).Select(f => bFileNameOnly ? clsCommonUtil.getFileName(f) : f).ToArray();
            Invoke(list, () =>
            {
                // The list's own BeginUpdate and EndUpdate keep it from repainting for each added
                // item.
                list.BeginUpdate();
                list.Items.Clear();
                list.Items.AddRange(arrItem);
                list.EndUpdate();
            });
        }

        /// <summary>facility and both counter columns (I0, I1) must be selected; else the messages</summary>
        public static bool checkFacilityColEntry(ComboBox facility, ComboBox col0, ComboBox col1, ref string errMsg)
        {
            string sErr = "";
            // Each null or unselected combo adds its own CRLF-ended line, so every missing entry
            // is reported at once; e.g. no facility and no I1 give two lines.
            if (facility == null || facility.SelectedIndex < 0) sErr += "- Please select the [Facility].\r\n";
            if (col0 == null || col0.SelectedIndex < 0) sErr += "- Please select the [I0].\r\n";
            if (col1 == null || col1.SelectedIndex < 0) sErr += "- Please select the [I1].\r\n";
            errMsg = sErr;
            return sErr.Length == 0;
        }

        #endregion

        #region BackgroundWorker

        /// <summary>false (and e.Cancel set) once the worker has been asked to cancel</summary>
        public static bool checkRunProcCancel(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // A null worker never cancels. Setting e.Cancel marks the run as cancelled in the
            // RunWorkerCompleted arguments.
            if (worker != null && worker.CancellationPending)
            {
                if (e != null) e.Cancel = true;
                return false;
            }
            return true;
        }

        #endregion

        #region 共通イベント

        /// <summary>Enter: select the whole text, ready to be typed over</summary>
        public static void control_Enter(object sender, EventArgs e)
        {
            // Only text boxes, combo boxes and up-down controls are handled; other senders are
            // ignored.
            if (sender is TextBoxBase)
            {
                ((TextBoxBase)sender).SelectAll();
            }
            else if (sender is ComboBox)
            {
                ((ComboBox)sender).SelectAll();
            }
            else if (sender is UpDownBase)
            {
                UpDownBase ud = (UpDownBase)sender;
                // The whole text is selected through Select(start, length), from 0 to Text.Length.
                ud.Select(0, ud.Text.Length);
            }
        }

        /// <summary>Leave: drop the selection control_Enter made</summary>
        public static void control_Leave(object sender, EventArgs e)
        {
            // DropDownList combos are left alone since their text cannot be edited, and up-down
            // controls keep the selection made on Enter.
            if (sender is TextBoxBase)
            {
                ((TextBoxBase)sender).SelectionLength = 0;
            }
            else if (sender is ComboBox && ((ComboBox)sender).DropDownStyle != ComboBoxStyle.DropDownList)
            {
                ((ComboBox)sender).SelectionLength = 0;
            }
        }

        /// <summary>NumericUpDown Leave: take the typed value, or show the value again when the text was emptied</summary>
        public static void ntb_Leave(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            if (nud == null) return;
            // When the text was cleared, it is rewritten from Value, so the box shows the number
            // it still holds.
            if (nud.Text.Trim().Length == 0)
            {
                nud.Text = nud.Value.ToString();
            }
            else
            {
                decimal dValue = nud.Value;     // Value の取得で入力中の文字列が確定する
            }
        }

        /// <summary>DragEnter: accept dropped files</summary>
        public static void control_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is the only effect offered, and only for file-drop data; any other data is
            // refused.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>DragEnter of a file grid: accept dropped files while the grid is enabled</summary>
        public static void dgv_DragEnter(object sender, DragEventArgs e)
        {
            Control ctrl = sender as Control;
            // A disabled grid refuses the drop before the data format is checked; a sender that is
            // not a Control goes straight to the file check.
            if (ctrl != null && !ctrl.Enabled)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            control_DragEnter(sender, e);
        }

        #endregion
    }
}
