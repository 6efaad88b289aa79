/*
 * Data-side helpers for a chart control with a main chart and an excerpt chart. The excerpt chart
 * plots one picked value per loaded file. Most state is kept twice, once for Average mode and once
 * for Subtract mode: the scroll area, the default-area flag, the picked value, and the main and
 * excerpt data collections. Methods select the copy by m_emPlotMode or by a mode or type argument.
 * EntryPlotFileList sorts and filters the chosen files, reads each with SetPlotFile, and passes
 * the results to SetPlotDataParam. SetPlotDataParam adds them to the main data, replacing entries
 * with the same file name and capping the count at PLOT_MAX. When a picked value is set, it also
 * adds them to the excerpt data, whose Y range is recomputed after every add or delete.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CLS_COMMON = clsImgAggrPrj.clsCommonUtil;
using CLS_COLORINFO = clsImgAggrPrj.clsColorInfo;

namespace Flounder
{
    public partial class uclPlot : UserControl
    {
        /// <summary>
        /// Get Excerpt Series Data
        /// </summary>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetExcerptSeriesData()
        {
            // Excerpt data is chosen by the current m_emPlotMode, so the series always reflects
            // the mode being shown.
            clsPlotEx excerptData = GetExcerptPlotDataMode(m_emPlotMode);
            if (excerptData == null)
            {
                // Returns null when the current mode has no excerpt collection, so callers must
                // check the result before adding it to a chart.
                return null;
            }
            System.Windows.Forms.DataVisualization.Charting.Series seriesPoint = new System.Windows.Forms.DataVisualization.Charting.Series();

            // X positions start at 1 and advance only for plotted entries, so unchecked files
            // leave no gaps. With three entries where the second has bPlot false, the points land
            // at X=1 and X=2 and carry the first and third sId labels.
            double count = 1.000;
            // x is the index of the point just added to the series; it differs from lp whenever an
            // earlier entry was skipped, so it must be used to label the point.
            int x = 0;

            for (int lp = 0; lp < excerptData.arrParam.Count; lp++)
            {
                if (excerptData.arrParam[lp].bPlot != false)
                {
                    // Y is the picked Col2 value of each file's excerpt entry; entries with bPlot
                    // false add no point.
                    seriesPoint.Points.AddXY(count, excerptData.arrParam[lp].cData.Col2);
                    seriesPoint.Points[x].AxisLabel = excerptData.arrParam[lp].sId;
                    count++;
                    x++;
                }
            }

            // The line style and marker size are fixed here, not taken from the per-file plot
            // colours.
            seriesPoint.Color = Color.DarkCyan;
            seriesPoint.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesPoint.BorderWidth = 2;
            seriesPoint.MarkerSize = 8;
            seriesPoint.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;

            return seriesPoint;
        }
        /// <summary>
        /// Get Main Data Approxmation
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="idx"></param>
        private void GetMainDataApproxmation(double dValue, int idx, ref clsPlotData retData)
        {
            // Uses the main data of the current mode; idx must be a valid index into its Params,
            // because no range check is done before indexing.
            clsPlot mainPlotData = GetMainPlotDataMode(m_emPlotMode);
            if (mainPlotData == null)
            {
                return;
            }
            clsPlotParam clsParam = mainPlotData.Params[idx];
            // The actual nearest-point search is done by the overload that takes the parameter
            // object.
            GetMainDataApproxmation(dValue, clsParam, ref retData);
        }
        /// <summary>
        /// Get Main Data Approxmation
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="cParam"></param>
        private void GetMainDataApproxmation(double dValue, clsPlotParam cParam, ref clsPlotData retData)
        {
            clsPlotData data = new clsPlotData();
            // defValue is the best distance found so far and starts at 99, so only a point whose
            // Col1 lies within 99 of dValue can be chosen. Because the comparison is strict, the
            // earlier point wins a tie.
            double defValue = 99;
            double dMinus = 0;
            // Linear search over every point. For Col1 values 1.0, 2.0 and 3.0 with dValue 2.4,
            // the distances are 1.4, 0.4 and 0.6, so the point at Col1 2.0 is returned with its
            // Col2.
            for (int lp = 0; lp < cParam.Datas.Length; lp++)
            {
                dMinus = Math.Abs(cParam.Datas[lp].Col1 - dValue);
                if (defValue > dMinus)
                {
                    data.Col1 = cParam.Datas[lp].Col1;
                    data.Col2 = cParam.Datas[lp].Col2;
                    defValue = dMinus;
                }
            }
            // When Datas is empty or no point is nearer than 99, the returned object is the Clone
            // of the freshly constructed local, not any point from the data.
            retData = data.Clone();
        }
        /// <summary>
        /// Get Scale Show Area
        /// </summary>
        /// <param name="start"></param>
        /// <param name="last"></param>
        /// <param name="retPos"></param>
        /// <param name="retWidth"></param>
        /// <param name="retHeight"></param>
        private void GetScaleShowArea(Point start, Point last, ref Point retPos, ref int retWidth, ref int retHeight)
        {
            // Turns a mouse drag into a rectangle whose origin is the top-left corner, whichever
            // direction the user dragged.
            retWidth = 0;
            retHeight = 0;

            int x = start.X;
            int y = start.Y;

            // Each coordinate of the origin is the smaller of the two points. Start (50,80) and
            // last (20,100) give origin (20,80), width 30 and height 20.
            if (start.X > last.X)
            {
                x = last.X;
            }
            if (start.Y > last.Y)
            {
                y = last.Y;
            }

            retWidth = Math.Abs(last.X - start.X);
            retHeight = Math.Abs(last.Y - start.Y);
            retPos = new Point(x, y);
        }
        /// <summary>
        /// Get Main Pixel Position To Value
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private PointF GetMainPixelPositionToValue(int x, int y)
        {
            string strLog = "";
            // Converts control pixels to axis values using the first chart area of the main chart;
            // the result is narrowed to float, so very fine axis values lose precision.
            double posX = this.chtMain.ChartAreas[0].AxisX.PixelPositionToValue(x);
            double posY = this.chtMain.ChartAreas[0].AxisY.PixelPositionToValue(y);
            PointF pPos = new PointF((float)posX, (float)posY);

            strLog = "GetMainPixelPositionToValue: x=" + x.ToString() + " y=" + y.ToString();
            strLog = strLog + " / PosX=" + posX.ToString() + " PosY=" + posY.ToString();
            return pPos;
        }
        /// <summary>
        /// Get Excerpt Pixel Position To Value
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private PointF GetExcerptPixelPositionToValue(int x, int y)
        {
            // Same conversion as for the main chart but on the excerpt chart's first area, so the
            // coordinates must be relative to chtExcerpt.
            double posX = this.chtExcerpt.ChartAreas[0].AxisX.PixelPositionToValue(x);
            double posY = this.chtExcerpt.ChartAreas[0].AxisY.PixelPositionToValue(y);
            PointF pPos = new PointF((float)posX, (float)posY);
            return pPos;
        }
        /// <summary>
        /// Get Output Header Line
        /// </summary>
        /// <param name="cPltEx"></param>
        /// <returns></returns>
        private string[] GetOutputHeaderLine(clsPlotEx cPltEx, string sDate)
        {
            // Builds the comment header of a picked-point output file; every line starts with "#"
            // and the block ends with a bare "##" line.
            List<string> strList = new List<string>();
            strList.Clear();
            string strLine = "";

            // sDate is written exactly as the caller formatted it.
            strLine = "# Date: " + sDate;
            strList.Add(strLine);

            strLine = "# " + FORM_MAIN.AppName + " Version: " + FORM_MAIN.Version;
            strList.Add(strLine);
            strLine = "# Type: Point pick DATA";
            strList.Add(strLine);
            // s1stCol is the column-1 name recorded when the excerpt data was filled by
            // SetPlotDataParam.
            strLine = "# Output type: " + cPltEx.s1stCol;
            strList.Add(strLine);
            strLine = "# Picking point: " + cPltEx.dExcerptVal.ToString(CLS_COMMON.getFormatToString(7));
            // Reads arrParam[0], so cPltEx must hold at least one entry. The header then shows the
            // requested pick value followed by the Col1 actually found for the first file.
            strLine += " (" + cPltEx.arrParam[0].cData.Col1.ToString() + ")";
            strList.Add(strLine);

            // One line per file pairs its short id with its file name, so the data rows written
            // later by id can be traced back to files.
            for (int lp = 0; lp < cPltEx.arrParam.Count; lp++)
            {
                strLine = "# File: [" + cPltEx.arrParam[lp].sId + "] ";
                strLine += cPltEx.arrParam[lp].sFileName;
                strList.Add(strLine);
            }
            strList.Add("##");

            return strList.ToArray();
        }
        /// <summary>
        /// Save Output Ex Data
        /// </summary>
        /// <param name="retErrMsg"></param>
        /// <returns></returns>
        private bool SaveOutputExData(string sSaveFile, string[] arrHeader, clsPlotEx cPltEx, ref string retErrMsg)
        {
            // Returns true only when every line was written; on failure it returns false and puts
            // the exception message in retErrMsg.
            bool bRet = false;
            retErrMsg = "";
            string sLine = "";

            System.IO.StreamWriter sw = null;
            try
            {
                // The second argument false overwrites any existing file; text is written in
                // Shift_JIS encoding.
                sw = new System.IO.StreamWriter(sSaveFile, false, System.Text.Encoding.GetEncoding("shift_jis"));
                for (int lp = 0; lp < arrHeader.Length; lp++)
                {
                    sw.WriteLine(arrHeader[lp]);
                }

                // The count and the rows cover every entry in arrParam, including those whose
                // bPlot is false.
                sLine = "# Number of DATA: " + cPltEx.arrParam.Count.ToString();
                sw.WriteLine(sLine);
                sLine = "# FileID\tI";
                sw.WriteLine(sLine);

                for (int lp = 0; lp < cPltEx.arrParam.Count; lp++)
                {
                    // Each data row is the file id and its picked Col2 separated by a tab,
                    // matching the "# FileID\tI" column header above.
                    sLine = cPltEx.arrParam[lp].sId + "\t" + cPltEx.arrParam[lp].cData.Col2.ToString();

                    sw.WriteLine(sLine);
                }
                bRet = true;
            }
            catch (Exception e)
            {
                // The exception is swallowed here; the only signals of failure are the false
                // return and the message.
                retErrMsg = e.Message;
            }
            finally
            {
                // The finally block closes the writer on success and on failure, so a partly
                // written file is still released.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bRet;
        }
        /// <summary>
        /// Entry Plot File List
        /// </summary>
        /// <param name="arrFile"></param>
        private void EntryPlotFileList(string[] arrFile)
        {
            // Loads a set of chosen files, reports rejected or mismatched ones, and refreshes the
            // list and charts when at least one file was read.
            string errMsg = "";
            string errFile = "";
            bool bSame = false;
            string sSameType = "";
            string readType = "";
            // col1st starts as DEF_STR and takes the Col1st of each file read successfully; it is
            // passed to SetPlotFile for the next file, so files are read against the first column
            // of the previous good file.
            string col1st = DEF_STR;
            List<clsPlotParam> readList = new List<clsPlotParam>();
            readList.Clear();
            bool bSet = false;
            List<string> readFile = new List<string>();

            // sortList fills readFile in its own order; if it fails, its message is shown and no
            // file is loaded.
            if (!CLS_COMMON.sortList(arrFile, ref readFile, ref errMsg))
            {
                CLS_COMMON.showMsg(errMsg, 0);
            }
            else
            {
                foreach (string file in readFile.ToArray())
                {
                    // A file with the wrong extension is not read; its name is collected into
                    // errFile for one combined message.
                    if (CheckEntryFile(file, ref bSame))
                    {
                        // CheckEntryFile sets retSame to false, so every file with an accepted
                        // extension reaches this block.
                        if (!bSame)
                        {
                            errMsg = "";
                            readType = "";
                            clsPlotParam retData = new clsPlotParam();
                            // A failed read adds nothing, but readType is still checked
                            // afterwards, so a type mismatch is reported even when the file is not
                            // loaded.
                            if (SetPlotFile(file, col1st, ref retData, ref errMsg, ref readType))
                            {
                                readList.Add(retData);
                                col1st = retData.Col1st;

                                bSet = true;
                            }
                            if (readType.Length > 0)
                            {
                                // The explanatory first line is added only once, before the first
                                // mismatched type; each later mismatch adds one indented line.
                                if (sSameType.Length == 0)
                                {
                                    sSameType = "Different type of output file has been specified.\r\n\r\n";
                                }
                                sSameType = sSameType + "  - " + readType + "\r\n";
                            }
                        }
                    }
                    else
                    {
                        errFile = errFile + "- " + file + "\r\n";
                    }
                }
                // Called even when readList is empty, in which case SetPlotDataParam does nothing.
                SetPlotDataParam(readList.ToArray());

                if (errFile.Length > 0)
                {
                    CLS_COMMON.showMsg("Invalid file has been selected.\r\n\r\n" + errFile, 0);
                }
                // The list, colours, scale buttons and chart are refreshed only if at least one
                // file was read. The detail panels are hidden and the placeholder panel shown,
                // since no row is selected yet.
                if (bSet)
                {
                    SetPlotColor();
                    SetListPlotFile();
                    SetBtnScaleEnabled();
                    this.pnlDatAve.Visible = false;
                    this.pnlSubtract.Visible = false;
                    this.pnlHidden.Visible = true;
                    // Redraws the tab that is currently selected.
                    DrawPlotFileList(this.tabPlot.SelectedIndex, false);
                }
                if (sSameType.Length > 0)
                {
                    // Type-mismatch notes go to the information panel instead of a message box, so
                    // they do not block the load.
                    this.txtInfomation.Text = sSameType;
                    this.pnlInformation.Visible = true;
                    this.pnlInformation.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Get Param Center
        /// </summary>
        /// <param name="line"></param>
        /// <param name="retCenterX"></param>
        /// <param name="retCenterY"></param>
        private void GetParamCenter(string line, ref string retCenterX, ref string retCenterY)
        {
            // Both outputs are reset first, so a label missing from the line yields an empty
            // string.
            retCenterX = "";
            retCenterY = "";
            // Parts are separated by '/'. For " X: 512.0 / Y: 498.5" this gives "512.0" and
            // "498.5". A later part with the same label overwrites an earlier one, and a part
            // holding both labels is read only as X.
            string[] arr = line.Split('/');

            for (int x = 0; x < arr.Length; x++)
            {
                if (arr[x].Contains("X: "))
                {
                    // Only the label text is removed, so any other words in the same part stay in
                    // the result.
                    retCenterX = arr[x].Replace("X: ", "").Trim();
                }
                else if (arr[x].Contains("Y: "))
                {
                    retCenterY = arr[x].Replace("Y: ", "").Trim();
                }
            }
        }
        /// <summary>
        /// Get Param Tilts
        /// </summary>
        /// <param name="line"></param>
        /// <param name="retHorizontal"></param>
        /// <param name="retVertical"></param>
        private void GetParamTilts(string line, ref string retHorizontal, ref string retVertical)
        {
            // Same parsing as GetParamCenter, but with the "H: " and "V: " labels; empty results
            // mean the label was not found.
            retHorizontal = "";
            retVertical = "";
            string[] arr = line.Split('/');

            for (int x = 0; x < arr.Length; x++)
            {
                if (arr[x].Contains("H: "))
                {
                    retHorizontal = arr[x].Replace("H: ", "").Trim();
                }
                else if (arr[x].Contains("V: "))
                {
                    retVertical = arr[x].Replace("V: ", "").Trim();
                }
            }
        }
        /// <summary>
        /// Check Entry File
        /// </summary>
        /// <param name="file"></param>
        /// <param name="retSame"></param>
        /// <returns></returns>
        private bool CheckEntryFile(string file, ref bool retSame)
        {
            // Accepts a file only when its extension equals the first entry of
            // CLS_SETUP.SAVE_FILE_EXTENSION; string.Equals is ordinal, so the comparison is
            // case-sensitive.
            bool bRet = false;
            retSame = false;
            if (!(CLS_COMMON.getFileExtension(file).Equals(CLS_SETUP.SAVE_FILE_EXTENSION[0])))
            {
                return bRet;
            }
            bRet = true;

            return bRet;
        }
        /// <summary>
        /// Check Excerpt Plot Flg
        /// </summary>
        /// <returns></returns>
        private int CheckExcerptPlotFlg(emPlotMode emMode)
        {
            // Returns -1 when the mode has no excerpt collection and otherwise the number of
            // entries with bPlot set, so callers can tell "no data" from "nothing checked" (0).
            int iRet = -1;
            clsPlotEx excerptData = GetExcerptPlotDataMode(emMode);
            if (excerptData != null)
            {
                iRet = 0;
                for (int lp = 0; lp < excerptData.arrParam.Count; lp++)
                {
                    if (excerptData.arrParam[lp].bPlot)
                    {
                        iRet++;
                    }
                }
            }

            return iRet;
        }
        /// <summary>
        /// Check Main Plot Flg
        /// </summary>
        /// <returns></returns>
        private int CheckMainPlotFlg(emPlotMode emMode)
        {
            // Same count as CheckExcerptPlotFlg but over the main data's PlotFlg; -1 means the
            // mode has no main collection.
            int iRet = -1;
            clsPlot mainPlotData = GetMainPlotDataMode(emMode);
            if (mainPlotData != null)
            {
                iRet = 0;
                for (int lp = 0; lp < mainPlotData.Params.Length; lp++)
                {
                    if (mainPlotData.Params[lp].PlotFlg)
                    {
                        iRet++;
                    }
                }
            }

            return iRet;
        }
        /// <summary>
        /// Set List Plot Flg
        /// </summary>
        private void SetListPlotFlg()
        {
            clsPlot mainPlotData = GetMainPlotDataMode(m_emPlotMode);
            clsPlotEx excerptData = GetExcerptPlotDataMode(m_emPlotMode);

            if (mainPlotData == null || excerptData == null)
            {
                return;
            }
            // With no main entries there are no rows to read, so the excerpt flags are left as
            // they are.
            if (mainPlotData.Params.Length == 0)
            {
                return;
            }

            bool bCheck = false;

            // Grid row lp is taken to be main entry lp and excerpt entry lp. The grid needs at
            // least as many rows as Params, and the excerpt list needs as many entries whenever it
            // is non-empty, or the indexing throws.
            for (int lp = 0; lp < mainPlotData.Params.Length; lp++)
            {
                // The cast needs column 0 to hold a bool; a null cell value would throw here.
                bCheck = (bool)this.dgvPlotFile[0, lp].Value;
                mainPlotData.Params[lp].PlotFlg = bCheck;
                if (excerptData.arrParam.Count > 0)
                {
                    excerptData.arrParam[lp].bPlot = bCheck;
                }
            }
        }
        /// <summary>
        /// Set Autorun Mode
        /// </summary>
        /// <param name="flg"></param>
        public void SetAutorunMode(bool flg)
        {
            // In autorun mode every user-editable control is disabled, including drag-and-drop
            // onto the file list; passing false turns them all back on.
            m_bAutorun = flg;
            this.dgvPlotFile.AllowDrop = !flg;
            this.chtMain.Enabled = !flg;
            this.chtExcerpt.Enabled = !flg;

            this.btnListClear.Enabled = !flg;
            this.btnChecked.Enabled = !flg;
            this.btnUnchecked.Enabled = !flg;
            // These two buttons are switched through helper methods rather than their Enabled
            // property.
            this.btnLineDetails_SetEnabled(!flg);
            this.btnListRedraw.Enabled = !flg;

            this.btnExPlot.Enabled = !flg;
            this.btnExOutput_SetEnabled(!flg);

            this.btnDetClose.Enabled = !flg;
        }
        /// <summary>
        /// Get Main Area Value Start
        /// </summary>
        /// <param name="emMode"></param>
        /// <returns></returns>
        private PointF GetMainAreaValueStart(emPlotMode emMode)
        {
            // Returns a copy of the stored start corner for the given mode; for any mode other
            // than Average or Subtract it returns (0,0).
            PointF pfSt = new PointF();
            switch (emMode)
            {
                case emPlotMode.Average:
                    pfSt = new PointF(m_stMainScrolAreaAve.pfStart.X, m_stMainScrolAreaAve.pfStart.Y);
                    break;
                case emPlotMode.Subtract:
                    pfSt = new PointF(m_stMainScrolAreaSub.pfStart.X, m_stMainScrolAreaSub.pfStart.Y);
                    break;
            }
            return pfSt;
        }
        /// <summary>
        /// Get Main Area Value Last
        /// </summary>
        /// <param name="emMode"></param>
        /// <returns></returns>
        private PointF GetMainAreaValueLast(emPlotMode emMode)
        {
            // Counterpart of GetMainAreaValueStart for the far corner; other modes also give
            // (0,0).
            PointF pfLt = new PointF();
            switch (emMode)
            {
                case emPlotMode.Average:
                    pfLt = new PointF(m_stMainScrolAreaAve.pfLast.X, m_stMainScrolAreaAve.pfLast.Y);
                    break;
                case emPlotMode.Subtract:
                    pfLt = new PointF(m_stMainScrolAreaSub.pfLast.X, m_stMainScrolAreaSub.pfLast.Y);
                    break;
            }
            return pfLt;
        }
        /// <summary>
        /// Set Main Area Value Start
        /// </summary>
        /// <param name="pfSt"></param>
        private void SetMainAreaValueStart(PointF pfSt)
        {
            // Unlike the getters, which take a mode, the setters write to the area of the current
            // m_emPlotMode through SetMainAreaValue.
            SetMainAreaValue(true, true, pfSt.X);
            SetMainAreaValue(true, false, pfSt.Y);
        }
        /// <summary>
        /// Set Main Area Value Last
        /// </summary>
        /// <param name="pfLt"></param>
        private void SetMainAreaValueLast(PointF pfLt)
        {
            SetMainAreaValue(false, true, pfLt.X);
            SetMainAreaValue(false, false, pfLt.Y);
        }
        /// <summary>
        /// Set Main Area Default
        /// </summary>
        /// <param name="bDefault"></param>
        private void SetMainAreaDefault(bool bDefault)
        {
            // Stores the default-area flag for the current mode; in any other mode nothing is
            // stored.
            string strLog = "SetMainAreaDefault: ";

            switch (m_emPlotMode)
            {
                case emPlotMode.Average:
                    strLog += "Ave ";
                    m_stMainScrolAreaAve.bDefault = bDefault;
                    break;
                case emPlotMode.Subtract:
                    strLog += "Sub ";
                    m_stMainScrolAreaSub.bDefault = bDefault;
                    break;
                default:
                    strLog = "No Mode.";
                    break;
            }
            strLog += bDefault.ToString();
        }
        /// <summary>
        /// Get Main Area Default
        /// </summary>
        /// <returns></returns>
        private bool GetMainAreaDefault()
        {
            // Reads the flag of the current mode; any other mode reports false.
            string strLog = "GetMainAreaDefault: ";
            bool bRet = false;
            switch (m_emPlotMode)
            {
                case emPlotMode.Average:
                    strLog += "Ave ";
                    bRet = m_stMainScrolAreaAve.bDefault;
                    break;
                case emPlotMode.Subtract:
                    strLog += "Sub ";
                    bRet = m_stMainScrolAreaSub.bDefault;
                    break;
                default:
                    strLog = "No Mode.";
                    break;
            }
            strLog += bRet.ToString();
            return bRet;
        }
        /// <summary>
        /// Set Main Area Value
        /// </summary>
        /// <param name="bStart"></param>
        /// <param name="bX"></param>
        /// <param name="fValue"></param>
        private void SetMainAreaValue(bool bStart, bool bX, float fValue)
        {
            string strLog = "";
            double dVal = fValue;
            // Values are rounded to 7 decimals away from zero before being stored: 0.123456789
            // becomes 0.1234568. Since the result is then stored as a float, large values keep
            // fewer decimals than that.
            dVal = System.Math.Round(dVal, 7, MidpointRounding.AwayFromZero);
            float fTar = (float)dVal;
            // bStart chooses the start or last corner and bX chooses the coordinate. A mode other
            // than Average or Subtract stores nothing.
            switch (m_emPlotMode)
            {
                case emPlotMode.Average:
                    if (bStart)
                    {
                        if (bX)
                        {
                            m_stMainScrolAreaAve.pfStart.X = fTar;
                        }
                        else
                        {
                            m_stMainScrolAreaAve.pfStart.Y = fTar;
                        }
                    }
                    else
                    {
                        if (bX)
                        {
                            m_stMainScrolAreaAve.pfLast.X = fTar;
                        }
                        else
                        {
                            m_stMainScrolAreaAve.pfLast.Y = fTar;
                        }
                    }
                    break;
                case emPlotMode.Subtract:
                    if (bStart)
                    {
                        if (bX)
                        {
                            m_stMainScrolAreaSub.pfStart.X = fTar;
                        }
                        else
                        {
                            m_stMainScrolAreaSub.pfStart.Y = fTar;
                        }
                    }
                    else
                    {
                        if (bX)
                        {
                            m_stMainScrolAreaSub.pfLast.X = fTar;
                        }
                        else
                        {
                            m_stMainScrolAreaSub.pfLast.Y = fTar;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Get Excerpt Value
        /// </summary>
        /// <returns></returns>
        public double GetExcerptValue(emPlotMode emMode)
        {
            // Returns the picked X value kept for the mode, or 0 for any mode other than Average
            // or Subtract.
            double dRet = 0;
            switch (emMode)
            {
                case emPlotMode.Average:
                    dRet = m_dPlotAveExcerpt;
                    break;
                case emPlotMode.Subtract:
                    dRet = m_dPlotSubExcerpt;
                    break;
            }
            return dRet;
        }
        /// <summary>
        /// Set Excerpt Value
        /// </summary>
        /// <param name="dValue"></param>
        public void SetExcerptValue(emPlotMode emMode, double dValue)
        {
            // Writes the picked value for the mode; other modes are ignored.
            switch (emMode)
            {
                case emPlotMode.Average:
                    m_dPlotAveExcerpt = dValue;
                    break;
                case emPlotMode.Subtract:
                    m_dPlotSubExcerpt = dValue;
                    break;
            }
        }
        /// <summary>
        /// Check Excerpt Value Mode
        /// </summary>
        /// <returns></returns>
        public bool CheckExcerptValueMode(emPlotMode emMode)
        {
            bool bRet = false;
            switch (emMode)
            {
                case emPlotMode.Average:
                    // Only a positive value counts as set, so 0 or a negative pick is treated as
                    // no pick.
                    if (m_dPlotAveExcerpt > 0)
                    {
                        bRet = true;
                    }
                    break;
                case emPlotMode.Subtract:
                    if (m_dPlotSubExcerpt > 0)
                    {
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }
        /// <summary>
        /// Check Excerpt Value Type
        /// </summary>
        /// <returns></returns>
        public bool CheckExcerptValueType(emPlotType emType)
        {
            bool bRet = false;

            // Maps a plot type to the mode whose pick value applies. ImgAverage uses the Average
            // pick; DatAverage and MgdAverage use the Subtract pick. Any other type, including
            // Subtract, returns false, so those files are never added to the excerpt data.
            switch (emType)
            {
                case emPlotType.ImgAverage:
                    if (m_dPlotAveExcerpt > 0)
                    {
                        bRet = true;
                    }
                    break;
                case emPlotType.DatAverage:
                case emPlotType.MgdAverage:
                    if (m_dPlotSubExcerpt > 0)
                    {
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }
        /// <summary>
        /// Get Plot Area Size
        /// </summary>
        private void GetPlotAreaSize()
        {
            System.Windows.Forms.DataVisualization.Charting.Axis axisX = this.chtMain.ChartAreas[0].AxisX;
            System.Windows.Forms.DataVisualization.Charting.Axis axisY = this.chtMain.ChartAreas[0].AxisY;
            double dStartPosX = 0;
            double dLastPosX = 0;
            double dStartPosY = 0;
            double dLastPosY = 0;
            try
            {
                // Converts the full data range in MAIN_ALL_VAL_X/Y to pixel positions on the main
                // chart's first area.
                dStartPosX = axisX.ValueToPixelPosition(MAIN_ALL_VAL_X.Min);
                dLastPosX = axisX.ValueToPixelPosition(MAIN_ALL_VAL_X.Max);
                dStartPosY = axisY.ValueToPixelPosition(MAIN_ALL_VAL_Y.Min);
                dLastPosY = axisY.ValueToPixelPosition(MAIN_ALL_VAL_Y.Max);

                MAIN_PLT_AREA_PX_ST.X = (float)dStartPosX;
                MAIN_PLT_AREA_PX_LT.X = (float)dLastPosX;
                // The pair is stored in order, so ST always holds the smaller pixel coordinate. On
                // the Y axis the maximum value usually maps to the smaller pixel, so this swap is
                // what usually applies there.
                if (dStartPosX > dLastPosX)
                {
                    MAIN_PLT_AREA_PX_ST.X = (float)dLastPosX;
                    MAIN_PLT_AREA_PX_LT.X = (float)dStartPosX;
                }

                MAIN_PLT_AREA_PX_ST.Y = (float)dStartPosY;
                MAIN_PLT_AREA_PX_LT.Y = (float)dLastPosY;
                if (dStartPosY > dLastPosY)
                {
                    MAIN_PLT_AREA_PX_ST.Y = (float)dLastPosY;
                    MAIN_PLT_AREA_PX_LT.Y = (float)dStartPosY;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Get Plot Ex Area Size
        /// </summary>
        private void GetPlotExAreaSize()
        {
            System.Windows.Forms.DataVisualization.Charting.Axis axisX = this.chtExcerpt.ChartAreas[0].AxisX;
            System.Windows.Forms.DataVisualization.Charting.Axis axisY = this.chtExcerpt.ChartAreas[0].AxisY;
            // Unlike the main chart, the excerpt area uses the axes' current Minimum and Maximum,
            // not a stored data range.
            double dStartPosX = axisX.Minimum;
            double dStartPosY = axisY.Minimum;
            double dLastPosX = axisX.Maximum;
            double dLastPosY = axisY.Maximum;

            // The limits are checked with checkDoubleValueEnable before conversion; if the check
            // fails, the EXCERPT_PLT_AREA fields keep their previous values.
            if (!(CLS_COMMON.checkDoubleValueEnable(dStartPosX) && CLS_COMMON.checkDoubleValueEnable(dLastPosX) && CLS_COMMON.checkDoubleValueEnable(dStartPosY)) || !CLS_COMMON.checkDoubleValueEnable(dLastPosY))
            {
                return;
            }

            dStartPosX = axisX.ValueToPixelPosition(dStartPosX);
            dLastPosX = axisX.ValueToPixelPosition(dLastPosX);
            dStartPosY = axisY.ValueToPixelPosition(dStartPosY);
            dLastPosY = axisY.ValueToPixelPosition(dLastPosY);

            EXCERPT_PLT_AREA_PX_ST.X = (float)dStartPosX;
            EXCERPT_PLT_AREA_PX_LT.X = (float)dLastPosX;
            // The ordering matches GetPlotAreaSize: ST holds the smaller pixel coordinate on each
            // axis.
            if (dStartPosX > dLastPosX)
            {
                EXCERPT_PLT_AREA_PX_ST.X = (float)dLastPosX;
                EXCERPT_PLT_AREA_PX_LT.X = (float)dStartPosX;
            }

            EXCERPT_PLT_AREA_PX_ST.Y = (float)dStartPosY;
            EXCERPT_PLT_AREA_PX_LT.Y = (float)dLastPosY;
            if (dStartPosY > dLastPosY)
            {
                EXCERPT_PLT_AREA_PX_ST.Y = (float)dLastPosY;
                EXCERPT_PLT_AREA_PX_LT.Y = (float)dStartPosY;
            }
        }
        /// <summary>
        /// Get Plot Color
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public Color GetPlotColor(int idx)
        {
            Color cRet = Color.Empty;
            // -1 means no colour and yields Color.Empty. Other indexes wrap around the colour
            // table: with 10 table entries, index 13 uses entry 3.
            if (idx != -1)
            {
                CLS_COLORINFO cInfo = CLS_COLORTABLE.getColorInfo(idx % CLS_COLORTABLE.m_arrColorIndex.Length);
                cRet = Color.FromArgb(cInfo.Alpha, cInfo.R, cInfo.G, cInfo.B);
            }
            return cRet;
        }
        /// <summary>
        /// Get Plot Color Idx
        /// </summary>
        /// <returns></returns>
        public int GetPlotColorIdx()
        {
            // Returns the first colour index in the table that no main entry uses; -1 when the
            // current mode has no main data.
            int color = 0;
            int match = 0;
            int emp = 0;

            clsPlot mainPlotData = GetMainPlotDataMode(m_emPlotMode);
            if (mainPlotData == null)
            {
                return -1;
            }

            for (int lpColor = 0; lpColor < CLS_COLORTABLE.m_arrColorIndex.Length; lpColor++)
            {
                match = 0;
                // match counts entries checked before one with colour lpColor is found. Reaching
                // Params.Length means the colour is free. For entries with colours 0, 1 and 3,
                // index 2 is returned; with no entries at all, index 0 is returned.
                for (int lpData = 0; lpData < mainPlotData.Params.Length; lpData++)
                {
                    if (lpColor.Equals(mainPlotData.Params[lpData].Color))
                    {
                        break;
                    }
                    match++;
                }
                if (match >= mainPlotData.Params.Length)
                {
                    color = lpColor;
                    break;
                }
                // emp counts table colours that were already in use.
                emp++;
            }
            // When every colour is taken and more than PLOT_MAX were checked, the first entry's
            // colour is reused. If every colour is taken otherwise, color stays 0.
            if (emp > PLOT_MAX)
            {
                color = mainPlotData.Params[0].Color;
            }
            return color;
        }
        /// <summary>
        /// Draw Sample Line
        /// </summary>
        /// <param name="color"></param>
        private void DrawSampleLine(int color)
        {
            Color c = Color.Empty;

            // An index of -1 gives Color.Empty, whose ARGB is all zero, so the swatch is filled
            // fully transparent.
            c = GetPlotColor(color);

            // The bitmap matches the picture box size at call time, so the swatch must be redrawn
            // after the box is resized.
            Bitmap bmp = new Bitmap(this.pbxColorLine.Width, this.pbxColorLine.Height);

            using (Graphics gg = Graphics.FromImage(bmp))
            {
                SolidBrush b = new SolidBrush(c);

                gg.FillRectangle(b, 0, 0, this.pbxColorLine.Width, this.pbxColorLine.Height);
                b.Dispose();
                b = null;
            }
            // The previous image is disposed before the new one is assigned, so repeated
            // selections do not keep old bitmaps alive.
            if (this.pbxColorLine.Image != null)
            {
                this.pbxColorLine.Image.Dispose();
                this.pbxColorLine.Image = null;
            }
            this.pbxColorLine.Image = bmp;
        }
        /// <summary>
        /// Draw Scale Ex Area
        /// </summary>
        /// <param name="reset"></param>
        private void DrawScaleExArea(bool reset = false)
        {
            // reset=true restores the excerpt chart's full zoom; otherwise the current scale
            // settings are applied to it.
            if (reset)
            {
                SetChartExZoomReset();
            }
            else
            {
                SetScaleExArea();
            }
        }
        /// <summary>
        /// Set Average Setting
        /// </summary>
        /// <param name="stParam"></param>
        public void SetAverageSetting(stAverageParametor stParam, bool bDef = false)
        {
            // Every label starts as DEF_STR; with bDef true they keep that value, which clears the
            // displayed settings.
            string sWavelength = DEF_STR;
            string sDistance = DEF_STR;
            string sCenter = DEF_STR;
            string sTilts = DEF_STR;
            string sDet = DEF_STR;
            string sDetModel = DEF_STR;
            if (sDet.Length == 0)
            {
                sDet = DEF_STR;
            }
            if (sDetModel.Length == 0)
            {
                sDetModel = DEF_STR;
            }

            if (!bDef)
            {
                sDet = stParam.sDetectorName;
                sDetModel = stParam.sDetectorModel;
                // Numbers are formatted with getFormatToString and given fixed unit suffixes: [A]
                // for wavelength, [mm] for distance, [px] for centre and [degree] for tilts.
                sWavelength = stParam.dWavelength.ToString(CLS_COMMON.getFormatToString(5)) + " [A]";
                sDistance = stParam.dDistance.ToString(CLS_COMMON.getFormatToString(5)) + " [mm]";
                sCenter = "X=" + stParam.pfCenter.X.ToString(CLS_COMMON.getFormatToString(5)) + ", Y=" + stParam.pfCenter.Y.ToString(CLS_COMMON.getFormatToString(5)) + " [px]";
                sTilts = "H=" + stParam.dHorizontal.ToString(CLS_COMMON.getFormatToString(5)) + ", V=" + stParam.dVertical.ToString(CLS_COMMON.getFormatToString(5)) + " [degree]";
            }

            this.lblDetectorName.Text = sDet;
            this.lblDetectorModel.Text = sDetModel;
            this.lblWavelength.Text = sWavelength;
            this.lblDistance.Text = sDistance;
            this.lblCenter.Text = sCenter;
            this.lblTilts.Text = sTilts;
        }
        /// <summary>
        /// Set Plot Param
        /// </summary>
        /// <param name="param"></param>
        private void SetPlotParam(clsPlotParam param)
        {
            string strFormat = "";
            double dVal = 0;
            bool bInc = true;

            // Fills the detail panel for the selected file from its parameters; the values are
            // shown as read, except where formatted below.
            this.lblSet2col.Text = param.Col2nd;
            this.lblSetCenter.Text = "X=" + param.CenterX + "  Y=" + param.CenterY;
            this.lblSetDate.Text = param.Date;
            this.lblSetDistance.Text = param.Distance + " [mm]";
            this.lblSetFile.Text = GetParamFile1Low(param.Files, -1);
            this.lblSetTilts.Text = "H=" + param.Horizontal + "  V=" + param.Vertical;
            this.lblSetWL.Text = param.Wavelength + " [A]";
            // Long file paths are shortened by getStrCharacterLimit to a length that differs for
            // each label.
            lbl_SetText(this.lblCellFile, CLS_COMMON.getStrCharacterLimit(param.CellFile, 81));
            lbl_SetText(this.lblBackFile, CLS_COMMON.getStrCharacterLimit(param.BackgroundFile, 74));
            lbl_SetText(this.lblSmpFile, CLS_COMMON.getStrCharacterLimit(param.SampleFile, 78));

            // The multipliers and concentration share one format string, taken from
            // getFormatToString(3).
            strFormat = CLS_COMMON.getFormatToString(3);
            lbl_SetDouble(this.lblCellMulti, param.CellMulti, strFormat, false);
            lbl_SetDouble(this.lblBackMulti, param.BackgroundMulti, strFormat, false);
            lbl_SetDouble(this.lblSmpConc, param.SampleConc, strFormat, false);
            lbl_SetDouble(this.lblSmpMulti, param.SampleMulti, strFormat, false);

            strFormat = "";
            dVal = 0;
            bInc = true;
            // With PsvFlg unset, lblPsv gets 0 with an empty format and bInc true. That same bInc
            // is then passed for the conversion factor label, so the PSV flag also affects how the
            // conversion factor is shown.
            if (param.PsvFlg)
            {
                strFormat = CLS_COMMON.getFormatToString(3);
                dVal = param.Psv;
                bInc = false;
            }
            lbl_SetDouble(this.lblPsv, dVal, strFormat, bInc);
            lbl_SetDouble(this.lblPhi, param.Phi, CLS_COMMON.getFormatToString(5), false);
            lbl_SetDouble(this.lblConversionFactor, param.ConversionFactor, CLS_COMMON.getFormatToString(7), bInc);

            this.lblFileNum.Text = CLS_COMMON.getFileNumStr(param.Files.Length);
            this.lblFileName.Text = param.FileName;

            string strFiles = "";
            // Shows the first source file, shortened. When there are more, a second line reports
            // how many others were added, padded with spaces to 110 characters.
            if (param.Files.Length != 0)
            {
                strFiles = " - " + param.Files[0];
                strFiles = CLS_COMMON.getStrCharacterLimit(strFiles, 88);
                if (param.Files.Length > 1)
                {
                    string strAddc = " ... " + CLS_COMMON.getFileNumStr(param.Files.Length - 1) + " in the addition.";
                    strFiles += "\r\n";
                    strFiles += CLS_COMMON.getDisitNumPadding(strAddc, " ", 110);
                }
            }
            this.lblAveFiles.Text = strFiles;

            // Shows the entry's colour swatch next to the details.
            DrawSampleLine(param.Color);
            this.pbxColorLine.Visible = true;

            // All detail panels are hidden first, then at most one is shown to match the plot
            // type. Other types show none of them, including pnlHidden.
            this.pnlSubtract.Visible = false;
            this.pnlDatAve.Visible = false;
            this.pnlHidden.Visible = false;
            if (param.PlotType.Equals(emPlotType.Subtract))
            {
                this.pnlSubtract.Visible = true;
            }
            else if (param.PlotType.Equals(emPlotType.DatAverage))
            {
                this.pnlDatAve.Visible = true;
            }
        }
        /// <summary>
        /// Add Main Plot Data
        /// </summary>
        /// <param name="param"></param>
        private void AddMainPlotData(clsPlotParam param)
        {
            // The collection is chosen by the parameter's own plot type, not by the current mode.
            clsPlot mainPlotData = GetMainPlotDataType(param.PlotType);
            if (mainPlotData == null)
            {
                return;
            }
            if (mainPlotData.Params.Length != 0)
            {
                // Any existing entry with the same FileName is removed first, so reloading a file
                // replaces it. The loop runs backwards so a removal does not shift entries not yet
                // checked.
                for (int x = mainPlotData.Params.Length - 1; x >= 0; x--)
                {
                    if (param.FileName.Equals(mainPlotData.Params[x].FileName))
                    {
                        DeleteMainPlotDataType(x, param.PlotType);
                    }
                }
            }
            // The new entry is appended at the end, which makes index 0 the oldest entry for the
            // PLOT_MAX cap in SetPlotDataParam.
            mainPlotData.AddParam(param);
        }
        /// <summary>
        /// Add Excerpt Plot Data
        /// </summary>
        /// <param name="paramEx"></param>
        private void AddExcerptPlotData(clsPlotExParam paramEx, emPlotMode emMode)
        {
            clsPlotEx excerptData = GetExcerptPlotDataMode(emMode);
            if (excerptData == null)
            {
                return;
            }

            // Same replace-by-file-name rule as AddMainPlotData, using sFileName and a backward
            // loop.
            if (excerptData.arrParam.Count > 0)
            {
                for (int x = excerptData.arrParam.Count - 1; x >= 0; x--)
                {
                    if (paramEx.sFileName.Equals(excerptData.arrParam[x].sFileName))
                    {
                        DeleteExcerptPlotDataMode(x, emMode);
                    }
                }
            }

            excerptData.arrParam.Add(paramEx);
            // The Y range is recomputed after every add, so dMaxY and dMinY cover the new value.
            SetExcerptPlotDataMaxMin(ref excerptData);
        }
        /// <summary>
        /// Delete Main Plot Data Mode
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="emMode"></param>
        private void DeleteMainPlotDataMode(int idx, emPlotMode emMode)
        {
            DeleteMainPlotData(idx, emMode);
        }
        /// <summary>
        /// Delete Main Plot Data Type
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="emType"></param>
        private void DeleteMainPlotDataType(int idx, emPlotType emType)
        {
            // emMode starts at None in case GetMainPlotModeToType does not set it for the given
            // type.
            emPlotMode emMode = emPlotMode.None;
            GetMainPlotModeToType(emType, ref emMode);

            DeleteMainPlotData(idx, emMode);
        }
        /// <summary>
        /// Delete Main Plot Data
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="emMode"></param>
        private void DeleteMainPlotData(int idx, emPlotMode emMode)
        {
            clsPlot mainPlotData = GetMainPlotDataMode(emMode);
            if (mainPlotData == null)
            {
                return;
            }

            if (mainPlotData.Params.Length == 0)
            {
                return;
            }
            // An index past the end is ignored; negative indexes are not checked, so callers must
            // pass idx >= 0.
            if (idx >= (mainPlotData.Params.Length))
            {
                return;
            }

            mainPlotData.RemoveParam(idx);
        }
        /// <summary>
        /// Delete Excerpt Plot Data Type
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="emType"></param>
        private void DeleteExcerptPlotDataType(int idx, emPlotType emType)
        {
            // The collection is looked up by plot type, whereas DeleteExcerptPlotDataMode looks it
            // up by mode; both then share DeleteExcerptPlotData.
            clsPlotEx excerptData = GetExcerptPlotDataType(emType);
            if (excerptData == null)
            {
                return;
            }

            DeleteExcerptPlotData(idx, excerptData);
        }
        /// <summary>
        /// Delete Excerpt Plot Data Mode
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="emMode"></param>
        private void DeleteExcerptPlotDataMode(int idx, emPlotMode emMode)
        {
            clsPlotEx excerptData = GetExcerptPlotDataMode(emMode);
            if (excerptData == null)
            {
                return;
            }

            DeleteExcerptPlotData(idx, excerptData);
        }
        /// <summary>
        /// Delete Excerpt Plot Data
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="cPlotEx"></param>
        private void DeleteExcerptPlotData(int idx, clsPlotEx cPlotEx)
        {
            if (cPlotEx == null)
            {
                return;
            }
            // An index past the end is ignored; a negative index would reach RemoveAt and throw.
            if (idx >= (cPlotEx.arrParam.Count))
            {
                return;
            }
            cPlotEx.arrParam.RemoveAt(idx);
            // Removing an entry can change the Y range, so it is recomputed straight away.
            SetExcerptPlotDataMaxMin(ref cPlotEx);
        }
        /// <summary>
        /// Set Excerpt Plot Data Max Min
        /// </summary>
        /// <param name="retPlotEx"></param>
        private void SetExcerptPlotDataMaxMin(ref clsPlotEx retPlotEx)
        {
            // dMax starts at the lowest double, and dMin starts at PLOT_SCALE_MAX, so a Col2 above
            // PLOT_SCALE_MAX never becomes the minimum.
            double dMax = double.MinValue;
            double dMin = PLOT_SCALE_MAX;

            if (retPlotEx == null)
            {
                return;
            }
            // The count uses the current mode's excerpt collection, which may not be the one
            // passed in. With zero checked entries, dMaxY and dMinY keep their old values. A count
            // of -1 does not stop the scan.
            int iFlg = CheckExcerptPlotFlg(m_emPlotMode);
            if (iFlg == 0)
            {
                return;
            }

            // Only plotted entries count. For Col2 values 3.5, 1.2 and 7.0 with the second
            // unchecked, dMaxY becomes 7.0 and dMinY becomes 3.5.
            for (int lp = 0; lp < retPlotEx.arrParam.Count; lp++)
            {
                if (retPlotEx.arrParam[lp].bPlot)
                {
                    if (dMax < retPlotEx.arrParam[lp].cData.Col2)
                    {
                        dMax = retPlotEx.arrParam[lp].cData.Col2;
                    }
                    if (dMin > retPlotEx.arrParam[lp].cData.Col2)
                    {
                        dMin = retPlotEx.arrParam[lp].cData.Col2;
                    }
                }
            }
            // With no plotted entries in this collection, these become double.MinValue and
            // PLOT_SCALE_MAX.
            retPlotEx.dMaxY = dMax;
            retPlotEx.dMinY = dMin;
        }
        /// <summary>
        /// Set Plot Data Param
        /// </summary>
        /// <param name="arrParam"></param>
        public void SetPlotDataParam(clsPlotParam[] arrParam)
        {
            for (int index = 0; index < arrParam.Length; index++)
            {
                // The main collection is found from both the current mode and the entry's plot
                // type; entries with no matching collection are skipped.
                clsPlot mainPlotData = GetMainPlotDataModeType(m_emPlotMode, arrParam[index].PlotType);
                if (mainPlotData == null)
                {
                    continue;
                }

                // Set Info
                if (!mainPlotData.CheckPlotParam(arrParam[index].Col1st))
                {
                    // A collection still holding DEF_STR as its first column takes the header
                    // fields of the first entry it cannot yet accept, and its existing entries are
                    // cleared.
                    if (mainPlotData.Col1st.Equals(DEF_STR))
                    {
                        mainPlotData.Col1st = arrParam[index].Col1st;
                        mainPlotData.Col2nd = arrParam[index].Col2nd;
                        mainPlotData.CenterX = arrParam[index].CenterX;
                        mainPlotData.CenterY = arrParam[index].CenterY;
                        mainPlotData.Wavelength = arrParam[index].Wavelength;
                        mainPlotData.Distance = arrParam[index].Distance;
                        mainPlotData.Horizontal = arrParam[index].Horizontal;
                        mainPlotData.Vertical = arrParam[index].Vertical;
                        // Clearing here keeps the collection from holding entries of different
                        // first-column types.
                        mainPlotData.ClearParam();
                    }
                }


                // Main Data
                if (mainPlotData.CheckPlotParam(arrParam[index].Col1st))
                {
                    // Add Main Data
                    if (mainPlotData.Params.Length >= PLOT_MAX)
                    {
                        // At PLOT_MAX entries the oldest (index 0) is removed before adding, so
                        // the count stays at PLOT_MAX. If AddMainPlotData also removes an entry
                        // with the same file name, the count ends one below that.
                        DeleteMainPlotDataType(0, arrParam[index].PlotType);
                    }
                    AddMainPlotData(arrParam[index]);

                    // Add Excerpt Data
                    if (CheckExcerptValueType(arrParam[index].PlotType))
                    {
                        clsPlotEx excerptData = GetExcerptPlotDataType(arrParam[index].PlotType);
                        // Records the first column name that GetOutputHeaderLine later writes as
                        // the output type.
                        excerptData.s1stCol = arrParam[index].Col1st;

                        clsPlotExParam exParam = MakeExcertPlotDataParam(arrParam[index]);
                        // Applies the same oldest-first PLOT_MAX cap to the excerpt list as to the
                        // main list.
                        if (excerptData.arrParam.Count >= PLOT_MAX)
                        {
                            DeleteExcerptPlotDataType(0, arrParam[index].PlotType);
                        }
                        // The entry is added to the excerpt collection of the current mode, while
                        // the cap above was applied to the collection found by plot type.
                        AddExcerptPlotData(exParam, m_emPlotMode);
                    }
                }
            }
        }

    }
}
