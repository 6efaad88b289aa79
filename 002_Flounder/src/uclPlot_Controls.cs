using clsImgAggrPrj;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class uclPlot : UserControl
    {
        #region ラベル・ボタン共通

        /// <summary>
        /// ラベルに小数点数を表示 (bDef: "---")。fmMain と同じ処理を使う
        /// </summary>
        private void lbl_SetDouble(Label lbl, double dValue, string sFormat, bool bDef)
        {
            // Delegates to the main form's formatter so numbers on this control look the same as
            // those on the main form.
            FORM_MAIN.lbl_SetTextDouble(lbl, dValue, sFormat, bDef);
        }

        /// <summary>
        /// ラベルに文字列を表示 (空は "---")
        /// </summary>
        private void lbl_SetText(Label lbl, string sText)
        {
            // Both null and empty text become DEF_STR, so the label never shows blank.
            if (string.IsNullOrEmpty(sText))
            {
                sText = DEF_STR;
            }
            lbl.Text = sText;
        }

        /// <summary>
        /// 抜粋出力ボタンの有効/無効 (自動処理中・抜粋値なし・出力対象なしは無効)
        /// </summary>
        private void btnExOutput_SetEnabled(bool bEnabled)
        {
            if (bEnabled)
            {
                // This check can only turn a requested enable into disable, never the reverse. An
                // automatic run, a mode without an excerpt value, or a mode with nothing to output
                // each keep the button disabled.
                if (m_bAutorun || !CheckExcerptValueMode(m_emPlotMode) || !CheckExcerptOutputData(m_emPlotMode))
                {
                    bEnabled = false;
                }
            }
            btnExOutput.Enabled = bEnabled;
        }

        /// <summary>
        /// スケールパネル(マウスインターセプト範囲)の表示切替
        /// </summary>
        private void pnlPltScale_SetVisible(bool bVisible)
        {
            // The PLOT_PNL_SCALE flag is set together with the panel's Visible and Enabled, so
            // code that reads the flag sees the same state as the screen.
            PLOT_PNL_SCALE = bVisible;
            pnlPltScale.Visible = bVisible;
            pnlPltScale.Enabled = bVisible;
        }

        /// <summary>
        /// プロット情報リストの選択解除
        /// </summary>
        public void dgvPlotFile_ClearSelection()
        {
            clsGuiUtil.dgv_ClearSelection(dgvPlotFile);
        }

        #endregion

        #region メインプロット表示エリア

        /// <summary>
        /// メインプロットの軸の最大・最小
        /// </summary>
        private void chtMain_SetMaxMin(bool bAxisX, double dMax, double dMin)
        {
            // Without a chart area there are no axes to set, so the call does nothing.
            if (chtMain.ChartAreas.Count == 0) return;

            Axis axis = bAxisX ? chtMain.ChartAreas[0].AxisX : chtMain.ChartAreas[0].AxisY;
            axis.Maximum = dMax;
            axis.Minimum = dMin;
        }

        /// <summary>
        /// スクロールの位置情報(表示エリアの始点・終点、軸の値)をセット
        /// </summary>
        private void SetMainPlotArea(double dStartX, double dStartY, double dLastX, double dLastY)
        {
            // This only stores the window. Nothing changes on the chart until ShowMainPlotArea
            // runs.
            SetMainAreaValueHorizontal(dStartX, dLastX);
            SetMainAreaValueVartical(dStartY, dLastY);
        }

        /// <summary>
        /// 保持している表示エリアをプロットに反映 (bDef: 範囲ラベルは "---")
        /// </summary>
        private void ShowMainPlotArea(bool bDef)
        {
            // The stored window is applied to the axes, scroll bars and range labels first. The
            // grid and labels below are then built from that same window.
            SetMainAreaScale();
            SetMainScrolZoom();
            SetMainRangeXY(bDef);

            string sPercent = DEF_STR;
            // The percent label stays DEF_STR when bDef is set or when the chart has no series.
            if (!bDef && chtMain.Series.Count > 0)
            {
                PointF pfSt = GetMainAreaValueStart(m_emPlotMode);
                PointF pfLt = GetMainAreaValueLast(m_emPlotMode);

                SetMainGridInterval(m_emPlotMode);
                // Custom X labels are used only on a log X axis. On a linear axis they are cleared
                // so the chart's automatic labels show.
                if (LOG_MODE_X)
                {
                    SetMainLabelX(pfSt.X, pfLt.X);
                }
                else
                {
                    chtMain.ChartAreas[0].AxisX.CustomLabels.Clear();
                }
                SetMainLabelY(pfSt.Y, pfLt.Y);
                GetPlotAreaSize();

                // 全体幅に対する表示幅の倍率 (100 % = 全体表示)
                double dScale = (MAIN_ALL_VAL_X.Max - MAIN_ALL_VAL_X.Min) / (pfLt.X - pfSt.X);
                // The zoom percent is the full width divided by the visible width. For example,
                // full X 0..1000 with visible 250..500 gives 1000/250 = 4, shown as "400 %". A
                // non-usable result, such as from a zero visible width, leaves "---".
                if (clsCommonUtil.checkDoubleValueEnable(dScale))
                {
                    sPercent = Math.Round(dScale * 100, 0, MidpointRounding.AwayFromZero).ToString() + " %";
                }
            }
            lblPercent.Text = sPercent;
            chtMain.Invalidate();
        }

        /// <summary>
        /// 指定エリアへ拡大(全体なら拡大解除)して表示
        /// </summary>
        private void SetMainPlotAreaZoom(double dStartX, double dStartY, double dLastX, double dLastY)
        {
            SetMainPlotArea(dStartX, dStartY, dLastX, dLastY);
            // The zoom flag is true if either axis is zoomed. Passing the full range, as the
            // right-click handler does, therefore clears it.
            SetAreaZoomFlg(GetMainZoom(true) || GetMainZoom(false));
            ShowMainPlotArea(false);
        }

        /// <summary>
        /// 範囲を全体の中に収める (全体より広ければ全体)
        /// </summary>
        private void GetMainAreaInRange(clsDblRange cAll, ref double retStart, ref double retLast)
        {
            // When the full width divided by the requested width falls below PLOT_SCALE_MIN, the
            // window is wider than allowed and becomes the whole range. Otherwise the width is
            // kept and the window is shifted back inside. Example: full 0..100 and a window of
            // -10..30 (width 40) becomes 0..40; a window of 80..120 becomes 60..100.
            double dWidth = retLast - retStart;
            // 倍率1未満(全体より広い)は全体
            if ((cAll.Max - cAll.Min) / dWidth < PLOT_SCALE_MIN)
            {
                retStart = cAll.Min;
                retLast = cAll.Max;
                return;
            }
            if (retStart < cAll.Min)
            {
                retStart = cAll.Min;
                retLast = cAll.Min + dWidth;
            }
            if (retLast > cAll.Max)
            {
                retLast = cAll.Max;
                retStart = cAll.Max - dWidth;
            }
        }

        /// <summary>
        /// マウス位置(ピクセル)をプロット領域内に収める
        /// </summary>
        private Point GetMainPlotAreaPoint(Point location)
        {
            // Clamps the point to the plot area's pixel rectangle, so a drag that leaves the chart
            // still maps to an edge value. Example: area X 50..450 turns a mouse X of 600 into
            // 450.
            int x = (int)Math.Max(MAIN_PLT_AREA_PX_ST.X, Math.Min(MAIN_PLT_AREA_PX_LT.X, location.X));
            int y = (int)Math.Max(MAIN_PLT_AREA_PX_ST.Y, Math.Min(MAIN_PLT_AREA_PX_LT.Y, location.Y));
            return new Point(x, y);
        }

        /// <summary>
        /// マウスインターセプト終了
        /// </summary>
        private void EndMainMsCap()
        {
            // The capture flag is cleared first, so the Invalidate at the end repaints without the
            // dashed rectangle, because the Paint handler returns early once the flag is false.
            FLG_MOUSE_CAP = false;
            pnlPltScale_SetVisible(false);
            SetMainScaleParam(0);
            ResetMainMsCapVal();
            chtMain.Invalidate();
        }

        #endregion

        #region 抜粋

        /// <summary>
        /// 抜粋データのうちプロット対象 idx 番目の値を取得 (該当なしは retId が空)
        /// </summary>
        private void GetPltExParam(int idx, ref string retId, ref string retName, ref string retFile, ref double retVal, ref double retY)
        {
            // Callers test retId for empty to learn that idx had no match. The other ref values
            // are left unchanged in that case.
            retId = "";

            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);
            if (plotEx == null) return;

            int iCnt = -1;
            // idx counts only entries whose bPlot is true. Example: for bPlot values [true, false,
            // true], idx 1 returns entry 2.
            for (int i = 0; i < plotEx.arrParam.Count; i++)
            {
                if (!plotEx.arrParam[i].bPlot) continue;

                iCnt++;
                if (iCnt == idx)
                {
                    retId = plotEx.arrParam[i].sId;
                    retName = plotEx.arrParam[i].sName;
                    retFile = plotEx.arrParam[i].sFileName;
                    retVal = plotEx.arrParam[i].cData.Col1;
                    retY = plotEx.arrParam[i].cData.Col2;
                    return;
                }
            }
        }

        /// <summary>
        /// 抜粋値でプロット
        /// </summary>
        private void btnExPlot_Click(object sender, EventArgs e)
        {
            // The value in the numeric box becomes the excerpt value for the current mode. The
            // excerpt parameters are rebuilt from it before the current tab is redrawn.
            SetExcerptValue(m_emPlotMode, decimal.ToDouble(ntbExcVal.Value));
            SetExcerptPlotParam();
            DrawPlotFileList(tabPlot.SelectedIndex, false);
        }

        /// <summary>
        /// 抜粋データ出力 (Point pick DATA)
        /// </summary>
        private void btnExOutput_Click(object sender, EventArgs e)
        {
            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);
            if (plotEx == null || plotEx.arrParam.Count == 0) return;

            string sFile = clsGuiUtil.getSaveFile("dat file(*.dat)|*.dat", "dat", "Save point pick data", "", "");
            // An empty path means the save dialog was cancelled, so nothing is written.
            if (sFile.Length == 0) return;

            string sErr = "";
            // The header is stamped with the current date and time. A failed save shows its error
            // text and does nothing else.
            string[] arrHeader = GetOutputHeaderLine(plotEx, clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss"));
            if (!SaveOutputExData(sFile, arrHeader, plotEx, ref sErr))
            {
                clsCommonUtil.showMsg(sErr);
            }
        }

        /// <summary>
        /// 抜粋プロットの拡大(1/5表示)・解除
        /// </summary>
        private void chtExcerpt_MouseWheel(object sender, MouseEventArgs e)
        {
            if (chtExcerpt.Series.Count == 0 || chtExcerpt.ChartAreas.Count == 0) return;

            // Wheel up narrows the excerpt view from the chart's current view limits. Any other
            // wheel direction resets the view and redraws it at full scale.
            if (e.Delta > 0)
            {
                EXCERPT_SCL_AREA_VL_ST = chtExcerpt.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                EXCERPT_SCL_AREA_VL_LT = chtExcerpt.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                // PLOT_EX_VIEW 点以下はこれ以上拡大しない
                if (EXCERPT_SCL_AREA_VL_LT - EXCERPT_SCL_AREA_VL_ST <= PLOT_EX_VIEW) return;
                DrawScaleExArea(false);
            }
            else
            {
                ResetShowExArea();
                DrawScaleExArea(true);
            }
        }

        /// <summary>
        /// 抜粋プロットの点を選択すると、そのファイルの行を選択
        /// </summary>
        private void chtExcerpt_MouseClick(object sender, MouseEventArgs e)
        {
            // Focus is taken before the button check so that any click, not only a left click,
            // lets later wheel events reach this chart.
            chtExcerpt.Focus();
            if (e.Button != MouseButtons.Left) return;
            if (chtExcerpt.Series.Count == 0) return;

            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);
            if (plot == null) return;

            try
            {
                HitTestResult data = chtExcerpt.HitTest(e.X, e.Y);
                if (data.ChartElementType != ChartElementType.DataPoint) return;
                if (data.Series != chtExcerpt.Series[0]) return;

                // 抜粋プロットの点はチェックされた行だけ並ぶ
                int iCnt = -1;
                for (int i = 0; i < plot.Params.Length && i < dgvPlotFile.Rows.Count; i++)
                {
                    if (!plot.Params[i].PlotFlg) continue;
                    iCnt++;
                    if (iCnt == data.PointIndex)
                    {
                        // Column 1 is used because column 0 holds the check box, so moving to this
                        // cell selects the row without toggling it.
                        dgvPlotFile.CurrentCell = dgvPlotFile[1, i];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg("Err chtExcerpt_MouseClick: " + ex.Message);
            }
        }

        /// <summary>
        /// 抜粋プロットの点の上ではカーソルを変える
        /// </summary>
        private void chtExcerpt_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.Cursor cur = Cursors.Default;
            if (chtExcerpt.Series.Count > 0)
            {
                HitTestResult data = chtExcerpt.HitTest(e.X, e.Y);
                if (data.ChartElementType == ChartElementType.DataPoint) cur = Cursors.Hand;
            }
            chtExcerpt.Cursor = cur;
        }

        #endregion

        #region プロット

        /// <summary>
        /// 全チェック / 全チェック解除 (btnChecked, btnUnchecked)
        /// </summary>
        private void btnChecked_Click(object sender, EventArgs e)
        {
            clsPlot plot = GetMainPlotDataMode(m_emPlotMode);
            if (plot == null || plot.Params.Length == 0) return;

            // One handler serves both buttons: sender equal to btnChecked checks all rows, and
            // anything else unchecks them.
            bool bCheck = (sender == btnChecked);

            // 行ごとの再描画をさせない
            m_bInsert = true;
            for (int i = 0; i < dgvPlotFile.Rows.Count; i++)
            {
                dgvPlotFile[0, i].Value = bCheck;
            }
            m_bInsert = false;
            SetListPlotFlg();

            clsPlotEx plotEx = GetExcerptPlotDataMode(m_emPlotMode);
            SetExcerptPlotDataMaxMin(ref plotEx);

            // The tab's redraw is held between BeginUpdate and EndUpdate, so clearing the excerpt
            // chart and redrawing the main plot appear as one update.
            clsGuiUtil.BeginUpdate(tabPlot);
            chtExcerpt.Series.Clear();
            InitExPointDetails();
            // When no row is checked, the zoom is reset and the main chart is emptied instead of
            // being drawn.
            if (CheckMainPlotFlg(m_emPlotMode) > 0)
            {
                DrawPlotFileList(tabPlot.SelectedIndex, false);
            }
            else
            {
                SetMainAreaZoomReset();
                chtMain.Series.Clear();
            }
            clsGuiUtil.EndUpdate(tabPlot);
        }

        /// <summary>
        /// タブ切替で表示中のプロットを描画
        /// </summary>
        private void tabPlot_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The open/close timer is stopped before the new tab's plot is drawn.
            tmOpenClose.Stop();
            DrawPlotFileList(tabPlot.SelectedIndex, false);
        }

        /// <summary>
        /// 横スクロール: 表示幅そのままで始点を移動
        /// </summary>
        private void sclhPlot_Scroll(object sender, ScrollEventArgs e)
        {
            // A scroll event that repeats the last handled value is ignored, so an unchanged
            // position causes no redraw.
            if (e.NewValue == m_iMainScrolBeforeHoriValue) return;

            PointF pfSt = GetMainAreaValueStart(m_emPlotMode);
            PointF pfLt = GetMainAreaValueLast(m_emPlotMode);

            double dStart = e.NewValue;
            // On a log X axis the integer scroll value is 100 times the axis value. Example: 250
            // becomes 2.5.
            if (LOG_MODE_X) dStart /= 100.0;
            // The visible width is kept, so scrolling only moves the window. GetMainAreaInRange
            // then keeps it inside the full X range.
            double dLast = dStart + (pfLt.X - pfSt.X);
            GetMainAreaInRange(MAIN_ALL_VAL_X, ref dStart, ref dLast);

            m_iMainScrolBeforeHoriValue = e.NewValue;
            SetMainPlotArea(dStart, pfSt.Y, dLast, pfLt.Y);
            ShowMainPlotArea(false);
        }

        /// <summary>
        /// 縦スクロール: 表示高さそのままで上端を移動 (上が最大値)
        /// </summary>
        private void sclvPlot_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.NewValue == m_iMainScrolBeforeVertValue) return;

            PointF pfSt = GetMainAreaValueStart(m_emPlotMode);
            PointF pfLt = GetMainAreaValueLast(m_emPlotMode);

            // The vertical scroll value is converted to the window's top value, and the bottom is
            // taken as that top minus the current height, so the window's height does not change.
            double dLast = SetMainScrollVarticalLtValue(e.NewValue);
            double dStart = dLast - (pfLt.Y - pfSt.Y);
            GetMainAreaInRange(MAIN_ALL_VAL_Y, ref dStart, ref dLast);

            m_iMainScrolBeforeVertValue = e.NewValue;
            SetMainPlotArea(pfSt.X, dStart, pfLt.X, dLast);
            ShowMainPlotArea(false);
        }

        /// <summary>
        /// マウスインターセプト中の範囲を四角で表示
        /// </summary>
        private void chtMain_Paint(object sender, PaintEventArgs e)
        {
            // The dashed rectangle is drawn only while a drag is being tracked. It joins the start
            // and latest mouse points.
            if (!FLG_MOUSE_CAP) return;

            Point pos = new Point();
            int iWidth = 0;
            int iHeight = 0;
            GetScaleShowArea(START_MS_CAP_POS, LAST_MOUSE_POS, ref pos, ref iWidth, ref iHeight);

            using (Pen pen = new Pen(Color.DimGray))
            {
                pen.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRectangle(pen, pos.X, pos.Y, iWidth, iHeight);
            }
        }

        /// <summary>
        /// マウスキャプチャが外れたらインターセプトを中止
        /// </summary>
        private void chtMain_MouseCaptureChanged(object sender, EventArgs e)
        {
            // When capture is lost mid-drag without a mouse-up, for example because focus moved
            // away, the drag is cancelled and no zoom is applied.
            if (FLG_MOUSE_CAP && !chtMain.Capture)
            {
                EndMainMsCap();
            }
        }

        /// <summary>
        /// 右クリックで拡大解除
        /// </summary>
        private void chtMain_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            // A right click does something only while the plot is zoomed. It then returns the view
            // to the full X and Y range.
            if (!GetAreaZoomFlg()) return;

            SetMainPlotAreaZoom(MAIN_ALL_VAL_X.Min, MAIN_ALL_VAL_Y.Min, MAIN_ALL_VAL_X.Max, MAIN_ALL_VAL_Y.Max);
        }

        /// <summary>
        /// マウスインターセプト開始 (左ドラッグで拡大範囲指定)
        /// </summary>
        private void chtMain_MouseDown(object sender, MouseEventArgs e)
        {
            // ホイール操作のためにフォーカス
            chtMain.Focus();

            // A drag starts only with the left button, with data and series present, and with the
            // press inside the plot area.
            if (e.Button != MouseButtons.Left) return;
            if (GetMainPlotDataCount(m_emPlotMode) <= 0 || chtMain.Series.Count == 0) return;
            if (!CheckMainPlotArea(e.Location)) return;

            FLG_MOUSE_CAP = true;
            // Both capture values start at the press point, so the rectangle and the scale panel
            // begin with zero size until the mouse moves.
            START_MS_CAP_POS = e.Location;
            LAST_MOUSE_POS = e.Location;
            MS_CAP_1 = GetMainPixelPositionToValue(e.X, e.Y);
            MS_CAP_2 = MS_CAP_1;

            SetMainScaleParam(1);
            pnlPltScale_SetVisible(true);
        }

        /// <summary>
        /// マウスインターセプト中は範囲を更新
        /// </summary>
        private void chtMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (!FLG_MOUSE_CAP)
            {
                // When no drag is active, the cursor only signals whether a drag could start at
                // this spot.
                chtMain.Cursor = CheckMainPlotArea(e.Location) ? Cursors.Cross : Cursors.Default;
                return;
            }

            // The pointer is clamped to the plot area before it is converted, so the second
            // capture value always lies within the plotted area.
            LAST_MOUSE_POS = GetMainPlotAreaPoint(e.Location);
            MS_CAP_2 = GetMainPixelPositionToValue(LAST_MOUSE_POS.X, LAST_MOUSE_POS.Y);

            SetPnlScaleParamMsCap();
            chtMain.Invalidate();
        }

        /// <summary>
        /// マウスインターセプト終了、範囲を拡大表示
        /// </summary>
        private void chtMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (!FLG_MOUSE_CAP) return;

            LAST_MOUSE_POS = GetMainPlotAreaPoint(e.Location);
            MS_CAP_2 = GetMainPixelPositionToValue(LAST_MOUSE_POS.X, LAST_MOUSE_POS.Y);

            PointF ptStart = new PointF();
            PointF ptLast = new PointF();
            string sErr = "";
            // CheckMainScaleMsCap decides whether the dragged region can be zoomed to and fills
            // the points or an error text. Only a region that passes is converted into axis
            // values.
            bool bZoom = CheckMainScaleMsCap(ref ptStart, ref ptLast, ref sErr);
            if (bZoom)
            {
                // 軸の値(対数)で取得
                GetMainAreaMsCap(ref ptStart, ref ptLast);
            }
            // The drag state is cleared before zooming, so the rectangle and the scale panel
            // disappear whatever the outcome. A rejected drag with an empty error text closes
            // silently.
            EndMainMsCap();

            if (bZoom)
            {
                SetMainPlotAreaZoom(ptStart.X, ptStart.Y, ptLast.X, ptLast.Y);
            }
            else if (sErr.Length > 0)
            {
                clsCommonUtil.showMsg(sErr);
            }
        }

        /// <summary>
        /// ホイールで拡大(1/2)・縮小(2倍)、マウス位置中心
        /// </summary>
        private void chtMain_MouseWheel(object sender, MouseEventArgs e)
        {
            if (FLG_MOUSE_CAP) return;
            if (GetMainPlotDataCount(m_emPlotMode) <= 0 || chtMain.Series.Count == 0) return;
            if (!CheckMainPlotArea(e.Location)) return;

            PointF pfSt = GetMainAreaValueStart(m_emPlotMode);
            PointF pfLt = GetMainAreaValueLast(m_emPlotMode);
            PointF pfPos = GetMainPixelPositionToValue(e.X, e.Y);

            // The factor is 0.5 to zoom in and 2 to zoom out. Scaling each side's distance from
            // the cursor keeps the value under the cursor fixed. Example: X 0..100 with the cursor
            // at 40 zooms in to 20..70.
            double dRate = (e.Delta > 0) ? 0.5 : 2.0;
            double dStartX = pfPos.X - (pfPos.X - pfSt.X) * dRate;
            double dLastX = pfPos.X + (pfLt.X - pfPos.X) * dRate;
            double dStartY = pfPos.Y - (pfPos.Y - pfSt.Y) * dRate;
            double dLastY = pfPos.Y + (pfLt.Y - pfPos.Y) * dRate;
            GetMainAreaInRange(MAIN_ALL_VAL_X, ref dStartX, ref dLastX);
            GetMainAreaInRange(MAIN_ALL_VAL_Y, ref dStartY, ref dLastY);

            // 表示できる大きさを超えたら拡大しない
            if (!CheckMainScale(dStartX, dStartY, dLastX, dLastY)) return;

            SetMainPlotAreaZoom(dStartX, dStartY, dLastX, dLastY);
        }

        /// <summary>
        /// スケールパネルを押すと閉じる
        /// </summary>
        private void pnlPltScale_MouseDown(object sender, MouseEventArgs e)
        {
            pnlPltScale_SetVisible(false);
        }

        #endregion

        #region 詳細パネル

        /// <summary>
        /// 詳細パネルを閉じる (アニメーション)
        /// </summary>
        private void btnDetClose_Click(object sender, EventArgs e)
        {
            // A value other than -1 means an animation is already running, so a second close
            // request is ignored.
            if (m_iOpenCloseAnimationNow != -1) return;

            m_iOpenCloseAnimationNow = 0;
            // The timer interval is the total animation time divided by the step count, so the
            // whole close takes about PANEL_OPENCLOSE_ANIMATION_SEC milliseconds.
            tmOpenClose.Interval = PANEL_OPENCLOSE_ANIMATION_SEC / PANEL_OPENCLOSE_ANIMATION_NUM;

            m_bGraphDetailsOpen = false;
            pnlDummy.Left = pnlGraphDetails.Left;
            pnlDummy.Top = pnlGraphDetails.Top;
            pnlDummy.Width = pnlGraphDetails.Width;
            pnlDummy.Height = pnlGraphDetails.Height;
            ShowGraphDetails(false);
            pnlDummy.Visible = true;

            tmOpenClose.Start();
        }

        /// <summary>
        /// 閉じるボタン上では移動カーソルにしない
        /// </summary>
        private void btnDetClose_MouseEnter(object sender, EventArgs e)
        {
            // Clearing the move flag here means a press that started on the close button does not
            // drag the panel.
            m_bMoveDetails = false;
            btnDetClose.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 詳細パネル開閉アニメーション (右上から広がる/縮む)
        /// </summary>
        private void tmOpenClose_Tick(object sender, EventArgs e)
        {
            m_iOpenCloseAnimationNow++;

            // The step counts up on each tick. When closing it is reversed, so the size shrinks
            // from full toward zero.
            int iStep = m_iOpenCloseAnimationNow;
            if (!m_bGraphDetailsOpen)
            {
                iStep = PANEL_OPENCLOSE_ANIMATION_NUM - iStep;
            }

            // The right edge stays fixed while Left is moved, so the panel grows from or shrinks
            // toward its top-right corner. Example: with 10 steps and width 200, closing tick 3
            // gives step 7 and a width of 140.
            int iRight = pnlGraphDetails.Left + pnlGraphDetails.Width;
            pnlDummy.Width = Math.Max(1, pnlGraphDetails.Width * iStep / PANEL_OPENCLOSE_ANIMATION_NUM);
            pnlDummy.Height = Math.Max(1, pnlGraphDetails.Height * iStep / PANEL_OPENCLOSE_ANIMATION_NUM);
            pnlDummy.Left = iRight - pnlDummy.Width;
            pnlDummy.Top = pnlGraphDetails.Top;

            // On the last step the timer stops, the counter returns to the idle value -1, and the
            // real panel's visibility is set from the open/closed state.
            if (m_iOpenCloseAnimationNow >= PANEL_OPENCLOSE_ANIMATION_NUM)
            {
                tmOpenClose.Stop();
                m_iOpenCloseAnimationNow = -1;
                pnlDummy.Visible = false;
                pnlDummy.Width = 1;
                pnlDummy.Height = 1;
                ShowGraphDetails(m_bGraphDetailsOpen);
            }
        }

        /// <summary>
        /// Losing capture ends any drag in progress, so a later mouse move does not shift the
        /// panel.
        /// </summary>
        private void pnlGraphDetails_MouseCaptureChanged(object sender, EventArgs e)
        {
            m_bMoveDetails = false;
        }

        /// <summary>
        /// 詳細パネルのドラッグ移動開始
        /// </summary>
        private void pnlGraphDetails_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            m_bMoveDetails = true;
            // The press point is stored relative to the panel. The move handler adds each offset
            // from it.
            m_pMoveDetails = e.Location;
        }

        private void pnlGraphDetails_MouseEnter(object sender, EventArgs e)
        {
            pnlGraphDetails.Cursor = Cursors.SizeAll;
        }

        private void pnlGraphDetails_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_bMoveDetails) return;
            // The panel moves with the mouse, so the press point stays under the cursor. Each move
            // shifts the panel by the cursor's offset from that point.
            pnlGraphDetails.Left += e.X - m_pMoveDetails.X;
            pnlGraphDetails.Top += e.Y - m_pMoveDetails.Y;
        }

        private void pnlGraphDetails_MouseUp(object sender, MouseEventArgs e)
        {
            m_bMoveDetails = false;
        }

        #endregion
    }
}
