/*
 * Centres chtPointPick on a chosen plot index and sets the highlight and Y view for it.
 * SelectIndexControl scrolls the file list to the row, then either clears highlights while a draw
 * is running or flashes or clears the selected series. Finally LineIndexToCenter resets the Y view
 * and narrows the X axis around the index.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using System.Drawing.Imaging;

namespace PointPickViewer {
    public partial class fmMain : Form {
        /// <summary>
        /// メインデータのY成分を再計算する
        /// </summary>
        void ReCalcMainData() {
            Cursor = Cursors.WaitCursor;

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Plotでインデックス指定で中央表示
        /// </summary>
        /// <param name="iLine"></param>
        void LineIndexToCenter(int iLine) {
            if ((iLine < 0) || (iLine >= (m_cPointData.arrData.Length - 1))) {
                return;
            }
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(chtPointPick);

            int iDispLineIndex = (iLine - (NUM_INT_MARGIN / 2) - 1);
            int iStartIndex = iDispLineIndex;
            int iEndIndex = iDispLineIndex + NUM_INT_MARGIN;

            SetMainGraphRangeY();

            chtPointPick.ChartAreas[0].AxisX.Minimum = iStartIndex;
            chtPointPick.ChartAreas[0].AxisX.Maximum = iEndIndex;

            chtPointPick.ChartAreas[0].RecalculateAxesScale();
            chtPointPick.Refresh();

            clsImgAggrPrj.clsGuiUtil.EndUpdate(chtPointPick);
        }

        /// <summary>
        /// 選択しているプロットの取得・表示を行う
        /// </summary>
        /// <param name="iIndex"></param>
        public void SelectIndexControl(int iIndex) {
            dgvFileList.FirstDisplayedScrollingRowIndex = iIndex;

            if (_bDrawing) {
                ResetControlColor();
            } else {
                if (m_bSelectPlotOn) {
                    SelectPlotFlash(iIndex);
                } else {
                    ResetControlColor();
                }
            }
            LineIndexToCenter(iIndex);
        }

        /// <summary>
        /// RangeスライダーをファイルIndex0-ファイル数に更新する
        /// </summary>
        void SetMainGraphRangeY() {
            // The smaller bound is the start even when Min and Max are swapped, e.g. Min 5 and Max
            // 2 give position 2 and size 3.
            chtPointPick.ChartAreas[0].AxisY.ScaleView.Position = Math.Min(m_dMinMax.Min, m_dMinMax.Max);
            // The Y view starts at the minimum and spans max minus min.
            chtPointPick.ChartAreas[0].AxisY.ScaleView.Size = Math.Abs(m_dMinMax.Max - m_dMinMax.Min);
        }

        /// <summary>
        /// ファイル番号表示をセットする
        /// </summary>
        /// <param name="iNo"></param>
        public void lblFileIndexSetText(int iNo, bool bDef = false) {
            string sMsg = DEF_STR;
            if (!bDef) {
                // The index is shown 1-based, e.g. 0 as '1'.
                sMsg = (iNo + 1).ToString();
            }
            lblFileIndex.Text = sMsg;
        }
    }
}
