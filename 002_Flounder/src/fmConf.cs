/*
 * Edits the system settings held in SYSTEM_INFO through one dialog. The constructor copies each
 * setting into its control. Numeric values are clamped into each spinner's range, and 0/1 flags
 * become check boxes. Nothing is written back until OK. The OK handler copies every control into
 * SYSTEM_INFO, saves through saveSystem to the application startup folder, and then logs either
 * the ErrMsg text or a success line.
 */
using System;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// システム設定フォーム: SYSTEM_INFO の値を編集し、OK で System.xml (exe フォルダ) に保存する。
    /// Cancel では何も変えない。
    /// </summary>
    public partial class fmConf : Form
    {
        /// <summary>
        /// Supplies SYSTEM_INFO when the form opens, receives the edited values on OK, and performs
        /// the save.
        /// </summary>
        private clsConfigProcess CLS_CONF_PRC = null;
        private clsLog CLS_LOG = null;
        /// <summary>System.xml のフォルダ</summary>
        private string m_sConfPath = Application.StartupPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner">メインフォーム</param>
        /// <param name="conf">設定</param>
        /// <param name="sys">本機情報 (論理プロセッサ数)</param>
        /// <param name="log">ログ</param>
        public fmConf(fmMain owner, clsConfigProcess conf, clsSystemInfoFunc sys, clsLog log)
        {
            InitializeComponent();
            CLS_CONF_PRC = conf;
            CLS_LOG = log;
            // A null owner keeps the designer's background colour.
            if (owner != null) { this.BackColor = owner.COLOR_BACKGROUND; }
            if (sys != null)
            {
                lblProcessor.Text = string.Format("(0: no limit, logical processors: {0})", sys.TotalLogicalProcessor);
            }

            clsSystemSetting s = conf.SYSTEM_INFO;
            txtLogPath.Text = s.SysLogPath;
            // Flags are stored as numbers, so any positive value checks the box, and unchecking
            // writes back 0.
            ckbLogDel.Checked = s.SysLogDelFlg > 0;
            SetValue(ntbLogDays, s.SysLogDelDays);
            ckbDebug.Checked = IsDebug(s.Debug);
            SetValue(ntbParallel, s.MaxParallelism);
            txtPixPitch.Text = s.PixPitch;
            SetValue(ntbAdoption, s.AdoptionThreshold);
            ckbAdoptionDetail.Checked = s.AdoptionDetailOutput > 0;
            SetValue(ntbMarginW, s.ImgMarginWidth);
            SetValue(ntbMarginH, s.ImgMarginHeight);
            SetValue(ntbAutoCycle, s.AutoCycle);
            ckbPrevious.Checked = s.PreviousSetting > 0;
            SetValue(ntbPrevType, s.PreviousSettingType);

            btnLogPath.Click += new EventHandler(btnLogPath_Click);
            btnOK.Click += new EventHandler(btnOK_Click);
        }

        /// <summary>
        /// Assigning a value outside Minimum..Maximum makes NumericUpDown throw, so the value is
        /// clamped first. For example, 250 with Maximum 100 shows 100, and saving on OK then stores
        /// 100.
        /// </summary>
        private static void SetValue(NumericUpDown ntb, double dValue)
        {
            ntb.Value = Math.Max(ntb.Minimum, Math.Min(ntb.Maximum, (decimal)dValue));
        }

        /// <summary>
        /// Debug is a string: "1" or "3" count as on, while "0", "", null or non-numeric text count
        /// as off.
        /// </summary>
        private static bool IsDebug(string sDebug)
        {
            int i;
            return int.TryParse(sDebug, out i) && i > 0;
        }

        private void btnLogPath_Click(object sender, EventArgs e)
        {
            string sFolder = "";
            // The trimmed current path is passed as the folder the picker starts in.
            clsGuiUtil.selectFolder(txtLogPath.Text.Trim(), ref sFolder);
            txtLogPath.Text = sFolder;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            clsSystemSetting s = CLS_CONF_PRC.SYSTEM_INFO;
            s.SysLogPath = txtLogPath.Text.Trim();
            s.SysLogDelFlg = ckbLogDel.Checked ? 1 : 0;
            // Casting the spinner's decimal to int drops any fraction, for example 7.9 becomes 7.
            s.SysLogDelDays = (int)ntbLogDays.Value;
            // 既にデバッグ値 (> 0) なら元の値を残す
            if (ckbDebug.Checked != IsDebug(s.Debug)) { s.Debug = ckbDebug.Checked ? "1" : "0"; }
            s.MaxParallelism = (int)ntbParallel.Value;
            s.PixPitch = txtPixPitch.Text.Trim();
            s.AdoptionThreshold = (double)ntbAdoption.Value;
            s.AdoptionDetailOutput = ckbAdoptionDetail.Checked ? 1 : 0;
            s.ImgMarginWidth = (int)ntbMarginW.Value;
            s.ImgMarginHeight = (int)ntbMarginH.Value;
            s.AutoCycle = (int)ntbAutoCycle.Value;
            s.PreviousSetting = ckbPrevious.Checked ? 1 : 0;
            s.PreviousSettingType = (int)ntbPrevType.Value;

            // Saves the whole settings object to System.xml in the startup folder; a non-empty
            // ErrMsg afterwards means the save failed.
            CLS_CONF_PRC.saveSystem(m_sConfPath);
            if (CLS_CONF_PRC.ErrMsg.Length > 0)
            {
                CLS_LOG.HandleMessage("Err saveSystem: " + CLS_CONF_PRC.ErrMsg, true, true, false);
            }
            else
            {
                CLS_LOG.WriteOneLine("Config setting saved.", true);
            }
            // The dialog returns OK whether the save succeeded or only logged an error.
            this.DialogResult = DialogResult.OK;
        }
    }
}
