/*
 * Handles the main form's buttons, menus and timers, and the helpers behind them. User input
 * becomes a point value and a zero-based file index range, which then drive the redraw, the output
 * dialog and a 3D plot built from the loaded plot data and passed to the Python side. Commands
 * from the debug panel or the remote trace event reach ReceiveCommand. The draw timer polls the
 * monitor folder and starts plot preparation. Several steps share the range fields, the log-scale
 * flags and the m_bTrace and m_bAction flags, which keep the timer from working during a trace or
 * a running tick.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using clsImgAggrPrj;
using RemoteTrance;
using RemoteTranceObject;


namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        /// <summary>
        /// Writes a timestamped entry to the log box. A CRLF is appended only when the text has
        /// none anywhere, so a multi-line message keeps its own line breaks.
        /// </summary>
        private void txtLog_SetLog(string sLog)
        {
            string sDatetime = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff");

            if (sLog.IndexOf("\r\n") < 0)
            {
                sLog += "\r\n";
            }

            // The new entry goes in front of the existing text, so the log reads newest first.
            StringBuilder oSb = new StringBuilder(string.Format("{0} {1}", sDatetime, sLog));
            oSb.Append(txtLog.Text);
            txtLog.Text = oSb.ToString();
        }

        /// <summary>
        /// Does the same as txtLog_SetLog but writes to the debug box, building the string by
        /// concatenation.
        /// </summary>
        private void txtDebug_SetLog(string sLog)
        {
            string sDatetime = "";
            sDatetime = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff");

            if (sLog.IndexOf("\r\n") < 0)
            {
                sLog += "\r\n";
            }

            txtDebug.Text = sDatetime + " " + sLog + txtDebug.Text;
        }

        private void btnSetCondition_Click(object sender, EventArgs e)
        {
            double dPoint = (double)ntbPoint.Value;

            // Only exactly zero is refused here; any other value is stored as both the current
            // point and the entry point.
            if (dPoint == 0)
            {
                clsCommonUtil.showMsg("Please enter a value greater than 0.");
                return;
            }

            pnlAction_SetVisible(true, "Drawing ...");
            LockControl(true);

            m_dPoint = dPoint;
            m_dEntryPoint = dPoint;

            // Builds a zero-based, inclusive file index range. In display-all mode it starts at 0
            // and spans m_iMainPlotMax entries, cut to the plot count when fewer are loaded; with
            // a max of 100 and 40 plots, iLast goes from 99 to 39.
            int iFrom = 0;
            int iLast = 0;
            if (rdbDisplayAll.Checked)
            {
                iFrom = 0;
                iLast = iFrom + m_iMainPlotMax - 1;
                if (_cThread != null)
                {
                    if (_cThread.PlotCount > 0 && _cThread.PlotCount < iLast)
                    {
                        iLast = _cThread.PlotCount - 1;
                    }
                }
            }
            else if (rdbDisplayRange.Checked)
            {
                // The range boxes are one-based, so each nonzero value is lowered by one.
                iFrom = (int)nudDisplayStart.Value;
                iLast = (int)nudDisplayLast.Value;

                if (iFrom > 0)
                {
                    iFrom--;
                }
                // A last value of 0 means open-ended: the range spans m_iMainPlotMax entries from
                // the start. It is cut to the final plot only when the start lies inside the
                // loaded plots. With start 11, last 0, max 100 and 50 plots, iFrom is 10 and iLast
                // goes from 109 to 49.
                if (iLast == 0)
                {
                    iLast = iFrom + m_iMainPlotMax - 1;
                    if (_cThread != null)
                    {
                        if (_cThread.PlotCount > 0 && iLast > _cThread.PlotCount)
                        {
                            if (iFrom < _cThread.PlotCount)
                            {
                                iLast = _cThread.PlotCount - 1;
                            }
                        }
                    }
                }
                else if (iLast > 0)
                {
                    iLast--;
                }
            }

            // Set3dData and Plot3d read this range later to limit the files that are plotted.
            m_stMainLimitRangeIndex = new stIntRange(iFrom, iLast);
            SetShowRangeIndex(iFrom);

            // 再描画
            dgvFileList.RowEnter -= dgvFileList_RowEnter;
            SetPointData();
            SetData();
            dgvFileList.RowEnter += dgvFileList_RowEnter;

            LockControl(false);
            pnlAction_SetVisible(false, "");

            string sLog = "";
            sLog = "SetPoint --> ";
            sLog += "Pt=" + m_dPoint.ToString() + ", ";
            // The logged file count is the number of loaded plot data entries.
            sLog += "File=" + _cThread.PlotDatas.Length.ToString() + "\r\n";
            txtLog_SetLog(sLog);
        }

        //寄稿保存(選択結果含む)
        private void btnOutput_Click(object sender, EventArgs e)
        {
            if (_cThread.PlotDatas.Length == 0)
            {
                clsCommonUtil.showMsg("No data.");
                return;
            }

            // Point pick data options are enabled in the dialog only when point data exists.
            bool bEnableSetData = false;
            if (m_cPointData.arrData.Length != 0)
            {
                bEnableSetData = true;
            }



            fmOutputDialog oOutput = new fmOutputDialog(bEnableSetData);
            DialogResult emResult = oOutput.ShowDialog();

            int iSelectItem = 0;
            if (emResult.Equals(DialogResult.OK))
            {
                // The selection is read before the dialog is disposed; a result other than OK ends
                // the handler after disposal.
                iSelectItem = oOutput.OutputItem;
            }
            oOutput.Dispose();
            oOutput = null;

            if (!emResult.Equals(DialogResult.OK))
            {
                return;
            }

            string sFilePath = "";
            string sMsg = "";
            // OutputItem is a bit mask: 1 writes all data, 2 point pick data and 4 the point pick
            // image. Each set bit runs in that order, and all of them share sFilePath by ref. A
            // value of 5, for example, runs the first and third outputs.
            if ((iSelectItem & 1) > 0)
            {
                // A line for an output is added to the summary message only when its call returns
                // false.
                if (!OutputAllData(ref sFilePath))
                {
                    sMsg += string.Format("All data: {0}\r\n", sFilePath);
                }
            }

            if ((iSelectItem & 2) > 0)
            {
                if (!OutputPointPickData(ref sFilePath))
                {
                    sMsg += string.Format("Point pick data: {0}\r\n", sFilePath);
                }
            }

            if ((iSelectItem & 4) > 0)
            {
                if (!OutputPointPickImage(ref sFilePath))
                {
                    sMsg += string.Format("Point pick image: {0}\r\n", sFilePath);
                }
            }

            clsCommonUtil.showMsg(string.Format("All complate.\r\n\r\n{0}", sMsg));
            SetStatusDone();
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            // The update bracket holds repainting while the form width changes in form_ShowLog.
            clsGuiUtil.BeginUpdate(this);

            m_bLogShow = !m_bLogShow;
            form_ShowLog();

            clsGuiUtil.EndUpdate(this);
        }

        private void btnLogClear_Click(object sender, EventArgs e)
        {
            txtLog.Text = "";
        }

        /// <summary>
        /// Fills the Python side with one row of values per file, X axis labels and the file Ids as
        /// Y labels. It uses the X range and log flags that Plot3d sets from its dialog.
        /// </summary>
        private void Set3dData()
        {
            if (_cThread.PlotDatas.Length != 0)
            {
                emDataMode emColumnX = emDataMode.Col1;
                emDataMode emColumnY = emDataMode.Col2;
                if (m_bLogY)
                {
                    emColumnY = emDataMode.LogCol2;
                }



                int iPlotSize = 0;

                // When a bound of m_cMainXRange is not a usable value, the search uses the extreme
                // double, so the whole X span of each file is taken.
                double dMaxQ = double.MaxValue;
                double dMinQ = double.MinValue;

                if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
                {
                    dMinQ = m_cMainXRange.Min;
                }
                if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
                {
                    dMaxQ = m_cMainXRange.Max;
                }

                // File indexes run from the shown range's Min up to, but not including, iMaxIndex.
                // The end is capped by the file count and, when a limit is set, by the limit's Max
                // plus one. With a shown range of 0 to 9, a limit max of 4 and 20 files, files 0
                // to 4 are used.
                int iMinIndex = m_stShowMainRange.Min;
                int iMaxIndex = m_stShowMainRange.Max + 1; // 一個足りないと思われるので追加
                if (iMaxIndex >= _cThread.PlotDatas.Length)
                {
                    iMaxIndex = _cThread.PlotDatas.Length;
                }

                if (m_stMainLimitRangeIndex.Max > 0)
                {
                    if (iMaxIndex > m_stMainLimitRangeIndex.Max + 1)
                    {
                        iMaxIndex = m_stMainLimitRangeIndex.Max + 1;
                    }
                }

                // When the start is not below the end, only the single file just before iMaxIndex
                // is plotted, and the shown channel index moves to iMaxIndex. With a start of 12
                // and an end of 10, file 9 is used.
                if (iMinIndex >= iMaxIndex)
                {
                    m_iShowMainChIndex = iMaxIndex;
                    iMinIndex = iMaxIndex - 1;
                }

                List<int> arrLabelValuesY = new List<int>();
                // ResetData runs once, before the loop that passes each file's row to SetData.
                _cPython.ResetData();

                int iXMinIndex = 0;
                int iXMaxIndex = 0;
                List<float> arrLabelValuesX = new List<float>();
                List<float> arrValue = new List<float>();
                for (int i = iMinIndex; i < iMaxIndex; i++)
                {
                    // X Range
                    iXMinIndex = GetIndexApproxQ(dMinQ, _cThread.PlotDatas[i].arrData);
                    iXMaxIndex = GetIndexApproxQ(dMaxQ, _cThread.PlotDatas[i].arrData);
                    // A negative index from GetIndexApproxQ falls back to the first or the last
                    // sample of that file.
                    if (iXMinIndex < 0)
                    {
                        iXMinIndex = 0;
                    }
                    if (iXMaxIndex < 0)
                    {
                        iXMaxIndex = _cThread.PlotDatas[i].arrData.Length - 1;
                    }
                    arrLabelValuesX.Clear();
                    arrValue.Clear();

                    // Get Value
                    iPlotSize = _cThread.PlotDatas[i].GetPlotData(emColumnY, iXMinIndex, iXMaxIndex, 5, ref arrValue);
                    _cThread.PlotDatas[i].GetPlotData(emColumnX, iXMinIndex, iXMaxIndex, 5, ref arrLabelValuesX);

                    float[] arrSetValue = arrValue.ToArray();
                    _cPython.SetData(arrSetValue);

                    arrLabelValuesY.Add(_cThread.PlotDatas[i].Id);
                }

                // Builds iPlotSize labels from the first and last X value of the last file read.
                float[] arrLabelX = GetLabelFloatValueEquality((float)arrLabelValuesX[0], (float)arrLabelValuesX[arrLabelValuesX.Count - 1], iPlotSize);
                // In log-X mode each label becomes its Log10. A zero label gives negative infinity
                // and a negative one gives NaN.
                if (m_bLogX)
                {
                    float[] arrTempLabelX = new float[arrLabelX.Length];
                    Array.Copy(arrLabelX, arrTempLabelX, arrLabelX.Length);
                    for (int i = 0; i < arrLabelX.Length; i++)
                    {
                        double tempX = arrTempLabelX[i];
                        tempX = Math.Log10(tempX);

                        arrLabelX[i] = (float)tempX;
                    }
                }
                _cPython.SetDataX(arrLabelX);
                _cPython.SetDataY(arrLabelValuesY);
            }
        }

        private bool Plot3d()
        {
            bool bRet = false;
            // Only one plot window can be open at a time, so a new plot is refused while the
            // Python window is shown.
            if (_cPython.DisplayWindow)
            {
                clsCommonUtil.showMsg(string.Format("Close the plot window once."));
                return bRet;
            }

            if (_cThread.PlotDatas.Length != 0)
            {

                bool bEnable = false;
                // Plotting goes ahead when the shown range starts at 0 or starts inside the loaded
                // files.
                if (m_stShowMainRange.Min == 0)
                {
                    bEnable = true;
                }
                else if (m_stShowMainRange.Min > 0 && _cThread.PlotDatas.Length > m_stShowMainRange.Min)
                {
                    bEnable = true;
                }

                if (bEnable)
                {
                    int iIndexMinX = m_stMainLimitRangeIndex.Min;
                    int iIndexMaxX = m_stMainLimitRangeIndex.Max;
                    if (iIndexMinX != 0 || iIndexMaxX != 0)
                    {
                        if (iIndexMinX > 0)
                        {
                            iIndexMinX++;
                        }
                        if (iIndexMaxX > 0)
                        {
                            iIndexMaxX++;
                        }
                    }


                    double dRangeMin = m_cMainXRange.Min;
                    double dRangeMax = m_cMainXRange.Max;

                    // The dialog gets the full X range of all files as its default. The current
                    // range is replaced by the full range only when both of its bounds are
                    // unusable.
                    double dDefaultRangeMin = 0;
                    double dDefaultRangeMax = 0;
                    GetAllRangeX(ref dDefaultRangeMin, ref dDefaultRangeMax);
                    if (!clsCommonUtil.checkDoubleValueEnable(dRangeMin) && !clsCommonUtil.checkDoubleValueEnable(dRangeMax))
                    {
                        GetAllRangeX(ref dRangeMin, ref dRangeMax);
                    }

                    fmPlotSetting oSetting = new fmPlotSetting(new clsDblRange(dDefaultRangeMin, dDefaultRangeMax), dRangeMin, dRangeMax, m_bLogX, m_bLogY);
                    int iMode = 0;
                    string sSavePath = "";
                    string sSavePathTxt = "";
                    DialogResult emDlgRet = oSetting.ShowDialog();
                    // On OK the chosen range and log flags go into the fields that Set3dData
                    // reads, so this step must come before Set3dData. Cancel only updates the
                    // status bar, and any non-OK result returns false.
                    if (emDlgRet.Equals(DialogResult.OK))
                    {
                        m_cMainXRange = new clsDblRange(oSetting.XRangeStart, oSetting.XRangeLast);
                        m_bLogX = oSetting.LogX;
                        m_bLogY = oSetting.LogY;

                        iMode = oSetting.PlotMode;
                        sSavePath = oSetting.ImagePath;
                        sSavePathTxt = oSetting.TextPath;
                    }
                    else if (emDlgRet.Equals(DialogResult.Cancel))
                    {
                        SetStatuslbl("The process was canceled.");
                    }
                    oSetting.Dispose();
                    oSetting = null;


                    if (!emDlgRet.Equals(DialogResult.OK))
                    {
                        return bRet;
                    }


                    SetStatuslbl("Show plot...");
                    Set3dData();

                    // The X axis label comes from the output type and the Y label is "I". Each
                    // label gets a "[log]" suffix when its axis is logarithmic.
                    string sOutputType = GetStrOutputType(m_emOutputType);
                    string sTitle = "Data range";
                    string sLabel2 = "I";
                    if (m_bLogX)
                    {
                        sOutputType += "[log]";
                    }
                    if (m_bLogY)
                    {
                        sLabel2 += "[log]";
                    }

                    // The plot is started with the chosen mode and image path, and true is
                    // returned only on this path.
                    _cPython.BeginPrc_ShowPlot(sOutputType, sTitle, sLabel2, m_bLogY, iMode, sSavePath);
                    bRet = true;
                }
                else
                {
                    clsCommonUtil.showMsg("No data.");
                }
            }
            else
            {
                clsCommonUtil.showMsg("No data.");
            }

            return bRet;
        }

        /// <summary>
        /// Uses the enum value directly as an index into the label table, so the first eight enum
        /// values must stay in this order; a value of 4 gives "d [A]". The value -1 and SLOPE give
        /// an empty label.
        /// </summary>
        private string GetStrOutputType(emOutputType emOutput)
        {
            string sRet = "";
            string[] sGraph = new string[] { "Q [A-1]", "Q [nm-1]", "S [A-1]", "S [nm-1]", "d [A]", "d [nm]", "2Theta [degree]", "r [mm]" };

            if (!emOutput.Equals((emOutputType)(-1)) && !emOutput.Equals(emOutputType.SLOPE))
            {
                sRet = sGraph[(int)emOutput];
            }

            return sRet;
        }

        private void btnAllPlot_Click(object sender, EventArgs e)
        {
            Plot3d();
        }

        private void btnDebugSend_Click(object sender, EventArgs e)
        {
            if (cmbDebugCommand.SelectedIndex < 0)
            {
                return;
            }

            // "Trace Start" is not a command value; it starts the server, and empty name fields
            // fall back to "Process" and "marshal".
            if (cmbDebugCommand.SelectedItem.ToString().Equals("Trace Start"))
            {
                string sServerName = "Process";
                if (m_sProcessName.Length > 0)
                {
                    sServerName = m_sProcessName;
                }

                string sMarshalName = "marshal";
                if (m_sProcessMarshal.Length > 0)
                {
                    sMarshalName = m_sProcessMarshal;
                }

                StartServer(sServerName, sMarshalName);
            }
            else
            {
                // The other entries are enum names, mapped back by text, and -1 means the name is
                // unknown. Only EventTrance sends the point box value and a file list; every other
                // command sends 0 and an empty list.
                emRemoteTraceCommand emCommand = CLS_SERVER.GetCommandToString(cmbDebugCommand.SelectedItem.ToString());

                if (!emCommand.Equals((emRemoteTraceCommand)(-1)))
                {
                    double dPoint = 0;
                    string[] arrData = new string[0];
                    if (emCommand.Equals(emRemoteTraceCommand.EventTrance))
                    {
                        dPoint = (double)ntbDebugPoint.Value;
                        arrData = GetDebugSendFile();
                    }

                    clsFileInfo.clsFileInfoEventArg eArg = new clsFileInfo.clsFileInfoEventArg((int)emCommand, arrData, dPoint);
                    // The debug event goes through the same handler as a remote trace event.
                    clsFileInfo_OnTrance(eArg);
                }
            }
        }

        private void btnSlope_Click(object sender, EventArgs e)
        {
            Console.WriteLine("-->btnSlope_Click");
        }

        private void btnAtentionClose_Click(object sender, EventArgs e)
        {
            Console.WriteLine("-->btnAtentionClose_Click");

            pnlAtention_SetVisible(false, "", null);
            _bNoShowAtention = ckbNoShow.Checked;
        }

        /// <summary>
        /// Traceイベント受信
        /// </summary>
        /// <param name="e"></param>
        private void clsFileInfo_OnTrance(clsFileInfo.clsFileInfoEventArg e)
        {
            // m_bTrace stays true while ReceiveCommand runs, and during that time tmDraw_Tick
            // returns at once.
            m_bTrace = true;
            string sLog = "";
            string sCommand = GetCommandString(e.Command);
            sLog = "OnTrace --> ";
            sLog += "Cmd=" + sCommand + ", ";
            sLog += "Pt=" + e.Point.ToString() + ", ";
            sLog += "File=" + e.FileList.Length.ToString() + "\r\n";
            // remote commands arrive off the UI thread: the log box is written on it
            Invoke(new Action<string>(txtLog_SetLog), sLog);

            ReceiveCommand(e.Command, e.Point, e.FileList);

            m_bTrace = false;
        }

        /// <summary>
        /// The items are the enum names as text, so GetCommandToString can turn a selection back
        /// into a command. "Trace Start" is added last and is matched by its text in
        /// btnDebugSend_Click.
        /// </summary>
        private void cmbDebugCommand_SetItem()
        {
            clsGuiUtil.BeginUpdate(cmbDebugCommand);

            cmbDebugCommand.Items.Clear();
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.ClearFile.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.EventTrance.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.MonitorStart.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.Open.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.Plot.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.ReProcess.ToString());
            cmbDebugCommand.Items.Add(emRemoteTraceCommand.SetOutput.ToString());
            cmbDebugCommand.Items.Add("Trace Start");

            clsGuiUtil.EndUpdate(cmbDebugCommand);
        }

        private void rdbDisplay_ChecedChanged(object sender, EventArgs e)
        {
            pnlDisplayRange.Enabled = rdbDisplayRange.Checked;
        }

        private void ckbGraphSwitch_CheckedChanged(object sender, EventArgs e)
        {
            // The boxes form a bit value: point pick adds 1 and transmittance adds 2, so both
            // checked gives 3. That value is cast to emGraphSwitch and the graph is redrawn.
            int iSwitch = 0;
            if (ckbSwitchPointPick.Checked)
            {
                iSwitch += 1;
            }
            if (ckbSwitchTransmittance.Checked)
            {
                iSwitch += 2;
            }

            m_emGraphSwitch = (emGraphSwitch)iSwitch;

            DrawPointPick();
        }

        private void ckbGraphSwitch_Set(emGraphSwitch emSwitch)
        {
            // The handlers are detached so that setting Checked here neither rewrites the switch
            // value nor redraws.
            ckbSwitchPointPick.CheckedChanged -= ckbGraphSwitch_CheckedChanged;
            ckbSwitchTransmittance.CheckedChanged -= ckbGraphSwitch_CheckedChanged;


            clsGuiUtil.BeginUpdate(pnlGraphSwitch);
            ckbSwitchPointPick.Checked = false;
            ckbSwitchTransmittance.Checked = false;

            // Each box is cleared first, then checked when its flag bit is set in the current
            // switch value.
            if (((int)m_emGraphSwitch & (int)emGraphSwitch.POINTPICK_ONLY) > 0)
            {
                ckbSwitchPointPick.Checked = true;
            }
            if (((int)m_emGraphSwitch & (int)emGraphSwitch.BIO_INFO) > 0)
            {
                ckbSwitchTransmittance.Checked = true;
            }

            clsGuiUtil.EndUpdate(pnlGraphSwitch);

            ckbSwitchPointPick.CheckedChanged += ckbGraphSwitch_CheckedChanged;
            ckbSwitchTransmittance.CheckedChanged += ckbGraphSwitch_CheckedChanged;
        }


        private void form_ShowLog()
        {
            clsGuiUtil.BeginUpdate(this);


            // The base width is 1000, scaled like the controls by the font (the designer's 6x12;
            // other fonts, e.g. under Mono, scale the form). Showing the log adds its width plus a
            // 15-pixel gap, and the action and attention panels are then re-placed.
            int iWidth = (int)(1000 * CurrentAutoScaleDimensions.Width / 6F);
            if (m_bLogShow)
            {
                iWidth += txtLog.Width + 15;

            }

            this.Width = iWidth;

            // The action panel is centred across the form and over the chart's height. The
            // attention panel sits 30 pixels from the right edge and 150 pixels above the bottom.
            pnlAction.Left = (this.Width - pnlAction.Width) / 2;
            pnlAction.Top = pnlChart.Top + (pnlChart.Height - pnlAction.Height) / 2;

            btnLogClear.Enabled = m_bLogShow;

            pnlAtention.Left = this.Width - 30 - pnlAtention.Width;
            pnlAtention.Top = this.Height - 150 - pnlAtention.Height;

            clsGuiUtil.EndUpdate(this);
        }

        private void mnOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnOutput_Click(null, null);
        }

        private void mnOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opening files is blocked while monitoring. After a failed selection a message is
            // shown only when one was returned.
            if (m_bMonitor)
            {
                return;
            }

            string[] arrFile = null;
            string sMsg = "";

            if (clsGuiUtil.selectFileMulti("dat file(*.dat)|*.dat", "", ref arrFile, ref sMsg))
            {
                if (arrFile.Length > 0)
                {
                    SetFileList(arrFile);
                }
            }
            else
            {
                if (sMsg.Length > 0)
                {
                    clsCommonUtil.showMsg(sMsg);
                }
            }
        }

        private void mnCloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnAboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> oCreateList = new List<string>();
            string s = "";
            s = "Created by P. Jones and R. Smith and T. Brown and L. Green";
            oCreateList.Add(s);
            s = "Copyright (C) Analysis Team, Example Institute, 2017 - ";
            oCreateList.Add(s);

            List<string> oReferenceList = new List<string>();
            s = "---------------------------------------------";
            oReferenceList.Add(s);
            s = "PointPickViewer uses the following system";
            oReferenceList.Add(s);
            s = "";
            oReferenceList.Add(s);
            s = "- Python 3.9 (https://www.python.org/)";
            oReferenceList.Add(s);
            s = "   Copyright (C) 2001-2020 Python Software Foundation; All Rights Reserved";
            oReferenceList.Add(s);
            s = "- Python.NET (https://github.com/pythonnet/pythonnet)";
            oReferenceList.Add(s);
            s = "   Copyright (C) 2006-2021 the contributors of the Python.NET project";
            oReferenceList.Add(s);



            fmAbout oAbout = new fmAbout(Color.MediumBlue, APP_NAME, APP_VERSION, oCreateList.ToArray(), oReferenceList.ToArray());
            oAbout.Text = "About";
            oAbout.ShowDialog(this);
            oAbout.Dispose();
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender; // 押されたボタンのオブジェクト
            string sName = item.Name;

            // Looks for the entries whose MenuName matches the clicked item's Name, and the first
            // match is used.
            int[] iRet = m_arrMenuItem.Select((item2, index) => new { Index = index, Value = item2 }).Where(item2 => item2.Value.MenuName == sName).Select(index => index.Index).ToArray();

            if (iRet == null || iRet.Length == 0)
            {
                return;
            }

            if (iRet[0] < 0 || iRet[0] >= m_arrMenuItem.Length)
            {
                return;
            }

            int iShow = iRet[0];
            bool bExec = false;
            // When the stored Pid is a running process, its main window is brought forward. If
            // that process is not running, or cannot be fetched, the executable is started with
            // its arguments.
            if (clsCommonUtil.checkProcessByPid(m_arrMenuItem[iShow].Pid))
            {
                Process oPrc = clsCommonUtil.getProcess(m_arrMenuItem[iShow].Pid);
                if (oPrc == null)
                {
                    bExec = true;
                }
                else
                {
                    clsCommonUtil.activeProcess(oPrc.MainWindowHandle);
                }
            }
            else
            {
                bExec = true;
            }

            if (bExec)
            {
                string sArg = m_arrMenuItem[iShow].Args;
                string sFile = m_arrMenuItem[iShow].Exe;
                string sMsg = "";
                string sReturn = "";
                int iPid = 0;


                if (clsCommonUtil.startProcess(sFile, sArg, false, ref iPid, ref sReturn, ref sMsg))
                {
                    // The new Pid is stored, so the next click brings that window forward rather
                    // than starting another process.
                    m_arrMenuItem[iShow].Pid = iPid;
                }
                else
                {
                    clsCommonUtil.showMsg(sMsg);
                }

            }

        }

        #region ToolStrip

        /// <summary>
        /// ProgressBar MAX、MINの設定
        /// </summary>
        /// <param name="iMax">最行数</param>
        /// <param name="iMin">最小数</param>
        public void SetProgress(int iMax, int iMin)
        {
            // The public progress and status methods pass through to the private tsProgress
            // helpers.
            tsProgress_Set(iMax, iMin);
        }
        /// <summary>
        /// ProgressBar Visible
        /// </summary>
        /// <param name="bVisible">True：表示 False：非表示</param>
        public void VisibleProgress(bool bVisible)
        {
            tsProgress_Visible(bVisible);
        }
        /// <summary>
        /// ProgressBar Update
        /// </summary>
        /// <param name="iValue">進捗状況</param>
        public void UpdateProgress(int iValue)
        {
            tsProgress_Update(iValue);
        }


        /// <summary>
        /// ProgressBar MAX、MINの設定
        /// </summary>
        /// <param name="iMax">最行数</param>
        /// <param name="iMin">最小数</param>
        private void tsProgress_Set(int iMax, int iMin)
        {
            this.tsProgress.Minimum = iMin;
            this.tsProgress.Maximum = iMax;
        }

        /// <summary>
        /// ProgressBar Visible
        /// </summary>
        /// <param name="bVisible">True：表示 False：非表示</param>
        private void tsProgress_Visible(bool bVisible)
        {
            this.tsProgress.Visible = bVisible;
        }

        /// <summary>
        /// ProgressBar Update
        /// </summary>
        /// <param name="iValue">進捗状況</param>
        private void tsProgress_Update(int iValue)
        {
            this.tsProgress.Value = iValue;
            // Refreshing the status strip repaints it right away, so progress and text show even
            // while the UI thread is busy.
            this.sttStatus.Refresh();
        }

        /// <summary>
        /// ToolStrip lbl Set Text
        /// </summary>
        /// <param name="sStatus">lblに表示する文章</param>
        public void tsStatus_SetText(string sStatus)
        {
            this.tsStatus.Text = sStatus;
            this.sttStatus.Refresh();
        }

        public void tsDebug_SetText(string sDebug)
        {
            this.tsDebug.Text = sDebug;
            this.sttStatus.Refresh();
        }

        #endregion //ToolStrip

        private void tmDraw_TimeStart()
        {

            if (tmDraw.Enabled)
            {
                tmDraw.Enabled = true;
            }

            // Restarts the draw timer after tmDraw_Tick has stopped it for its work.
            tmDraw.Start();
        }

        private void tmDraw_Tick(object sender, EventArgs e)
        {
            bool bRet = true;

            // A tick that hits a trace or another running tick returns before the timer is
            // stopped, so the timer keeps firing and tries again.
            if (m_bTrace)
            {
                return;
            }
            if (m_bAction)
            {
                return;
            }
            m_bAction = true;

            // The timer is stopped during the work and restarted at the end unless a stop was
            // requested.
            tmDraw.Stop();

            m_iDrawCount++;
            lblDrawCount_Set(m_iDrawCount, false);

            // The real work runs once every m_iDrawInterval ticks, and the count must hit it
            // exactly. With an interval of 5, ticks 1 to 4 only update the counter label, and tick
            // 5 does the work and resets the count.
            if (m_iDrawCount.Equals(m_iDrawInterval))
            {
                m_iDrawCount = 0;

                // While monitoring, the monitor folder's file list is logged and passed to the
                // worker. Plot preparation then starts only when trace files are pending.
                if (m_bOnMonitor && CLS_MONITOR != null)
                {
                    string[] arrTrace = GetMonitorDirectry();
                    string sSetLog = " -MonitorFile: " + arrTrace.Length.ToString();
                    txtLog_SetLog(sSetLog);
                    _cThread.ReceiveData(arrTrace);
                }

                if (_cThread.OnTraceFiles.Length > 0)
                {
                    _cThread.BeginPrc_PreparePlot();
                }

                lblDrawCount_Set(0, true);
                // A monitor stop is checked only on the work tick; other ticks always restart the
                // timer.
                bRet = !m_bMonitorStop;
            }

            m_bAction = false;
            if (bRet)
            {
                tmDraw_TimeStart();
            }

            // Menus are enabled again on every tick that gets this far while not monitoring.
            if (!m_bMonitor)
            {
                SetMenuEnable(true);
            }
        }

        private void tmMemory_Tick(object sender, EventArgs e)
        {
            // Refreshes the memory usage display on each tick.
            SetTotalMem("");
        }

        private void tmMonitor_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, before the base form
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
