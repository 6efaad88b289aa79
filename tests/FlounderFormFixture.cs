using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using clsImgAggrPrj;
using Flounder;

namespace Tests
{
    /// <summary>
    /// Flounder's main form started as Program.Main starts it (the GUI branch of fmMain's constructor, fmMain_Startup.cs:
    /// Init, Show, the start-up thread loading the configuration, ReflectForm), on a copy of the shipped configuration
    /// files in a temp folder (Dir) with the log there. A timer answers what the form shows modally: message boxes get
    /// Answer (else their first button; the texts are kept in Messages) and file dialogs get the next path of Files
    /// (Cancel when none is queued); any other modal form but fmProgress (which closes itself) goes to OnDialog. Dispose does not close the form, so no configuration is written beside the runner.
    /// </summary>
    public sealed class FlounderFormFixture : IDisposable
    {
        private const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "Flounder_" + Guid.NewGuid().ToString("N"));
        public readonly fmMain Main;
        public readonly List<string> StartMessages;
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<string> Files = new Queue<string>();
        public DialogResult Answer = DialogResult.Yes;
        public Action<Form> OnDialog;

        private readonly System.Windows.Forms.Timer m_tmAnswer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly HashSet<Form> m_hsAnswered = new HashSet<Form>();

        public FlounderFormFixture()
        {
            Directory.CreateDirectory(Dir);
            // Mono's file dialog falls back to the Desktop when its last folder (kept in ~/.mono) is gone, and stops on a message if that is missing too
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            foreach (string sName in new[] { "System.xml", "Facility.xml", "Detector.xml", "Calibrant.xml", "Config.xml" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sName), Path.Combine(Dir, sName));
            }
            Directory.CreateDirectory(Path.Combine(Dir, "log"));
            XDocument doc = XDocument.Load(Path.Combine(Dir, "System.xml"));
            doc.Root.Element("SysLogPath").Value = Path.Combine(Dir, "log");
            doc.Save(Path.Combine(Dir, "System.xml"));

            m_tmAnswer.Tick += AnswerModal;
            m_tmAnswer.Start();

            // linkage mode builds the controls only; then the constructor's GUI branch with this folder as the exe folder
            Main = new fmMain(true, new string[0]);
            Set("m_bInvisible", false);
            Set("m_bLinkage", false);
            Main.WindowState = FormWindowState.Normal;
            Call("Init");
            Call("LockBtn", false, false, false);
            ((Form)Main).Show();
            clsStartInfoFunc cStart = new clsStartInfoFunc(Main, Get<clsLog>("CLS_LOG"), clsCommonUtil.chkPathEnd(Dir), Main.Version, false);
            Set("_cStartInfo", cStart);
            cStart.BeginProcess();
            Pump(() => Get<bool>("_bLoadConf"));
            StartMessages = new List<string>(Messages);
            Messages.Clear();
        }

        public T Get<T>(string sName)
        {
            return (T)typeof(fmMain).GetField(sName, BF).GetValue(Main);
        }

        public void Set(string sName, object value)
        {
            FieldInfo fi = typeof(fmMain).GetField(sName, BF) ?? typeof(clsInvisibleForm).GetField(sName, BF);
            fi.SetValue(Main, value);
        }

        public object Call(string sName, params object[] args)
        {
            return typeof(fmMain).GetMethods(BF).First(m => m.Name == sName && m.GetParameters().Length == args.Length).Invoke(Main, args);
        }

        /// <summary>the user's click: only a visible, enabled button on the shown tab does anything</summary>
        public void Click(string sButton)
        {
            Get<Button>(sButton).PerformClick();
            Application.DoEvents();
        }

        public void Tab(string sPage)
        {
            Get<TabControl>("tabMain").SelectedTab = Get<TabPage>(sPage);
            Application.DoEvents();
        }

        /// <summary>Detector tab: PILATUS, "Other (custom)" iWidth x iHeight, tif, Set (answered Yes); gives the messages shown</summary>
        public string[] SetDetector(int iWidth, int iHeight)
        {
            Tab("tbpDetector");
            Get<ComboBox>("cmbDetcName").SelectedIndex = 0;
            Get<ComboBox>("cmbDetcModel").SelectedIndex = 1;
            Get<NumericUpDown>("ntbDetcWidth").Value = iWidth;
            Get<NumericUpDown>("ntbDetcHeight").Value = iHeight;
            Get<ComboBox>("cmbDetcFileType").SelectedIndex = 0;
            Click("btnDetcSet");
            string[] arrMsg = Messages.ToArray();
            Messages.Clear();
            return arrMsg;
        }

        /// <summary>runs the form's messages (Invoke from other threads, timers) until bDone or 30 s</summary>
        public void Pump(Func<bool> bDone, int iMs = 30000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!bDone())
            {
                if (sw.ElapsedMilliseconds > iMs) { throw new TimeoutException("Flounder did not get there; messages: " + string.Join(" | ", Messages)); }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private void AnswerModal(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (!f.Visible || m_hsAnswered.Contains(f)) { continue; }
                FieldInfo fiText = f.GetType().GetField("msgbox_text", BF);   // Mono's MessageBox form
                if (fiText != null)
                {
                    m_hsAnswered.Add(f);
                    Messages.Add((string)fiText.GetValue(f));
                    Button[] arrBtn = f.Controls.OfType<Button>().ToArray();
                    (arrBtn.FirstOrDefault(b => b.DialogResult == Answer) ?? arrBtn.First()).PerformClick();
                }
                else if (f.GetType().GetField("owner", BF)?.GetValue(f) is FileDialog dlg)
                {
                    m_hsAnswered.Add(f);
                    if (Files.Count == 0) { f.DialogResult = DialogResult.Cancel; continue; }
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BF).GetValue(dlg)).Text = Files.Dequeue();
                    ((Button)typeof(FileDialog).GetField("openSaveButton", BF).GetValue(dlg)).PerformClick();
                }
                else if (f.Modal && !(f is fmProgress) && OnDialog != null)
                {
                    m_hsAnswered.Add(f);
                    OnDialog(f);
                }
            }
        }

        public void Dispose()
        {
            m_tmAnswer.Stop();
            m_tmAnswer.Dispose();
            Set("_bLoadConf", false);
            Main.Dispose();
            Get<clsLog>("CLS_LOG")?.Dispose();
            Trace.Listeners.Remove("SystemLog");
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
