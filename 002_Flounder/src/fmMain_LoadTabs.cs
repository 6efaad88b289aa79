/*
 * These partial-class methods of the main form fill the averaging, detector, mask/calibration and
 * subtraction panels from the loaded configuration and detector tables under
 * CLS_SETUP.CLS_CONF_PRC. LoadAveraging reads CONFIG_INFO into local flags, indices and numbers,
 * then writes them to the controls. When called off the UI thread, each write is marshalled with
 * Invoke. The detector combo helpers turn configuration Ids into list positions by scanning
 * DETECTOR_INFO.FileType, and record the chosen positions in m_stBeforeCmbValueArr.
 * InitDetectorFileType stores m_sDetcImgExtension, which LoadCmbDetector later copies, so the
 * combo lists must be built before LoadCmbDetector runs. The SetTab_ methods show a panel and
 * reset the plot control's mode, while DrawRefineRing and DrawMskSampleRange redraw the picture
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using clsImgAggrPrj;
using System.Reflection;
using System.Management;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region ****************************************** 平均化
        /***************************************************
                   平均化を選択時に表示を初期化
        ***************************************************/
        private void LoadAveraging()
        {
            // Every step runs inside one try. Any exception is logged with its message and stack
            // trace, and the steps after the failing one are skipped, so the averaging controls
            // can be left partly filled.
            try
            {
                // 施設衛星リストをコンボボックスにセット
                CLS_SETUP.SetFacilityCmbBox(cmbFacility);

                // 出力情報形式をコンボBoxにセット
                cmbAveOutCol.Items.AddRange(CLS_SETUP.CLS_CONF_PRC.CONFIG_OUTPUT_TYPE);

                ///“pixcel Pitchをセット
                InitAveCmbMulti(CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.PixPitch);

                // 平均化サイズ(mm/PX)にデフォルト値をセット
                cmbAveMulti_SetItem();
                // The first pixel-size entry is selected as a default; the configured value is
                // applied further down through cmbAveMulti_SetIndex.
                cmbSelectIndex(this.cmbAveMulti, 0);

                //平均化測定条件取得・表示
                SetConditionToConfigAveraging();
                SetConditionToConfigAutorun();

                // These defaults reach the controls whenever normalization is off or a branch
                // below leaves them alone: factor 0, sample thickness 0.1, multiplier 1, dark
                // factor 0. An index of -1 leaves its combo with no selection.
                bool bNormalize = false;
                bool bUseFactor = false;
                bool bUseDarkCount = false; //true:暗計数を使う false:暗バックを使う
                double dNormFactor = 0.0;
                double dSampleThickness = 0.1;
                double dMultiplier = 1.0;
                double dDarkFactor = 0.0;
                int iFacilitySelectIndex = -1;
                int iNormColSelectIndex = -1;
                int iSubDarkSelectIndex = 0;
                int iSampleCounterSelectIndex = -1;

                // 条件ファイルの値の取得
                bool bMaskFlg = false;
                bool bIndiv = false;
                bool bAllAve = false;

                // FILE_PATH changes only when InputFolder is non-null, and an empty folder string
                // is stored without passing through chkPathEnd.
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder != null)
                {
                    CLS_SETUP.FILE_PATH = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder;
                    if (CLS_SETUP.FILE_PATH.Length > 0)
                    {
                        CLS_SETUP.FILE_PATH = clsCommonUtil.chkPathEnd(CLS_SETUP.FILE_PATH);
                    }
                }

                // マスク情報
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFlg == 1)
                {
                    bMaskFlg = true;
                }

                // 個別or一括
                if (CLS_SETUP.CLS_CONF_PRC.getPrcIndiv(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAll))
                {
                    bIndiv = true;
                }
                // 平均化
                if (CLS_SETUP.CLS_CONF_PRC.getPrcAverage(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAll))
                {
                    bAllAve = true;
                }
                // 平均化サイズ(mm/PX)の文字列をセット
                cmbAveMulti_SetIndex(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixelPitch);

                // バックグラウンド補正設定
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.NormFlg > 0)
                {
                    bNormalize = true;
                    if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseFactor > 0)
                    {
                        bUseFactor = true;
                        dNormFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.Multiplier;
                    }
                    else
                    {
                        iSubDarkSelectIndex = 0;
                        if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SubDark > 0)
                        {
                            iSubDarkSelectIndex = 1;
                        }
                        if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.UseDarkCount > 0)
                        {
                            bUseDarkCount = true;
                            dDarkFactor = 0.0;
                        }
                        else
                        {
                            bUseDarkCount = false;
                            dDarkFactor = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.DarkFactor;
                        }
                        dSampleThickness = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleThickness;
                        dMultiplier = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.Multiplier;
                    }
                }

                // 平均化積算範囲の初期化
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range != null)
                {
                    DgvClear(this.dgvAveRangeList);
                    ARR_RANGE_LIST.Clear();
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range.Count; i++)
                    {
                        if (!CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range[i].Process.Equals(0))
                        {
                            ARR_RANGE_LIST.Add(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Range[i]);
                        }
                    }

                    dgvAveRangeList_Set();
                }

                // 施設衛星の初期化
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId.Length > 0)
                {
                    clsFacility stFacility = new clsFacility();
                    if (CLS_SETUP.CLS_CONF_PRC.getFacilityInfo(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FacilityId,
                                                               emFacilitySearch.FACILITY, ref stFacility))
                    {
                        // 施設衛星構造体へ保存
                        m_stAveragingInfo.cFacility = stFacility;

                        // 施設衛星コンボボックスの初期化 
                        iFacilitySelectIndex = Array.IndexOf(CLS_SETUP.CLS_CONF_PRC.FACILITY_INFO.Facility.ToArray(), stFacility);
                        if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.NormCol.Length > 0)
                        {
                            // NormColを算出
                            iNormColSelectIndex = stFacility.indexOfCounterFileToId(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.NormCol);
                        }
                        // This call comes before the Sample Counter scan below, which searches
                        // cmbAveCounterFile.Items for the configured number.
                        SetControlAveCounterFile(stFacility);
                    }
                }

                // Sample Counter Noの初期化
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleCounterNo.Length > 0)
                {
                    // The scan is a linear search on each item's ToString. The first equal entry
                    // wins, and no match keeps the index at -1.
                    if (this.cmbAveCounterFile.Items.Count > 0)
                    {
                        for (int i = 0; i < this.cmbAveCounterFile.Items.Count; i++)
                        {
                            if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Normalize.SampleCounterNo.Equals(this.cmbAveCounterFile.Items[i].ToString()))
                            {
                                iSampleCounterSelectIndex = i;
                                break;
                            }
                        }
                    }
                }

                // 読み込んだ情報の、表示への反映
                if (this.InvokeRequired)
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => txtAveInputPath.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => txtAveMaskFile.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ckbAveMask.Checked = bMaskFlg));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ckbPrcAllIndiv.Checked = bIndiv));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ckbPrcAllAve.Checked = bAllAve));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => txtPrcAllAve.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAllName));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => txtAveOutputPath.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ckbNormlize.Checked = bNormalize));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => rdbUseFactor.Checked = bUseFactor));
                    // With normalization off, all four radio buttons end up unchecked. In factor
                    // mode bUseDarkCount stays false, so rdbNonDark is also checked: NormFlg 1,
                    // UseFactor 1 gives rdbUseFactor true, rdbUseFile false, rdbNonDark true,
                    // rdbUseDark false.
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => rdbUseFile.Checked = bNormalize && !bUseFactor));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => rdbNonDark.Checked = bNormalize && !bUseDarkCount));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => rdbUseDark.Checked = bNormalize && bUseDarkCount));
                    // The doubles are cast to decimal for NumericUpDown.Value. A value outside the
                    // control's Minimum..Maximum throws ArgumentOutOfRangeException, which the
                    // outer catch logs, and the remaining assignments are then skipped.
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbUseFactor.Value = (decimal)dNormFactor));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbSampleThickness.Value = (decimal)dSampleThickness));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbMultipleFactor.Value = (decimal)dMultiplier));

                    // The handler is removed while SelectedIndex is set and added back afterwards,
                    // so cmbSubDark_SelectedIndexChanged does not run for this load-time
                    // selection.
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => this.cmbSubDark.SelectedIndexChanged -= new System.EventHandler(this.cmbSubDark_SelectedIndexChanged)));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => this.cmbSubDark.SelectedIndex = iSubDarkSelectIndex));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => this.cmbSubDark.SelectedIndexChanged += new System.EventHandler(this.cmbSubDark_SelectedIndexChanged)));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbAveAbsAverage.Value = (decimal)dDarkFactor));
                    // cmbNormCol is cleared before cmbFacility is selected and receives its
                    // configured index only afterwards. Anything triggered by the facility change
                    // therefore happens before the NormCol index is applied.
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbNormCol.SelectedIndex = -1));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbFacility.SelectedIndex = iFacilitySelectIndex));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbNormCol.SelectedIndex = iNormColSelectIndex));
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbAveCounterFile.SelectedIndex = iSampleCounterSelectIndex));
                    // OutputType is used directly as a position in the items added from
                    // CONFIG_OUTPUT_TYPE at the start of this method.
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbAveOutCol.SelectedIndex = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputType));
                }
                else
                {
                    this.txtAveInputPath.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.InputFolder;
                    txtAveMaskFile.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.MaskFile;
                    ckbAveMask.Checked = bMaskFlg;
                    ckbPrcAllIndiv.Checked = bIndiv;
                    ckbPrcAllAve.Checked = bAllAve;
                    txtPrcAllAve.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ProcessAllName;
                    txtAveOutputPath.Text = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputFolder;
                    ckbNormlize.Checked = bNormalize;
                    rdbUseFactor.Checked = bUseFactor;
                    rdbUseFile.Checked = (bNormalize && !bUseFactor);
                    rdbNonDark.Checked = (bNormalize && !bUseDarkCount);
                    rdbUseDark.Checked = (bNormalize && bUseDarkCount);
                    ntbUseFactor.Value = (decimal)dNormFactor;
                    ntbSampleThickness.Value = (decimal)dSampleThickness;
                    ntbMultipleFactor.Value = (decimal)dMultiplier;

                    // The handler is detached and reattached around the selection, as in the
                    // Invoke branch.
                    this.cmbSubDark.SelectedIndexChanged -= new System.EventHandler(this.cmbSubDark_SelectedIndexChanged);
                    this.cmbSubDark.SelectedIndex = iSubDarkSelectIndex;
                    this.cmbSubDark.SelectedIndexChanged += new System.EventHandler(this.cmbSubDark_SelectedIndexChanged);

                    ntbAveAbsAverage.Value = (decimal)dDarkFactor;
                    cmbNormCol.SelectedIndex = -1;
                    cmbFacility.SelectedIndex = iFacilitySelectIndex;
                    cmbNormCol.SelectedIndex = iNormColSelectIndex;
                    cmbAveCounterFile.SelectedIndex = iSampleCounterSelectIndex;
                    cmbAveOutCol.SelectedIndex = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.OutputType;
                }

                // 平均化サイズの初期化
                if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth > 0)
                {
                    SetAvePixPitch(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight);
                }

                //カウンタファイルコンボボックス初期化
                SetCounterFile(emCategoryMode.Average);

                // 平均化積算範囲情報の表示
                dgvAveRangeList.CellValueChanged += new DataGridViewCellEventHandler(dgvAveRangeList_CellValueChanged);

                // 平均化積算範囲リストの選択を解除する
                DgvClearSelection(dgvAveRangeList);
                dgvCategory_Set();

                //参照ファイル一覧・参照ファイル数をセット
                lstImageFile_SetItem();

                // 戻る(<)クリック用-入力フォルダ保存
                BEFORE_INPUT_PATH = txtAveInputPath.Text;
            }
            catch (Exception e)
            {
                // The log text carries the method name, message and stack trace; the three flags
                // passed with it go to CLS_LOG.HandleMessage.
                string sMsg = "Err LoadAveraging: " + e.Message + "\r\n\r\n" + e.StackTrace;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
            }
        }
        /***************************************************
                    補間/平均処理 (pixcel Pitch)
        ***************************************************/
        private void SetAvePixPitch(double dPixWidth, double dPixHeight)
        {
            // m_dAvePixPitch takes the width parameter, but the label text is formatted from
            // CONFIG_INFO.PixWidth; LoadAveraging passes that same value. Example: a width of 0.1
            // gives "0.1 [mm/px] *".
            m_dAvePixPitch = dPixWidth;
            string sPix = string.Format("{0} [mm/px] *", CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth);

            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() => lblAvePixcel.Text = sPix));
                // Each position depends on the one before, so the order matters. With lblAvePixcel
                // at Left 10 and Width 80, lblAvePitch moves to 90; with a pitch label Width of
                // 40, cmbAveMulti moves to 145.
                this.Invoke(new System.Windows.Forms.MethodInvoker(() => lblAvePitch.Left = lblAvePixcel.Left + lblAvePixcel.Width));
                this.Invoke(new System.Windows.Forms.MethodInvoker(() => cmbAveMulti.Left = lblAvePitch.Left + lblAvePitch.Width + 15));
            }
            else
            {
                lblAvePixcel.Text = sPix;
                lblAvePitch.Left = lblAvePixcel.Left + lblAvePixcel.Width;
                cmbAveMulti.Left = lblAvePitch.Left + lblAvePitch.Width + 15;
            }

        }
        #endregion

        #region ****************************************** 差分処理
        /***************************************************
                    差分処理(Div2)表示時の処理
        ***************************************************/
        private void LoadSubtraction_2()
        {
            // Hands the current calibration detector to the Div2 subtraction control each time its
            // tab is shown.
            uclSub2.SetDetectorInfo(m_stCalibrationDetector); // 初期値入力
        }

        /***************************************************
                    差分処理(Avg)表示時の処理
        ***************************************************/
        private void LoadSubtraction_3()
        {
            uclSub3.SetDetectorInfo(m_stCalibrationDetector); // 初期値入力
        }
        #endregion

        #region ****************************************** 画面表示
        /***************************************************
                   選択中の検出器の画像表示
        ***************************************************/
        private void LoadInput()
        {
            // Builds m_stAveParam from the calibration detector and CONFIG_INFO, then pushes it to
            // uclPlt.
            try
            {
                // 輝度値の表示に使用
                lblDetector_SetText(emSelectTab.Averaging, m_stCalibrationDetector);
                string sDetectorNameEng = "";
                string sDetectorNameJpn = "";
                string sDetectorFileType = "";

                //<検出器名>
                CLS_SETUP.GetDetectorName(m_stCalibrationDetector.sId, ref sDetectorFileType, ref sDetectorNameEng);
                sDetectorNameJpn = GetDetectorFileType(m_stCalibrationDetector.sImgExtension);
                // If any of the three name parts is empty, the method returns early; m_stAveParam
                // keeps its earlier values and uclPlt is not updated.
                if (sDetectorFileType.Length == 0 || sDetectorNameEng.Length == 0 || sDetectorNameJpn.Length == 0)
                {
                    return;
                }
                // The display name is the file type followed by the extension-derived name in
                // parentheses, for example "A (B)".
                m_stAveParam.sDetectorName = sDetectorFileType + " (" + sDetectorNameJpn + ")";

                //<検出器型式>
                m_stAveParam.sDetectorModel = CLS_SETUP.GetDetectorModel(m_stCalibrationDetector.sModel, m_stCalibrationDetector.lWidth, m_stCalibrationDetector.lHeight);


                // <座標>
                m_stAveParam.pfCenter = new PointF((float)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X,
                                              (float)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y);

                // <測定条件>
                m_stAveParam.dWavelength = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength;
                // Distance, tilts and wavelength are copied unchanged from the configuration; only
                // the centre is converted to float.
                m_stAveParam.dDistance = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance;
                m_stAveParam.dHorizontal = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH;
                m_stAveParam.dVertical = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV;

                // 変更した平均化情報を表示
                uclPlt.SetAverageSetting(m_stAveParam, false);
            }
            catch (Exception e)
            {
                string sMsg = "Err LoadInput: " + e.Message + "\r\n\r\n" + e.StackTrace;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
            }
        }
        #endregion

        #region ****************************************** 検出器コンボボックス情報
        /***************************************************
                   検出器情報表示
        ***************************************************/
        /******** 検出器名 *******/
        private bool LoadCmbDetector()
        {
            // The result stays true unless an exception is caught, so failing to find a match for
            // the file type or model still returns true.
            bool bRet = true;

            string[] sImgExtension = null;

            try
            {
                // The configured file-type Id is mapped to its position in DETECTOR_INFO.FileType.
                // A result of -1 skips all the selection below.
                if (this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType != null && this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType.Length > 0)
                {
                    int iFileTypeNo = GetCmbIdxFileType(this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.FileType);

                    if (iFileTypeNo >= 0)
                    {
                        if (cmbDetcName.Items.Count > 0)
                        {
                            cmbSelectIndex(this.cmbDetcName, iFileTypeNo);
                            // m_stBeforeCmbValueArr keeps the chosen positions, so the combo
                            // values in effect after this load are on record.
                            this.m_stBeforeCmbValueArr.iName = iFileTypeNo;

                            if (iFileTypeNo != -1)
                            {
                                //<検出器型式>
                                int iDetectorTypeNo = GetCmdIdxDecType(iFileTypeNo, this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType);
                                if (iDetectorTypeNo >= 0)
                                {
                                    cmbSelectIndex(this.cmbDetcModel, iDetectorTypeNo);
                                    this.m_stBeforeCmbValueArr.iModel = iDetectorTypeNo; // 画面の一時保管情報を保持
                                }

                                // 検出器型式<その他>を選択していた場合
                                if (CLS_SETUP.CLS_CONF_PRC.checkDetectorTypeCustom(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.DetectorType))
                                {
                                    if (this.InvokeRequired)
                                    {
                                        this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbDetcWidth.Value = (decimal)this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth));
                                        this.Invoke(new System.Windows.Forms.MethodInvoker(() => ntbDetcHeight.Value = (decimal)this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight));
                                    }
                                    else
                                    {
                                        ntbDetcWidth.Value = (decimal)this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgWidth;
                                        ntbDetcHeight.Value = (decimal)this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgHeight;
                                    }
                                }

                                //<検出器ファイル形式>
                                sImgExtension = new string[m_sDetcImgExtension.Length];
                                Array.Copy(m_sDetcImgExtension, sImgExtension, m_sDetcImgExtension.Length);

                                if (sImgExtension != null)
                                {
                                    string sImgExtension_Conf = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.ImgExtension.Trim();

                                    if (sImgExtension_Conf.Length > 0)
                                    {
                                        // The match uses the extension strings as returned by
                                        // getImgExtension, not the dot-stripped text shown in the
                                        // combo. A configured extension with no exact match yields
                                        // -1.
                                        int iIdx = Array.IndexOf(sImgExtension, sImgExtension_Conf);
                                        cmbSelectIndex(this.cmbDetcFileType, iIdx);

                                        this.m_stBeforeCmbValueArr.iFileType = iIdx; // 画面の一時保管情報を保持
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string sMsg = "Err LoadCmbDetector: " + e.Message + "\r\n\r\n" + e.StackTrace;
                CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
                // Returning false lets the caller see that the detector combos may be only partly
                // set.
                bRet = false;
            }

            sImgExtension = null;
            return bRet;
        }



        /***************************************************
               画面パネル表示
        ***************************************************/
        /******** 検出器 *******/
        private void SetTab_Detector()
        {
            // Shows the detector panel and resets the graph to no plot mode.
            pnlDetcBack.Visible = true;
            uclPlt.SetPlotMode(emPlotMode.None, emSubtractType.None); // グラフ初期値
        }

        /******** 参考写真生成 & 不要画素マスク*******/
        private void SetTab_MaskCalibration(int iTab)
        {
            // BeginUpdate and EndUpdate bracket all changes to uclPict, including the ring redraw,
            // so it is refreshed once.
            clsGuiUtil.BeginUpdate(this.uclPict);

            uclPict.Visible = true;
            uclPict.Enabled = true;

            switch (iTab)
            {
                case (int)emSelectTab.Mask:
                    pnlMskBack.Visible = true;
                    break;
                case (int)emSelectTab.Calibration:
                    pnlCalBack.Visible = true;
                    break;
            }

            // 参考写真生成タブで、リング中心の初期化
            ckbRefDisplay.CheckedChanged -= new System.EventHandler(ckbRefDisplay_CheckedChanged);
            ckbRefDisplay.Checked = false;
            ckbRefDisplay.CheckedChanged += new System.EventHandler(ckbRefDisplay_CheckedChanged);
            ckbRefSurveyPoint.Checked = false;
            btnRefRedraw.Enabled = false;

            // 参考写真生成タブで、リング中心の初期化
            uclPict.RangeRingFlg = false;             // 積算範囲選択表示
            uclPict.ARR_RANGERING.Clear();
            DrawRefineRing(false);                    // リング描画

            clsGuiUtil.EndUpdate(this.uclPict);

            uclPlt.SetPlotMode(emPlotMode.None, emSubtractType.None); // グラフ初期値
        }

        /******** 補間/平均処理 & 差分処理 *******/
        private void SetTab_AveSub(int iTab)
        {
            uclPlt.Visible = true;
            uclPlt.Enabled = true;

            // A tab value not matched in the switch keeps both modes at None, and that is what is
            // passed to SetPlotMode.
            emPlotMode emMode = emPlotMode.None; // プロットグラフ表示モード
            emSubtractType emSub = emSubtractType.None; // 差分タイプ

            switch (iTab)
            {
                case (int)emSelectTab.Averaging:
                    pnlAveBack.Visible = true;

                    // 平均化積算範囲リストの選択を解除する
                    DgvClearSelection(dgvAveRangeList);

                    // The first child control of dgvCategory is enabled only while the grid is
                    // visible. The grid must have at least one child control for this line to
                    // succeed.
                    this.dgvCategory.Controls[0].Enabled = this.dgvCategory.Visible;


                    emMode = emPlotMode.Average;       // プロットグラフ表示モード
                    break;
                case (int)emSelectTab.Subtract_1:
                    uclSub1.Visible = true;
                    emMode = emPlotMode.Subtract;
                    emSub = emSubtractType.Subtract_1;
                    break;
                case (int)emSelectTab.Subtract_2:
                    uclSub2.Visible = true;
                    emMode = emPlotMode.Subtract;
                    emSub = emSubtractType.Subtract_2;
                    // The Div2 and Avg panels reload the detector info each time they are shown;
                    // Subtract_1 does not.
                    LoadSubtraction_2();
                    break;
                case (int)emSelectTab.Subtract_3:
                    uclSub3.Visible = true;
                    emMode = emPlotMode.Subtract;
                    emSub = emSubtractType.Subtract_3;
                    LoadSubtraction_3();
                    break;
            }
            uclPlt.SetPlotMode(emMode, emSub); // グラフ初期値
            // 積算範囲の選択状態解除
            uclPlt.dgvPlotFile_ClearSelection();
        }
        #endregion

        #region ****************************************** 画像表示
        /***************************************************
                    画像表示：フォーカスリング
        ***************************************************/
        public void DrawRefineRing(bool bRefRing = false)
        {
            // Returns before drawing if the image operator or its image list is missing; the
            // Refresh above still runs.
            this.Refresh();
            bool bRangeRingFlg = false;
            if (this.CLS_SETUP.CLS_IMG_OPE == null)
            {
                return;
            }

            if (this.CLS_SETUP.CLS_IMG_OPE.ImageObjectList == null)
            {
                return;
            }
            // 中心座標取得
            double dCenX = decimal.ToDouble(ntbCenterX.Value);
            double dCenY = decimal.ToDouble(ntbCenterY.Value);

            if (bRefRing)
            {
                double dWavelength = (double)this.ntbWaveLength.Value;
                // Distance and both pixel sizes are multiplied by the same 10^7, so their ratio is
                // preserved. The wavelength is left unscaled. Example: a pixel width of 0.0001
                // becomes 1000 before getRoundNumeric(…, 5, 0).
                double dDistance = (double)this.ntbDistance.Value * Math.Pow(10, 7);
                double dPixWidth = this.m_stCalibrationDetector.dPxWidth * Math.Pow(10, 7);
                dPixWidth = clsCommonUtil.getRoundNumeric(dPixWidth, 5, 0);
                double dPixHeight = this.m_stCalibrationDetector.dPxHeight * Math.Pow(10, 7);
                dPixHeight = clsCommonUtil.getRoundNumeric(dPixHeight, 5, 0);
                double dHor = (double)this.ntbHorizontal.Value;
                double dVer = (double)this.ntbVertical.Value;

                //積算範囲
                bRangeRingFlg = SetRangeInfo(dCenX, dCenY,
                                             dWavelength, dDistance,
                                             dPixWidth, dPixHeight,
                                             dHor, dVer);
            }

            // 中心設定
            uclPict.SetCenter(dCenX, dCenY);

            // 積算範囲選択表示ON/OFF設定
            uclPict.RangeRingFlg = bRangeRingFlg;

            // サベイポイント表示設定
            uclPict.SurveyCircleFlg = ckbRefSurveyPoint.Checked;

            // The buttons are locked by LockBtn(false, …) before ShowRefineRing and called with
            // true afterwards.
            LockBtn(false, false, false);
            uclPict.ShowRefineRing(Color.Empty);       // 分解能リング描画
            LockBtn(true, false, false);
        }

        /***************************************************
                    画像表示：マスク画像作成中の赤枠表示
        ***************************************************/
        private void DrawMskSampleRange(bool enabled)
        {
            // Enabled draws a black dashed border with red corner squares; disabled draws both in
            // gray.
            Color clr = Color.Empty;
            Color clrS = Color.Empty;

            if (enabled)
            {
                clr = Color.Black;
                clrS = Color.Red;
            }
            else
            {
                clr = Color.Gray;
                clrS = Color.Gray;
            }

            // The bitmap matches the picture box size, and the border is inset by one pixel.
            // Example: for 100x60, the polygon runs (1,1), (98,1), (98,58), (1,58), with 4x4
            // squares at (0,0) and (96,56).
            Bitmap img = new Bitmap(this.pbxMsk.Width, this.pbxMsk.Height);

            using (Graphics g = Graphics.FromImage(img))
            {
                Pen pen = new Pen(clr, 1);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                Point[] points = { new Point(1, 1),
                                   new Point(this.pbxMsk.Width - 2, 1),
                                   new Point(this.pbxMsk.Width - 2, pbxMsk.Height - 2),
                                   new Point(1, pbxMsk.Height - 2) };
                g.DrawPolygon(pen, points);
                System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(clrS);

                // 左上
                g.FillRectangle(sb, 0, 0, 4, 4);
                // 右下
                g.FillRectangle(sb, pbxMsk.Width - 4, pbxMsk.Height - 4, 4, 4);

                pen.Dispose();
                sb.Dispose();

                pen = null;
                sb = null;
            }

            // The previous image is disposed before the new bitmap is assigned, so each call keeps
            // only one bitmap alive in pbxMsk.
            if (this.pbxMsk.Image != null)
            {
                this.pbxMsk.Image.Dispose();
                this.pbxMsk.Image = null;
            }
            this.pbxMsk.Image = img;

            // A full garbage collection is forced after every redraw.
            GC.Collect();
        }
        #endregion

        #region 検出器情報リスト作成
        /// <summary>
        /// 画像拡張子配列検索
        /// </summary>
        /// <param name="id"></param>
        /// <returns>配列番号</returns>
        private int GetCmbIdxFileType(string id)
        {
            // The search is linear over DETECTOR_INFO.FileType by Id and the first match wins. A
            // null id or no match returns -1.
            int idx = -1;

            if (id != null)
            {
                // idから配列番号の取得を行う
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType.Count; i++)
                {
                    if (id.Equals(CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[i].Id))
                    {
                        idx = i;
                        break;
                    }
                }
            }

            return idx;
        }

        /// <summary>
        ///  対象配列検索
        /// </summary>
        /// <param name="iFileIdx"></param>
        /// <param name="sDecId"></param>
        /// <returns>配列番号</returns>
        private int GetCmdIdxDecType(int iFileIdx, string sDecId)
        {
            // iFileIdx must be a valid FileType position, because the list is indexed before any
            // check. Only sDecId is tested for null.
            int idx = -1;

            if (sDecId != null)
            {
                // (Id,value)から配列番号の取得を行う
                for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iFileIdx].DetectorType.Count; i++)
                {
                    clsDetectorType stTypeInfo = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iFileIdx].DetectorType[i];
                    if (stTypeInfo.Id.Equals(sDecId))
                    {
                        idx = i;
                        break;
                    }
                }
            }

            return idx;
        }
        #endregion

        #region コンボボックス リストセット
        /***************************************************
                   コンボボックス 初期化
        ***************************************************/
        /// <summary>
        /// 検出器名の初期化
        /// </summary>
        private void InitDetectorName(emSelectTab emSelect)
        {
            // Only the Detector tab selects combos; for Mask and Calibration both stay null and
            // nothing is cleared.
            ComboBox cmbName = null;
            ComboBox cmbModel = null;

            switch (emSelect)
            {
                case emSelectTab.Detector: // 検出器
                    cmbName = cmbDetcName;
                    cmbModel = cmbDetcModel;
                    break;
                case emSelectTab.Mask:
                    break;
                case emSelectTab.Calibration:
                    break;
            }

            if (cmbName != null)
            {
                cmbName.Items.Clear();
                cmbName.Text = DEF_STR;
                cmbName.Items.Clear();
                cmbName.Text = DEF_STR;
                cmbSelectIndex(cmbName, -1);

                if (cmbModel != null)
                {
                    cmbModel.Items.Clear();
                    cmbModel.Text = DEF_STR;
                }

            }

            cmbName = null;
            cmbModel = null;
        }

        /// <summary>
        /// 検出器型式の初期化
        /// </summary>
        /// <param name="FileType"></param>
        private void InitDetectorModel(int FileType)
        {
            // The combo is cleared before the -1 check, so an unselected file type leaves it empty
            // and showing DEF_STR.
            cmbDetcModel.Items.Clear();
            cmbDetcModel.Text = DEF_STR;

            if (FileType == -1)
            {
                return;
            }

            clsGuiUtil.BeginUpdate(this.cmbDetcModel);

            //検出器型式リストをセット
            for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[FileType].DetectorType.Count; i++)
            {
                clsDetectorType stTypeInfo = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[FileType].DetectorType[i];

                // Each entry is Name plus " (WxH)". For example, Name A with 2048 and 1024 gives
                // "A (2048x1024)". The custom type drops the size, because its size is entered
                // separately.
                string sDetectorTypeWH = " (" + stTypeInfo.Width.ToString() + "x" + stTypeInfo.Height.ToString() + ")";

                // <検出器型式>リストに“その他（カスタム）”が含まれている場合は、大きさ表示を削除する。
                // “その他（カスタム）”の時は、mm単位の大きさの入力制御が行われています。
                string sDetectorTypeId = CLS_SETUP.CLS_CONF_PRC.getDetectorTypeId(stTypeInfo.Id);
                if (sDetectorTypeId.Equals(CLS_SETUP.CLS_CONF_PRC.CODE_CUSTOM))
                {
                    sDetectorTypeWH = "";
                }

                string sDetectorType = stTypeInfo.Name + sDetectorTypeWH;
                cmbDetcModel.Items.Add(sDetectorType);
            }
            clsGuiUtil.EndUpdate(this.cmbDetcModel);
        }

        /// <summary>
        /// 検出器ファイル形式の初期化
        /// </summary>
        /// <param name="iName"></param>
        private void InitDetectorFileType(int iName)
        {
            cmbDetcFileType.Items.Clear();
            cmbDetcFileType.Text = DEF_STR;

            // Only a non-negative file-type index fills the list; otherwise the combo stays
            // cleared.
            if (iName != -1 && iName >= 0)
            {
                clsGuiUtil.BeginUpdate(this.cmbDetcFileType);

                string ImgExtension = this.CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[iName].ImgExtension;

                string[] sImgExtensions = null;
                // The full extension array is kept in m_sDetcImgExtension for LoadCmbDetector, and
                // the combo is filled from a copy.
                m_sDetcImgExtension = CLS_SETUP.CLS_CONF_PRC.getImgExtension(ImgExtension);
                sImgExtensions = new string[m_sDetcImgExtension.Length];
                Array.Copy(m_sDetcImgExtension, sImgExtensions, m_sDetcImgExtension.Length);

                for (int i = 0; i < sImgExtensions.Length; i++)
                {
                    // Every dot is removed for display, so ".tif" is shown as "tif"; the stored
                    // array keeps the dots.
                    string sImgExtension = sImgExtensions[i].Replace(".", "");

                    cmbDetcFileType.Items.Add(sImgExtension);
                }

                clsGuiUtil.EndUpdate(this.cmbDetcFileType);
            }
        }

        /// <summary>
        /// 検出器型式の初期化（ファイル種別を指定する必要があるため）
        /// </summary>
        /// <param name="cmbModel"></param>
        /// <param name="FileType"></param>
        private void InitDetectorType(ComboBox cmbModel, string FileType)
        {
            // The file type is matched by Id string. The loop does not break, so every FileType
            // entry with an equal Id adds its models. The selection is reset to -1 at the end.
            cmbModel.Items.Clear();
            cmbModel.Text = DEF_STR;

            if (FileType.Length <= 0)
            {
                return;
            }

            for (int cnt = 0; cnt < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType.Count; cnt++)
            {
                if (FileType.Equals(CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[cnt].Id))
                {
                    clsGuiUtil.BeginUpdate(cmbModel);
                    //検出器型式リストをセット
                    for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[cnt].DetectorType.Count; i++)
                    {
                        clsDetectorType stTypeInfo = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[cnt].DetectorType[i];

                        string sDetectorTypeWH = " (" + stTypeInfo.Width.ToString() + "x" + stTypeInfo.Height.ToString() + ")";

                        // <検出器型式>にセットするリストに“その他（カスタム）”が含まれている場合は、大きさ表示を削除する。
                        // “その他（カスタム）”の時は、mm単位の大きさの入力制御が行われています。
                        string sDetectorTypeId = CLS_SETUP.CLS_CONF_PRC.getDetectorTypeId(stTypeInfo.Id);
                        if (sDetectorTypeId.Equals(CLS_SETUP.CLS_CONF_PRC.CODE_CUSTOM))
                        {
                            sDetectorTypeWH = "";
                        }

                        string sDetectorType = stTypeInfo.Name + sDetectorTypeWH;
                        cmbModel.Items.Add(sDetectorType);
                    }
                    clsGuiUtil.EndUpdate(cmbModel);
                }
            }
            cmbSelectIndex(cmbModel, -1);
        }
        #endregion
    }
}
