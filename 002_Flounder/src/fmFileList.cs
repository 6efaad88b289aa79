/*
 * Chooses image files for an entry. The left list shows the file names in one folder that match
 * the given extensions. The right list shows the chosen files by name, while m_arrEntry keeps
 * their full paths in the same order. Add, Delete and the two double-clicks all pass through
 * SetEntry, which merges, removes duplicates, sorts and redraws. In Average mode the caller calls
 * SetInitAverage after the constructor, because it uses the folder set there and provides the No.
 * that OK reads. OK checks that the Ave. Name is unique and usable as a file name, packs the
 * process check boxes into bit flags, and returns the entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 画像ファイル選択フォーム: フォルダ内の指定拡張子のファイルから登録ファイルを選ぶ。
    /// OK で ARR_LIST_ENTRY (登録ファイルのフルパス) と、Average の時は ARR_ENTRY_INFO
    /// ([0] No, [1] 処理 (1 = Indiv., 2 = Ave.), [2] Ave. Name) を返す。
    /// </summary>
    public partial class fmFileList : Form
    {
        /// <summary>登録ファイル (フルパス)</summary>
        public List<string> ARR_LIST_ENTRY { get; private set; } = new List<string>();
        /// <summary>登録情報 (Average)</summary>
        public List<string> ARR_ENTRY_INFO { get; private set; } = new List<string>();

        private clsLog CLS_LOG = null;
        /// <summary>
        /// Average shows the process group and enables name validation and ARR_ENTRY_INFO on OK.
        /// </summary>
        private emDatType m_emType = emDatType.None;
        private string[] m_arrExt = null;
        private bool m_bDebug = false;
        private string m_sPath = "";
        /// <summary>
        /// Full paths, kept distinct and sorted; index i is row i of lstEntry, which btnDel_Click
        /// relies on.
        /// </summary>
        private List<string> m_arrEntry = new List<string>();
        /// <summary>
        /// [0] No, [1] process flags, [2] Ave. Name; set only by SetInitAverage, and btnOK_Click
        /// reads [0] in Average mode.
        /// </summary>
        private List<string> m_arrInfo = new List<string>();
        /// <summary>
        /// Every range's Id and name, used to reject an Ave. Name already used by a different
        /// range.
        /// </summary>
        private List<stFileListInfo> m_arrRange = new List<stFileListInfo>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="log">ログ</param>
        /// <param name="emType">Average: 処理と名前も設定する</param>
        /// <param name="clrBack">背景色</param>
        /// <param name="sPath">フォルダ</param>
        /// <param name="arrExt">拡張子</param>
        /// <param name="bDebug">デバッグ</param>
        /// <param name="bPathChange">フォルダ変更可否</param>
        public fmFileList(clsLog log, emDatType emType, Color clrBack, string sPath, string[] arrExt, bool bDebug, bool bPathChange)
        {
            InitializeComponent();
            CLS_LOG = log;
            m_emType = emType;
            m_arrExt = arrExt;
            m_bDebug = bDebug;
            this.BackColor = clrBack;
            // When false, the folder set by the constructor cannot be changed.
            btnPath.Enabled = bPathChange;
            grpAverage.Visible = (emType == emDatType.Average);

            btnPath.Click += new EventHandler(btnPath_Click);
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnDel.Click += new EventHandler(btnDel_Click);
            // Double-clicking a list runs the same handler as its button; the handlers ignore
            // sender.
            lstFile.DoubleClick += new EventHandler(btnAdd_Click);
            lstEntry.DoubleClick += new EventHandler(btnDel_Click);
            ckbAve.CheckedChanged += new EventHandler(ckbAve_CheckedChanged);
            btnOK.Click += new EventHandler(btnOK_Click);

            SetPath(sPath);
        }

        /// <summary>
        /// Average の初期値
        /// </summary>
        /// <param name="sData">[0] No, [1] 処理, [2] Ave. Name</param>
        /// <param name="aList">登録ファイル名</param>
        /// <param name="aCmb">全 Range (No, Ave. Name): 名前の重複確認用</param>
        public void SetInitAverage(List<string> sData, List<string> aList, List<stFileListInfo> aCmb)
        {
            m_arrInfo = new List<string>(sData);
            m_arrRange = new List<stFileListInfo>(aCmb);
            int iProc = 0;
            // Bit 1 is Indiv. and bit 2 is Ave., so "3" checks both; text that is not a number
            // gives 0 and leaves both unchecked.
            int.TryParse(sData[1], out iProc);
            ckbIndiv.Checked = (iProc & 1) != 0;
            ckbAve.Checked = (iProc & 2) != 0;
            txtName.Text = sData[2];
            // Setting Checked to false when it is already false raises no event, so the handler is
            // called directly to match txtName's enabled state.
            ckbAve_CheckedChanged(ckbAve, EventArgs.Empty);
            // A name with no '/' or '\\' is taken as relative to the current folder, so "a.tif"
            // becomes chkPathEnd(m_sPath) + "a.tif"; other values are kept unchanged.
            SetEntry(aList.Select(s => s.IndexOfAny(new char[] { '/', '\\' }) < 0 ? clsCommonUtil.chkPathEnd(m_sPath) + s : s));
        }

        /// <summary>
        /// 初期値 (登録ファイルのフルパス)
        /// </summary>
        public void SetInitOther(List<string> files)
        {
            SetEntry(files);
        }

        // フォルダ内のファイル一覧
        private void SetPath(string sPath)
        {
            m_sPath = sPath ?? "";
            txtPath.Text = m_sPath;
            List<string> arrFile = new List<string>();
            string sErr = "";
            // An empty folder skips the lookup. A failed lookup is logged, and the list is still
            // rebuilt from arrFile.
            if (m_sPath.Length > 0 && !clsCommonUtil.getFileList(m_sPath, m_arrExt, false, ref arrFile, ref sErr))
            {
                CLS_LOG?.HandleMessage("fmFileList: " + sErr, false, true, m_bDebug);
            }
            lstFile.Items.Clear();
            lstFile.Items.AddRange(arrFile.ToArray());
            lblFileNum.Text = clsCommonUtil.getFileNumStr(arrFile.Count);
        }

        // 登録ファイルを追加して表示 (自然順, 重複なし)
        private void SetEntry(IEnumerable<string> files)
        {
            // New paths are merged with the current ones, exact duplicates are dropped, and the
            // whole list is re-sorted, so the right list is not in the order files were added.
            m_arrEntry = m_arrEntry.Concat(files).Distinct().ToList();
            m_arrEntry.Sort(new LogicalStringComparer());
            lstEntry.Items.Clear();
            lstEntry.Items.AddRange(m_arrEntry.Select(s => clsCommonUtil.getFileName(s)).ToArray());
            lblEntryNum.Text = clsCommonUtil.getFileNumStr(m_arrEntry.Count);
        }

        private void btnPath_Click(object sender, EventArgs e)
        {
            string sFolder = "";
            clsGuiUtil.selectFolder(m_sPath, ref sFolder);
            // The list is rebuilt only when a different, non-empty folder is chosen; entries
            // already chosen stay, even those from the old folder.
            if (sFolder.Length > 0 && sFolder != m_sPath)
            {
                SetPath(sFolder);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string sDir = clsCommonUtil.chkPathEnd(m_sPath);
            // Left-list items are bare names, so the current folder is prefixed to store full
            // paths.
            SetEntry(lstFile.SelectedItems.Cast<string>().Select(s => sDir + s).ToList());
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            List<int> arrIdx = lstEntry.SelectedIndices.Cast<int>().ToList();
            m_arrEntry = m_arrEntry.Where((s, i) => !arrIdx.Contains(i)).ToList();
            // Passing nothing just redraws the list and count from the filtered m_arrEntry.
            SetEntry(new string[0]);
        }

        private void ckbAve_CheckedChanged(object sender, EventArgs e)
        {
            txtName.Enabled = ckbAve.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_emType == emDatType.Average)
            {
                // Ave. Name は他の Range と重ならず、ファイル名に使える事
                string sName = ckbAve.Checked ? txtName.Text.Trim() : "";
                string sErr = "";
                int iNo = -1;
                // If No. is not a number, iNo stays -1 and the name is compared against every
                // range.
                int.TryParse(m_arrInfo[0], out iNo);
                // A range with the same Id is skipped, so saving again under this range's own name
                // is allowed.
                if (sName.Length > 0 && m_arrRange.Any(r => r.File == sName && r.Id != iNo))
                {
                    sErr = "- The same name already exists.";
                }
                // An empty name skips both checks; on failure the message is shown and return
                // keeps the dialog open.
                if (sErr.Length > 0 || (sName.Length > 0 && !clsCommonUtil.chkSaveFile(sName, ref sErr)))
                {
                    clsCommonUtil.showMsg(sErr, 0);
                    return;
                }
                // Indiv. alone gives 1, Ave. alone gives 2, and both give 3, matching the bits
                // read in SetInitAverage.
                int iProc = (ckbIndiv.Checked ? 1 : 0) + (ckbAve.Checked ? 2 : 0);
                ARR_ENTRY_INFO = new List<string> { m_arrInfo[0], iProc.ToString(), sName };
            }
            ARR_LIST_ENTRY = new List<string>(m_arrEntry);
            this.DialogResult = DialogResult.OK;
        }
    }
}
