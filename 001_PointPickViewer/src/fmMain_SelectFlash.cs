/*
 * Controls how the selected plot is highlighted on chtPointPick, and supports the draw timer,
 * action panel and debug displays. SelectIndexControl calls SelectPlotFlash, which paints the
 * chosen series blue and thicker through SelectPlotDraw on some calls and skips others.
 * ResetControlColor returns every series to its automatic look, and OtherMode re-applies the
 * selection while it is switched on.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

//This module is a output processing of all Common processing.

namespace PointPickViewer {
    public partial class fmMain : Form {
        /// <summary>
        /// チャートエリアで何もクリックしていない場合に、表示を元に戻す
        /// </summary>
        void ResetControlColor() {
            // Setting Color to Empty puts back the chart's automatic colour, and the line width is put back.
            for (int i = 0; i < chtPointPick.Series.Count; i+=1) {
                chtPointPick.Series[i].Color = Color.Empty;
                chtPointPick.Series[i].BorderWidth = NUM_PLOT_WIDTH_SELECT;
            }
        }

        /// <summary>
        /// 指定した番号のプロットをBallenに表示する
        /// </summary>
        /// <param name="iIndex"></param>
        public void SelectPlotDraw(int iIndex) {
            // Highlights the series at iIndex in blue at three times the base width; iIndex has to
            // be a valid series index.
            chtPointPick.Series[iIndex].Color = Color.Blue;
            chtPointPick.Series[iIndex].BorderWidth = NUM_PLOT_WIDTH_SELECT * 3;
            lblDisplayPlot.Visible = true;
        }

        /// <summary>
        /// Timerを開始する
        /// </summary>
        public void tmDraw_TimeStart() {
            //残り時間を設定し、残り時間のタイマーを起動させる（2度数える）
            m_iDrawIntervalSecond = m_iDrawInterval;
            // The countdown is reset to the full interval before the timer is enabled, so each
            // start counts the whole interval.
            this.tmDraw.Enabled = true;
        }

        /// <summary>
        /// Timerを停止する；
        /// </summary>
        public void tmDraw_TimeStop() {
            this.tmDraw.Enabled = false;
        }

        /// <summary>
        /// ループカウント＋＋処理
        /// </summary>
        public void OtherMode() {
            if (m_bSelectPlotOn) {
                SelectIndexControl(m_iSelectIndex);
            }
        }

        /// <summary>
        /// プロット（インデックス）を中央で一時点滅させる
        /// </summary>
        /// <param name="iNo"></param>
        public void SelectPlotFlash(int iNo) {
            // The counter is compared before it is incremented. The highlight is drawn while the
            // counter is below NUM_INT_ONE; on the call where it has reached that value, it is
            // reset to 0 without drawing, so the highlight is applied on a repeating cycle of
            // calls.
            if (_iSelectPlotTime++ < NUM_INT_ONE) {
                SelectPlotDraw(iNo);
            }
            else {
                _iSelectPlotTime = 0;
            }
        }

        /// <summary>
        /// アクションウィンドウの表示
        /// </summary>
        /// <param name="bVisible"></param>
        /// <param name="sMessage"></param>
        void ShowActionWindow(bool bVisible, string sMessage = "") {
            // Behaves the same as pnlAction_SetVisible.
            string sMsg = "Drawing ...";
            if (sMessage.Length > 0) {
                sMsg = sMessage;
            }
            lblActionMessage.Text = sMsg;
            lblActionMessage.Left = (pnlAction.Width - lblActionMessage.Width) / 2;
            pnlAction.Visible = bVisible;
            Application.DoEvents();
        }

        /// <summary>
        /// 監視フォルダからの送信ファイルリストをdgvDebugSendDataにセットする
        /// </summary>
        /// <param name="arrFile"></param>
        public void dgvDebugReceiveData_SetAll(string[] arrFile) {
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(dgvDebugReceiveData);

            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvDebugReceiveData);
            for (int i = 0; i < arrFile.Length; i++) {
                dgvDebugReceiveData.Rows.Add();
                // Rows are numbered from 1 with four digits, using Rows.Count after each add.
                dgvDebugReceiveData.Rows[i].Cells[DGV_1_COL_INT].Value = string.Format("{0:0000}", dgvDebugReceiveData.Rows.Count);
                dgvDebugReceiveData.Rows[i].Cells[DGV_1_COL_STR].Value = arrFile[i];
            }

            clsImgAggrPrj.clsGuiUtil.dgv_ClearSelection(dgvDebugReceiveData);
            clsImgAggrPrj.clsGuiUtil.EndUpdate(dgvDebugReceiveData);
        }

        /// <summary>
        /// 文字列をログに記載する
        /// </summary>
        /// <param name="sLog"></param>
        public void txtLog_SetLog(string sLog) {
            string sTime = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.ff");
            string sLine = "";
            // An empty sLog appends a blank line with no time stamp.
            if (sLog.Length > 0) {
                sLine = sTime + " " + sLog;
            }
            txtLog.AppendText(sLine + "\r\n");
        }
    }
}
