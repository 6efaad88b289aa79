/*
 * Sets up the main form's mask, calibration, averaging and detector tabs: it attaches event
 * handlers, fixes the stacking (z-order) and keyboard tab order of controls, and puts the detector
 * and mask tab controls into their starting state. Handlers are attached with +=, so each
 * InitEvent method must run only once per form, or every handler would fire once per extra call.
 * Several handlers are shared across buttons and tabs, so changing one handler changes the
 * behaviour of every control wired to it. The z-order and tab-order methods only reorder existing
 * controls and assign no behaviour.
 */
using System;
using System.Windows.Forms;


using clsImgAggrPrj;


namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        #region InitEventMask

        /// <summary>
        /// Wires the mask tab's buttons, file text boxes, numeric inputs, range grid and check
        /// boxes to their handlers; each control receives each handler once per call.
        /// </summary>
        private void InitEventMask()
        {
            // Draw, clear and browse handlers here are the same methods the calibration and
            // averaging tabs use, so they serve several tabs at once.
            btnMskDraw.Click += new System.EventHandler(btnMskDraw_Click);
            btnMskMaskClear.Click += new System.EventHandler(btnMaskClear_Click);
            btnMskMaskBrowse.Click += new System.EventHandler(btnMaskBrowse_Click);
            btnMskImgBrowse.Click += new System.EventHandler(btnImgBrowse_Click);
            // The additional-mask browse button reuses the ordinary mask browse handler, so both
            // buttons run identical code.
            btnMskAddMaskBrowse.Click += new System.EventHandler(btnMaskBrowse_Click);
            btnMskPaint.Click += new System.EventHandler(btnMskPaint_Click);
            // The modify-range and add-range buttons share one handler; btnMskModRange starts
            // hidden and disabled in InitMask, so at first only the add button can trigger it.
            btnMskModRange.Click += new System.EventHandler(btnMskAddRange_Click);
            btnMskAddRange.Click += new System.EventHandler(btnMskAddRange_Click);
            btnMskSet.Click += new System.EventHandler(btnMskSet_Click);
            btnMskSave.Click += new System.EventHandler(btnMskSave_Click);
            btnMskReadMask.Click += new System.EventHandler(btnMskReadMask_Click);
            btnMskUniformity.Click += new System.EventHandler(btnMskUniformity_Click);

            // Text boxes get ControlEnter and ControlLeave, while numeric inputs below pair
            // ControlEnter with NudLeave, so text and numeric fields run different leave logic.
            txtMskMaskFile.Enter += new System.EventHandler(ControlEnter);
            txtMskMaskFile.Leave += new System.EventHandler(ControlLeave);
            // DragEnter uses the shared clsGuiUtil handler, and the drop goes to txtFile_DragDrop,
            // the file variant; directory fields on the averaging tab use txtDir_DragDrop instead.
            txtMskMaskFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtMskMaskFile.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            txtMskImgFile.Enter += new System.EventHandler(ControlEnter);
            txtMskImgFile.Leave += new System.EventHandler(ControlLeave);
            txtMskImgFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtMskImgFile.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            txtMskAddMask.Enter += new System.EventHandler(ControlEnter);
            txtMskAddMask.Leave += new System.EventHandler(ControlLeave);
            txtMskAddMask.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtMskAddMask.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            // The five numeric range and threshold inputs all share the same enter/leave pair.
            ntbMskGreater.Enter += new System.EventHandler(ControlEnter);
            ntbMskGreater.Leave += new System.EventHandler(NudLeave);

            ntbMskRightY.Enter += new System.EventHandler(ControlEnter);
            ntbMskRightY.Leave += new System.EventHandler(NudLeave);

            ntbMskRightX.Enter += new System.EventHandler(ControlEnter);
            ntbMskRightX.Leave += new System.EventHandler(NudLeave);

            ntbMskLeftY.Enter += new System.EventHandler(ControlEnter);
            ntbMskLeftY.Leave += new System.EventHandler(NudLeave);

            ntbMskLeftX.Enter += new System.EventHandler(ControlEnter);
            ntbMskLeftX.Leave += new System.EventHandler(NudLeave);

            // RowEnter, CellValueChanged and CurrentCellDirtyStateChanged are wired together
            // because a DataGridView raises CellValueChanged only after an edit is committed,
            // while the dirty-state event fires as soon as a cell starts changing.
            dgvMskRange.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(dgvMskRange_RowEnter);
            dgvMskRange.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(dgvMskRange_CellValueChanged);
            dgvMskRange.CurrentCellDirtyStateChanged += new System.EventHandler(dgvMskRange_CurrentCellDirtyStateChanged);

            // The less-than-zero and greater check boxes share the generic ckb_CheckedChanged,
            // while the range check box has its own handler.
            ckbMskGreater.CheckedChanged += new System.EventHandler(ckb_CheckedChanged);
            ckbMskRange.CheckedChanged += new System.EventHandler(ckbMskRange_CheckedChanged);
            ckbMskLess0.CheckedChanged += new System.EventHandler(ckb_CheckedChanged);
        }

        #endregion

        #region InitEventCalibration

        /// <summary>
        /// Wires the calibration tab: parameter history grid, load/refine/save/register buttons,
        /// beam and geometry numeric inputs, calibrant selection, the scroll bar and the file text
        /// boxes.
        /// </summary>
        private void InitEventCalibration()
        {
            dgvCalParamHistory.DoubleClick += new System.EventHandler(dgvCalParamHistory_DoubleClick);
            dgvCalParamHistory.MouseUp += new System.Windows.Forms.MouseEventHandler(dgvCalParamHistory_MouseUp);
            btnHistoryClear.Click += new System.EventHandler(btnHistoryClear_Click);
            btnParamSet.Click += new System.EventHandler(btnParamSet_Click);
            btnCalLoad.Click += new System.EventHandler(btnCalLoad_Click);
            btnRefine.Click += new System.EventHandler(btnRefine_Click);
            btnCalSave.Click += new System.EventHandler(btnCalSave_Click);
            btnRegist.Click += new System.EventHandler(btnRegist_Click);
            // Mask clear, draw, image browse and mask browse on this tab reuse the mask tab's
            // handlers, so those handlers run for both tabs.
            btnCalMaskClear.Click += new System.EventHandler(btnMaskClear_Click);
            btnRefRedraw.Click += new System.EventHandler(btnRefRedraw_Click);
            btnCalDraw.Click += new System.EventHandler(btnMskDraw_Click);
            btnCalImgBrowse.Click += new System.EventHandler(btnImgBrowse_Click);
            btnCalMaskBrowse.Click += new System.EventHandler(btnMaskBrowse_Click);
            btnCalibLoad.Click += new System.EventHandler(btnCalibLoad_Click);

            ntbSector.Enter += new System.EventHandler(ControlEnter);
            ntbSector.Leave += new System.EventHandler(NudLeave);

            ntbD_AddW.Enter += new System.EventHandler(ControlEnter);
            ntbD_AddW.Leave += new System.EventHandler(NudLeave);
            ntbD_Add.Enter += new System.EventHandler(ControlEnter);
            ntbD_Add.Leave += new System.EventHandler(NudLeave);

            // The six calibration parameter inputs use ntbCheckValue_Enter and
            // ntbCalibration_Leave instead of the ControlEnter/NudLeave pair used by the other
            // numeric fields on this tab.
            ntbCenterX.Enter += new System.EventHandler(ntbCheckValue_Enter);
            ntbCenterY.Enter += new System.EventHandler(ntbCheckValue_Enter);
            ntbWaveLength.Enter += new System.EventHandler(ntbCheckValue_Enter);
            ntbDistance.Enter += new System.EventHandler(ntbCheckValue_Enter);
            ntbHorizontal.Enter += new System.EventHandler(ntbCheckValue_Enter);
            ntbVertical.Enter += new System.EventHandler(ntbCheckValue_Enter);

            ntbCenterX.Leave += new System.EventHandler(ntbCalibration_Leave);
            ntbCenterY.Leave += new System.EventHandler(ntbCalibration_Leave);
            ntbWaveLength.Leave += new System.EventHandler(ntbCalibration_Leave);
            ntbDistance.Leave += new System.EventHandler(ntbCalibration_Leave);
            ntbHorizontal.Leave += new System.EventHandler(ntbCalibration_Leave);
            ntbVertical.Leave += new System.EventHandler(ntbCalibration_Leave);

            ckbRefDisplay.CheckedChanged += new System.EventHandler(ckbRefDisplay_CheckedChanged);

            // The calibrant combo gets ControlEnter but no leave handler, unlike the text and
            // numeric fields.
            cmbCalibrant.SelectedIndexChanged += new System.EventHandler(cmbCalibrant_SelectedIndexChanged);
            cmbCalibrant.Enter += new System.EventHandler(ControlEnter);

            vsbChb.Scroll += new System.Windows.Forms.ScrollEventHandler(vsbChb_Scroll);

            txtCalImgFile.Enter += new System.EventHandler(ControlEnter);
            txtCalImgFile.Leave += new System.EventHandler(ControlLeave);
            txtCalImgFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtCalImgFile.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            txtCalMaskFile.Enter += new System.EventHandler(ControlEnter);
            txtCalMaskFile.Leave += new System.EventHandler(ControlLeave);
            txtCalMaskFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtCalMaskFile.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            // txtCalLoadFile accepts drops through its own handler, txtCalLoadFile_DragDrop, and
            // gets no Enter or Leave handlers here.
            txtCalLoadFile.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            txtCalLoadFile.DragDrop += new DragEventHandler(txtCalLoadFile_DragDrop);
        }
        #endregion

        #region InitEventAveraging

        /// <summary>
        /// Wires the averaging tab: range list and category grids, run/auto buttons, path and mask
        /// fields, normalisation and dark-subtraction options, and the factor inputs and combos.
        /// </summary>
        private void InitEventAveraging()
        {
            btnRangeListDel.Click += new System.EventHandler(btnRangeListDel_Click);
            btnRangeListClear.Click += new System.EventHandler(btnRangeListClear_Click);
            btnAddRange.Click += new System.EventHandler(btnAddRange_Click);
            btnAveRun.Click += new System.EventHandler(btnAveRun_Click);
            btnAveAuto.Click += new System.EventHandler(btnAveAuto_Click);
            // Input and output browse buttons share btnPathBrowse_Click, and the mask browse
            // button shares the mask tab's handler.
            btnAveInBrowse.Click += new System.EventHandler(btnPathBrowse_Click);
            btnAveMaskBrowse.Click += new System.EventHandler(btnMaskBrowse_Click);
            btnAveOutBrowse.Click += new System.EventHandler(btnPathBrowse_Click);
            btnCounterFile.Click += new System.EventHandler(btnCounterFile_Click);
            // The range list reacts to dirty state, row entry, double click, preview key presses
            // and focus entry. PreviewKeyDown runs before the grid's own key processing.
            dgvAveRangeList.CurrentCellDirtyStateChanged += new System.EventHandler(dgvAveRangeList_CurrentCellDirtyStateChanged);
            dgvAveRangeList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(dgvAveRangeList_RowEnter);
            dgvAveRangeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(dgvAveRangeList_MouseDoubleClick);
            dgvAveRangeList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(dgvAveRangeList_PreviewKeyDown);
            dgvAveRangeList.Enter += new System.EventHandler(dgvAveRangeList_Enter);
            // dgvCategory uses the shared DgvLeave, so leaving this grid runs the same code as any
            // other grid wired to it.
            dgvCategory.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgvCategory_CellContentClick);
            dgvCategory.Leave += new System.EventHandler(DgvLeave);
            dgvCategory.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(dgvCategory_PreviewKeyDown);
            dgvCategory.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(dgvCategory_CellValueChanged);

            txtPrcAllAve.Enter += new System.EventHandler(ControlEnter);
            txtPrcAllAve.Leave += new System.EventHandler(ControlLeave);

            txtAveOutputPath.Enter += new System.EventHandler(ControlEnter);
            txtAveOutputPath.Leave += new System.EventHandler(ControlLeave);

            txtAveMaskFile.Enter += new System.EventHandler(ControlEnter);
            txtAveMaskFile.Leave += new System.EventHandler(ControlLeave);
            txtAveMaskFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtAveMaskFile.DragDrop += new System.Windows.Forms.DragEventHandler(txtFile_DragDrop);

            txtAveInputPath.Enter += new System.EventHandler(ControlEnter);
            txtAveInputPath.Leave += new System.EventHandler(ControlLeave);
            txtAveInputPath.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            // The input path takes directory drops through txtDir_DragDrop, unlike the mask field,
            // which uses the file variant.
            txtAveInputPath.DragDrop += new System.Windows.Forms.DragEventHandler(txtDir_DragDrop);

            // The output path's drag handlers are attached separately from its Enter/Leave
            // handlers above, and it also takes directory drops.
            txtAveOutputPath.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            txtAveOutputPath.DragDrop += new System.Windows.Forms.DragEventHandler(txtDir_DragDrop);

            ckbPrcAllAve.CheckedChanged += new System.EventHandler(ckb_CheckedChanged);
            ckbNormlize.CheckedChanged += new System.EventHandler(ckbNormlize_CheckedChanged);
            ckbAveMask.CheckedChanged += new System.EventHandler(ckb_CheckedChanged);
            ckbAveThreshold.CheckedChanged += new System.EventHandler(ckb_CheckedChanged);
            // rdbUseFile has a dedicated handler while rdbUseFactor uses the generic one. When the
            // selection switches, WinForms raises CheckedChanged on both radio buttons, so both
            // handlers run.
            rdbUseFile.CheckedChanged += new EventHandler(rdbUseFile_CheckedChanged);
            rdbUseFactor.CheckedChanged += new EventHandler(ckb_CheckedChanged);
            // The dark and non-dark radio buttons share one handler, which therefore runs twice
            // per switch: once for the button being cleared and once for the button being set.
            rdbNonDark.CheckedChanged += new EventHandler(rdbDarkOrNonDark_CheckedChanged);
            rdbUseDark.CheckedChanged += new EventHandler(rdbDarkOrNonDark_CheckedChanged);

            ntbAveAbsAverage.Enter += new System.EventHandler(ControlEnter);
            ntbAveAbsAverage.Leave += new System.EventHandler(NudLeave);

            ntbMultipleFactor.Enter += new System.EventHandler(ControlEnter);
            ntbMultipleFactor.Leave += new System.EventHandler(NudLeave);

            ntbSampleThickness.Enter += new System.EventHandler(ControlEnter);
            ntbSampleThickness.Leave += new System.EventHandler(NudLeave);

            ntbUseFactor.Enter += new EventHandler(ControlEnter);
            ntbUseFactor.Leave += new EventHandler(NudLeave);

            ntbAveThreshold.Enter += new System.EventHandler(ControlEnter);
            ntbAveThreshold.Leave += new System.EventHandler(NudLeave);

            cmbFacility.SelectedIndexChanged += new EventHandler(cmbFacility_SelectedIndexChanged);
            cmbSubDark.SelectedIndexChanged += new System.EventHandler(cmbSubDark_SelectedIndexChanged);
            cmbNormCol.SelectedIndexChanged += new EventHandler(cmbNormCol_SelectedIndexChanged);
            cmbAveMulti.SelectedIndexChanged += new EventHandler(cmbAveMulti_SelectedIndexChanged);
        }

        #endregion

        #region Set_ZOrder_tabMain

        /// <summary>
        /// Applies the per-tab stacking order for the calibration, averaging and first subtraction
        /// tabs; SetControl_ZOrder calls it after tabMain has been brought forward.
        /// </summary>
        private void Set_tabMain_ZOrder()
        {
            Set_Calibration_ZOrder();

            Set_Averaging_ZOrder();

            Set_Subtraction_1_ZOrder();
        }

        #endregion

        #region Set_Calibration_ZOrder

        /// <summary>
        /// BringToFront moves a control to the front among its siblings, so each later call ends up
        /// above the earlier ones. The check boxes come after the group boxes, so where they share
        /// a parent and overlap, the check boxes draw on top.
        /// </summary>
        private void Set_Calibration_ZOrder()
        {
            grpCalBC.BringToFront();
            grpCalWLSD.BringToFront();
            grpRefTilts.BringToFront();
            pnlParamHistory.BringToFront();
            pnlRefine.BringToFront();
            ckbRefBC.BringToFront();
            ckbRefWL.BringToFront();
            ckbRefTilts.BringToFront();
        }

        #endregion

        #region Set_Averaging_ZOrder

        /// <summary>
        /// ckbNormlize follows grpAveNormlize and rdbUseFile follows grpUseFile, so each selector
        /// ends above its group wherever the two overlap within one parent; pnlNonOrDark comes last
        /// and ends frontmost among its siblings.
        /// </summary>
        private void Set_Averaging_ZOrder()
        {
            grpAveInput.BringToFront();
            grpAveOutput.BringToFront();
            grpAveNormlize.BringToFront();

            ckbNormlize.BringToFront();

            grpUseFile.BringToFront();
            rdbUseFile.BringToFront();

            pnlNonOrDark.BringToFront();
        }

        #endregion

        #region Set_Subtraction_1_ZOrder

        /// <summary>
        /// Only the first subtraction user control is reordered; the second and third get tab
        /// indexes in SetTabIndex but no z-order step.
        /// </summary>
        private void Set_Subtraction_1_ZOrder()
        {
            uclSub1.BringToFront();
        }

        #endregion

        #region SetControl_ZOrder

        /// <summary>
        /// Call order sets the final stacking: each BringToFront places its control above the
        /// siblings handled before it. The background picture box comes first and the status strip,
        /// information panel and auto panel come last, so among shared siblings the auto panel ends
        /// on top. Z-order also decides the order in which docked siblings claim space.
        /// </summary>
        private void SetControl_ZOrder()
        {
            pbxBack.BringToFront();
            tabMain.BringToFront();
            uclPlt.BringToFront();
            uclPict.BringToFront();
            Set_tabMain_ZOrder();

            sttStatus.BringToFront();
            pnlInformation.BringToFront();
            pnlAuto.BringToFront();
        }
        #endregion

        #region SetTabIndex

        /// <summary>
        /// TabIndex only orders siblings within one parent, so the top-level controls get 0 to 4
        /// from this counter (menu strip 0, tab control 1, information panel 2, picture control 3,
        /// plot control 4), and each per-tab method starts its own sequences at 0.
        /// </summary>
        private void SetTabIndex()
        {
            int i;

            i = 0;
            menuStrip1.TabIndex = i++;

            tabMain.TabIndex = i++;

            pnlInformation.TabIndex = i++;

            uclPict.TabIndex = i++;
            uclPlt.TabIndex = i++;

            SetTabIdx_Detector();

            SetTabIdx_Mask();

            SetTabIdx_Calibration();

            SetTabIdx_Averaging();

            SetTabIdx_Subtraction_1();

            SetTabIdx_Subtraction_2();

            SetTabIdx_Subtraction_3();
        }

        #endregion

        #region SetTabIdx_Mask

        /// <summary>
        /// Each reset of the counter to 0 starts a new sequence for the next group of siblings, and
        /// post-increment gives the first control 0. For example, grpMsk gets 0 and btnMskSave gets
        /// 1.
        /// </summary>
        private void SetTabIdx_Mask()
        {
            int i;

            i = 0;
            grpMsk.TabIndex = i++;
            btnMskSave.TabIndex = i++;

            i = 0;
            btnMskDraw.TabIndex = i++;
            grpMskSetting.TabIndex = i++;
            pnlMskImg.TabIndex = i++;
            pnlMskMsk.TabIndex = i++;
            btnMskMaskClear.TabIndex = i++;
            grpMskValue.TabIndex = i++;

            i = 0;
            txtMskImgFile.TabIndex = i++;
            btnMskImgBrowse.TabIndex = i++;

            i = 0;
            txtMskMaskFile.TabIndex = i++;
            btnMskMaskBrowse.TabIndex = i++;

            // This sequence is not reset between controls, so it runs from ckbMskLess0 at 0 and
            // pnlMskInc at 1, through ckbMskGreater at 2 and ntbMskGreater at 3, up to btnMskSet
            // at 10.
            i = 0;
            ckbMskLess0.TabIndex = i++;
            pnlMskInc.TabIndex = i++;

            ckbMskGreater.TabIndex = i++;
            ntbMskGreater.TabIndex = i++;

            ckbMskRange.TabIndex = i++;
            pnlMskRange.TabIndex = i++;
            btnMskPaint.TabIndex = i++;
            btnMskUniformity.TabIndex = i++;
            pnlMskAddMask.TabIndex = i++;
            btnMskReadMask.TabIndex = i++;
            btnMskSet.TabIndex = i++;

            
            // ckbMskInclude0 is the only control in its sequence, so it gets 0.
            i = 0;
            ckbMskInclude0.TabIndex = i++;

            i = 0;
            txtMskAddMask.TabIndex = i++;
            btnMskAddMaskBrowse.TabIndex = i++;

            i = 0;
            // The grid gets 0 and the counter continues without a reset, so grpMskRange,
            // btnMskModRange and btnMskAddRange get 1, 2 and 3.
            dgvMskRange.TabIndex = i++;

            grpMskRange.TabIndex = i++;
            btnMskModRange.TabIndex = i++;
            btnMskAddRange.TabIndex = i++;

            i = 0;
            pnlMskRangeSt.TabIndex = i++;
            pnlMskRangeLt.TabIndex = i++;

            i = 0;
            ntbMskLeftX.TabIndex = i++;
            ntbMskLeftY.TabIndex = i++;

            i = 0;
            ntbMskRightX.TabIndex = i++;
            ntbMskRightY.TabIndex = i++;
        }

        #endregion

        #region SetTabIdx_Calibration

        /// <summary>
        /// Sets tab order on the calibration tab: the top-level groups first (file group 0 through
        /// the save button 6), then separate sequences for each nested group's controls.
        /// </summary>
        private void SetTabIdx_Calibration()
        {
            int i;

            i = 0;
            grpCalFile.TabIndex = i++;
            grpCalDetector.TabIndex = i++;
            grpCalSetting.TabIndex = i++;
            pnlRefine.TabIndex = i++;
            pnlParamHistory.TabIndex = i++;
            btnRegist.TabIndex = i++;
            btnCalSave.TabIndex = i++;

            i = 0;
            btnCalLoad.TabIndex = i++;

            i = 0;
            btnCalDraw.TabIndex = i++;
            pnlCalImg.TabIndex = i++;
            pnlCalMask.TabIndex = i++;
            btnCalMaskClear.TabIndex = i++;
            grpCalBC.TabIndex = i++;
            grpCalWLSD.TabIndex = i++;
            grpRefTilts.TabIndex = i++;
            ckbRefSurveyPoint.TabIndex = i++;
            ckbRefDisplay.TabIndex = i++;
            btnRefRedraw.TabIndex = i++;
            grpCalCalibrant.TabIndex = i++;

            i = 0;
            ckbRefBC.TabIndex = i++;
            pnlCalRefBC.TabIndex = i++;

            i = 0;
            ntbCenterX.TabIndex = i++;
            ntbCenterY.TabIndex = i++;

            i = 0;
            ckbRefWL.TabIndex = i++;
            pnlInput01.TabIndex = i++;

            i = 0;
            rdbWavelength.TabIndex = i++;
            ntbWaveLength.TabIndex = i++;
            rdbDistance.TabIndex = i++;
            ntbDistance.TabIndex = i++;

            i = 0;
            ckbRefTilts.TabIndex = i++;
            ntbHorizontal.TabIndex = i++;
            ntbVertical.TabIndex = i++;

            // The calibrant combo 0, load button 1, pnlD 2, scroll bar 3 and add panel 4 form one
            // unbroken sequence.
            i = 0;
            cmbCalibrant.TabIndex = i++;
            btnCalibLoad.TabIndex = i++;
            pnlD.TabIndex = i++;

            vsbChb.TabIndex = i++;

            pnlCalAdd.TabIndex = i++;

            i = 0;
            ckbAdd.TabIndex = i++;
            ntbD_Add.TabIndex = i++;
            ntbD_AddW.TabIndex = i++;

            i = 0;
            ntbSector.TabIndex = i++;
            btnRefine.TabIndex = i++;

            i = 0;
            // The history grid 0, clear button 1 and parameter-set button 2 share one sequence.
            dgvCalParamHistory.TabIndex = i++;
            btnHistoryClear.TabIndex = i++;

            btnParamSet.TabIndex = i++;

        }

        #endregion

        #region SetTabIdx_Averaging

        /// <summary>
        /// Sets tab order on the averaging tab: top-level input/output groups, threshold controls
        /// and the auto/run buttons get 0 to 6, and each nested group gets its own sequence from 0.
        /// </summary>
        private void SetTabIdx_Averaging()
        {
            int i;

            i = 0;
            grpAveInput.TabIndex = i++;
            grpAveOutput.TabIndex = i++;
            grpI_pUnit.TabIndex = i++;
            ckbAveThreshold.TabIndex = i++;
            ntbAveThreshold.TabIndex = i++;
            btnAveAuto.TabIndex = i++;
            btnAveRun.TabIndex = i++;

            i = 0;
            grpAveData.TabIndex = i++;

            i = 0;
            pnlAveInput.TabIndex = i++;
            ckbAveMask.TabIndex = i++;
            pnlAveMaskFile.TabIndex = i++;

            i = 0;
            txtAveInputPath.TabIndex = i++;
            btnAveInBrowse.TabIndex = i++;

            i = 0;
            txtAveMaskFile.TabIndex = i++;
            btnAveMaskBrowse.TabIndex = i++;

            i = 0;
            grpPrcAll.TabIndex = i++;
            grpPrcRange.TabIndex = i++;

            i = 0;
            ckbPrcAllIndiv.TabIndex = i++;
            ckbPrcAllAve.TabIndex = i++;

            pnlPrcAllAve.TabIndex = i++;

            i = 0;
            txtPrcAllAve.TabIndex = i++;

            i = 0;
            dgvAveRangeList.TabIndex = i++;

            btnRangeListClear.TabIndex = i++;
            btnRangeListDel.TabIndex = i++;
            btnAddRange.TabIndex = i++;

            i = 0;
            pnlAveOutput.TabIndex = i++;
            cmbAveOutCol.TabIndex = i++;
            cmbAveMulti.TabIndex = i++;

            ckbNormlize.TabIndex = i++;

            grpAveNormlize.TabIndex = i++;

            i = 0;
            txtAveOutputPath.TabIndex = i++;
            btnAveOutBrowse.TabIndex = i++;

            i = 0;
            rdbUseFactor.TabIndex = i++;
            pnlUseFactor.TabIndex = i++;
            rdbUseFile.TabIndex = i++;
            grpUseFile.TabIndex = i++;

            // cmbFacility 0, btnCounterFile 1, cmbAveCounterFile 2, and pnlAveStdFactor continues
            // at 3 without a reset.
            i = 0;
            cmbFacility.TabIndex = i++;
            btnCounterFile.TabIndex = i++;
            cmbAveCounterFile.TabIndex = i++;

            pnlAveStdFactor.TabIndex = i++;

            // One sequence runs cmbSubDark 0, cmbNormCol 1, pnlNonOrDark 2, ntbSampleThickness 3
            // and ntbMultipleFactor 4.
            i = 0;
            cmbSubDark.TabIndex = i++;
            cmbNormCol.TabIndex = i++;

            pnlNonOrDark.TabIndex = i++;

            ntbSampleThickness.TabIndex = i++;

            ntbMultipleFactor.TabIndex = i++;

            // rdbUseDark 0, rdbNonDark 1, then ntbAveAbsAverage 2.
            i = 0;
            rdbUseDark.TabIndex = i++;
            rdbNonDark.TabIndex = i++;

            ntbAveAbsAverage.TabIndex = i++;

            i = 0;
            cmbAveOutCol.TabIndex = i++;
        }

        #endregion

        #region SetTabIdx_Subtraction_1

        /// <summary>
        /// Each subtraction user control gets TabIndex 0 through its own counter.
        /// </summary>
        private void SetTabIdx_Subtraction_1()
        {
            int i;

            i = 0;
            uclSub1.TabIndex = i++;
        }

        #endregion

        #region SetTabIdx_Subtraction_2

        private void SetTabIdx_Subtraction_2()
        {
            int i;
            i = 0;
            uclSub2.TabIndex = i++;
        }

        #endregion

        #region SetTabIdx_Subtraction_3

        private void SetTabIdx_Subtraction_3()
        {
            int i;

            i = 0;
            uclSub3.TabIndex = i++;
        }

        #endregion

        #region SetTabIdx_Detector

        /// <summary>
        /// Sets tab order on the detector tab: the settings group 0, set button 1, output-image
        /// group 2 and output button 3, then sequences for the name/type/model combos, the custom
        /// size inputs and the input/output path rows.
        /// </summary>
        private void SetTabIdx_Detector()
        {
            int i;

            i = 0;
            grpDetc.TabIndex = i++;

            btnDetcSet.TabIndex = i++;

            grpDetcOutputImage.TabIndex = i++;

            btnDetcOutput.TabIndex = i++;

            i = 0;
            cmbDetcName.TabIndex = i++;
            cmbDetcFileType.TabIndex = i++;
            cmbDetcModel.TabIndex = i++;
            pnlDetcCustom.TabIndex = i++;

            i = 0;
            ntbDetcWidth.TabIndex = i++;
            ntbDetcHeight.TabIndex = i++;

            // pnlDetcInput 0, the average and add radio buttons 1 and 2, and pnlDetcOutput 3 share
            // one sequence.
            i = 0;
            pnlDetcInput.TabIndex = i++;

            rdbDetcAve.TabIndex = i++;
            rdbDetcAdd.TabIndex = i++;

            pnlDetcOutput.TabIndex = i++;

            i = 0;
            txtDetcInput.TabIndex = i++;
            btnDetcInputBrowse.TabIndex = i++;

            i = 0;
            txtDetcOutput.TabIndex = i++;
            btnDetcOutputBrowse.TabIndex = i++;
        }
        #endregion
        #region InitDetector

        /// <summary>
        /// Resets the detector tab: fills the detector name list, locks the custom size panel,
        /// zeroes the width and height inputs, clears the paths and labels, and hides the
        /// output-image group.
        /// </summary>
        private void InitDetector()
        {
            // Fills the detector name list for the Detector tab before the dependent controls are
            // reset below.
            InitDetectorName(emSelectTab.Detector);
            // The custom width/height panel starts disabled, so the size inputs below cannot be
            // edited until something enables it.
            pnlDetcCustom.Enabled = false;

            // The range is set before Value, so 0 is already inside Minimum..Maximum when it is
            // assigned. DecimalPlaces 0 and Increment 1 restrict the input to whole numbers from 0
            // to int.MaxValue.
            ntbDetcWidth.Maximum = int.MaxValue;
            ntbDetcWidth.Minimum = 0;
            ntbDetcWidth.DecimalPlaces = 0;
            ntbDetcWidth.Increment = 1;
            ntbDetcWidth.Value = 0;

            ntbDetcHeight.Maximum = int.MaxValue;
            ntbDetcHeight.Minimum = 0;
            ntbDetcHeight.DecimalPlaces = 0;
            ntbDetcHeight.Increment = 1;
            ntbDetcHeight.Value = 0;

            // Placeholder text shown until a pixel size is known.
            lblDetcPxSize.Text = "(--- [mm/px])";
            // -1 is the index a ComboBox uses for no selection, so none of the recorded name,
            // model or file-type indexes matches a real item (0 or more) at start.
            m_stBeforeCmbValueArr.iName = -1;
            m_stBeforeCmbValueArr.iModel = -1;
            m_stBeforeCmbValueArr.iFileType = -1;

            // Fixes the back panel at 568 by 605, the same size InitMask gives the mask tab's back
            // panel.
            pnlDetcBack.Width = 568;
            pnlDetcBack.Height = 605;

            txtDetcInput.Text = "";
            txtDetcOutput.Text = "";

            // Makes average the initial mode of the average/add radio pair.
            rdbDetcAve.Checked = true;

            // Empties the file-type combo before cmbDetcOutputFileType_SetItem runs.
            cmbDetcFileType.Items.Clear();
            cmbDetcOutputFileType_SetItem();

            // Both extension labels are reset with an empty extension, and the target count label
            // is reset to 0 below.
            lblImageExtension_SetText(lblDetcInputFileType, "", true);
            lblImageExtension_SetText(lblDetcOutputFileType, "", true);

            lblFileNum_SetText(lblDetcTargetNum, 0, true);

            //入力ファイルタイプ----------
            lblDetcInputFileType.Visible = m_bDebug;

            //ツールチップ----------
            ttpBtn.SetToolTip(this.btnDetcInputBrowse, "Browse");
            // The output-image group and its button are both hidden and disabled, so neither can
            // be seen or reached by Tab or shortcut.
            ttpBtn.SetToolTip(this.btnDetcOutputBrowse, "Browse");
            grpDetcOutputImage.Visible = false;
            grpDetcOutputImage.Enabled = false;
            btnDetcOutput.Visible = false;
            btnDetcOutput.Enabled = false;
        }
        #endregion
        #region InitMask

        /// <summary>
        /// Resets the mask tab: clears the file paths, fills the detector labels with DEF_STR,
        /// zeroes the numeric range inputs, unchecks the filters and disables their dependent
        /// panels, empties the range list, and fills the process labels that only show when
        /// m_bDebug is set.
        /// </summary>
        private void InitMask()
        {
            txtMskImgFile.Text = "";
            txtMskMaskFile.Text = "";
            txtMskAddMask.Text = "";
        
            // The modify-range button starts hidden and disabled, so at first only the add button
            // reaches the shared range handler.
            btnMskModRange.Visible = false;
            btnMskModRange.Enabled = false;

            // The three detector labels use the settings colour and show DEF_STR until a detector
            // is chosen.
            lblMskDetcName.ForeColor = COLOR_SETTING_STRING;
            lblMskDetcModel.ForeColor = COLOR_SETTING_STRING;
            lblMskDetcFileType.ForeColor = COLOR_SETTING_STRING;

            lblMskDetcName.Text = DEF_STR;
            lblMskDetcModel.Text = DEF_STR;
            lblMskDetcFileType.Text = DEF_STR;

            // Each numeric input allows 0 to decimal.MaxValue, and Value is assigned after the
            // range so that 0 is valid.
            ntbMskLeftX.Maximum = decimal.MaxValue;
            ntbMskLeftX.Minimum = 0;
            ntbMskLeftX.Value = 0;

            ntbMskLeftY.Maximum = decimal.MaxValue;
            ntbMskLeftY.Minimum = 0;
            ntbMskLeftY.Value = 0;

            ntbMskRightX.Maximum = decimal.MaxValue;
            ntbMskRightX.Minimum = 0;
            ntbMskRightX.Value = 0;

            ntbMskRightY.Maximum = decimal.MaxValue;
            ntbMskRightY.Minimum = 0;
            ntbMskRightY.Value = 0;

            ntbMskGreater.Maximum = decimal.MaxValue;
            ntbMskGreater.Minimum = 0;
            ntbMskGreater.Value = 0;

            // If InitEventMask has already run, unchecking a box that was checked raises its
            // CheckedChanged handler. The dependent controls are still disabled explicitly below,
            // so they end disabled either way.
            ckbMskLess0.Checked = false;
            ckbMskRange.Checked = false;
            ckbMskGreater.Checked = false;
            ckbMskInclude0.Checked = false;

            pnlMskInc.Enabled = false;

            pnlMskBack.Width = 568;
            pnlMskBack.Height = 605;

            ntbMskGreater.Enabled = false;

            // pnlMskRange is disabled first because the next call reads its Enabled value, which
            // keeps the grid's state in step with the panel.
            pnlMskRange.Enabled = false;
            dgvMskRange_SetEnable(pnlMskRange.Enabled);
            // Empties the list of mask ranges, so the tab starts with no ranges defined.
            ARR_MASK_RANGE.Clear();

            // The grid must already have at least three columns, or indexing Columns[2] throws.
            // Columns 0 and 2 get a fixed width.
            dgvMskRange.Columns[0].Resizable = DataGridViewTriState.False;
            dgvMskRange.Columns[2].Resizable = DataGridViewTriState.False;

            ttpBtn.SetToolTip(this.btnMskImgBrowse, "Browse");
            ttpBtn.SetToolTip(this.btnMskMaskBrowse, "Browse");
            ttpBtn.SetToolTip(this.btnMskAddMaskBrowse, "Browse");

            // Redraws the sample range display with false before the add-mask controls are hidden.
            DrawMskSampleRange(false);

            // The additional-mask header, panel and read button are hidden and disabled, so
            // neither the mouse nor the Tab key can reach them.
            lblMskAddMaskHeader.Visible = false;
            pnlMskAddMask.Enabled = false;
            pnlMskAddMask.Visible = false;

            btnMskReadMask.Enabled = false;
            btnMskReadMask.Visible = false;

            // Hides the uniformity labels.
            lblMskReflectUniformity_SetVisible(false);

            // All five labels default to DEF_STR. When m_iPid is 0 they all keep that value; the
            // URI and child PID keep it in every case here.
            string strMskPid = DEF_STR;
            string strMskUri = DEF_STR;
            string strMskProcessName = DEF_STR;
            string strMskProcessMarshal = DEF_STR;
            string strMskChildPid = DEF_STR;
            // With a nonzero PID, the PID is shown as a decimal string, the process name gets the
            // "Az_" prefix, and a new five-character value from generatePassword fills the marshal
            // label, so each call can show a different value.
            if (m_iPid != 0)
            {
                strMskPid = m_iPid.ToString();
                strMskProcessName = "Az_" + m_sProcessName;
                strMskProcessMarshal = clsCommonUtil.generatePassword(5);
            }
            lblMskPid.Text = strMskPid;
            lblMskProcessName.Text = strMskProcessName;
            lblMskProcessMarshal.Text = strMskProcessMarshal;
            lblMskUri.Text = strMskUri;
            lblMskChildPid.Text = strMskChildPid;
            lblMskThreshold.Text = DEF_STR;
            // Each header/value label pair is visible only when m_bDebug is true, so normal runs
            // show none of the process details.
            lblMskHeadPid.Visible = m_bDebug;
            lblMskPid.Visible = m_bDebug;
            lblMskHeadUri.Visible = m_bDebug;
            lblMskUri.Visible = m_bDebug;
            lblMskHeadProcessName.Visible = m_bDebug;
            lblMskProcessName.Visible = m_bDebug;
            lblMskHeadProcessMarshal.Visible = m_bDebug;
            lblMskProcessMarshal.Visible = m_bDebug;
            lblMskHeadChildPid.Visible = m_bDebug;
            lblMskChildPid.Visible = m_bDebug;
            lblMskHeadThreshold.Visible = m_bDebug;
            lblMskThreshold.Visible = m_bDebug;
            // The server-start label is hidden whatever m_bDebug is set to.
            lblMskServerStart.Visible = false;
        }
        #endregion
    }
}
