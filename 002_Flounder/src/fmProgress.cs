using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Flounder
{
    /// <summary>
    /// 進捗表示フォーム: 渡された処理を BackgroundWorker で実行し、終わると自分で閉じる。
    /// DialogResult: OK = 正常終了, Cancel = 中断 (Cancel ボタン又は処理が e.Cancel を設定),
    /// Abort = 処理中の例外 (ErrMsg にメッセージ)。
    /// 進捗の UserState は TAB 区切りのタグ: &lt;max&gt;N, &lt;cap&gt;文字列, &lt;vis&gt; / &lt;novis&gt; / &lt;notvis&gt;
    /// (プログレスバー表示/非表示), &lt;percent&gt; (百分率表示)。タグの無い文字列は見出しに出す。
    /// </summary>
    public partial class fmProgress : Form
    {
        /// <summary>処理中の例外メッセージ</summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// This is set only in RunWorkerCompleted. Until then, FormClosing turns every close into a
        /// cancel request.
        /// </summary>
        private bool m_bDone = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sTitle">タイトル</param>
        /// <param name="work">実行する処理</param>
        public fmProgress(string sTitle, DoWorkEventHandler work)
        {
            InitializeComponent();
            this.Text = sTitle;
            // The handler runs on a worker thread. It must report through ReportProgress and check
            // CancellationPending to honour Cancel.
            bwWork.DoWork += work;
            bwWork.ProgressChanged += new ProgressChangedEventHandler(bwWork_ProgressChanged);
            bwWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwWork_RunWorkerCompleted);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // Work starts only once the form is shown, so reports never reach controls that are
            // not yet visible.
            Shown += new EventHandler(fmProgress_Shown);
            FormClosing += new FormClosingEventHandler(fmProgress_FormClosing);
        }

        private void fmProgress_Shown(object sender, EventArgs e)
        {
            bwWork.RunWorkerAsync();
        }

        // 処理が終わるまでは閉じない (閉じる操作は中断要求にする)
        private void fmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_bDone)
            {
                // The close is refused and cancellation is requested instead. The form closes when
                // completion sets DialogResult.
                e.Cancel = true;
                btnCancel_Click(btnCancel, EventArgs.Empty);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending. Disabling the button stops repeated
            // requests.
            btnCancel.Enabled = false;
            bwWork.CancelAsync();
        }

        private void bwWork_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bool bPercent = false;
            string sState = e.UserState as string ?? "";
            foreach (string sTag in sState.Split('\t'))
            {
                int iMax;
                if (sTag.StartsWith("<max>"))
                {
                    // A non-positive or unparsable maximum is ignored, which keeps Maximum above
                    // zero for the division below.
                    if (int.TryParse(sTag.Substring(5), out iMax) && iMax > 0) { pbProgress.Maximum = iMax; }
                }
                else if (sTag.StartsWith("<cap>")) { lblCaption.Text = sTag.Substring(5); }
                else if (sTag == "<vis>") { pbProgress.Visible = true; }
                else if (sTag == "<novis>" || sTag == "<notvis>") { pbProgress.Visible = false; }
                else if (sTag == "<percent>") { bPercent = true; }
                else if (sTag.Length > 0) { lblCaption.Text = sTag; }
            }
            // 最大値を超える値 (例: 最後の報告) は最大値で表示
            pbProgress.Value = Math.Max(pbProgress.Minimum, Math.Min(pbProgress.Maximum, e.ProgressPercentage));
            // This uses integer division. Value 37 with Maximum 200 gives 18 %.
            lblPercent.Text = (pbProgress.Value * 100 / pbProgress.Maximum).ToString() + " %";
            // The percent is shown only when this same report carries <percent>.
            lblPercent.Visible = bPercent;
        }

        private void bwWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This must be set before DialogResult, because setting DialogResult closes the form
            // and FormClosing checks this flag.
            m_bDone = true;
            // An exception takes priority over cancellation.
            if (e.Error != null)
            {
                ErrMsg = e.Error.Message;
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
