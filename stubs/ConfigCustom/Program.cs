// Stand-in for ConfigCustom.exe, which Flounder's ConfigCustom menu starts (fmMain_Workers.cs configCustomToolStripMenuItem_Click,
// argument "debug" in debug mode) and which is not in the repository.
// It shows the arguments it was given and closes with its Close button or the window's close box.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConfigCustom
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form fm = new Form { Text = "ConfigCustom (stand-in)", ClientSize = new Size(360, 160), StartPosition = FormStartPosition.CenterScreen };
            TextBox txtArgs = new TextBox { Name = "txtArgs", Multiline = true, ReadOnly = true, TabStop = false, ScrollBars = ScrollBars.Vertical,
                Bounds = new Rectangle(8, 8, 344, 110), Text = "Arguments:\r\n" + string.Join("\r\n", args) };
            Button btnClose = new Button { Name = "btnClose", Text = "Close", Bounds = new Rectangle(277, 126, 75, 26) };
            btnClose.Click += (s, e) => fm.Close();
            fm.Controls.Add(txtArgs);
            fm.Controls.Add(btnClose);
            fm.AcceptButton = btnClose;
            Application.Run(fm);
        }
    }
}
