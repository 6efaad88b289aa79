/*
 * Builds and edits the temporary mask on the main form's picture control. btnMskSet_Click starts a
 * fresh value mask the size of the first loaded image and marks pixels by intensity thresholds and
 * by the checked rectangular ranges. It then overlays that mask together with any hand-painted
 * mask. btnMskPaint_Click opens a paint editor on a full-scale copy of the image and stores the
 * result as the hand-painted mask. The range grid and ARR_MASK_RANGE are kept index-aligned by the
 * add and modify handler.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using clsImgAggrPrj;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {

        #region Event
        private void btnMskSet_Click(object sender, EventArgs e)
        {

            string sMsg = "";

            if (this.CheckMskSetEntry(ref sMsg) == false)
            {
                clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                return;
            }

            this.uclPict.pnlAction_Show(true);

            // set mask data
            this.MSK_MAIN_IMG = this.PBX_IMG;

            // The mask is a jagged array indexed [y][x] and sized from the first image object, so
            // every row is allocated before any value is written.
            int iInitX = ((clsImgData)((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0]).Width;
            int iInitY = ((clsImgData)((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0]).Height;
            m_arrMskTmpValueSet = new int[iInitY][];
            for (int iY = 0; iY < iInitY; iY++)
            {
                m_arrMskTmpValueSet[iY] = new int[iInitX];
            }

            //マスクデータ描画初期化
            this.uclPict.ClearTempMask();

            // 設定ボタン
            double dLess = -999;
            // -999 marks a threshold that is not in use. The less-than option always uses 0 as its
            // limit, with the include flag read from ckbMskInclude0.
            double dGreater = -999;
            bool bIncl = false;

            //　設定値以下
            if (this.ckbMskLess0.Checked)
            {
                dLess = 0;
                bIncl = this.ckbMskInclude0.Checked;
            }
            //　設定値以上
            if (this.ckbMskGreater.Checked)
            {
                dGreater = decimal.ToDouble(this.ntbMskGreater.Value);
            }

            // マスクデータ作成
            if (dLess.Equals(-999) == false || dGreater.Equals(-999) == false)
            {
                // MakeMaskData is called only when at least one threshold is active.
                this.CLS_SETUP.MakeMaskData(dLess, dGreater, bIncl, ref m_arrMskTmpValueSet);
            }

            // プロファイル範囲
            if (this.ckbMskRange.Checked)
            {
                for (int i = 0; i < this.dgvMskRange.Rows.Count; i++)
                {
                    bool bCheck = false;
                    if (this.dgvMskRange[0, i] != null)
                    {
                    }
                    if (this.dgvMskRange.Rows[i].Cells[0].Value != null)
                    {
                        // Row i of dgvMskRange describes ARR_MASK_RANGE[i], and only rows whose
                        // checkbox cell holds true are applied.
                        bCheck = (bool)this.dgvMskRange.Rows[i].Cells[0].Value;

                    }
                    if (bCheck)
                    {
                        // set range data
                        int iLeftX = this.ARR_MASK_RANGE[i].pStart.X;
                        int iLeftY = this.ARR_MASK_RANGE[i].pStart.Y;
                        int iRightX = this.ARR_MASK_RANGE[i].pLast.X;
                        int iRightY = this.ARR_MASK_RANGE[i].pLast.Y;

                        int iWidth = ((clsImgData)((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0]).Width;
                        int iHeight = ((clsImgData)((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0]).Height;

                        // The right and bottom edges are clamped to the image, and both loops are
                        // inclusive. For example, (10,20)-(600,30) on a 512-pixel-wide image marks
                        // columns 10 to 511 in rows 20 to 30.
                        if (iRightX >= iWidth) { iRightX = iWidth - 1; }
                        if (iRightY >= iHeight) { iRightY = iHeight - 1; }

                        for (int iY = iLeftY; iY <= iRightY; iY++)
                        {
                            for (int iX = iLeftX; iX <= iRightX; iX++)
                            {
                                m_arrMskTmpValueSet[iY][iX] = 1;
                            }
                        }
                    }
                }
            }

            // draw mask
            this.uclPict.AddMaskData(m_arrMskTmpValueSet);
            // The value mask is added first and the painted mask on top of it when one exists.
            // Both are drawn in opaque gold.
            if (m_arrMskTmpDrawingSet != null)
            {
                this.uclPict.AddMaskData(m_arrMskTmpDrawingSet);
            }

            this.uclPict.FLG_PROCESS = true;
            this.uclPict.PROCESS_COLOR = Color.FromArgb(255, Color.Gold); // 透過なし
            this.uclPict.DrawImg(Color.FromArgb(255, Color.Gold));
            this.uclPict.LoadImage();
            this.uclPict.pnlAction_Show(false);

        }


        private void btnMskPaint_Click(object sender, EventArgs e)
        {
            fmPictEdit cFmPict = null;
            clsShowImg cImg = null;
            clsMaskData cMskData = null;
            string strMsg = "";

            try
            {
                // The editor works on a copy set to scale 1 and its base size, so the painted mask
                // has the image's base dimensions.
                cImg = this.uclPict.PBX_MAIN.Clone();
                cImg.ShowScale = 1;
                cImg.Width = cImg.WidthBase;
                cImg.Height = cImg.HeightBase;
                cImg.MakeBitmap(Color.Empty, false, null);

                // The existing painted mask, which may be null, is handed in so the editor can
                // start from it.
                cMskData = new clsMaskData(cImg.Width, cImg.Height, this.m_arrMskTmpDrawingSet);

                cFmPict = new fmPictEdit(
                    this.CLS_LOG, this.CLS_SETUP.CLS_CONF_PRC,
                    (clsImgData)((object[])this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0],
                    cImg.CLS_DATAINTENSITY,
                    cImg.bmpOriginal,
                    cImg.Width, cImg.Height,
                    cMskData,
                    this.m_bDebug
                    );


                DialogResult dRet = cFmPict.ShowDialog();
                if (dRet == DialogResult.OK)
                {
                    this.uclPict.pnlAction_Show(true);

                    // clear
                    this.uclPict.ClearTempMask();

                    //arr make
                    this.m_arrMskTmpDrawingSet = new int[this.uclPict.IMG_PROCESS_ARR.Length][];
                    for (int i = 0; i < this.uclPict.IMG_PROCESS_ARR.Length; i++)
                    {
                        this.m_arrMskTmpDrawingSet[i] = new int[this.uclPict.IMG_PROCESS_ARR[i].Length];
                    }

                    // The painted result is copied from the editor's mask data and becomes the
                    // stored painted mask.
                    this.m_arrMskTmpDrawingSet = this.CLS_SETUP.CopyMaskData(cMskData.m_arrMaskData);

                    // draw mask
                    if (m_arrMskTmpValueSet != null)
                    {
                        // The threshold and range mask is kept underneath the new painted mask
                        // when it has been built.
                        this.uclPict.AddMaskData(m_arrMskTmpValueSet);
                    }
                    this.uclPict.AddMaskData(m_arrMskTmpDrawingSet);

                    this.uclPict.FLG_PROCESS = true;
                    this.uclPict.PROCESS_COLOR = Color.FromArgb(255, Color.Gold); // 透過なし
                    this.uclPict.DrawImg(Color.FromArgb(255, Color.Gold));
                    this.uclPict.LoadImage();
                    this.uclPict.pnlAction_Show(false);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged rather than rethrown, and the finally block disposes the
                // editor dialog either way.
                strMsg = string.Concat("Err btnMskPaint_Click: ", ex.Message);
                this.CLS_LOG.HandleMessage(strMsg, true, true, this.m_bDebug);
            }
            finally
            {
                if (cFmPict != null)
                {
                    cFmPict.Dispose();
                    cFmPict = null;
                }
                if (cImg != null)
                {
                    cImg = null;
                }
                if (cMskData != null)
                {
                    cMskData = null;
                }
            }
        }


        private void btnMskAddRange_Click(object sender, EventArgs e)
        {

            int iSelRow = -1;

            bool bEnable = false;
            //取扱いの明確化の為、変数使用
            string sMsg = "";

            // One handler serves both the add and modify buttons, told apart by the sender's Name.
            // Add targets a new row at the current row count and starts checked, while modify
            // targets the selected row.
            string btnName = ((Button)sender).Name;
            bool bAddFlg = false;
            if (btnName == this.btnMskAddRange.Name)              // 新規追加ボタン
            {
                bAddFlg = true;
                iSelRow = this.dgvMskRange.Rows.Count;
                bEnable = true;
            }
            else if (btnName == this.btnMskModRange.Name)       // 更新ボタン
            {
                iSelRow = this.dgvMskRange.SelectedRows[0].Index;
            }

            // 更新時のチェック
            if (iSelRow < 0)
            {
                return;
            }

            // set range point
            stRangePoint stRange = new stRangePoint();
            stRange.pStart = new Point((int)this.ntbMskLeftX.Value, (int)this.ntbMskLeftY.Value);
            stRange.pLast = new Point((int)this.ntbMskRightX.Value, (int)this.ntbMskRightY.Value);

            // CheckMskRangeEntry may fail without a message, and in that case nothing is shown.
            if (this.CheckMskRangeEntry(stRange.pStart, stRange.pLast, ref sMsg) == false)
            {
                if (sMsg.Length > 0)
                {
                    clsCommonUtil.showMsg(sMsg, (int)emMessageStyle.Warning);
                }
                return;
            }

            // set range string
            string sStart = "(" + stRange.pStart.X.ToString() + "," + stRange.pStart.Y.ToString() + ")";
            string sLast = "(" + stRange.pLast.X.ToString() + "," + stRange.pLast.Y.ToString() + ")";

            // Adding appends to ARR_MASK_RANGE and the grid together. Modifying removes and
            // reinserts at the same index, so each list entry stays aligned with its grid row, and
            // the row's existing checkbox state is carried over.
            if (bAddFlg)
            {
                ARR_MASK_RANGE.Add(stRange);
                this.dgvMskRange.Rows.Add(1);
            }
            else
            {
                // 選択チェックのみコピー
                ARR_MASK_RANGE.RemoveAt(iSelRow);
                ARR_MASK_RANGE.Insert(iSelRow, stRange);

                if (this.dgvMskRange.Rows[iSelRow].Cells[0].Value != null)
                {
                    //取扱いの明確化の為、変数使用
                    bEnable = (bool)this.dgvMskRange.Rows[iSelRow].Cells[0].Value;
                }

            }

            // update dgv
            this.dgvMskRange_Set(iSelRow, bEnable, stRange);

            // set enable
            this.SetEnableMskModRange();

            // set top row
            int iTopRow = this.dgvMskRange.FirstDisplayedScrollingRowIndex;
            // The grid scrolls only when the row lies outside the five rows starting at the first
            // displayed one. With the top at 3, row 9 (9 >= 8) is scrolled to the top.
            if (iSelRow < iTopRow || iSelRow >= iTopRow + 5)
            {
                this.dgvMskRange.FirstDisplayedScrollingRowIndex = iSelRow;
            }
            this.dgvMskRange.Rows[iSelRow].Selected = true;

        }


        private void ckbMskRange_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling range masking shows or hides the sample ranges, runs the shared checkbox
            // handler and enables the range grid. Focus moves to the left X input when it is
            // turned on.
            this.DrawMskSampleRange(this.ckbMskRange.Checked);
            this.ckb_CheckedChanged(sender, e);

            this.dgvMskRange_SetEnable(this.ckbMskRange.Checked);
            if (this.ckbMskRange.Checked == true)
            {
                this.ntbMskLeftX.Focus();
            }

        }

        private void ckbMskGreater_CheckedChanged(object sender, EventArgs e)
        {
            // The threshold value is editable only while its checkbox is checked, and the include
            // option panel likewise follows the less-than checkbox.
            this.ntbMskGreater.Enabled = this.ckbMskGreater.Checked;
        }

        private void ckbMskLess0_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlMskInc.Enabled = this.ckbMskLess0.Checked;
        }

        #endregion
    }
}
