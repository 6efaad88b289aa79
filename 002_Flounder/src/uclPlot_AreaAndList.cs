/*
 * Handles the main chart's zoom range and the plot file list of the uclPlot control. Capture
 * rectangles are checked and applied against the full data range MAIN_ALL_VAL_X/MAIN_ALL_VAL_Y,
 * and scroll bars are shown only while a view differs from that range. Every lookup goes through
 * the current mode m_emPlotMode or a file type: Average selects PLOT_MAIN_AVE and PLOT_EX_AVE,
 * Subtract selects PLOT_MAIN_SUB and PLOT_EX_SUB, and any other mode gives null or -1. Grid row i
 * of dgvPlotFile stands for Params[i] of the selected plot object. Check box edits are committed
 * at once, copied into the plot objects and redrawn. m_bInsert is held true during programmatic
 * grid writes so the change handlers ignore them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;

using System.Windows.Forms.DataVisualization.Charting;

using DefImgAggr = clsImgAggrPrj.clsDefImgAggr;
using CommonUtil = clsImgAggrPrj.clsCommonUtil;
using FileListUtil = clsImgAggrPrj.clsFileListUtil;
using ImgAggrSubUtil = clsImgAggrPrj.clsImgAggrSubUtil;
using FileUtil = clsImgAggrPrj.clsFileUtil;
using GuiUtil = clsImgAggrPrj.clsGuiUtil;

namespace Flounder
{
    partial class uclPlot
    {
        /// <summary>
        /// 画像平均計算機能（プラズマ用）のプロット領域を最大にする
        /// </summary>
        private void SetPnlScaleParamMsCap()
        {
            PointF ptStart = new PointF();
            PointF ptLast = new PointF();

            String strErr = "";

            // The capture corners MS_CAP_1 and MS_CAP_2 must span a nonzero range that
            // CheckMainScale accepts; otherwise the scale and the display stay as they are.
            if (CheckMainScaleMsCap(ref ptStart, ref ptLast, ref strErr))
            {
                SetMainScaleParam(2);
                this.Refresh();
            }
        }

        /// <summary>
        /// 生成するチャートの最大倍率と最少倍率の値チェックを行う
        /// </summary>
        /// <param name="startX">Chart.ChartAreas[0].AxisX.Minimum</param>
        /// <param name="startY">Chart.ChartAreas[0].AxisY.Minimum</param>
        /// <param name="lastX">Chart.ChartAreas[0].AxisX.Maximum</param>
        /// <param name="lastY">Chart.ChartAreas[0].AxisY.Maximum</param>
        /// <returns>倍率の値が有効かどうかを返す（true:有効 / false:無効）</returns>
        /// <remarks>生成するチャートの最大横幅と最少横幅には、それぞれ違いが
        /// 0.01（中心とした場合に上下方向と左右方向にそれぞれ0.005の差）を
        /// 必要とし、最大縦幅と最少縦幅にも同じように同じ差を
        /// 必要とする</remarks>
        private bool CheckMainScale(double startX, double startY, double lastX, double lastY)
        {
            // Starts valid, and each failing axis test clears it, so the result is true only when
            // both axes pass.
            bool bMag = true;

            double dX = 0;
            double dY = 0;

            // Both Y ends are multiplied by 100 and truncated toward zero, so ends that share the
            // same hundredths fail. For example, startY 1.234 and lastY 1.239 both give 123, so dY
            // is 0 and the range is refused. Ends of 1.23 and 1.25 give 123 and 125 and pass. Only
            // zero is tested, so the order of the two ends does not matter here.
            dY = ((int)(startY * 100)) - ((int)(lastY * 100));
            if ((int)dY == 0)
            {
                bMag = false;
            }

            // On a log X axis the X ends get the same hundredths test as Y.
            if (LOG_MODE_X)
            {
                dX = ((int)(startX * 100)) - ((int)(lastX * 100));
                if ((int)dX == 0)
                {
                    bMag = false;
                }
            }
            else
            {
                // On a linear X axis the raw width is tested instead, so lastX must exceed startX
                // by at least 1e-07. A reversed pair gives a negative width and also fails, so
                // callers pass the smaller end first.
                dX = (lastX - startX);
                if (dX < 1e-07)
                {
                    bMag = false;
                }
            }

            return bMag;
        }

        /// <summary>
        /// プロットデータ一覧行を選択した時の四角の起点と終点を取得する
        /// </summary>
        /// <param name="retStart">四角の起点が返る（読み取り専用）</param>
        /// <param name="retLast">四角の終点が返る（読み取り専用）</param>
        /// <returns>
        /// 四角の起点と終点が異なる座標なら true
        /// 縦または横が同じ座標なら false
        /// </returns>
        private bool GetMainAreaMsCap(ref PointF retStart, ref PointF retLast)
        {
            // The corners come back sorted even when the result is false, so retStart holds the
            // smaller X and Y and retLast the larger.
            bool bRet = true;

            float fX1 = MS_CAP_1.X;
            float fY1 = MS_CAP_1.Y;
            float fX2 = MS_CAP_2.X;
            float fY2 = MS_CAP_2.Y;

            // Example: MS_CAP_1 (5, 2) and MS_CAP_2 (1, 8) give retStart (1, 2) and retLast (5,
            // 8).
            if (MS_CAP_1.X > MS_CAP_2.X)
            {
                fX1 = MS_CAP_2.X;
                fX2 = MS_CAP_1.X;
            }
            else if (MS_CAP_1.X == MS_CAP_2.X)
            {
                // A zero-width or zero-height rectangle is reported as false, but its sorted
                // corners are still written.
                bRet = false;
            }

            if (MS_CAP_1.Y > MS_CAP_2.Y)
            {
                fY1 = MS_CAP_2.Y;
                fY2 = MS_CAP_1.Y;
            }
            else if (MS_CAP_1.Y == MS_CAP_2.Y)
            {
                bRet = false;
            }

            retStart = new PointF(fX1, fY1);
            retLast = new PointF(fX2, fY2);

            return bRet;
        }

        /// <summary>
        /// 指定の数値を使用してチャートの最大縦幅と最少縦幅、
        /// そして最大横幅と最少横幅を算出する
        /// </summary>
        /// <param name="retSt">
        /// プロット領域の始点。（読み取り専用）
        /// </param>
        /// <param name="retLt">
        /// プロット領域の終点。（読み取り専用）
        /// </param>
        /// <param name="retErr">エラー内容</param>
        /// <returns>最大縦幅と最少縦幅、最大横幅と最少横幅を算出出来れば true</returns>
        private bool CheckMainScaleMsCap(ref PointF retSt, ref PointF retLt, ref String retErr)
        {
            // Sorts the capture corners as GetMainAreaMsCap does, but returns early on a flat
            // rectangle. In that case retSt and retLt are left untouched and retErr stays empty;
            // only a failed CheckMainScale sets an error text.
            retErr = "";

            double startX = 0;
            double startY = 0;
            double lastX = 0;
            double lastY = 0;

            startX = MS_CAP_1.X;
            startY = MS_CAP_1.Y;
            lastX = MS_CAP_2.X;
            lastY = MS_CAP_2.Y;

            if (MS_CAP_1.X > MS_CAP_2.X)
            {
                startX = MS_CAP_2.X;
                lastX = MS_CAP_1.X;
            }
            else if (MS_CAP_1.X == MS_CAP_2.X)
            {
                return false;
            }

            if (MS_CAP_1.Y > MS_CAP_2.Y)
            {
                startY = MS_CAP_2.Y;
                lastY = MS_CAP_1.Y;
            }
            else if (MS_CAP_1.Y == MS_CAP_2.Y)
            {
                return false;
            }

            // 縦幅と横幅のチェック
            if (CheckMainScale(startX, startY, lastX, lastY) == false)
            {
                // Reached when CheckMainScale finds the range too narrow on either axis, using the
                // same LOG_MODE_X rule as above.
                retErr = "Was over the size that can be displayed.";
                return false;
            }

            // 初期表示へ戻す
            if (LOG_MODE_X)
            {
                // The captured X ends are treated as base-10 exponents only on a log X axis, so X
                // is raised to a power of ten only in that mode.
                startX = System.Math.Pow(10, startX);
                lastX = System.Math.Pow(10, lastX);
            }
            // Y is raised to a power of ten in every mode. For example, startY -1 and lastY 2
            // become 0.1 and 100.
            lastY = System.Math.Pow(10, lastY);
            startY = System.Math.Pow(10, startY);

            // The results are narrowed to float for PointF, which keeps about seven significant
            // digits.
            PointF ptStart = new PointF((float)startX, (float)startY);
            PointF ptLast = new PointF((float)lastX, (float)lastY);

            retSt = ptStart;
            retLt = ptLast;

            return true;
        }

        /// <summary>
        /// 指定の座標がプロット領域の最大範囲内かどうか。
        /// </summary>
        /// <param name="dX">チャートの端X</param>
        /// <param name="dY">チャートの端Y</param>
        /// <param name="bLog">チャートが対数軸ならtrue</param>
        /// <returns>有効な値</returns>
        private bool CheckMainWithinValidRange(double dX, double dY, bool bLog)
        {
            // Both bounds are inclusive, so a point exactly on MAIN_ALL_VAL_X.Min or Max still
            // counts as inside. Any single coordinate outside its range makes the result false.
            bool bRet = true;

            if (dX < MAIN_ALL_VAL_X.Min) bRet = false;
            if (dX > MAIN_ALL_VAL_X.Max) bRet = false;
            if (dY < MAIN_ALL_VAL_Y.Min) bRet = false;
            if (dY > MAIN_ALL_VAL_Y.Max) bRet = false;

            return bRet;
        }

        /// <summary>
        /// 指定の範囲内で使用されているライン数を取得する
        /// </summary>
        /// <param name="start">表示幅の始点</param>
        /// <param name="last">表示幅の終点</param>
        /// <returns>指定の範囲で使用されているライン数</returns>
        private int GetRangeNumToX(double start, double last)
        {
            int iRet = 0;
            // Returns -1 when the current mode has no plot object and 0 when it has no files.
            // Otherwise it counts only the first file's points whose Col1 lies within start..last
            // inclusive. For example, Col1 values 1, 2, 3 and 4 with start 2 and last 3 give 2.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);

            if (cPlot == null)
            {
                /** 未登録のためデータ無し*/
                return -1;
            }

            if (cPlot.Params.Length > 0)
            {
                for (int i = 0; i < cPlot.Params[0].Datas.Length; i++)
                {
                    if (cPlot.Params[0].Datas[i].Col1 >= start &&
                        cPlot.Params[0].Datas[i].Col1 <= last)
                    {
                        iRet++;
                    }
                }
            }

            return iRet;
        }

        /// <summary>
        /// プロット領域の倍率をスクロールが必要かどうかをチェックする
        /// </summary>
        /// <param name="bHorizontal">true:横 / false:縦</param>
        /// <returns>
        /// スクロールが必要ならtrue
        /// スクロールが不要ならfalse
        /// もしくは四角が描かれていない場合、倍率が変更されていない場合は、
        /// false
        /// </returns>
        private bool GetMainZoom(bool bHorizontal)
        {
            bool bRet = false;

            // Current view corners for the active mode. The horizontal or vertical pair is picked
            // below and compared with the full data range.
            PointF ptStart = GetMainAreaValueStart(m_emPlotMode); //x,y
            PointF ptLast = GetMainAreaValueLast(m_emPlotMode); //x,y

            double dStartValue = 0;
            double dLastValue = 0;
            double dMainMinValue = 0;
            double dMainMaxValue = 0;

            if (bHorizontal)
            {
                dStartValue = (double)ptStart.X;
                dLastValue = (double)ptLast.X;
                dMainMinValue = MAIN_ALL_VAL_X.Min;
                dMainMaxValue = MAIN_ALL_VAL_X.Max;
            }
            else
            {
                dStartValue = (double)ptStart.Y;
                dLastValue = (double)ptLast.Y;
                dMainMinValue = MAIN_ALL_VAL_Y.Min;
                dMainMaxValue = MAIN_ALL_VAL_Y.Max;
            }

            // All four values are rounded to 5 decimals before the exact comparison. This lets
            // float noise match the stored value: 0.1f widened to double is 0.100000001490116,
            // which rounds to 0.1.
            dStartValue = System.Math.Round(dStartValue, 5, MidpointRounding.AwayFromZero);
            dLastValue = System.Math.Round(dLastValue, 5, MidpointRounding.AwayFromZero);
            dMainMinValue = System.Math.Round(dMainMinValue, 5, MidpointRounding.AwayFromZero);
            dMainMaxValue = System.Math.Round(dMainMaxValue, 5, MidpointRounding.AwayFromZero);

            // A zero end is taken as no view set and gives false. Otherwise, either end differing
            // from the full range means the axis is zoomed. For example, a full X range of 1..100
            // with a view of 10..100 gives true.
            if (dStartValue.Equals(0) == false && dLastValue.Equals(0) == false)
            {
                if (dStartValue.Equals(dMainMinValue) == false ||
                    dLastValue.Equals(dMainMaxValue) == false)
                {
                    /** 変更有り */
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// プロット範囲が基準範囲の大小でスクロールバー有効無効化を行う
        /// </summary>
        private void SetMainScrolZoom()
        {
            // Each bar is shown and enabled only while its own axis is zoomed, so a view equal to
            // the full range hides both bars.
            bool bFlg = false;

            bFlg = GetMainZoom(true);
            sclhPlot.Visible = bFlg;
            sclhPlot.Enabled = bFlg;

            bFlg = GetMainZoom(false);
            sclvPlot.Visible = bFlg;
            sclvPlot.Enabled = bFlg;
        }

        /// <summary>
        /// Fills both corners with the full data range, the same bounds that SetMainAreaAll applies
        /// to the chart.
        /// </summary>
        private void GetMainAreaMax(ref PointF retStart, ref PointF retLast)
        {
            retStart = GetMainAreaMaxStart();
            retLast = GetMainAreaMaxLast();
        }

        private PointF GetMainAreaMaxStart()
        {
            PointF pfRet = new PointF();

            // The double bounds are narrowed to float to fit PointF.
            pfRet = new PointF((float)MAIN_ALL_VAL_X.Min,
                                (float)MAIN_ALL_VAL_Y.Min);

            return pfRet;
        }

        private PointF GetMainAreaMaxLast()
        {
            PointF pfRet = new PointF();

            pfRet = new PointF((float)MAIN_ALL_VAL_X.Max,
                                (float)MAIN_ALL_VAL_Y.Max);

            return pfRet;
        }

        private int GetMainAreaState(PointF pfStart, PointF pfLast)
        {
            // Returns -1 for an all-zero area and 0 when both axes match the full range. Otherwise
            // it returns the bitmask from CheckMainAreaMax.
            int iRet = 0;

            if (CheckMainAreaInit(pfStart, pfLast))
            {
                iRet = -1;
                return iRet;
            }

            int iCheck = CheckMainAreaMax(pfStart, pfLast);
            if (iCheck > 0)
            {
                iRet = iCheck;
            }

            return iRet;
        }

        /// <summary>
        /// The area counts as unset only when all four coordinates are exactly zero; a single zero
        /// coordinate does not.
        /// </summary>
        private bool CheckMainAreaInit(PointF pfStart, PointF pfLast)
        {
            bool bRet = false;
            if (pfStart.X == 0 && pfStart.Y == 0 &&
                pfLast.X == 0 && pfLast.Y == 0)
            {
                bRet = true;
            }
            return bRet;
        }

        private int CheckMainAreaMax(PointF pfStart, PointF pfLast)
        {
            // Bit 1 marks an X range and bit 2 a Y range that differs from the full range. X only
            // gives 1, Y only gives 2, both give 3 and neither gives 0.
            int iRet = 0;
            String strErr = "";

            double dStartX = (double)pfStart.X;
            double dStartY = (double)pfStart.Y;
            double dLastX = (double)pfLast.X;
            double dLastY = (double)pfLast.Y;

            if (CheckMainAreaX(dStartX, dLastX) == false)
            {
                iRet = iRet + 1;
            }

            if (CheckMainAreaY(dStartY, dLastY) == false)
            {
                iRet = iRet + 2;
            }

            return iRet;
        }

        private bool CheckMainAreaX(double dStartX, double dLastX)
        {
            bool bRet = false;

            // Only the passed ends are rounded to 5 decimals; MAIN_ALL_VAL_X is compared as
            // stored. Both ends must match for true.
            double dStart = System.Math.Round(dStartX, 5, MidpointRounding.AwayFromZero);
            double dLast = System.Math.Round(dLastX, 5, MidpointRounding.AwayFromZero);

            if (dStart.Equals(MAIN_ALL_VAL_X.Min) == true &&
                dLast.Equals(MAIN_ALL_VAL_X.Max) == true)
            {
                bRet = true;
            }

            return bRet;
        }

        private bool CheckMainAreaY(double dStartY, double dLastY)
        {
            bool bRet = false;

            // Same test as CheckMainAreaX, applied to the Y axis against MAIN_ALL_VAL_Y.
            double dStart = System.Math.Round(dStartY, 5, MidpointRounding.AwayFromZero);
            double dLast = System.Math.Round(dLastY, 5, MidpointRounding.AwayFromZero);

            if (dStart.Equals(MAIN_ALL_VAL_Y.Min) == true &&
                dLast.Equals(MAIN_ALL_VAL_Y.Max) == true)
            {
                bRet = true;
            }

            return bRet;
        }

        private void SetMainAreaScale()
        {
            PointF pfStart = GetMainAreaValueStart(m_emPlotMode);
            PointF pfLast = GetMainAreaValueLast(m_emPlotMode);

            // Any positive state means at least one axis differs from the full range and gets
            // zoomed. Both -1 (no area) and 0 (full range) reset the chart to the full range.
            int iCheck = GetMainAreaState(pfStart, pfLast);
            if (iCheck > 0)
            {
                SetMainAreaZoom(pfStart, pfLast);
            }
            else
            {
                /** リセット */
                SetMainAreaZoomReset();
            }
        }

        /// <summary>
        /// Scale Miniを使用し、指定範囲へ移動する
        /// </summary>
        private void SetScaleExArea()
        {
            // Zoom places the view at the start value. The Size written below then narrows the
            // view to one fifth of the range from that start. For example, start 0 and end 50 give
            // a width of 10, scrolled one unit at a time with a grid interval of 1.
            chtExcerpt.ChartAreas[0].AxisX.ScaleView.Zoom(EXCERPT_SCL_AREA_VL_ST, EXCERPT_SCL_AREA_VL_LT);
            double dbl = EXCERPT_SCL_AREA_VL_LT - EXCERPT_SCL_AREA_VL_ST;
            double dblM = dbl / 5;
            chtExcerpt.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = 1; /*スクロール最小単位*/
            chtExcerpt.ChartAreas[0].AxisX.ScaleView.Size = System.Math.Round(dblM, 0, MidpointRounding.AwayFromZero);
            chtExcerpt.ChartAreas[0].AxisX.Interval = 1;
        }

        /// <summary>
        /// 想定するパラメータ1の省略が行われているかどうかを判定する
        /// </summary>
        /// <param name="arrList">ファイルパス一覧</param>
        /// <param name="iLimit">１単位の文字数
        /// （Label.Left + Label.Size.Width）が指定されたら、
        /// １文字の大きさを判定する</param>
        /// <returns>ファイルパスが含まれる文字列</returns>
        private String GetParamFile1Low(List<String> arrList, int iLimit)
        {
            // Converts the list and delegates to the array overload, so both overloads produce the
            // same text.
            String strRet = GetParamFile1Low(arrList.ToArray(), iLimit);
            return strRet;
        }

        /// <summary>
        /// 想定するパラメータ1の省略が行われているかどうかを判定する
        /// </summary>
        /// <param name="arrList">ファイルパス一覧</param>
        /// <param name="iLimit">１単位の文字数
        /// （Label.Left + Label.Size.Width）が指定されたら、
        /// １文字の大きさを判定する</param>
        /// <returns>ファイルパスが含まれる文字列</returns>
        private String GetParamFile1Low(String[] arrList, int iLimit)
        {
            // An empty list returns DEF_STR unchanged.
            String strRet = DEF_STR;

            if (arrList.Length > 0)
            {
                int iLen = 0;
                String strOther = "";

                // 何ファイル削りましたか？
                if (arrList.Length > 1)
                {
                    // The first path is shown and the rest are counted. Three paths give the
                    // suffix " ... 2 files in this addition.", and two paths give "1 file". A
                    // single path gets no suffix.
                    int iCnt = (arrList.Length - 1);
                    strOther = iCnt.ToString();

                    if (iCnt == 1)
                    {
                        strOther += " file";
                    }
                    else if (iCnt > 1)
                    {
                        strOther += " files";
                    }

                    strOther = " ... " + strOther + " in this addition.";
                }

                strRet = arrList[0];

                // 省略表示の文字数
                iLen = strOther.Length;
                // The reserved room is two thirds of the suffix length, rounded half away from
                // zero. The 30-character suffix for two extra files reserves 20, so with iLimit 80
                // the first path is limited to 60 before the suffix is appended. A single path
                // reserves 0.
                iLen = (int)System.Math.Round(strOther.Length * (2 / 3.0), 0, MidpointRounding.AwayFromZero);

                // 文字数上限判定
                if (iLimit > 0)
                {
                    // Shortening applies only for a positive iLimit; with zero or less the full
                    // first path is kept.
                    strRet = CommonUtil.getStrCharacterLimit(strRet, iLimit - iLen);
                }

                // 省略表示の追加
                strRet += strOther;
            }

            return strRet;
        }

        /// <summary>
        /// DataGridViewで使用しているデータが書かれたファイルを作ったモードを取得する
        /// </summary>
        /// <param name="emType">ファイルを作ったモード</param>
        /// <param name="retMode">DataGridViewで使用しているモード</param>
        private void GetMainPlotModeToType(emPlotType emType,
                                        ref emPlotMode retMode)
        {
            // Defaults to None, which any type other than the three listed yields. DatAverage
            // files share the Subtract mode with Subtract files.
            retMode = emPlotMode.None;

            switch (emType)
            {
                case emPlotType.ImgAverage:
                    retMode = emPlotMode.Average;
                    break;
                case emPlotType.DatAverage:
                case emPlotType.Subtract:
                    retMode = emPlotMode.Subtract;
                    break;
            }
        }

        /// <summary>
        /// ファイルを作ったモードにより、オブジェクトを取得する
        /// </summary>
        /// <param name="emType">画像平均算出などのファイルを作ったモード</param>
        /// <returns>クラスオブジェクトのアドレス</returns>
        private clsPlot GetMainPlotDataType(emPlotType emType)
        {
            // ImgAverage files map to the Average plot object, and DatAverage and Subtract files
            // map to the Subtract object. Any other type gives null, which callers must check.
            clsPlot cRet = null;

            switch (emType)
            {
                case emPlotType.ImgAverage:
                    cRet = PLOT_MAIN_AVE;
                    break;
                case emPlotType.DatAverage:
                case emPlotType.Subtract:
                    cRet = PLOT_MAIN_SUB;
                    break;
            }

            return cRet;
        }

        /// <summary>
        /// ファイルを作ったモードにより、オブジェクトを取得する
        /// </summary>
        /// <param name="emType">画像平均算出などのファイルを作ったモード</param>
        /// <returns>クラスオブジェクトのアドレス</returns>
        private clsPlotEx GetExcerptPlotDataType(emPlotType emType)
        {
            // Same type mapping as GetMainPlotDataType, but for the excerpt plot objects.
            clsPlotEx cRet = null;

            switch (emType)
            {
                case emPlotType.ImgAverage:
                    cRet = PLOT_EX_AVE;
                    break;
                case emPlotType.DatAverage:
                case emPlotType.Subtract:
                    cRet = PLOT_EX_SUB;
                    break;
            }

            return cRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、オブジェクトを取得する
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <returns>クラスオブジェクトのアドレス</returns>
        private clsPlot GetMainPlotDataMode(emPlotMode emMode)
        {
            // Mode-keyed counterpart of GetMainPlotDataType; emPlotMode.None and any other mode
            // give null.
            clsPlot cRet = null;

            switch (emMode)
            {
                case emPlotMode.Average:
                    cRet = PLOT_MAIN_AVE;
                    break;
                case emPlotMode.Subtract:
                    cRet = PLOT_MAIN_SUB;
                    break;
            }

            return cRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、オブジェクトを取得する
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <returns>クラスオブジェクトのアドレス</returns>
        private clsPlotEx GetExcerptPlotDataMode(emPlotMode emMode)
        {
            // Excerpt counterpart of GetMainPlotDataMode, with the same null case.
            clsPlotEx cRet = null;

            switch (emMode)
            {
                case emPlotMode.Average:
                    cRet = PLOT_EX_AVE;
                    break;
                case emPlotMode.Subtract:
                    cRet = PLOT_EX_SUB;
                    break;
            }

            return cRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモード、ファイルを作ったモードにより、
        /// オブジェクトを取得する
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <param name="emType">ファイルを作ったモード</param>
        /// <returns>クラスオブジェクトのアドレス</returns>
        private clsPlot GetMainPlotDataModeType(emPlotMode emMode, emPlotType emType)
        {
            // Returns an object only when file type and mode agree. For example, an ImgAverage
            // type with the Subtract mode gives null.
            clsPlot cRet = null;

            if (emType == emPlotType.ImgAverage && 
                emMode == emPlotMode.Average)
            {
                cRet = PLOT_MAIN_AVE;
            }
            else if ((emType == emPlotType.DatAverage || emType == emPlotType.Subtract) &&
                emMode == emPlotMode.Subtract)
            {
                cRet = PLOT_MAIN_SUB;
            }

            return cRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、保持しているファイルの数を取得する
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <returns>保持しているファイルの数</returns>
        private int GetMainPlotDataCount(emPlotMode emMode)
        {
            // -1 marks a mode with no plot object, as distinct from 0 files. Callers test for
            // greater than zero, so both cases count as empty.
            int iRet = -1;

            clsPlot cPlot = GetMainPlotDataMode(emMode);
            if (cPlot != null)
            {
                iRet = cPlot.Params.Length;
            }

            return iRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、保持しているファイルの数を取得する
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <returns>保持しているファイルの数</returns>
        private int GetExcerptPlotDataCount(emPlotMode emMode)
        {
            // Counts the entries in the excerpt object's arrParam, with -1 for a mode that has no
            // excerpt object.
            int iRet = -1;

            clsPlotEx cPlot = GetExcerptPlotDataMode(emMode);
            if (cPlot != null)
            {
                iRet = cPlot.arrParam.Count;
            }

            return iRet;
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、指数の間隔と位置合わせを行う
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <param name="retIntervalX">間隔</param>
        /// <param name="retIntervalY">位置合わせで表示する数値</param>
        private void GetMainPlotInterval(emPlotMode emMode,
                                        ref double retIntervalX,
                                        ref double retIntervalY)
        {
            // Only Average and Subtract have stored intervals. For any other mode the ref
            // arguments keep whatever the caller passed in.
            switch (emMode)
            {
                case emPlotMode.Average:
                    retIntervalX = m_dMainIntervalAveX;
                    retIntervalY = m_dMainIntervalAveY;
                    break;
                case emPlotMode.Subtract:
                    retIntervalX = m_dMainIntervalSubX;
                    retIntervalY = m_dMainIntervalSubY;
                    break;
            }
        }

        /// <summary>
        /// DataGridViewで使用しているモードにより、指数の間隔と位置合わせを行う
        /// </summary>
        /// <param name="emMode">DataGridViewで使用しているモード</param>
        /// <param name="dIntervalX">間隔</param>
        /// <param name="dIntervalY">位置合わせで表示する数値</param>
        private void SetMainPlotInterval(emPlotMode emMode,
                                        double dIntervalX,
                                        double dIntervalY)
        {
            // Counterpart of GetMainPlotInterval; values for any other mode are not stored
            // anywhere.
            switch (emMode)
            {
                case emPlotMode.Average:
                    m_dMainIntervalAveX = dIntervalX;
                    m_dMainIntervalAveY = dIntervalY;
                    break;
                case emPlotMode.Subtract:
                    m_dMainIntervalSubX = dIntervalX;
                    m_dMainIntervalSubY = dIntervalY;
                    break;
            }
        }

        /// <summary>
        /// 基本倍率ボタンの状態を設定する
        /// </summary>
        public void SetBtnScaleEnabled()
        {
            // The list buttons are enabled only outside autorun and when the current mode holds at
            // least one file. btnLineDetails gets further checks for the selected tab.
            bool bEnabled = false;
            if (m_bAutorun == false)
            {
                if (GetMainPlotDataCount(m_emPlotMode) > 0)
                {
                    bEnabled = true;
                }
            }

            btnListClear.Enabled = bEnabled;
            btnChecked.Enabled = bEnabled;
            btnUnchecked.Enabled = bEnabled;
            btnLineDetails_SetEnabled(bEnabled);
            btnListRedraw.Enabled = bEnabled;
            btnDetClose.Enabled = bEnabled;
        }

        /// <summary>
        /// プロット領域が対数軸かどうかを判定する
        /// </summary>
        /// <returns>
        /// true：X軸とY軸が共に対数軸
        /// false：それ以外
        /// </returns>
        private bool GetMainChartLog()
        {
            bool bRet = false;

            // Both axes must be logarithmic; a chart with only one log axis reports false.
            if (chtMain.ChartAreas[0].AxisX.IsLogarithmic == true &&
                chtMain.ChartAreas[0].AxisY.IsLogarithmic == true)
            {
                /** 設定をしている */
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// プロット領域の最大値・最少値を行う
        /// </summary>
        private void SetMainAreaAll()
        {                       
            // chtMain_SetMaxMin takes the maximum before the minimum. true selects the X axis and
            // false the Y axis.
            chtMain_SetMaxMin(true, MAIN_ALL_VAL_X.Max, MAIN_ALL_VAL_X.Min);
            chtMain_SetMaxMin(false, MAIN_ALL_VAL_Y.Max, MAIN_ALL_VAL_Y.Min);
        }

        /// <summary>
        /// プロット領域の最大値・最少値を行い、スクロールバーをリセットする。
        /// プロットのズームを標準の状態へ戻す
        /// </summary>
        private void SetMainAreaZoomReset()
        {
            // The full range is applied first, then the scale views are cleared so the chart shows
            // that range with no zoom window.
            SetMainAreaAll();

            // スクロールバーをリセットする
            chtMain.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = double.NaN;
            // NaN returns scroll step, position and size of both views to automatic, and the
            // stored previous scroll values are then set to -999.
            chtMain.ChartAreas[0].AxisY.ScaleView.SmallScrollSize = double.NaN;
            chtMain.ChartAreas[0].AxisX.ScaleView.Position = double.NaN;
            chtMain.ChartAreas[0].AxisY.ScaleView.Position = double.NaN;
            chtMain.ChartAreas[0].AxisX.ScaleView.Size = double.NaN;
            chtMain.ChartAreas[0].AxisY.ScaleView.Size = double.NaN;
            ResetMainScroll();

            m_iMainScrolBeforeHoriValue = -999;
            m_iMainScrolBeforeVertValue = -999;
        }

        /// <summary>
        /// ＤＧＶで使用しているモードによりプロット領域ズームフラグを設定する
        /// </summary>
        /// <param name="bFlg"></param>
        private void SetAreaZoomFlg(bool bFlg)
        {
            // The flag is kept per mode, so zooming in Average does not mark Subtract as zoomed.
            // In any other mode nothing is stored.
            switch (m_emPlotMode)
            {
                case emPlotMode.Average:
                    m_bAreaZoomAve = bFlg;
                    break;
                case emPlotMode.Subtract:
                    m_bAreaZoomSub = bFlg;
                    break;
            }
        }

        /// <summary>
        /// ＤＧＶで使用しているモードによりプロット領域ズームフラグを取得する
        /// </summary>
        /// <returns>プロット領域ズームフラグ</returns>
        private bool GetAreaZoomFlg()
        {
            // Returns false for any mode other than Average and Subtract.
            bool bRet = false;
            switch (m_emPlotMode)
            {
                case emPlotMode.Average:
                    bRet = m_bAreaZoomAve;
                    break;
                case emPlotMode.Subtract:
                    bRet = m_bAreaZoomSub;
                    break;
            }

            return bRet;
        }

        /// <summary>
        /// 指定の座標を使用し、プロット領域を上書きを行う
        /// </summary>
        /// <param name="pfStart">プロット領域　左下座標</param>
        /// <param name="pfLast">プロット領域　右上座標</param>
        private void SetMainAreaZoom(PointF pfStart, PointF pfLast)
        {
            String strLog = "SetMainAreaZoom: ";

            double dStartX = (double)pfStart.X;
            double dStartY = (double)pfStart.Y;
            double dLastX = (double)pfLast.X;
            double dLastY = (double)pfLast.Y;

            /** 変更前 */
            strLog = "Action Before ---";
            strLog = "X Min=" + ((double)pfStart.X).ToString() + " Max=" + ((double)pfLast.X).ToString();
            strLog = "Y Min=" + ((double)pfStart.Y).ToString() + " Max=" + ((double)pfLast.Y).ToString();

            // 最大最小値：初期値
            SetMainAreaAll();

            // The chart is first set to the full range and refreshed. Then only an axis whose
            // requested range differs from the full range is overwritten. An axis that matches
            // keeps the exact double bounds instead of their float copies.
            chtMain.Refresh();

            // 指定座標で上書き
            if (CheckMainAreaX(dStartX, dLastX) == false)
            {
                // Arguments are maximum then minimum, so pfLast gives the upper bound and pfStart
                // the lower bound of each axis.
                chtMain_SetMaxMin(true, pfLast.X, pfStart.X);
            }

            if (CheckMainAreaY(dStartY, dLastY) == false)
            {
                chtMain_SetMaxMin(false, pfLast.Y, pfStart.Y);
            }

            chtMain.Refresh();

            /** 変更後 */
            strLog = "After ---";
            strLog = "X Min=" + chtMain.ChartAreas[0].AxisX.Minimum.ToString() +
                   " Max=" + chtMain.ChartAreas[0].AxisX.Maximum.ToString();
            strLog = "Y Min=" + chtMain.ChartAreas[0].AxisY.Minimum.ToString() +
                   " Max=" + chtMain.ChartAreas[0].AxisY.Maximum.ToString();

            // Scroll bars are set up after the new axis bounds are in place.
            SetMainScroll();
        }

        /// <summary>
        /// 倍率初期値へ戻し、スクロールバーをリセットする
        /// </summary>
        private void SetChartExZoomReset()
        {
            // Intervals and scroll steps go back to automatic and the zoom is reset on both axes.
            // After that, the X interval is fixed at 5 in place of the automatic one.
            chtExcerpt.ChartAreas[0].AxisX.Interval = double.NaN;
            chtExcerpt.ChartAreas[0].AxisY.Interval = double.NaN;

            chtExcerpt.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = double.NaN;
            chtExcerpt.ChartAreas[0].AxisY.ScaleView.SmallScrollSize = double.NaN;

            // スクロールバーをリセットする
            chtExcerpt.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            chtExcerpt.ChartAreas[0].AxisY.ScaleView.ZoomReset();

            chtExcerpt.ChartAreas[0].AxisX.Interval = 5;
        }

        /// <summary>
        /// LostFocusを強制
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void dgvPlotFile_CurrentCellDirtyStateChanged(
            object sender, EventArgs e)
        {
            // Commits the check box column as soon as it becomes dirty, so CellValueChanged fires
            // on the click rather than when the cell loses focus. Does nothing when the mode has
            // no plot object or no files, or while m_bInsert marks a programmatic grid update.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);
            if (cPlot == null)
            {
                return;
            }

            if (cPlot.Params.Length == 0)
            {
                return;
            }

            if (m_bInsert == true)
            {
                return;
            }

            // Only column 0 is committed here; edits in other columns keep the grid's normal
            // timing.
            if (dgvPlotFile.CurrentCellAddress.X == 0 &&
                dgvPlotFile.IsCurrentCellDirty == true)
            {
                dgvPlotFile.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// チェックボックスのクリックで編集を確定する
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        /// <remarks>Mono raises no CurrentCellDirtyStateChanged for a check box cell</remarks>
        private void dgvPlotFile_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Same commit as dgvPlotFile_CurrentCellDirtyStateChanged, but without its checks on
            // plot data and m_bInsert.
            if (e.ColumnIndex == 0 && dgvPlotFile.IsCurrentCellInEditMode == true)
            {
                dgvPlotFile.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// バインドされているデータの値が変更されたときの動作をする
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        /// <remarks>チェックボックスが操作されたらプロットする</remarks>
        private void dgvPlotFile_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skipped during programmatic updates through m_bInsert. The same flag keeps this
            // handler's own row rewrite below from re-entering it.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);
            clsPlotEx cPlotEx = null;

            if (cPlot == null)
            {
                return;
            }

            if (m_bInsert == true)
            {
                return;
            }

            String strStatus = "";

            if (e.ColumnIndex == 0)
            {
                bool bPlot = false;

                if (dgvPlotFile[0, e.RowIndex] != null)
                {
                    bPlot = (bool)dgvPlotFile[0, e.RowIndex].Value;
                }

                // e.RowIndex indexes Params and arrParam directly, so grid rows must stay in the
                // same order as the plot object's files.
                cPlot.Params[e.RowIndex].PlotFlg = bPlot;

                // The excerpt object gets the same flag only in excerpt value mode, keeping both
                // objects in step for that row.
                if (CheckExcerptValueMode(m_emPlotMode))
                {
                    cPlotEx = GetExcerptPlotDataMode(m_emPlotMode);
                    cPlotEx.arrParam[e.RowIndex].bPlot = bPlot;
                }

                /** DataGridViewCheckBoxの状態TrueFalseの値を
                 * プロットファイルと同じように設定する */
                m_bInsert = true;
                // Rewriting the row raises CellValueChanged again, and m_bInsert, set just above,
                // makes that call return at once.
                dgvPlotFile_Set(e.RowIndex, cPlot.Params[e.RowIndex]);

                // CheckMainPlotFlg decides what follows: a positive value redraws the list for the
                // selected tab, and anything else resets the zoom and clears the main chart. The
                // excerpt series are cleared in both cases.
                int iFlg = CheckMainPlotFlg(m_emPlotMode);

                GuiUtil.BeginUpdate(tabPlot);
                chtExcerpt.Series.Clear();
                InitExPointDetails();

                if (iFlg > 0)
                {
                    DrawPlotFileList(tabPlot.SelectedIndex, false);
                }
                else
                {
                    SetMainAreaZoomReset();
                    chtMain.Series.Clear();
                }
                GuiUtil.EndUpdate(tabPlot);
                // m_bInsert is cleared only after drawing, so grid changes made during the redraw
                // are also ignored by the change handlers.
                m_bInsert = false;
            }
            else if (e.ColumnIndex == 1)
            {
                /** fileの列 */
                int iColWidth = 495; /**column sizeがAllCells状態から自動調整をさせない為に設定 */

                // Paths longer than 80 characters let the file column grow to fit all cells.
                // Shorter paths return it to the fixed 495-pixel width, so the column does not
                // shrink to its content.
                String strValue = dgvPlotFile.Rows[e.RowIndex].Cells[1].Value.ToString();
                if (strValue.Length > 80)
                {
                    dgvPlotFile.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
                else
                {
                    dgvPlotFile.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    dgvPlotFile.Columns[1].Width = iColWidth;
                }
            }
        }

        /// <summary>
        /// プロット情報リストを空にする
        /// </summary>
        private void dgvPlotFile_Clear()
        {
            if (dgvPlotFile.Rows.Count > 0)
            {
                // Rows are removed from the last index down, so each remaining index stays valid
                // during the loop.
                for (int i = (dgvPlotFile.Rows.Count - 1); !(i < 0); i--)
                {
                    dgvPlotFile.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 指定の情報を表示する
        /// </summary>
        /// <param name="iIndex">指定行番号</param>
        /// <param name="cParam">プロットファイルの情報</param>
        private void dgvPlotFile_Set(int iIndex, clsPlotParam cParam)
        {
            // The row at iIndex must already exist. Writing these cells raises CellValueChanged,
            // so callers set m_bInsert first.
            dgvPlotFile.Rows[iIndex].Cells[0].Value = cParam.PlotFlg;
            dgvPlotFile.Rows[iIndex].Cells[1].Value = cParam.FileName;
        }

        /// <summary>
        /// 指定の情報一覧を表示する
        /// </summary>
        /// <param name="cPlot">対象クラス</param>
        private void dgvPlotFile_SetAll(clsPlot cPlot)
        {
            // m_bInsert stays true while rows are rebuilt so the value-changed handlers ignore the
            // writes. Grid drawing is suspended until EndUpdate.
            m_bInsert = true;
            GuiUtil.BeginUpdate(dgvPlotFile);

            // 初期化
            dgvPlotFile_Clear();

            for (int i = 0; i < cPlot.Params.Length; i++)
            {
                clsPlotParam cParam = cPlot.Params[i];

                try
                {
                    // Row i is added and filled at once, so grid row order matches Params order. A
                    // failing row shows its message and the loop goes on with the next file.
                    dgvPlotFile.Rows.Add();
                    dgvPlotFile_Set(i, cParam);
                }
                catch (Exception ex)
                {
                    CommonUtil.showMsg(ex.Message, 0);
                }
            }

            GuiUtil.EndUpdate(dgvPlotFile);
            m_bInsert = false;
        }

        /// <summary>
        /// ドラック＆ドロップする
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void dgvPlotFile_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored during autorun.
            if (m_bAutorun)
            {
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ドロップされたすべてのファイル名を取得する
                String[] fileName = (String[])e.Data.GetData(DataFormats.FileDrop, false);
                List<String> listSortFile = new List<string>();
                String strErr = "";

                // The dropped paths are sorted into listSortFile by CommonUtil.sortList. On
                // failure its error text is shown and nothing is registered.
                if (CommonUtil.sortList(fileName, ref listSortFile, ref strErr) == false)
                {
                    CommonUtil.showMsg(strErr, 0);
                    return;
                }

                // The action panel is shown only while EntryPlotFileList registers the sorted
                // files.
                pnlActionVisible(true);
                EntryPlotFileList(listSortFile.ToArray());
                pnlActionVisible(false);
            }
        }

        /// <summary>
        /// プロットファイルを選択した時の動作を行う
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        /// <remarks>プロット条件を画面の表示へ反映、
        /// プロット選択を行い、行をスクロールする</remarks>
        private void dgvPlotFile_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Four cases follow. With no files, the details and the excerpt scale are reset. In
            // autorun, the parameters are reset. A click in the check box column changes nothing.
            // Otherwise the header row (index -1) or a file row is shown.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);
            if (cPlot == null)
            {
                /** 未登録のためデータ無し */
                return;
            }

            if (cPlot.Params.Length == 0)
            {
                InitDetailsParam();
                // 抜粋倍率設定
                SetExcerptParam(true);
            }
            else if (m_bAutorun)
            {
                ResetParam();
                InitExPointDetails();
            }
            else
            {
                if (e.ColumnIndex == 0)
                {
                    /** チェックボックス選択で指数上にプロットマークを表示させない */
                    return;
                }

                int iIndex = e.RowIndex;

                if (iIndex == -1)
                {
                    /** 全選択の場合 */
                    InitDetailsParam();

                    // 抜粋倍率設定
                    SetExcerptParam(true);

                    // An empty Col1st falls back to DEF_STR for both column-1 labels and for the X
                    // header.
                    String strNm1 = cPlot.Col1st;

                    /** col1の値が取得できなかったら
                     * DEF_STR値を使用する*/
                    if (strNm1.Length == 0)
                    {
                        strNm1 = DEF_STR;
                    }
                    /** col1 label */
                    lblSet1col.Text = strNm1;
                    lblExSet1col.Text = strNm1;

                    lblExXHead.Text = strNm1 + ":";
                    // The X value label is placed 5 pixels right of its header, whose width
                    // follows the text just set.
                    lblExX.Left = lblExXHead.Left + lblExXHead.Width + 5;

                    /** 画面に表示している値をプロットファイルの値へ変更 */
                    if (CheckExcerptValueMode(m_emPlotMode))
                    {
                        // In excerpt value mode, the excerpt label shows the mode's excerpt value
                        // in the format from getFormatToString(7).
                        double dbl = GetExcerptValue(m_emPlotMode);
                        lbl_SetDouble(lblExcerpt, dbl, CommonUtil.getFormatToString(7), false);
                    }
                }
                else
                {
                    // A file row shows that file's parameters and selects its plot.
                    clsPlotParam cParam = cPlot.Params[iIndex];

                    // 画面に表示させるデータを保持する
                    SetPlotParam(cParam);

                    SelectPlot(iIndex);

                    // チェックのみで抜粋が選択されていない場合は除く
                    int iCheck = CheckExcerptPlotFlg(m_emPlotMode);
                    // Continues only when at least one excerpt entry is flagged and the excerpt is
                    // in value mode. Any second excerpt series is removed before a new point is
                    // picked.
                    if (iCheck > 0)
                    {
                        if (CheckExcerptValueMode(m_emPlotMode) == true)
                        {
                            if (chtExcerpt.Series.Count > 1)
                            {
                                chtExcerpt.Series.RemoveAt(1);
                                InitExPointDetails();
                            }

                            if (cPlot.Params[iIndex].PlotFlg == true)
                            {
                                // iCnt counts the plotted files before the selected row, giving
                                // that row's position among plotted files. For example, flags
                                // true, false, true, true with row 3 give 2, since row 1 is
                                // skipped. An unplotted row selects no point.
                                int iCnt = 0;
                                String strNm = "";

                                for (int i = 0; i < cPlot.Params.Length; i++)
                                {
                                    if (iIndex == i)
                                    {
                                        break;
                                    }

                                    if (cPlot.Params[i].PlotFlg == true)
                                    {
                                        iCnt++;
                                    }
                                }

                                SelectPlotExPoint(iCnt, ref strNm);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// プロット領域のログ表示を切り替える
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void ckbPlotLog_CheckedChanged(object sender, EventArgs e)
        {
            // Without a plot object for the current mode the check box change is ignored and
            // LOG_MODE_X stays as it was.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);
            if (cPlot == null)
            {
                /** 未登録のためデータ無し */
                return;
            }

            // LOG_MODE_X is read by CheckMainScale and CheckMainScaleMsCap, so the capture checks
            // follow this check box. The chart is redrawn only when files are loaded.
            LOG_MODE_X = ckbPlotLog.Checked;

            lblLog.Visible = ckbPlotLog.Checked;

            if (GetMainPlotDataCount(m_emPlotMode) > 0)
            {
                DrawPlotFileList(tabPlot.SelectedIndex, false);
            }
        }

        /// <summary>
        /// 情報一覧を空にする
        /// </summary>
        private void btnListClear_Click(object sender, EventArgs e)
        {
            // Only a Yes answer to the prompt clears anything.
            if (CommonUtil.showMsg(
                   "Clear the plot?",
                   3) == DialogResult.Yes)
            {
                chtMain.Series.Clear();
                // Zero bounds are the values that CheckMainAreaInit and GetMainZoom treat as no
                // area.
                SetMainPlotArea(0, 0, 0, 0);
                ShowMainPlotArea(true);
                chtExcerpt.Series.Clear();
                InitPlotData();
                InitDetailsParam();
                // 抜粋倍率設定
                SetExcerptParam(true);
                InitGraphDetails();
                pnlSubtract.Visible = false;
                pnlDatAve.Visible = false;
                pnlHidden.Visible = true;

                /** 詳細情報の初期化 */
                dgvPlotFile_Clear();

                ResetShowExArea();
                // Only the current mode's zoom flag is cleared; the other mode's flag stays as it
                // is.
                SetAreaZoomFlg(false);

                // List button states are recomputed after the reset, and the excerpt output button
                // is disabled directly.
                SetBtnScaleEnabled();
                btnExOutput_SetEnabled(false);
                // A full garbage collection is forced at the end of the clear.
                GC.Collect();
            }
        }

        /// <summary>
        /// 指定のプロット詳細状態の各ボタンを有効/無効化する
        /// </summary>
        /// <param name="bEnabled">true：対象を詳細表示にし、ボタン有効
        /// false：対象を詳細表示にし、ボタン無効</param>
        private void btnLineDetails_SetEnabled(bool bEnabled)
        {
            // The argument can only be narrowed: true stays true only outside autorun and when the
            // selected tab's data count is positive. A tab index other than Plot or Excerpt leaves
            // the count at 0 and disables the button.
            if (bEnabled == true)
            {
                if (m_bAutorun == true)
                {
                    bEnabled = false;
                }
                else
                {
                    int iCheckSelect = 0; /** 指定のプロットデータ数 */

                    switch (tabPlot.SelectedIndex)
                    {
                        case (int)emtclsPlotType.Plot:
                            iCheckSelect = GetMainPlotDataCount(m_emPlotMode);
                            break;
                        case (int)emtclsPlotType.Excerpt:
                            iCheckSelect =GetExcerptPlotDataCount(m_emPlotMode);
                            break;
                    }

                    if (iCheckSelect <= 0)
                    {
                        bEnabled = false;
                    }
                }
            }

            btnLineDetails.Enabled = bEnabled;
        }

        /// <summary>
        /// プロット詳細状態表示を行う
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void btnLineDetails_Click(object sender, EventArgs e)
        {
            // Starts only when no open/close animation runs (-1). Setting 0 blocks this click and
            // the right-click toggle while the state is not -1.
            if (m_iOpenCloseAnimationNow == -1)
            {
                m_iOpenCloseAnimationNow = 0;
                tmOpenClose.Interval = 15;

                m_bGraphDetailsOpen = true;
                // pnlGraphDetails is aligned to pnlInfo's top and to tabPlot's right edge.
                // pnlDummy starts as a 1x1 panel at the details panel's top-right corner before
                // the 15 ms timer starts.
                pnlGraphDetails.Top = pnlInfo.Top;
                pnlGraphDetails.Left = (tabPlot.Left + tabPlot.Width) - pnlGraphDetails.Width;

                pnlDummy.Width = 1;
                pnlDummy.Height = 1;

                pnlDummy.Left = (pnlGraphDetails.Left + pnlGraphDetails.Width) - pnlDummy.Width;
                pnlDummy.Top = pnlGraphDetails.Top;

                pnlDummy.Visible = true;

                tmOpenClose.Start();
            }
        }

        /// <summary>
        /// solidus確認画面を閉じる
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void btnInfoClose_Click(object sender, EventArgs e)
        {
            pnlInformation.Visible = false;
            pnlInformation.Enabled = false;
        }


        /// <summary>
        /// プロット情報から座標等を再度算出し直し、
        /// プロットを再描画する
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void btnListRedraw_Click(object sender, EventArgs e)
        {
            /** プロット描画 */
            DrawPlotFileList(tabPlot.SelectedIndex, false);
        }

        /// <summary>
        /// プロット情報の行で右クリックをした時の動作する
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベントパラメーター</param>
        private void dgvPlotFile_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click toggles the details panel, closing it when open and opening it when
            // closed. Nothing happens without files or while an open/close animation runs.
            clsPlot cPlot = GetMainPlotDataMode(m_emPlotMode);
            if (cPlot == null)
            {
                /** 未登録のためデータ無し */
                return;
            }

            if (cPlot.Params.Length == 0)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (m_iOpenCloseAnimationNow != -1)
                {
                    return;
                }

                if (m_bGraphDetailsOpen == true)
                {
                    /** 開いている場合は閉じる */
                    btnDetClose_Click(sender, e);
                }
                else
                {
                    /** 閉じている場合は開く */
                    btnLineDetails_Click(sender, e);
                }
            }
        }
    }
}
