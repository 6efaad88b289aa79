/*
 * Drives the analysis form's chart and scale-factor operations: capturing the chart to an image,
 * handling the mouse-selected zoom rectangle, and scaling each file's plot against a chosen
 * standard file. A settings dialog is opened by ShowSettingForm, and on OK ProcessSetting sends
 * the chosen mode to a procEntry method, which shows a status panel, writes a log block and then
 * does the work. The scale path runs SetFactorToScale, then SetFactorToPeakVal or
 * SetFactorToRange. These write each file's cShowData.dFactor and grid column 5, then UpdateFactor
 * pushes the list to memory and redraws. Shared form state (m_arrAnalysisList, m_cSettingInfo,
 * PLT_SHOW_VAL_MIN/MAX, MS_CAP_1/2) is read and written across these methods, so the order of
 * calls matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 画像基板プロット分析メインフォームクラス
    /// </summary>
    public partial class fmAnaPlt : Form
    {
        /*****************************************************************************
        '
        ' Function        CapturePlot
        '
        ' brief    プロットエリアの画像キャプチャ
        ' return   true : 正常終了
        '          false:エラー終了
        ' arg      string sFile:         キャプチャファイル
        ' arg      bool   bInfo:         キャプチャ上部情報付与
        ' arg      int    iSpace:        キャプチャ情報スペース
        ' arg      int    width:         キャプチャ幅
        ' arg      int    height:        キャプチャ高さ
        ' *****************************************************************************/
        private bool CapturePlot(string sFile, 
                                 bool   bInfo, 
                                 int    iSpace, 
                                 int    width, 
                                 int    height, 
                                 ref string retErr)
        {
            // Stays false unless every step up to the final log line completes, so any exception
            // from building the info image, resizing or saving ends up as a false return with
            // retErr holding the exception message.
            bool bReturn      = false;
            retErr            = "";
            // Held outside the try so the outer finally can dispose it whether or not the capture
            // succeeded; it stays null when bInfo is false.
            Bitmap cInfoImage = null;
            try
            {
                CLS_LOG.WriteOneLine("-->> Output capture image Start.", true);
                // The info header image is built before the chart is touched, so a failure here
                // leaves the chart's size, fonts and docking unchanged.
                if (bInfo)
                {
                    cInfoImage = CreatCaptureInfo();
                }

                // Opens an update block that the inner finally closes with EndUpdate, so the
                // temporary resize and font changes below are always paired with a matching end,
                // even when saving throws.
                clsGuiUtil.BeginUpdate(chtMain);

                // キャプチャ準備
                chtMain.AntiAliasing = AntiAliasingStyles.All;
                // Docking must be released first; while the chart is docked Fill, its Width and
                // Height follow the form, and the requested capture size would not stick.
                chtMain.Dock         = DockStyle.None;

                // The on-screen size is saved so the inner finally can put it back after the
                // capture; for example a 640x480 chart captured at 1920x1080 returns to 640x480.
                int iTmpWidth  = chtMain.Width;
                int iTmpHeight = chtMain.Height;
                // The chart is rendered at the requested capture size, so a larger width and
                // height give a higher-resolution image instead of a scaled copy of the screen.
                chtMain.Width    = width;
                chtMain.Height   = height;

                // Only the X axis label font is saved, and the restore step below applies it to
                // all four axis fonts, so after a capture the Y label and both axis titles share
                // the X label font.
                Font cTmpFont = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
                // A fixed 24-point font keeps axis text readable once the chart is rendered at
                // capture size, which is usually much larger than the screen size.
                chtMain.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Microsoft Sans Serif", 24, FontStyle.Regular);
                // All four axis fonts share this one Font instance.
                chtMain.ChartAreas[0].AxisY.LabelStyle.Font = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
                chtMain.ChartAreas[0].AxisX.TitleFont       = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
                chtMain.ChartAreas[0].AxisY.TitleFont       = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
                
                // The inner try/finally restores the chart even if saving fails; the exception
                // then still reaches the outer catch, which turns it into a false return with
                // retErr set.
                try
                {
                    // プロットエリアの画像キャプチャ
                    CLS_OUTPUT.SaveControlImage(chtMain, cInfoImage, iSpace, sFile);
                }
                finally
                {
                    // キャプチャ復元
                    chtMain.Width  = iTmpWidth;
                    // Restoring the size here, while Dock is still None, returns the chart to its
                    // on-screen dimensions before docking takes over again.
                    chtMain.Height = iTmpHeight;
                    // Each axis font is set back to the saved X label font instance.
                    chtMain.ChartAreas[0].AxisX.LabelStyle.Font = cTmpFont;
                    chtMain.ChartAreas[0].AxisY.LabelStyle.Font = cTmpFont;
                    chtMain.ChartAreas[0].AxisX.TitleFont       = cTmpFont;
                    chtMain.ChartAreas[0].AxisY.TitleFont       = cTmpFont;
                    // Anti-aliasing and docking are set to fixed values, None and Fill, not to
                    // values saved before the capture.
                    chtMain.AntiAliasing = AntiAliasingStyles.None;
                    chtMain.Dock         = DockStyle.Fill;

                    // Closes the update block opened before the resize, so the chart repaints once
                    // with its restored layout.
                    clsGuiUtil.EndUpdate(chtMain);
                }

                // This line and bReturn = true are skipped when saving throws, so the log shows a
                // start line with no matching end for a failed capture.
                CLS_LOG.WriteOneLine("<<-- Output capture image End.", true);
                bReturn = true;
            }
            catch (Exception e)
            {
                // retErr gets only the exception message; the caller adds its own header text in
                // front of it.
                bReturn = false;
                retErr  = e.Message;
            }
            finally
            {
                // Runs on success and on failure, so the info image is released in both cases.
                if (cInfoImage != null)
                {
                    cInfoImage.Dispose();
                    cInfoImage = null;
                    // Forces a collection after the bitmap is released.
                    GC.Collect();
                }
            }
            // true only when the save call returned without throwing.
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Sub                     GetScaleShowArea
        '
        ' brief    指定された2点の大小座標位置と、計測長さを算出する
        ' arg      Point  start:          計測始点座標位置
        ' arg      Point  last:           計測終点座標位置
        ' arg      Point  retPos:         座標始点情報
        ' arg      int    retWidth:       座標始点から計測被処理の幅
        ' arg      int    retHeight:      座標始点から計測被処理の高さ
        ' *****************************************************************************/
        private void GetScaleShowArea( Point start,
                                       Point last,
                                       ref Point retPos,
                                       ref int retWidth,
                                       ref int retHeight)
        {
            // Width and height are cleared first, though both are overwritten below on every path.
            retWidth  = 0;
            retHeight = 0;
            // The top-left corner is built from the smaller X and the smaller Y, each chosen on
            // its own, so a drag in any direction gives the same rectangle. Example: start
            // (50,80), last (10,100) gives retPos (10,80), retWidth 40, retHeight 20.
            int iMsStartX = start.X;
            int iMsStartY = start.Y;
            // Only X is compared here; Y is handled by the next test on its own, so a drag
            // up-right or down-left swaps just one axis.
            if(start.X > last.X)
            {
                // 始点と終点が逆になるのでひっくり返す
                iMsStartX = last.X;
            }
            if(start.Y > last.Y)
            {
                // 始点と終点が逆になるのでひっくり返す
                iMsStartY = last.Y;
            }
            // Math.Abs makes the size independent of drag direction; identical points give a width
            // and height of 0.
            retWidth  =Math.Abs(last.X - start.X);
            retHeight =Math.Abs(last.Y - start.Y);

            // retPos is always replaced by a new Point, so any value passed in by the caller is
            // discarded.
            retPos = new Point(iMsStartX, iMsStartY);
        }
    
        /*****************************************************************************
        '
        ' Sub                     ResetMsCapVal
        '
        ' brief    Scale機能の計測値を0クリアする
        ' arg      void:          -
        ' *****************************************************************************/
        private void ResetMsCapVal()
        {
            // Both capture points are reset to (0,0); CheckScaleParamMsCap then fails on equal X
            // until the mouse sets new values.
            MS_CAP_1 = new PointF();
            MS_CAP_2 = new PointF();
        }
    
        /*****************************************************************************
        '
        ' Sub                     CheckChartScale
        '
        ' brief    指定された2点がチャートエリアとして拡大可能大きさなのか判定する。
        '          ※1e-6=0.000001を下限とする
        ' return    true : 可能
        '          false: 不可能
        ' arg      double startX:         計測始点X座標
        ' arg      double startY:         計測始点Y座標
        ' arg      double lastX:          計測終点X座標
        ' arg      double lastY:          計測終点Y座標
        ' *****************************************************************************/
        private bool CheckChartScale( double startX,
                                      double startY,
                                      double lastX,
                                      double lastY)
        {
            // false means the selected area may not be used for zooming.
            bool bReturn = false;
            // 拡大限界値設定が優先
            if(!m_bChtZoomLimit)
            {
                // When m_bChtZoomLimit is false, every area is refused no matter its size;
                // SetChartZoomReset sets the flag back to true.
                return bReturn;
            }
            // The caller passes ordered coordinates, so dx and dy are sizes; zero or negative
            // sizes fail the test below without reaching Log10.
            double dx = lastX - startX;
            double dy = lastY - startY;
            if( dx > 0 &&
                dy > 0)
            {
                // Comparing the base-10 logs with -6 gives a strict lower limit of 1e-6 per axis.
                // Example: dx = 0.001 gives -3 and passes; dx = 1e-7 gives -7 and fails; dx
                // exactly 1e-6 gives -6 and also fails.
                double lx = Math.Log10(dx);
                double ly = Math.Log10(dy);
                // Both axes must pass, so an area that is wide but extremely flat is still
                // refused.
                if( lx > -6 &&
                    ly > -6)
                {
                    // Only reached when the zoom limit flag is on and both spans are above the
                    // limit.
                    bReturn = true;
                }
            }
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Sub                     SetPnlMsCapParam
        '
        ' brief    最大最小値（現在表示値）情報フォーム入力設定
        ' arg      void:          -
        ' *****************************************************************************/
        private void SetPnlMsCapParam()
        {
            // Shows the current display range (PLT_SHOW_VAL_MIN/MAX), not the mouse selection;
            // SetPnlMsCapNowParam fills the same four labels from the mouse points.
            double dX01     = PLT_SHOW_VAL_MIN.X;
            double dY01     = PLT_SHOW_VAL_MIN.Y;
            double dX02     = PLT_SHOW_VAL_MAX.X;
            double dY02     = PLT_SHOW_VAL_MAX.Y;
            // The values use default ToString formatting, not the DigitRange rounding used
            // elsewhere, though Set_PLT_SHOW_VAL has already rounded the stored values.
            lblScaleMinX.Text = dX01.ToString();
            lblScaleMinY.Text = dY01.ToString();
            lblScaleMaxX.Text = dX02.ToString();
            lblScaleMaxY.Text = dY02.ToString();
        }
    
        /*****************************************************************************
        '
        ' Sub                     SetPnlMsCapNowParam
        '
        ' brief    最大最小値（マウス取得値）情報フォーム入力設定
        ' arg      void:          -
        ' *****************************************************************************/
        private void SetPnlMsCapNowParam()
        {
            // Start as (0,0); they are only read when the check below succeeds and has filled
            // them.
            PointF cSt = new PointF();
            PointF cLt = new PointF();
            // The error text from the check is not shown anywhere by this method.
            string sErr = "";
            // When the selection is invalid (equal coordinates or below the zoom limit), the
            // labels keep their earlier text and no refresh is done.
            if (CheckScaleParamMsCap(ref cSt, ref cLt, ref sErr))
            {
                // cSt holds the smaller X and Y and cLt the larger ones, so the Min labels are
                // never above the Max labels.
                lblScaleMinX.Text = cSt.X.ToString();
                lblScaleMinY.Text = cSt.Y.ToString();
                lblScaleMaxX.Text = cLt.X.ToString();
                lblScaleMaxY.Text = cLt.Y.ToString();
                // Repaints the form so the new label text appears at once while the mouse is still
                // being tracked.
                Refresh();
            }
        }
    
        /*****************************************************************************
        '
        ' Function  CheckPlotArea
        '
        ' brief    指定座標情報がプロットエリア内であるか判定する
        ' return   true: 対象領域内 false: 対象領域外
        ' arg      Point location: X/Y座標情報
        ' *****************************************************************************/
        public bool CheckPlotArea(Point location)
        {
            // X座標確認
            if (location.X > PLT_AREA_PX_LT.X || location.X < PLT_AREA_PX_ST.X)
            {
                // Both bounds are inclusive: a point exactly on PLT_AREA_PX_ST or PLT_AREA_PX_LT
                // counts as inside.
                return false;
            }
            // Y座標確認
            if (location.Y > PLT_AREA_PX_LT.Y || location.Y < PLT_AREA_PX_ST.Y)
            {
                // Y is tested against the same pixel bounds; the test assumes ST holds the smaller
                // coordinate on each axis, as with screen pixels.
                return false;
            }
            // Reached only when X and Y both lie within the stored plot-area pixel box.
            return true;
        }
        /*****************************************************************************
        '
        ' Function  SetChartZoomReset
        '
        ' brief    Reset按下ラベルリセット
        ' *****************************************************************************/
        private void SetChartZoomReset()
        {
            // The show range is reset inside one update block so the chart repaints once, after
            // SetScaleArea has applied the full range.
            clsGuiUtil.BeginUpdate(chtMain);            
            // 現在最小値・最大値
            Set_PLT_SHOW_VAL(false, PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
            // The min point is written before the max point; both go through Set_PLT_SHOW_VAL, so
            // the full-range values are rounded the same way as user-entered ranges.
            Set_PLT_SHOW_VAL(true, PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);
            // Applies the just-reset PLT_SHOW_VAL_MIN/MAX to the chart axes, so it has to follow
            // both Set_PLT_SHOW_VAL calls.
            SetScaleArea();
            // Clears the zoomed state and turns the zoom-limit flag back on, so CheckChartScale
            // accepts new selections again.
            PLOT_ZOOM       = false;
            m_bChtZoomLimit = true;
            // Closes the update block opened at the start of the reset.
            clsGuiUtil.EndUpdate(chtMain);
        }
    
        /*****************************************************************************
        '
        ' Function  CheckGuinierAnalysis
        '
        ' brief    ファイルリストのデータ間で比較できる情報か判定する
        ' return   true: 可能
        '          false:不可能
        ' *****************************************************************************/
        private bool CheckGuinierAnalysis(ref string retErr)
        {
            // Starts as true; the only failing case checked is when no file list row is selected.
            bool bReturn      = true;
            retErr = "";
            // -1 means no row is selected in the file list.
            if(m_iFileListSelectIndex == -1)
            {
                // The message tells the user to pick a dat file; it is returned through retErr for
                // the caller to show.
                retErr = "Please select the dat file.";
                bReturn = false;
            }
            // Nothing about the data itself is checked here, only the selection.
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  CheckScaleParamMsCap
        '
        ' brief    計測値で扱う範囲情報を判定しラベル描画に使用可できるのか判定する
        ' return   true: 可能
        '          false:不可能
        ' arg      PointF retSt: 計測座標始点情報
        ' arg      PointF retLt: 計測座標終点情報
        ' arg      string retErr: エラー情報
        ' *****************************************************************************/
        private bool CheckScaleParamMsCap(ref PointF retSt, ref PointF retLt, ref string retErr)
        {
            // Only the final success path returns this flag; every failure path returns false
            // directly.
            bool bReturn       = true;
            retErr = "";
            // Copies are taken so the ordered values can be built without changing the stored
            // capture points.
            double tmpX1       = MS_CAP_1.X;
            double tmpX2       = MS_CAP_2.X;
            double tmpY1       = MS_CAP_1.Y;
            double tmpY2       = MS_CAP_2.Y;
            
            // 始点と終点が逆なら入れ替える
            if(MS_CAP_1.X      > MS_CAP_2.X)
            {
                // Swaps so tmpX1 is the smaller X. Example: MS_CAP_1.X = 5, MS_CAP_2.X = 2 gives
                // tmpX1 = 2, tmpX2 = 5.
                tmpX1 = MS_CAP_2.X;
                tmpX2 = MS_CAP_1.X;
            }
            else if(MS_CAP_1.X == MS_CAP_2.X)
            {
                // 始点と終点が同じ値なら失敗
                return false;
            }
    
            // 始点と終点が逆なら入れ替える
            if(MS_CAP_1.Y > MS_CAP_2.Y)
            {
                // Same swap for Y, done on its own, so each axis is ordered separately.
                tmpY1 = MS_CAP_2.Y;
                tmpY2 = MS_CAP_1.Y;
            }
            else if(MS_CAP_1.Y == MS_CAP_2.Y)
            {
                // 始点と終点が同じ値なら失敗
                return false;
            }

            // グラフの描画範囲が広げていいのか判定
            if (!CheckChartScale(tmpX1, tmpY1, tmpX2, tmpY2))
            {
                // Only this failure sets retErr; the equal-coordinate failures above return false
                // with an empty message.
                retErr = "Was over the size that can be displayed.";
                // A refusal also covers the case where m_bChtZoomLimit is off, since
                // CheckChartScale refuses everything then.
                return false;
            }

            // The double values are narrowed back to float for the PointF results; retSt and retLt
            // are written only on success.
            retSt = new PointF((float)tmpX1, (float)tmpY1);
            retLt = new PointF((float)tmpX2, (float)tmpY2);
            // Always true at this point.
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Sub                     SetdgAnaFileListAllChecked
        '
        ' brief    分析ファイルリストのすべて選択ボタン操作
        ' arg      bool bChecked:          選択状態
        ' *****************************************************************************/
        private void SetdgAnaFileListAllChecked(bool bChecked)
        {
            // With an empty list there is nothing to toggle, and the grid and chart are not
            // redrawn.
            if( m_arrAnalysisList.Count == 0)
            {
                return;
            }

            // 分析設定情報を更新する
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                //選択と選択解除のみ
                m_arrAnalysisList[i].bEnable = bChecked;
            }
            // The order is list, then grid, then chart: the grid is rebuilt from the updated
            // bEnable flags before the plot is redrawn from them.
            dgPltFileList_Set();
            // Shows the busy panel around the redraw; the matching hide call comes after EndUpdate
            // below.
            pnlAction_Show(true, 0);

            clsGuiUtil.BeginUpdate(chtMain);
            // 画像基板プロット分析画面
            DrawPlot();
            // Re-applies the current show range after DrawPlot, so the redraw keeps the user's
            // zoom.
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);

            pnlAction_Show(false, 0);
            // Repaints the whole form once the panel is hidden, so the grid and chart show the new
            // selection state.
            Refresh();
        }

        /*****************************************************************************
        '
        ' Sub                     SetFactorToConc
        '
        ' brief    分析ファイルリストのファクター値をコンセントレーションの逆数にする
        ' arg      void:          -
        ' *****************************************************************************/
        private void SetFactorToConc()
        {
            // Every file's factor becomes 1 / concentration. Example: dConc = 0.5 gives a factor
            // of 2. dConc = 0 gives positive infinity under double division, with no exception
            // thrown.
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                double dValue      = 0;
                // Runs in double arithmetic because dValue is double, so integer division does not
                // apply.
                dValue = 1 / m_arrAnalysisList[i].cShowData.dConc;
                // The factor is written both to the file's show data and to grid column 5, so the
                // two stay in step before UpdateFactor runs.
                m_arrAnalysisList[i].cShowData.dFactor = dValue;
                // Column 5 is the factor column; the value is formatted with the DigitConcFactor
                // digit setting.
                dgPltFileList[5,i].Value = dValue.ToString(clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
            }
            // Called once after the loop, so the memory update and replot run a single time for
            // all files.
            UpdateFactor();
        }
    
        /*****************************************************************************
        '
        ' Sub                     SetFactorToScale
        '
        ' brief    分析ファイルリストのファクター値を選択ファイル比から決定する
        ' return   true: 可能
        '          false:不可能
        ' arg      string retErr:          エラー情報
        ' *****************************************************************************/
        private bool SetFactorToScale(ref string retErr)
        {
            // retErr stays empty on success; sErr gathers the detail that is added after the
            // common header on failure.
            retErr   = "";
            bool bReturn      = false;
            string sErr       = "";
            // The standard file's index comes from the grid; a negative value means none is set.
            int iStdFileIndex = GetStdIdxToDgPltFileList();
            string title      = "";
            // Only a valid index runs a fit; the two else branches below set the error detail for
            // out-of-range indexes.
            if(iStdFileIndex >= 0 && iStdFileIndex < m_arrAnalysisList.Count)
            {
                title = "Scale: ";
                // Mode 0 runs the peak fit and mode 1 the range fit; for any other value bReturn
                // stays false and sErr stays empty, so only the header text is returned.
                if(m_cSettingInfo.iSclFitMode == 0)
                {
                    title += "peak fit";
                }
                else if(m_cSettingInfo.iSclFitMode == 1)
                {
                    title += "range fit";
                }
                CLS_LOG.WriteOneLine("-->> " + title + " Start.", true);
                if(m_cSettingInfo.iSclFitMode == 0)
                {
                    bReturn = SetFactorToPeakVal(iStdFileIndex, m_cSettingInfo.cSclRange, ref sErr);
                }
                else if(m_cSettingInfo.iSclFitMode == 1)
                {
                    bReturn = SetFactorToRange(iStdFileIndex, m_cSettingInfo.cSclRange, ref sErr);
                }
                // The memory update and redraw happen only when the fit reported success; on
                // failure the per-file factors already written by the fit stay in the list and
                // grid.
                if (bReturn)
                {
                    UpdateFactor();
                }

                // The end line is logged whether or not the fit succeeded.
                CLS_LOG.WriteOneLine("<<-- " + title + " End.", true);
            }
            else if(iStdFileIndex < 0)
            {
                // A negative index means no standard file has been chosen in the grid.
                sErr = "- The standard plot is not set.";
            }
            else if(iStdFileIndex >= m_arrAnalysisList.Count)
            {
                // An index at or above the list count points past the current analysis list.
                sErr = "- The standard plot is invalid.";
            }

            if (!bReturn)
            {
                // Failure text always starts with this header and then gives the detail line when
                // there is one, e.g. "Cannot get the reference value." followed by "- The standard
                // plot is not set.".
                retErr = "Cannot get the reference value.\r\n";
                if (sErr.Length > 0)
                {
                    retErr += sErr;
                }
            }
            // true only when a valid standard index ran one of the two fit modes and that fit
            // succeeded.
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  GetPeakValueToRange
        '
        ' brief    指定解析データファイルのピーク値を取得する
        ' return   NaN: エラーファイル
        '          数字: ピークの値
        ' arg      clsAnalysisInfo cAna:        対象の分析プロットデータクラス
        ' arg      emAnaPltMode emCls:         取得する分析データモード情報
        ' arg      ClsDblRange cRange:          抽出範囲
        ' *****************************************************************************/
        private double GetPeakValueToRange(
                       clsAnalysisInfo cAna,
                       emAnaPltMode emCls,
                       clsDblRange cRange)
        {
            // NaN is the "no value" result, which callers test with checkDoubleValueEnable.
            double dVal              = double.NaN;
            
            // The plot mode picks which intensity column is searched: Log and Guinier use I,
            // Kratky uses IQ2; any other mode leaves None and the method returns NaN.
            emMaxMinType emTypeVal   = emMaxMinType.None;
            clsDblRange cDblX       = new clsDblRange(double.NaN, double.NaN);
            clsDblRange cDblY       = new clsDblRange(double.NaN, double.NaN);
            switch ( emCls)
            {
                case emAnaPltMode.Log:
                    emTypeVal  = emMaxMinType.I;
                    break;
                case emAnaPltMode.Kratky:
                    emTypeVal = emMaxMinType.IQ2;
                    break;
                case emAnaPltMode.Guinier:
                    emTypeVal = emMaxMinType.I;
                    break;
            }
            // Data is searched only when the mode mapped to a column.
            if(!emTypeVal.Equals(emMaxMinType.None))
            {
                switch ( emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        // Log and Kratky search against plain X within cRange; the result taken is
                        // the Max of the range passed in the last ref slot (cDblX here).
                        if (cAna.cOrgData.getMaxMinToRangeX(cRange, emTypeVal, ref cDblY, ref cDblX))
                        {
                            dVal = cDblX.Max;
                        }
                        break;
                    case emAnaPltMode.Guinier:
                        // Guinier searches with getMaxMinToRangeXSq, so cRange is applied through
                        // the squared-X form used by Guinier plots; the value taken is again the
                        // Max of the last ref slot.
                        if (cAna.cOrgData.getMaxMinToRangeXSq(cRange, emTypeVal, ref cDblY, ref cDblX))
                        {
                            dVal = cDblX.Max;
                        }
                        break;
                }
            }
            // Stays NaN when the mode is unsupported or the range search returned false.
            return dVal;
        }
    
        /*****************************************************************************
        '
        ' Function  GetPeakLocToRange
        '
        ' brief    指定解析データファイルのピーク位置を取得する
        ' arg      clsAnalysisInfo cAna:        対象の分析プロットデータクラス
        ' arg      emAnaPltMode emCls:          取得する分析データモード情報
        ' arg      clsDblRange cRange:          抽出範囲
        ' arg      PointF retPeak:              ピーク位置の座標情報
        ' *****************************************************************************/
        private void GetPeakLocToRange(
                       clsAnalysisInfo cAna,
                       emAnaPltMode emCls,
                       clsDblRange cRange,
                       ref PointF retPeak)
        {
            // Reset to (0,0) first, so a failed search returns the origin rather than the caller's
            // old value.
            retPeak = new PointF();
            // Maps the plot mode to a column in the same way as GetPeakValueToRange: Log and
            // Guinier use I, Kratky uses IQ2.
            emMaxMinType emTypeVal = emMaxMinType.None;
            clsDblRange cDblX = new clsDblRange(double.NaN, double.NaN);
            clsDblRange cDblY = new clsDblRange(double.NaN, double.NaN);
            switch ( emCls)
            {
                case emAnaPltMode.Log:
                    emTypeVal  = emMaxMinType.I;
                    break;
                case emAnaPltMode.Kratky:
                    emTypeVal  = emMaxMinType.IQ2;
                    break;
                case emAnaPltMode.Guinier:
                    emTypeVal  = emMaxMinType.I;
                    break;
            }
            // Any other mode leaves retPeak at (0,0).
            if(!emTypeVal.Equals(emMaxMinType.None))
            {
                switch ( emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        // Here the ref arguments are passed as (cDblX, cDblY), the other way round
                        // from GetPeakValueToRange; the peak point is read as X from cDblX.Max and
                        // Y from cDblY.Max.
                        if (cAna.cOrgData.getMaxMinToRangeX(cRange, emTypeVal, ref cDblX, ref cDblY))
                        {
                            // Coordinates are narrowed from double to float for the PointF.
                            retPeak.X = (float)cDblX.Max;
                            retPeak.Y = (float)cDblY.Max;
                        }
                        break;
                    case emAnaPltMode.Guinier:
                            // Guinier mode uses the squared-X search, so the peak is looked up
                            // over cRange in that form.
                            if (cAna.cOrgData.getMaxMinToRangeXSq(cRange, emTypeVal, ref cDblX, ref cDblY))
                        {
                            // Written only when the search succeeds; otherwise the (0,0) set at
                            // the top remains.
                            retPeak.X = (float)cDblX.Max;
                            retPeak.Y = (float)cDblY.Max;
                        }
                        break;
                }
            }
        }
    
        /*****************************************************************************
        '
        ' Sub                     GetStDataToValX
        '
        ' brief    指定の標準ファイルプロット値に一番近いプロット位置データを取得
        ' arg      stAnalysisData arrStd:      標準の解析Data
        ' arg      stAnalysisData[] arrData:       標準に対して比較する解析Data配列
        ' arg      emAnaPltMode emCls:         解析モード
        '
        ' *****************************************************************************/
        private stAnalysisData GetStDataToValX(stAnalysisData arrStd,
                                               stAnalysisData[] arrData,
                                               emAnaPltMode emCls)
        {
            // 返却値
            stAnalysisData stReturn = new stAnalysisData();
            // The standard's position is dFirst for Log and Kratky and dFirstSq for Guinier; other
            // modes leave 0.
            double dStd = 0;
            // 標準値
            switch ( emCls)
            {
                case emAnaPltMode.Log:
                case emAnaPltMode.Kratky:
                    dStd = arrStd.dFirst;
                    break;
                case emAnaPltMode.Guinier:
                    dStd = arrStd.dFirstSq;
                    break;
            }
            // 判定値
            double dCmp = 0;
            // Starting at MaxValue lets the first element always win the first comparison; an
            // empty array returns the default struct.
            double dAbs = double.MaxValue;
            // 標準に一番近い値を検索する
            for (int i = 0; i < arrData.Length; i++)
            {
                // Each candidate is read with the same field choice as the standard, so positions
                // are compared in the same unit.
                double dData = 0;
                switch ( emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        dData = arrData[i].dFirst;
                        break;
                    case emAnaPltMode.Guinier:
                        dData = arrData[i].dFirstSq;
                        break;
                }
                // Picks the entry nearest in position. Example: standard 0.10 and candidates 0.08,
                // 0.11, 0.13 give differences 0.02, 0.01, 0.03, so 0.11 is chosen.
                dCmp = Math.Abs(dData - dStd);
                // A strict less-than keeps the earliest entry when two candidates are equally
                // near.
                if(dCmp < dAbs)
                {
                    stReturn = arrData[i];
                    dAbs = dCmp;
                }
            }
            // A copy of the nearest element is returned, since stAnalysisData is passed and stored
            // as a value here.
            return stReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  GetMagnificationValue
        '
        ' brief    標準値と対象値から増幅値を求める
        ' return   true: 値が存在する
        '          false:値がない
        ' arg      stAnalysisData stStd:   標準ファイル情報
        ' arg      stAnalysisData stData:      対象ファイル情報
        ' arg      emAnaPltMode emCls:     取得する分析データモード情報
        ' arg      double retVal:          取得値の反映値
        ' *****************************************************************************/
        private bool GetMagnificationValue( stAnalysisData stStd,
                                            stAnalysisData stData, 
                                            emAnaPltMode emCls, 
                                            ref double retVal)
        {
            // false means no ratio could be formed and retVal is left at 0.
            bool bRetFlg = false;
            retVal = 0;
            double dStd = 0;
            double dData = 0;
            // Log and Guinier compare dI; Kratky compares dIQ2. Other modes leave both values 0,
            // which fails the test below.
            switch ( emCls)
            {
                case emAnaPltMode.Log:
                case emAnaPltMode.Guinier:
                    dStd = stStd.dI;
                    dData = stData.dI;
                    break;
                case emAnaPltMode.Kratky:
                    dStd = stStd.dIQ2;
                    dData = stData.dIQ2;
                    break;
            }
            // Both intensities must be strictly positive, which also rules out division by zero
            // and negative ratios.
            if(dStd <= 0 || dData <= 0)
            {
                bRetFlg = false;
                retVal = 0;
            }
            else
            {
                bRetFlg = true;
                // The ratio is standard over target, so multiplying the target by it lifts it to
                // the standard. Example: dStd 4.0, dData 2.0 gives 2.0.
                retVal = dStd / dData;
            }
            // true only when a positive ratio was produced.
            return bRetFlg;
        }
    
        /*****************************************************************************
        '
        ' Sub                     GetFactorToRange
        '
        ' brief    標準解析Plot情報と、抽出する解析Plot情報を比較し増幅差分値を求める
        ' arg      System.Collections.Generic.List<stAnalysisData> arrStd:    標準の解析Data List
        ' arg      System.Collections.Generic.List<stAnalysisData> arrData:   抽出する解析Data List
        ' arg      emAnaPltMode emCls:             解析モード
        ' *****************************************************************************/
        private double GetFactorToRange(List<stAnalysisData> arrStd, 
                                        List<stAnalysisData> arrData, 
                                        emAnaPltMode emCls)
        {
            // Returns 0 when no point pair produced a ratio; callers write that 0 as the factor.
            double retVal = 0;
            double tmpAvr = 0;
            int iCnt = 0;
            // For every standard point the nearest target point is found, and their intensity
            // ratio is added to the average.
            for (int i = 0; i < arrStd.Count; i++)
            {
                // 一番現象に近い値を取る
                stAnalysisData stData = GetStDataToValX(arrStd[i], arrData.ToArray(), emCls);

                // 増幅比取得
                double dAmpVal = 0;
                // Pairs with a non-positive intensity on either side are left out of both the sum
                // and the count.
                if (GetMagnificationValue(arrStd[i],
                                          stData,
                                          emCls,
                                          ref dAmpVal))
                {
                    // Every value added is positive, so tmpAvr > 0 below exactly when iCnt is at
                    // least 1.
                    tmpAvr += dAmpVal;
                    iCnt++;
                }
            }
            // Guards the division: with no valid ratios the sum stays 0 and the count stays 0.
            if(tmpAvr > 0)
            {
                // 合成した増幅比から平均値を取得する
                retVal = tmpAvr / iCnt;
            }

            // The mean ratio, or 0 when no pair was usable.
            return retVal;
        }
        
        /*****************************************************************************
        '
        ' Sub                     SetFactorToRange
        '
        ' brief    指定の標準ファイルプロット値位置とプロット値から一番近いプロット値を割り出す
        ' return   true: 存在する
        '          false:存在しない
        ' arg      int iStdIdx:            　分析・出力ファイルリストの標準ファイルのインデックス
        ' arg      clsDblRange cRange:     　描画抽出範囲
        ' arg      string retErr:   　解析Plot情報へ戻す際のエラー情報
        ' *****************************************************************************/
        private bool SetFactorToRange(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // retErr is set only when an exception is caught; it starts with "- " so it reads as a
            // detail line under SetFactorToScale's header.
            retErr = "";
            bool bResult = false;
            // The caller has already range-checked iStdIdx against the list.
            clsAnalysisInfo cStdAna = m_arrAnalysisList[iStdIdx];
            // 標準ファイルのリストを取得する
            List<stAnalysisData> arrStd = new List<stAnalysisData>();
            try
            {
                // The standard file's points inside cRange form the reference set; if the call
                // fails or returns nothing, bResult stays false and no factor is changed.
                if (cStdAna.cOrgData.getArrDataToRange(cRange, ref arrStd))
                {
                    // An empty reference set gives false without touching any file.
                    if (arrStd.Count > 0)
                    {
                        // リストから一回一回比較する
                        for (int i = 0; i < m_arrAnalysisList.Count; i++)
                        {
                            // リストを取得する
                            List<stAnalysisData> arrData = new List<stAnalysisData>();
                            // Each file, the standard included, is cut to the same range; a file
                            // whose cut fails or is empty keeps its previous factor.
                            if (m_arrAnalysisList[i].cOrgData.getArrDataToRange(cRange, ref arrData))
                            {
                                // Only files with points in the range get a new factor.
                                if (arrData.Count > 0)
                                {
                                    // 倍率比を取得する
                                    double dFactor = GetFactorToRange(arrStd, arrData, m_arrAnalysisList[i].emClass);
                                    // The factor is written to the show data and to grid column 5
                                    // together; a result of 0 (no usable pairs) is written as
                                    // well.
                                    m_arrAnalysisList[i].cShowData.dFactor = dFactor;
                                    dgPltFileList[5, i].Value = dFactor.ToString(clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                                }
                            }
                        }
                        // Success only means the standard had points in range; files skipped above
                        // do not change the result.
                        bResult = true;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception in any file stops the loop; factors already written for earlier
                // files stay as they are.
                retErr = "- " + e.Message;
                bResult = false;
            }
            return bResult;
        }
    
        /*****************************************************************************
        '
        ' Sub                     SetFactorToPeakLoc
        '
        ' brief    指定のファイルのピーク位置を取得し他の指定のファイルにピーク位置を適用し値の倍数を取得する(Guinier Plot 例外あり)
        ' return   true: 存在する
        '          false:存在しない
        ' arg      int iStdIdx:            　分析・出力ファイルリストの標準ファイルのインデックス
        ' arg      clsDblRange cRange:     　描画抽出範囲
        ' arg      string retErr:   　解析Plot情報へ戻す際のエラー情報
        ' *****************************************************************************/
        private bool SetFactorToPeakLoc(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // retErr is set only on an exception.
            retErr = "";
            bool bResult = false;
            // The standard's peak point, found in cRange under the form's plot mode, is the
            // reference for all files.
            clsAnalysisInfo cStdAna = m_arrAnalysisList[iStdIdx];
            // 計算に必要な対象のリストを作ればいい
            PointF retPeak = new PointF();   // 取得したピーク値
            try
            {
                GetPeakLocToRange(cStdAna,
                    m_cAnaFrmData.emClass,
                    cRange,
                    ref retPeak);

                // Continues only when the peak Y is a usable number; a failed search leaves (0,0)
                // and Y = 0 is then judged by checkDoubleValueEnable.
                if (clsCommonUtil.checkDoubleValueEnable(retPeak.Y))
                {
                    // The range shrinks to the single X of the standard's peak, so each file is
                    // read at that position rather than at its own peak.
                    cRange = new clsDblRange(retPeak.X, retPeak.X);
                    // リストから一回一回比較する
                    for (int i = 0; i < m_arrAnalysisList.Count; i++)
                    {
                        double dPlot = 0;
                        // Both cases below run the same steps; the peak lookup itself applies
                        // squared X in Guinier mode.
                        switch ( m_cAnaFrmData.emClass)
                        {
                            case emAnaPltMode.Log:
                            case emAnaPltMode.Kratky:
                                //---
                                // 比較対象の値の同じ領域のPeak値を取得し割算にかけて倍率比を取得する。
                                dPlot = GetPeakValueToRange(m_arrAnalysisList[i],
                                                            m_cAnaFrmData.emClass,
                                                            cRange);
                                if (clsCommonUtil.checkDoubleValueEnable(dPlot))
                                {
                                    // Ratio of the standard peak to this file's value at the same
                                    // X. Example: standard 120, file 60 gives 2.0.
                                    double dFactor = retPeak.Y / dPlot;
                                    m_arrAnalysisList[i].cShowData.dFactor = dFactor;
                                    // Grid column 5 is updated alongside cShowData.dFactor.
                                    dgPltFileList[5,i].Value = dFactor.ToString(clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                                }
                                break;
                            case emAnaPltMode.Guinier:
                                //---
                                // 比較対象の値の同じ領域のPeak値を取得し割算にかけて倍率比を取得する。
                                dPlot = GetPeakValueToRange(m_arrAnalysisList[i],
                                    m_cAnaFrmData.emClass,
                                    cRange);
                                // Files with no usable value at the peak position keep their
                                // previous factor.
                                if (clsCommonUtil.checkDoubleValueEnable(dPlot))
                                {
                                    double dFactor = retPeak.Y / dPlot;
                                    m_arrAnalysisList[i].cShowData.dFactor = dFactor;
                                    dgPltFileList[5,i].Value = dFactor.ToString(clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                                }
                                break;
                        }
                    }
                    // true once the standard peak was found, whether or not every file got a
                    // factor.
                    bResult = true;
                }
            }
            catch (Exception e)
            {
                // Factors already written before the exception stay in place.
                retErr = "- " + e.Message;
                bResult = false;
            }
            return bResult;
        }

        /*****************************************************************************
        '
        ' Sub                     SetFactorToPeakVal
        '
        ' brief    Peakの位置を基準として値の倍率比を取得する
        ' return   true: 存在する
        '          false:存在しない
        ' arg      int iStdIdx:           　分析・出力ファイルリストの標準ファイルのインデックス
        ' arg      clsDblRange cRange:     　描画抽出範囲
        ' arg      string retErr:   　解析Plot情報へ戻す際のエラー情報
        ' *****************************************************************************/
        private bool SetFactorToPeakVal(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // retErr is set only on an exception.
            retErr = "";
            bool bResult = false;
            clsAnalysisInfo cStdAna = m_arrAnalysisList[iStdIdx];
            // NaN until the standard's peak is found; if it cannot be found, no file is changed
            // and false is returned.
            double retVal = double.NaN;   // 取得したピーク値
            try
            {
                // The standard file's peak value in cRange under the form's current plot mode.
                retVal = GetPeakValueToRange(cStdAna,
                    m_cAnaFrmData.emClass,
                    cRange);

                // Continues only when the standard peak is a usable number.
                if (clsCommonUtil.checkDoubleValueEnable(retVal))
                {
                    // リストから一回一回比較する
                    for (int i = 0; i < m_arrAnalysisList.Count; i++)
                    {
                        // 比較対象にある値の同じ領域のPeak値を取得し割算にかけて倍率比を取得する。
                        double dPlot = GetPeakValueToRange(m_arrAnalysisList[i],
                                                            m_cAnaFrmData.emClass,
                                                            cRange);
                        // Files with no usable peak keep their previous factor.
                        if (clsCommonUtil.checkDoubleValueEnable(dPlot))
                        {
                            // Standard peak over file peak. Example: standard 120 and file 60 give
                            // 2.0; the standard file itself always gets 1.
                            double dFactor = retVal / dPlot;
                            m_arrAnalysisList[i].cShowData.dFactor = dFactor;
                            // The factor is also written to grid column 5, formatted with
                            // DigitConcFactor digits.
                            dgPltFileList[5,i].Value = dFactor.ToString(clsCommonUtil.getFormatToString(CLS_OUTPUT.DigitConcFactor));
                        }
                    }
                    // true once the standard peak was usable, even if some files were skipped.
                    bResult = true;
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop; factors already written stay.
                retErr = "- " + e.Message;
                bResult = false;
            }
            return bResult;
        }
    
        /*****************************************************************************
        '
        ' Sub                     ResetFactorValue
        '
        ' brief    ファクター値を[1]にする
        ' arg      void:          -
        ' *****************************************************************************/
        private void ResetFactorValue()
        {
            // Only the list entries are set to 1; unlike the fit methods, grid column 5 is not
            // written here.
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                m_arrAnalysisList[i].cShowData.dFactor = 1;
            }

            // Pushes the reset factors to memory and redraws the chart.
            UpdateFactor();
        }

        /*****************************************************************************
        '
        ' Sub                     UpdateFactor
        '
        ' brief    解析ファイルリストから更新する
        ' arg      void:          -
        ' *****************************************************************************/
        private void UpdateFactor()
        {
            // The list is stored to memory before the replot, so UpdatePlot draws with the new
            // factors.
            SetArrAnalysisListToMem();
            // Wraps the replot in one update block to avoid repeated repaints.
            clsGuiUtil.BeginUpdate(chtMain);
            UpdatePlot();
            clsGuiUtil.EndUpdate(chtMain);
        }

        /*****************************************************************************
        '
        ' Sub                     ShowSettingForm
        '
        ' brief    対話フォームの表示
        ' arg      emSettingMode emSet:          対話フォームの機能モード情報
        ' *****************************************************************************/
        private void ShowSettingForm(emSettingMode emSet)
        {
            // When CheckDataCount fails, no dialog is shown and nothing else happens.
            if (!CheckDataCount())
            {
                return;
            }

            // Defaults built from the current display range and chart size; they are replaced
            // below by a clone of the stored settings when those exist.
            clsSettingInfo cSetting = SetDefSettingInfo();
            // 設定情報管理クラスが入ってたら入れておく
            if (m_cSettingInfo != null)
            {
                // A clone is passed so the dialog edits a separate object, not m_cSettingInfo
                // itself.
                cSetting = m_cSettingInfo.Clone();
            }
            // Plotラベルを渡す
            string sLabel = "";
            // In double-log mode the X label gets a "Log" prefix and no unit; otherwise the unit
            // is added to the label.
            if (m_bDoubleLog)
            {
                sLabel = "Log" + m_sChartLabelX;
            }
            else
            {
                sLabel = m_sChartLabelX + m_sChartLabelXUnit;
            }

            // 対話フォームの表示
            fmAnaPltSettings cDlg = new fmAnaPltSettings(  this, 
                                                emSet, 
                                                cSetting,
                                                m_arrDataRange, 
                                                sLabel,
                                                m_bDoubleLog, 
                                                m_bDebug);
            // Shows the dialog modally; the result decides whether the mode's processing runs.
            DialogResult ret = cDlg.ShowDialog(this);
            // The dialog is disposed before processing starts.
            cDlg.Dispose();
            
            // Any result other than OK ends without processing.
            if (ret == DialogResult.OK)
            {
                // OK値
                ProcessSetting(emSet);
            }
            // A collection is forced after the dialog closes, whether or not processing ran.
            GC.Collect();
        }

        /*****************************************************************************
        '
        ' Sub                     GetStatusMsg
        '
        ' brief    Statusラベルでの文字列情報取得
        ' arg      emSettingMode emSet:          対話フォームの機能モード情報
        ' *****************************************************************************/
        private string GetStatusMsg(emSettingMode emSet)
        {
            // Modes not listed return an empty string.
            string s  = "";
            switch (emSet)
            {
                case emSettingMode.Range:
                    s = "Drawing...";
                    break;
                case emSettingMode.OutData:
                    s = "Outputting...";
                    break;
                case emSettingMode.OutResult:
                    s = "Outputting result...";
                    break;
                case emSettingMode.Capture:
                    s = "Capturing...";
                    break;
                case emSettingMode.Scale:
                    s = "Scaling...";
                    break;
            }
            return s;
        }

        /*****************************************************************************
        '
        ' Sub                     ProcessSetting
        '
        ' brief    対話フォームから呼ばれた処理の制御関数
        ' arg      emSettingMode emSet:          対話フォームの機能モード情報
        ' *****************************************************************************/
        private void ProcessSetting(emSettingMode emSet)
        {
            // bRsl decides between the success and failure messages; bProcMsg turns off the
            // success message for modes that should finish quietly.
            bool bRsl       = false;
            // Range mode sets this to false, so a successful redraw shows no message box.
            bool bProcMsg   = true;
            string sMsg     = "";
            string sErr     = "";
            try
            {
                // Only Range, OutData, Capture and Scale are handled; any other mode, OutResult
                // included, leaves bRsl false and shows the failure message.
                switch (emSet)
                {
                    case emSettingMode.Range:
                        //描画
                        bRsl = procEntryRange(ref sErr);
                        bProcMsg = false;
                        break;
                    case emSettingMode.OutData:
                        // 出力
                        bRsl = procEntryOutput(ref sErr);
                        break;
                    case emSettingMode.Capture:
                        // キャプチャ
                        bRsl = procEntryCapture(ref sErr);
                        break;
                    case emSettingMode.Scale:
                        // 倍率比変更
                        bRsl = procEntryScale(ref sErr);
                        break;
                }
            }
            catch (Exception e)
            {
                // On an exception, bRsl is false, so the failure branch below replaces sMsg with
                // the failure header plus any sErr set before the throw.
                sMsg = e.Message;
                bRsl = false;
            }
            // On success sMsg is set only when bProcMsg is true; a quiet Range success leaves it
            // empty and no box is shown.
            if (bRsl)
            {
                if (bProcMsg)
                {
                    sMsg = "The operation is completed.\r\n";
                }
            }
            else
            {
                // Failure text always starts with this header; the handler's sErr detail is added
                // when there is one.
                sMsg = "The operation was failed.\r\n";
                if (sErr.Length > 0)
                {
                    sMsg += sErr;
                }
            }
            // An empty message means a quiet success, so nothing is shown.
            if (sMsg.Length > 0)
            {
                clsCommonUtil.showMsg(sMsg, 0);
            }
        }
    
        /*****************************************************************************
        '
        ' Function  procEntryRange
        '
        ' brief    描画機能の処理実行関数
        ' return   bool: true 実行完了 false 実行失敗
        ' *****************************************************************************/
        private bool procEntryRange(ref string retErr)
        {
            // Always returns true with an empty retErr; it has no failure path of its own.
            retErr = "";
            // The status text is set before the busy panel so the user sees it during the redraw.
            SetStatuslbl("Graph settings...");

            // 範囲表示設定
            m_emPltType = m_cSettingInfo.emRngPltType;
            m_bPltMark = m_cSettingInfo.bRngPltMark;

            pnlAction_Show(true, 0);
            // Repaints so the panel and status are visible before the slow redraw.
            Refresh();

            clsGuiUtil.BeginUpdate(chtMain);

            // 画像基板プロット分析画面
            DrawPlot();
            // Drawn after DrawPlot, with the plot already in place.
            DrawGuinierLine();

            // 表示範囲最小値・最大値を更新
            Set_PLT_SHOW_VAL(false, m_cSettingInfo.cRngStart.X, m_cSettingInfo.cRngStart.Y);
            Set_PLT_SHOW_VAL(true, m_cSettingInfo.cRngLast.X, m_cSettingInfo.cRngLast.Y);

            // Must follow both Set_PLT_SHOW_VAL calls so the axes use the new range.
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);

            pnlAction_Show(false, 0);
            // Status is marked done only after the update block is closed and the panel is hidden.
            SetStatusDone();
            Refresh();
            return true;
        }

        /*****************************************************************************
        '
        ' Function Set_PLT_SHOW_VAL
        '
        ' brief    編集モードの表示最小値・最大値設定
        ' arg      bool bMax:         true: 最大値 false: 最小値
        ' arg      double dX:         x座標
        ' arg      double dY:         y座標
        ' *****************************************************************************/
        private void Set_PLT_SHOW_VAL(bool bMax, double dX, double dY)
        {
            // Both axes are rounded with the DigitRange digit setting; the last argument to
            // getRoundNumeric is 1 for the max point and 2 for the min point.
            double dRoundX = 0;
            double dRoundY = 0;
            if (bMax)
            {
                dRoundX = clsCommonUtil.getRoundNumeric(dX, CLS_OUTPUT.DigitRange, 1);
                dRoundY = clsCommonUtil.getRoundNumeric(dY, CLS_OUTPUT.DigitRange, 1);
                // Rounded values are narrowed to float before being stored.
                PLT_SHOW_VAL_MAX = new PointF((float)dRoundX, (float)dRoundY);
            }
            else
            {
                dRoundX = clsCommonUtil.getRoundNumeric(dX, CLS_OUTPUT.DigitRange, 2);
                dRoundY = clsCommonUtil.getRoundNumeric(dY, CLS_OUTPUT.DigitRange, 2);
                // The min point is stored in PLT_SHOW_VAL_MIN, which SetPnlMsCapParam and
                // SetDefSettingInfo read later.
                PLT_SHOW_VAL_MIN = new PointF((float)dRoundX, (float)dRoundY);
            }
        }

        /*****************************************************************************
        '
        ' Function  procEntryScale
        '
        ' brief    Scale機能の処理実行関数
        ' return   bool: true 実行完了 false 実行失敗
        ' *****************************************************************************/
        private bool procEntryScale( ref string retErr)
        {
            // retErr is filled by SetFactorToScale when scaling fails.
            retErr  = "";
            string sTitle = "Scale ";
            // Same mode mapping as SetFactorToScale: 0 is peak fitting, 1 is range fitting; other
            // values leave only "Scale " in the status.
            if(m_cSettingInfo.iSclFitMode == 0)
            {
                sTitle += "peak fitting...";
            }
            else if(m_cSettingInfo.iSclFitMode == 1)
            {
                sTitle += "range fitting...";
            }
            
            SetStatuslbl(sTitle);
            // The busy panel is shown with argument 2, the same value the output and capture paths
            // use.
            pnlAction_Show(true, 2);
            Refresh();

            List<string> arrLog = new List<string>();
            arrLog.Clear();
            // The scale settings are logged before the fit runs, so the log keeps them even when
            // the fit fails.
            SetScaleLog(ref arrLog);
            CLS_LOG.Write(arrLog.ToArray(), true);
            // Runs the fit; its success becomes this method's result.
            bool bReturn = SetFactorToScale(ref retErr);

            // The panel is hidden and status set to done on both success and failure.
            pnlAction_Show(false, 0);
            SetStatusDone();
            Refresh();
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  procEntryOutput
        '
        ' brief    出力の処理実行関数
        ' return   bool: true 実行完了 false 実行失敗
        ' *****************************************************************************/
        private bool procEntryOutput(ref string retErr)
        {
            // retErr is set only when the user declines the prompt; errors from the output itself
            // are not passed back through it.
            retErr = "";
            // Called before the prompt is built, so the folder shown is whatever m_cOutput.sPath
            // holds after this call.
            SetOutputData();
            string sWrn = "";
            sWrn = "Output the data under the following folder?\r\n\r\n" + 
                   "[" + m_cOutput.sPath + "]\r\n";

            // showMsg with mode 3 returns the user's choice; only No cancels, and any other answer
            // goes on to output.
            if ( DialogResult.No == clsCommonUtil.showMsg( sWrn, 3) )
            {
                retErr = "Processing was interrupted.\r\n";
                return false;
            }

            // The grid's state is written into the analysis list before output, so the files
            // reflect the current grid.
            SetArrAnalysisListToDG();            
            pnlAction_Show(true, 2);
            SetStatuslbl("Output analysis data...");            
            Refresh();

            List<string> arrLog = new List<string>();
            arrLog.Clear();
            // The output settings are logged before the write starts.
            SetOutputAnalysisLog(emSettingMode.OutData, ref arrLog);
            CLS_LOG.Write(arrLog.ToArray(), true);
            // The result comes from OutputAnalysisPrc alone; retErr stays empty here on failure.
            bool bReturn =  OutputAnalysisPrc();
            // The panel and status are reset whether output succeeded or not.
            pnlAction_Show(false, 0);
            SetStatusDone();
            Refresh();
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  procEntryCapture
        '
        ' brief    キャプチャの処理実行関数
        ' return   bool: true 実行完了 false 実行失敗
        ' *****************************************************************************/
        private bool procEntryCapture(ref string retErr)
        {
            // retErr is filled by CapturePlot when the capture throws.
            retErr = "";
            pnlAction_Show(true, 2);
            SetStatuslbl("Output capture image...");
            Refresh();

            List<string> arrLog = new List<string>();
            arrLog.Clear();
            // The capture settings are logged before capturing, so they are kept even if the
            // capture fails.
            SetCaptureImageLog(ref arrLog);
            CLS_LOG.Write(arrLog.ToArray(), true);
            // All capture parameters come from m_cSettingInfo: file name, whether to add the info
            // header, header space, and output size.
            bool bReturn =  CapturePlot(m_cSettingInfo.sCapFile, 
                                        m_cSettingInfo.bCapInfo,
                                        m_cSettingInfo.iCapInfoSpace,
                                        m_cSettingInfo.iCapImgWidth,
                                        m_cSettingInfo.iCapImgHeight,
                                        ref retErr);
            // The busy panel is hidden after CapturePlot, which has already restored the chart.
            pnlAction_Show(false, 0);
            SetStatusDone();
            Refresh();
            return bReturn;
        }
    
        /*****************************************************************************
        '
        ' Function  SetDefSettingInfo
        '
        ' brief    対話フォーム用の初期値
        ' return   value: 対話フォーム用の初期値情報
        ' *****************************************************************************/
        private clsSettingInfo SetDefSettingInfo()
        {
            // Defaults for the settings dialog, taken from the current display range and chart
            // size.
            clsSettingInfo cRtn = new clsSettingInfo();

            // The current display range is used both for the range fields and for the scale-fit
            // range below.
            double dMinX = PLT_SHOW_VAL_MIN.X;
            double dMaxX = PLT_SHOW_VAL_MAX.X;

            cRtn.cRngStart       = new PointF((float)dMinX, PLT_SHOW_VAL_MIN.Y);
            cRtn.cRngLast        = new PointF((float)dMaxX, PLT_SHOW_VAL_MAX.Y);
            cRtn.emRngPltType    = SeriesChartType.Line;
            // The scale-fit range spans the current X display range, so a fit by default covers
            // what is on screen.
            cRtn.cSclRange       = new clsDblRange(dMinX, dMaxX);

            cRtn.sOutPath        = "";
            cRtn.bOutIndiv       = true;
            cRtn.bOutCollect     = false;
            cRtn.sOutCollect     = "";

            cRtn.bCapInfo        = true;
            cRtn.iCapInfoSpace   = 0;
            cRtn.bCapScale       = true;
            // The capture size defaults to the chart's current on-screen size.
            cRtn.iCapImgWidth    = chtMain.Width;
            cRtn.iCapImgHeight   = chtMain.Height;
            // Height over width, e.g. 800x600 gives 0.75; a chart width of 0 gives NaN or infinity
            // under double division.
            cRtn.dCapImgRaito    = ((double)cRtn.iCapImgHeight) / ((double)cRtn.iCapImgWidth);
            cRtn.sCapFile        = "";
            // The full data range, the range SetChartZoomReset restores.
            cRtn.cDefResetRangeStart = new PointF((float)PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
            cRtn.cDefResetRangeLast  = new PointF((float)PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);

            // A new object every call.
            return cRtn;
        }

        /*****************************************************************************
        '
        ' Function  AutorgAllPrc
        '
        ' brief    AutorgAll処理実行管理関数
        ' return   bool: true 実行完了 false 実行失敗
        ' *****************************************************************************/
        private bool AutorgAllPrc()
        {
            // Any dialog result other than Cancel or Abort counts as success.
            bool bReturn = true;
            string sMsg  = "";

            CLS_LOG.WriteOneLine("-->> Analysis Autorg all list files Start.", true);

            // The progress form runs bwAutorgAll_DoWork and closes with a DialogResult that
            // reports how the work ended.
            fmProgress pfrm = new fmProgress("", new DoWorkEventHandler(bwAutorgAll_DoWork));
            pfrm.Text = "Autorg all list files.";
            DialogResult ret = pfrm.ShowDialog(this);
            // Cancel means the user stopped the run.
            if (ret == DialogResult.Cancel)
            {
                sMsg = "Processing was interrupted.";
                bReturn = false;
            }
            else if (ret == DialogResult.Abort)
            {
                // Abort carries the worker's error text through the form's ErrMsg, read before the
                // form is disposed.
                sMsg = pfrm.ErrMsg;
                bReturn = false;
            }
            pfrm.Dispose();

            // Failures are shown to the user and logged; the end line below is written in every
            // case.
            if (!bReturn)
            {
                clsCommonUtil.showMsg(sMsg, 0);
                CLS_LOG.WriteOneLine("Err AutorgAllPrc.", true);
            }

            CLS_LOG.WriteOneLine("<<-- Analysis Autorg all list files End.", true);
            // A collection is forced after the progress form is disposed, on success and failure
            // alike.
            GC.Collect();
            return bReturn;
        }
    }
}
