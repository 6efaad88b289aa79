/*
 * Wires the drag handlers onto the debug send list and the file list and starts with the selection
 * highlight off; a change in the point box's value is ignored.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;
using RemoteTrance;

namespace PointPickViewer {
    public partial class fmMain : Form {

        /// <summary>
        /// フォームイベントの接続
        /// </summary>
        void SetFormEvents() {
            this.dgvDebugSendData.DragDrop += dgvDebugSendData_DragDrop;                      //ドラッグドロップイベントを生成する
            this.dgvFileList.DragEnter += dgv_DragEnter;                            //ドラッグエンターイベントを生成する
            m_bSelectPlotOn = false;                                                //プロット画面の中心を表示する
        }

        //ファイルがファイルリスト上に移動された時
        private void dgv_DragEnter(object sender, DragEventArgs e) {
            // Accepting every effect lets a drop on the list go ahead.
            e.Effect = DragDropEffects.All;
        }

        private void ntbPoint_ValueChanged(object sender, EventArgs e) {
            return; //処理なし
        }
    }
}
