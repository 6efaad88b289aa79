/*
 * Edits an ordered list of counter files, where a file's position gives its counter number.
 * m_arrFile is the working list and row i of the list box always shows file i. Every change goes
 * through SetList, which rebuilds both. Added files are appended after the current ones, so
 * existing numbers do not move. Deleting renumbers the files that follow. CounterFiles changes
 * only on OK, so after Cancel it still holds a copy of the files passed in.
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
    /// カウンタファイル選択フォーム: 並び順がカウンタ No. (1 から) になる。OK で CounterFiles を返す。
    /// </summary>
    public partial class fmCounterFile : Form
    {
        /// <summary>カウンタファイル (フルパス, No. 順)</summary>
        public string[] CounterFiles { get; private set; }

        /// <summary>
        /// Extension with any leading "*" or "." removed, for example " *.csv " gives "csv" and
        /// null gives "".
        /// </summary>
        private string m_sExt = "";
        /// <summary>
        /// Full paths in counter order; indices match list box rows.
        /// </summary>
        private List<string> m_arrFile = new List<string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sExt">拡張子 (施設の Extension, ".csv")</param>
        /// <param name="arrCounterFile">現在のカウンタファイル</param>
        /// <param name="clrBack">背景色</param>
        /// <param name="bDebug">デバッグ</param>
        public fmCounterFile(string sExt, string[] arrCounterFile, Color clrBack, bool bDebug)
        {
            InitializeComponent();
            m_sExt = (sExt ?? "").Trim().TrimStart('*', '.');
            this.BackColor = clrBack;
            CounterFiles = (string[])(arrCounterFile ?? new string[0]).Clone();

            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnDel.Click += new EventHandler(btnDel_Click);
            btnOK.Click += new EventHandler(btnOK_Click);

            SetList(CounterFiles);
        }

        // No. 付きで表示
        private void SetList(IEnumerable<string> files)
        {
            m_arrFile = files.ToList();
            // Label i is paired with file i, so the helper must return at least one label per
            // file.
            string[] arrNo = clsGuiUtil.getCounterCmbItemArr(m_arrFile.ToArray());
            lstCounter.Items.Clear();
            lstCounter.Items.AddRange(m_arrFile.Select((s, i) => arrNo[i] + ": " + s).ToArray());
        }

        // 追加 (選んだファイルは自然順で末尾へ, 登録済みは除く)
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // With "csv" the filter is "Counter file(*.csv)|*.csv"; an empty extension allows all
            // files.
            string sFilter = m_sExt.Length > 0 ? string.Format("Counter file(*.{0})|*.{0}", m_sExt) : "All files(*.*)|*.*";
            // The picker opens in the folder of the last listed file, or with no folder when the
            // list is empty.
            string sDir = m_arrFile.Count > 0 ? clsCommonUtil.getDirectoryName(m_arrFile[m_arrFile.Count - 1]) : "";
            string[] arrSel = null;
            string sErr = "";
            if (clsGuiUtil.selectFileMulti(sFilter, sDir, ref arrSel, ref sErr))
            {
                // Paths already listed (exact string match) are skipped; only the new ones are
                // sorted among themselves and appended.
                List<string> arrAdd = arrSel.Where(s => !m_arrFile.Contains(s)).ToList();
                arrAdd.Sort(new LogicalStringComparer());
                SetList(m_arrFile.Concat(arrAdd));
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            // Selected rows are removed by index; files after them move up and take lower numbers.
            List<int> arrIdx = lstCounter.SelectedIndices.Cast<int>().ToList();
            SetList(m_arrFile.Where((s, i) => !arrIdx.Contains(i)));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            CounterFiles = m_arrFile.ToArray();
            this.DialogResult = DialogResult.OK;
        }
    }
}
