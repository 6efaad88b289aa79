/*
 * Provides the grid, list-box, combo-box and label handling for a user control that collects
 * measurement files by category and shows per-category results. Dropped .dat files go through a
 * single-file, extension, duplicate and entry check before being passed to
 * SetCategoryDataAndSendMainForm. The five-row category grid is filled from category objects by
 * dgvCategory_Set, and its Entry buttons and counter-number cells send updated categories to other
 * tabs through FORM_MAIN.SendCategoryDataToOtherControl. Shared helpers filter keys and round
 * typed numbers to five decimals, and they marshal UI writes through FORM_MAIN.Invoke when called
 * off the UI thread. The field m_dBeforeEnter holds the value a field had on entry, so later
 * change handlers can tell whether it really changed.
 */
namespace Flounder
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Linq;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using clsImgAggrPrj;

    /// <summary>
    /// クラス：ユーザーコントロール：規格化(2)
    /// </summary>
    public partial class uclSub2Control : System.Windows.Forms.UserControl
    {
        #region ドラッグ＆ドロップ関連

        /// <summary>
        /// Handles a file dropped onto one of the per-category file grids. Each grid holds at most
        /// one file in row 0, and the grid's Name decides which category the file is registered
        /// for. A grid whose name is not listed keeps emFileCategory.None, and that value is still
        /// passed on to CheckDatFileEntry.
        /// </summary>
        private void dgvCategoryFile_DragDrop(object sender, DragEventArgs e)
        {
            // **************************************************
            // 自動処理のときは操作できない
            // **************************************************
            if (CLS_SETUP.AUTORUN_ON)
            {
                // While automatic processing is running, drops are ignored, so files cannot be
                // changed mid-run.
                return;
            }

            DataGridView dgv = (DataGridView)sender;

            emFileCategory empFile = emFileCategory.None;

            // 格納用リスト
            List<string> dropFiles = new List<string>();
            // The list is never filled further down; only strFiles is read.
            dropFiles.Clear();

            // Non-file drag data, such as dragged text, falls through and nothing happens.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] strFiles;
                // Collects the names of rejected non-.dat files, one "- name" line each.
                // CheckDatFileEntry can also write its own message into it.
                string sErr = "";

                // Dataからファイルの取り出し
                strFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // 複数入れられた場合はエラー
                if (strFiles.Length > 1)
                {
                    // Dropping two or more files rejects the whole drop before any file is
                    // checked, so the loop below sees at most one file.
                    clsCommonUtil.showMsg("Multiple file has been specified.", 0);
                    return;
                }

                foreach (string sFile in strFiles)
                {
                    // Extension test against EXTENSION_DAT. Files that fail it are only listed in
                    // sErr and are reported after the loop.
                    if (clsCommonUtil.checkFileExtension(sFile, EXTENSION_DAT))
                    {
                        // 重複チェック
                        string sFileD = "";
                        // Reads the file already shown in row 0, column 2. An empty grid or an
                        // empty cell leaves sFileD as "", so any dropped path counts as new.
                        if (dgv.Rows.Count > 0)
                        {
                            if (dgv.Rows[0].Cells[2].Value != null)
                            {   // ファイル確認
                                // A dropped path that exactly matches the current file is skipped,
                                // with no new registration and no message.
                                sFileD = dgv.Rows[0].Cells[2].Value.ToString();
                            }
                        }

                        // 重複以外
                        if (!sFileD.Equals(sFile))
                        {
                            switch (dgv.Name)
                            {
                                case "dgvAirFile":
                                    empFile = emFileCategory.Air;
                                    break;

                                case "dgvCellFile":
                                    empFile = emFileCategory.Cell;
                                    break;

                                case "dgvBackgroundFile":
                                    empFile = emFileCategory.Background;
                                    break;

                                case "dgvSampleFile":
                                    empFile = emFileCategory.Sample;
                                    break;
                            }

                            // Validation failure shows the error and stops. On success the file is
                            // registered with a multiplier of 1.0, and
                            // SetCategoryDataAndSendMainForm passes it on to the main form.
                            if (!CheckDatFileEntry(empFile, sFile, ref sErr))
                            {
                                clsCommonUtil.showMsg(sErr, 0);
                                return;
                            }
                            else
                            {
                                SetCategoryDataAndSendMainForm(sFile, 1d, empFile);
                            }
                        }

                        // Clears the text remembered on cell entry after any .dat drop, whether or
                        // not it was a duplicate.
                        m_sBeforeEnter = "";
                    }
                    else
                    {   // dat以外
                        // Accumulates one line per rejected file, for example "- C:\a.txt\r\n",
                        // for the summary message below.
                        sErr = sErr + "- " + sFile + "\r\n";
                    }
                }

                if (sErr.Length > 0)
                {
                    // Shown only when something was rejected. Because at most one file gets here,
                    // this reports either that file or the message left by CheckDatFileEntry.
                    clsCommonUtil.showMsg("Invalid file has been selected.\r\n\r\n" + sErr, 0);
                    return;
                }
            }
        }
        #endregion ドラッグ＆ドロップ関連


        #region 初期化処理関連

        /// <summary>
        /// カテゴリファイルのデータグリッドビューに対する設定
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="emCat"></param>
        /// <param name="cSub"></param>
        private void dgvCategoryFile_Set(DataGridView dgv, emFileCategory emCat, clsSubtractCondition2Info cSub)
        {
            // 初期化
            DgvClear(dgv);

            // Rebuilds a per-category file grid from the stored condition object. The grid shows
            // at most one row: the Air, Cell or Background file, or the first entry of Samples.
            // Only Sample has a concentration; the other categories show DEF_STR in that column.
            string sFile = "";
            string sConc = "";
            string sMulti = "";
            // Stays None unless a file is present, in which case it is read from the file itself.
            emProcessUnit unit = emProcessUnit.None;

            switch (emCat)
            {
                case emFileCategory.Air:
                    sFile = cSub.Air.File;
                    sConc = DEF_STR;
                    // Multipliers and the sample concentration are printed with the five-decimal
                    // format from getFormatToString(5), the same precision that
                    // dgvEdit_CellParsing rounds typed values to.
                    sMulti = cSub.Air.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;

                case emFileCategory.Cell:
                    sFile = cSub.Cell.File;
                    sConc = DEF_STR;
                    sMulti = cSub.Cell.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;

                case emFileCategory.Background:
                    sFile = cSub.Background.File;
                    sConc = DEF_STR;
                    sMulti = cSub.Background.Multi.ToString(clsCommonUtil.getFormatToString(5));
                    break;

                case emFileCategory.Sample:
                    // With a null or empty Samples array, sFile stays "" and the grid is left
                    // empty after the clear above.
                    if (cSub.Samples != null)
                    {
                        if (cSub.Samples.Length > 0)
                        {
                            sFile = cSub.Samples[0].File;
                            sConc = cSub.Samples[0].Conc.ToString(clsCommonUtil.getFormatToString(5));
                            sMulti = cSub.Samples[0].Multi.ToString(clsCommonUtil.getFormatToString(5));
                        }
                    }
                    break;
            }

            // 感度単位アイコン作成
            Bitmap bmpUnit = new Bitmap(13, 13);

            // ファイルが読み込まれている場合のみ
            if (sFile.Length > 0)
            {
                // The unit is read from the .dat file on disk, and GetUnitIcon draws the matching
                // 13 by 13 icon for column 1.
                unit = clsDatUtil.GetUnitToDatFile(sFile);

                bmpUnit = FORM_MAIN.GetUnitIcon(bmpUnit, unit);

                // データグリッドビューに設定（1行ずつ追加）
                dgv.Rows.Add();
                // Columns are fixed: 0 is the row label "000", 1 is the unit icon, 2 is the file
                // path, 3 is the concentration and 4 is the multiplier. dgvEdit_CellFormatting,
                // dgvEdit_CellParsing and the drop handler rely on these positions.
                dgv.Rows[0].Cells[0].Value = "000";
                dgv.Rows[0].Cells[1].Value = bmpUnit;
                dgv.Rows[0].Cells[2].Value = sFile;
                dgv.Rows[0].Cells[3].Value = sConc;
                dgv.Rows[0].Cells[4].Value = sMulti;
            }
        }

        /// <summary>
        /// カテゴリごとのデータグリッドビューに対する設定
        /// </summary>
        private void dgvCategory_Init()
        {
            // Resets the category grid to five empty rows between BeginUpdate and EndUpdate, so
            // the grid is not redrawn after each change.
            clsGuiUtil.BeginUpdate(this.dgvCategory);

            // クリア
            DgvClear(dgvCategory);

            // Transparent selection colours with black text mean a clicked cell shows no
            // highlight, so the colours set by dgvCategory_SetEnable stay visible.
            dgvCategory.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvCategory.DefaultCellStyle.SelectionBackColor = Color.Transparent;
            dgvCategory.DefaultCellStyle.SelectionForeColor = Color.Black;

            for (int ii = 0; ii < 5; ii++)
            {
                dgvCategory.Rows.Add();
            }

            clsGuiUtil.EndUpdate(this.dgvCategory);
        }

        /// <summary>
        /// カテゴリごとのデータグリッドビuーにおける手動処理
        /// </summary>
        /// <param name="iIndex"></param>
        private void dgvCategoryColButton_Click(int iIndex)
        {
            // Runs the Entry action for one category row. EntryImageFile registers image files and
            // reports, through bEwvInit, whether the category object it returns should be kept.
            // When bEwvInit is false, the returned object is dropped, and null is what gets sent
            // to other controls at the end.
            bool bEntry = false;
            bool bEwvInit = false;
            // A null result means the row has no category data. Registration is skipped, but the
            // send at the end still runs, with null.
            clsCategoryDataInfo cCatNext = GetCategoryDataToDgvRow(iIndex);

            if (cCatNext != null)
            {
                // 登録処理
                bEntry = EntryImageFile(ref bEwvInit, ref cCatNext);

                if (bEwvInit)
                {
                    // For the Sample category, a clone is kept in m_cCategorySample, apart from
                    // the shared CategoryData store.
                    if (cCatNext.Equals(emFileCategory.Sample))
                    {
                        m_cCategorySample = cCatNext.Clone();
                        cCatNext = null;
                    }
                }
                else
                {
                    cCatNext = null;
                }

                // After a successful entry, the row is redrawn with bDef true. This leaves its
                // average and transmittance columns as placeholders, and the row's image files are
                // listed with full paths.
                if (bEntry)
                {
                    // カテゴリごとのデータグリッドビューに画像ファイル情報を設定する
                    dgvCategory_Set(iIndex, cCatNext, true);

                    // 画像ファイルリストボックスに取得した画像ファイル情報を設定する
                    lstFile_SetItem(this.lstImageFile, cCatNext.Files, true);

                    // 画像ファイル件数ラベルを更新する
                    lblFileNum_SetText(this.lblImageFileNum, this.lstImageFile, cCatNext.Files.Length, false);
                }
            }

            // 選択したカテゴリを、規格化(2)と感度較正にセットする
            FORM_MAIN.SendCategoryDataToOtherControl(cCatNext, emTabMainIndex.Subtract_2);
        }

        /// <summary>
        /// ２次元規格化のデータグリッドビューへキー操作で値を入力した時の処理（値が確定した時の処理）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCategory_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        /// <summary>
        /// データグリッドクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCategory_CurrentCellChanged(object sender, EventArgs e)
        {
            // カレントセル情報が取得できるか
            if (this.dgvCategory.CurrentCell != null)
            {
                // Shows the image files of the row that just became current. It remembers the row
                // in m_iBeforeEnterIndex and puts the file count in the label.
                this.lstImageFile.Items.Clear();

                int iRowIndex = dgvCategory.CurrentCell.RowIndex;
                // Stored for other handlers that need the last row entered.
                m_iBeforeEnterIndex = iRowIndex;
                clsCategoryDataInfo cCategoryInfo = null;

                // カレントセル行に対するカテゴリ情報を取得
                cCategoryInfo = GetCategoryDataToDgvRow(iRowIndex);

                // 画像ファイル一覧を列挙
                bool bDef = true;
                // bDef stays true when the row has no category object, so the count label shows
                // DEF_STR instead of a number. A category with a null Files array shows a count of
                // 0 instead.
                int iLen = 0;
                if (cCategoryInfo != null)
                {
                    bDef = false;
                    if (cCategoryInfo.Files != null)
                    {
                        iLen = cCategoryInfo.Files.Length;
                        // The count label is right-aligned to the list box's right edge. For a
                        // list at Left 10 and Width 200, the label's right edge is placed at 210.
                        lstFile_SetItem(this.lstImageFile, cCategoryInfo.Files, true);
                    }
                }

                // 画像ファイル件数ラベルを更新する
                lblFileNum_SetText(this.lblImageFileNum, this.lstImageFile.Left + this.lstImageFile.Width, iLen, bDef);
            }
        }

        /// <summary>
        /// [Entry]ボタンを押下する以外のクリックの場合は、以下の処理を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCategory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only two columns react to clicks: the Entry button in column 1 and the counter cell
            // in column 3.
            DataGridView dgv = (DataGridView)sender;

            switch (e.ColumnIndex)
            {
                case 1:    // カテゴリEntryボタンクリック

                    // Rows disabled in m_arrDgvRowEnable ignore the Entry button, even though it
                    // is still drawn.
                    if (m_arrDgvRowEnable[e.RowIndex])
                    {
                        string sErr = "";
                        // CheckAddCategoryFile must pass before any entry. On failure, its message
                        // is shown and nothing is registered.
                        if (!CheckAddCategoryFile(ref sErr))
                        {
                            clsCommonUtil.showMsg(sErr, 0);
                            return;
                        }

                        dgvCategoryColButton_Click(e.RowIndex);
                    }
                    break;

                case 3:
                    // カテゴリ行に対するカテゴリ情報を取得
                    clsCategoryDataInfo cCategoryInfo = GetCategoryDataToDgvRow(e.RowIndex);

                    // Clicking the counter cell sends the row's category to the Subtract_3 target
                    // with FileLoad cleared, so that target is told not to reload files.
                    if (cCategoryInfo != null)
                    {
                        cCategoryInfo.FileLoad = false;
                        FORM_MAIN.SendCategoryDataToOtherControl(cCategoryInfo, emTabMainIndex.Subtract_3);
                    }
                    break;
            }
        }

        /// <summary>
        /// 指定カテゴリ値の値が変更されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCategory_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Reacts only while the main form's selected tab is Subtract_2. Edits to the counter
            // column made while another tab is selected, for example by code, are ignored here.
            if ((int)FORM_MAIN.SelectTabIndex != (int)emTabMainIndex.Subtract_2)
            {
                return;
            }

            // Column 3 holds the counter number chosen from the combo items set by
            // dgvCategory_CounterFileSet.
            int iCounter = 3;

            // 変更されたのがカウンターファイル名のセルと仮定
            if (e.ColumnIndex == iCounter)
            {
                // カテゴリ行に対するカテゴリ情報を取得
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataToDgvRow(e.RowIndex);
                // Rows without category data cannot carry a counter and are left unchanged.
                if (cCategoryInfo == null)
                {
                    return;
                }

                // 背景色更新
                clsGuiUtil.dgv_setBackColorToValue(dgvCategory[e.ColumnIndex, e.RowIndex], Color.White, FORM_MAIN.COLOR_DGV_COUNTER_NON);

                // 現在のカウンター番号取得
                string sCounterNo = "";

                if (dgvCategory.Rows[e.RowIndex].Cells[iCounter].Value != null)
                {
                    sCounterNo = dgvCategory.Rows[e.RowIndex].Cells[iCounter].Value.ToString();
                }

                // コンボボックスから変更
                bool bComboChange = false;
                // Only a real change is processed. Writing back the same number, which
                // dgvCategory_Set does on every redraw, does not resend the category.
                if (cCategoryInfo.CounterNo != sCounterNo)
                {
                    bComboChange = true;
                }

                if (bComboChange)
                {
                    // カウンターファイル取得
                    string sCounterFile = "";
                    // Looks up the counter file by its number. An empty cell or an unknown number
                    // leaves the file name as "", which clears the counter assignment.
                    if (sCounterNo.Length > 0)
                    {
                        clsCounterFileInfo cCounter = CategoryData.GetCounterFileInfo(sCounterNo, emCounterFileSearch.No);
                        if (cCounter != null)
                        {
                            sCounterFile = cCounter.FileName;
                        }
                    }

                    // カテゴリ情報にカウンターファイル情報割り当て
                    cCategoryInfo.CounterNo = sCounterNo;
                    // EntryCounterFile returns the category to send, so the variable is replaced
                    // instead of relying on the old object.
                    cCategoryInfo.CounterFile = sCounterFile;

                    // カウンターファイル入力処理
                    cCategoryInfo = EntryCounterFile(cCategoryInfo);

                    // 画像選択の情報として送信
                    FORM_MAIN.SendCategoryDataToOtherControl(cCategoryInfo, emTabMainIndex.Subtract_2);
                }
            }
        }

        /// <summary>
        /// 各カテゴリに登録されたファイルの、データグリッドビューの設定
        /// </summary>
        /// <param name="iRowIdx">登録している行番号</param>
        /// <param name="cCategory">カテゴリ情報</param>
        /// <param name="bDef">初期化</param>
        private void dgvCategory_Set(int iRowIdx, clsCategoryDataInfo cCategory, bool bDef = false)
        {
            // Writes one category row into the grid. Out-of-range row indices are ignored. The
            // columns are: 0 category name, 1 Entry button text, 2 file count, 3 counter number, 4
            // and 5 the dark channel averages, 6 the average count and 7 the transmittance.
            if (iRowIdx < 0 || iRowIdx >= dgvCategory.Rows.Count)
            {   // 表示域チェック
                return;
            }

            // Every value starts as DEF_STR and centred, and becomes right-aligned only when a
            // valid number replaces it. Placeholders and numbers can therefore be told apart by
            // their alignment.
            string sCat = DEF_STR;
            string sFNum = DEF_STR;
            string sAD = DEF_STR;
            string sTrans = DEF_STR;
            string sCon = DEF_STR;
            string sMulti = DEF_STR;
            string sCounterNo = "";
            DataGridViewContentAlignment iBK1 = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewContentAlignment iBK2 = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewContentAlignment iBK3 = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewContentAlignment iBK4 = DataGridViewContentAlignment.MiddleCenter;

            // カテゴリ名称
            sCat = cCategory.GetCategoryStr(false, true);

            // ファイル数
            sFNum = cCategory.FileCount.ToString();

            // カウンタ
            if (cCategory.CounterNo.Length > 0)
            {   // 番号からファイル名
                // A stored counter number wins. Otherwise the number is found from the stored
                // counter file name, and with neither, the cell is set to "".
                sCounterNo = cCategory.CounterNo;
            }
            else if (cCategory.CounterFile != null)
            {   // ファイル名から番号
                if (cCategory.CounterFile.Length > 0)
                {
                    clsCounterFileInfo cCounter = CategoryData.GetCounterFileInfo(cCategory.CounterFile, emCounterFileSearch.Name);
                    if (cCounter != null)
                    {
                        sCounterNo = $"{cCounter.No}";
                    }
                }
            }

            // 平均カウント値計算して表示
            int iSCI0 = -1;
            // Channel indices come from the two column combos and stay -1 when nothing is
            // selected. The -1 is still passed on to GetCh, GetAverageCh and GetTransmittance.
            int iSCI1 = -1;
            if (cmbColI0.SelectedIndex != -1)
            {
                iSCI0 = CategoryData.GetIndexToFacilityColName(cmbColI0.SelectedItem.ToString());
            }
            if (cmbColI1.SelectedIndex != -1)
            {
                iSCI1 = CategoryData.GetIndexToFacilityColName(cmbColI1.SelectedItem.ToString());
            }

            // Dark rows show their own per-channel averages in columns 4 and 5. The average and
            // transmittance columns 6 and 7 are only for the other categories, which are measured
            // against CategoryData.DarkData.
            if (cCategory.Category.Equals(emFileCategory.Dark))
            {
                if (cCategory.Files != null)
                {
                    if (cCategory.Files.Length > 0)
                    {
                        double dPhotoCom0 = -1d;
                        double dPhotoCom1 = -1d;
                        if (cCategory.ChAve != null)
                        {
                            // Ch0取得
                            dPhotoCom0 = cCategory.ChAve.GetCh(iSCI0).dCh;
                            if (clsCommonUtil.checkDoubleValueEnable(dPhotoCom0))
                            {
                                if (dPhotoCom0 >= 0)
                                {
                                    // Printed with up to five decimals and no trailing zeros:
                                    // 12.3456789 gives "12.34568" and 3.0 gives "3". Negative or
                                    // invalid values keep the placeholder.
                                    sAD = dPhotoCom0.ToString("#0.#####");
                                    iBK1 = DataGridViewContentAlignment.MiddleRight;
                                }
                            }

                            // Ch1取得
                            dPhotoCom1 = cCategory.ChAve.GetCh(iSCI1).dCh;
                            if (clsCommonUtil.checkDoubleValueEnable(dPhotoCom1))
                            {
                                if (dPhotoCom1 >= 0)
                                {
                                    sCon = dPhotoCom1.ToString("#0.#####");
                                    iBK2 = DataGridViewContentAlignment.MiddleRight;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Results appear only when the row has files, the call is not a default redraw
                // (bDef false), and m_arrDgvRowResultVisible marks the row.
                if (cCategory.FileCount > 0)
                {
                    if (!bDef)
                    {
                        if (m_arrDgvRowResultVisible[iRowIdx])
                        {
                            // A negative average is treated as "no result" and leaves both result
                            // columns as placeholders.
                            double dAD = cCategory.GetAverageCh(CategoryData.DarkData, iSCI0, iSCI1);
                            if (dAD >= 0)
                            {
                                if (clsCommonUtil.checkDoubleValueEnable(dAD))
                                {
                                    sTrans = dAD.ToString(clsCommonUtil.getFormatToString(3));
                                    iBK3 = DataGridViewContentAlignment.MiddleRight;

                                    // Transmittance is computed only after a valid average, so
                                    // column 7 never shows a number while column 6 shows DEF_STR.
                                    double dTrans = CategoryData.GetTransmittance(cCategory, iSCI0, iSCI1);
                                    if (clsCommonUtil.checkDoubleValueEnable(dTrans))
                                    {
                                        sMulti = dTrans.ToString(clsCommonUtil.getFormatToString(5));
                                        iBK4 = DataGridViewContentAlignment.MiddleRight;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // All cells except the counter cell in column 3 are made read-only here, so the
            // counter combo is the only editable field in a row.
            dgvCategory.Rows[iRowIdx].Cells[1].Value = "Entry";
            dgvCategory.Rows[iRowIdx].Cells[0].Value = sCat;
            dgvCategory.Rows[iRowIdx].Cells[0].ReadOnly = true;
            dgvCategory.Rows[iRowIdx].Cells[2].Value = sFNum;
            dgvCategory.Rows[iRowIdx].Cells[2].ReadOnly = true;
            dgvCategory.Rows[iRowIdx].Cells[4].Value = sAD;
            dgvCategory.Rows[iRowIdx].Cells[4].Style.Alignment = iBK1;
            dgvCategory.Rows[iRowIdx].Cells[4].ReadOnly = true;
            dgvCategory.Rows[iRowIdx].Cells[5].Value = sCon;
            dgvCategory.Rows[iRowIdx].Cells[5].Style.Alignment = iBK2;
            dgvCategory.Rows[iRowIdx].Cells[5].ReadOnly = true;
            dgvCategory.Rows[iRowIdx].Cells[6].Value = sTrans;
            dgvCategory.Rows[iRowIdx].Cells[6].Style.Alignment = iBK3;
            dgvCategory.Rows[iRowIdx].Cells[6].ReadOnly = true;
            dgvCategory.Rows[iRowIdx].Cells[7].Value = sMulti;
            dgvCategory.Rows[iRowIdx].Cells[7].Style.Alignment = iBK4;
            dgvCategory.Rows[iRowIdx].Cells[7].ReadOnly = true;
            // Written last. If the grid's value-changed handler is attached, this fires it for
            // column 3, and the CounterNo comparison there prevents a resend when nothing changed.
            dgvCategory.Rows[iRowIdx].Cells[3].Value = sCounterNo;
        }

        /// <summary>
        /// データグリッドビューの行ごとの有効/無効化
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="bEnable"></param>
        private void dgvCategory_SetEnable(int iRow, bool bEnable)
        {
            // デフォルトのグリッド背景色
            Color BgDef = SystemColors.Window;
            // Colours one category row as enabled or greyed out and makes the row read-only when
            // disabled. The counter cell in column 3 gets its own pair of colours based on whether
            // it holds a value.
            Color BgDGV = SystemColors.Control;
            Color BgButton = SystemColors.ButtonFace;
            Color FtDef = SystemColors.WindowText;

            // カウンター用の背景色
            Color BgCount = Color.Empty;
            Color BgCountNul = Color.Empty;

            if (!bEnable)
            {
                BgDef = SystemColors.Control;
                BgDGV = SystemColors.ControlLight;
                BgButton = SystemColors.ScrollBar;
                FtDef = SystemColors.GrayText;
            }

            // Starting pair for an empty counter cell: the "no counter" colour and ScrollBar grey.
            BgCount = FORM_MAIN.COLOR_DGV_COUNTER_NON;
            BgCountNul = SystemColors.ScrollBar;

            // Setting the row ReadOnly blocks editing, but clicks still raise CellContentClick.
            // That is why the Entry handler checks m_arrDgvRowEnable itself.
            dgvCategory.Rows[iRow].ReadOnly = !bEnable;
            dgvCategory.Rows[iRow].Cells[0].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[0].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[1].Style.BackColor = BgButton;
            dgvCategory.Rows[iRow].Cells[1].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[2].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[2].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[4].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[4].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[5].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[5].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[6].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[6].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[7].Style.BackColor = BgDef;
            dgvCategory.Rows[iRow].Cells[7].Style.ForeColor = FtDef;
            dgvCategory.Rows[iRow].Cells[3].Style.ForeColor = FtDef;

            // 値確認
            if (dgvCategory.Rows[iRow].Cells[3].Value != null)
            {
                string sVal = dgvCategory.Rows[iRow].Cells[3].Value.ToString();
                if (sVal.Length > 0)
                {
                    // A counter cell with a value switches to the normal Window and Control
                    // colours. Both colours are handed to dgv_setBackColorToEnabled together with
                    // bEnable.
                    BgCount = SystemColors.Window;
                    BgCountNul = SystemColors.Control;
                }
            }
            clsGuiUtil.dgv_setBackColorToEnabled(dgvCategory.Rows[iRow].Cells[3], bEnable, BgCount, BgCountNul);
        }

        /// <summary>
        /// データグリッドビューの有効/無効化
        /// </summary>
        /// <param name="bEnable"></param>
        private void dgvCategory_SetEnable(bool bEnable)
        {
            // デフォルトのグリッド背景色
            Color BgDef = SystemColors.Window;
            // Enables or disables the whole category grid: background, grid lines, headers and
            // rows 0 to 3.
            Color BgDGV = SystemColors.Control;
            Color BgButton = SystemColors.ButtonFace;
            Color FtDef = SystemColors.WindowText;

            // カウンター用の背景色
            Color BgCount = Color.Empty;
            Color BgCountNul = Color.Empty;

            if (!bEnable)
            {
                BgDef = SystemColors.Control;
                BgDGV = SystemColors.ControlLight;
                BgButton = SystemColors.ScrollBar;
                FtDef = SystemColors.GrayText;
            }

            dgvCategory.Enabled = bEnable;
            // Header back colours set in ColumnHeadersDefaultCellStyle only take effect in
            // WinForms when EnableHeadersVisualStyles is false.
            dgvCategory.EnableHeadersVisualStyles = false;
            dgvCategory.BackgroundColor = BgDef;
            dgvCategory.GridColor = BgDGV;
            dgvCategory.ColumnHeadersDefaultCellStyle.BackColor = BgDef;
            dgvCategory.ColumnHeadersDefaultCellStyle.ForeColor = FtDef;

            // Class行単位に設定
            dgvCategory_SetEnable(0, bEnable);
            dgvCategory_SetEnable(1, bEnable);
            dgvCategory_SetEnable(2, bEnable);
            dgvCategory_SetEnable(3, bEnable);
        }

        /// <summary>
        /// データグリッドビューの行単位無効化
        /// </summary>
        private void dgvCategory_SetEnable()
        {
            // Applies the stored enabled flag of each row. m_arrDgvRowEnable must not be longer
            // than the grid's row count, or the row access throws.
            for (int ii = 0; ii < m_arrDgvRowEnable.Length; ii++)
            {
                dgvCategory_SetEnable(ii, m_arrDgvRowEnable[ii]);
            }
        }

        /// <summary>
        /// データグリッド全体の信号値表示
        /// </summary>
        /// <param name="bDef"></param>
        private void dgvCategory_SetAll(bool bDef = false)
        {
            // Redraws every category row. A row with no category object first gets a new, empty
            // one for its category, so that dgvCategory_Set always receives a non-null object.
            clsCategoryDataInfo cCat = null;

            clsGuiUtil.BeginUpdate(this.dgvCategory);

            for (int ii = 0; ii < dgvCategory.Rows.Count; ii++)
            {
                // カテゴリ行に対するカテゴリ情報を取得
                cCat = GetCategoryDataToDgvRow(ii);
                if (cCat == null)
                {
                    emFileCategory emCat = GetFileCategoryToDgvRow(ii);
                    cCat = new clsCategoryDataInfo(emCat);

                    // An empty Sample category is kept as a clone in m_cCategorySample, and other
                    // empty categories are stored in CategoryData. The next
                    // GetCategoryDataToDgvRow call for that row can then find it.
                    if (emCat.Equals(emFileCategory.Sample))
                    {
                        m_cCategorySample = cCat.Clone();
                    }
                    else
                    {
                        CategoryData.SetCategoryDataInfo(emCat, cCat, 0);
                    }
                }

                // データグリッドビューにカテゴリごとのファイル情報を入力
                dgvCategory_Set(ii, cCat, bDef);
            }

            clsGuiUtil.EndUpdate(this.dgvCategory);
        }

        /// <summary>
        /// データグリッドビューのカウンターファイル列を空にする
        /// </summary>
        private void dgvCategory_ConterFileClear()
        {
            // Empties the counter column in every row. Setting Value raises CellValueChanged for
            // each cell.
            for (int ii = 0; ii < dgvCategory.Rows.Count; ii++)
            {
                dgvCategory.Rows[ii].Cells[3].Value = "";
            }
        }

        /// <summary>
        /// データグリッドビューのカウンターファイル列の項目を設定する
        /// </summary>
        private void dgvCategory_CounterFileSet()
        {
            // Builds the counter combo items from CounterFiles and installs them in column 3, the
            // column that dgvCategory_CellValueChanged and dgvCategory_Set read and write.
            string[] sCounter = clsGuiUtil.getCounterCmbItemArr(CounterFiles.ToArray());

            // データグリッド（カテゴリ）/に対してカウンタファイル設定
            clsGuiUtil.dgv_setCmbItem(dgvCategory, sCounter, 3, "CounterFile", 75, FORM_MAIN.COLOR_DGV_COUNTER_NON);
        }
        #endregion 初期化処理関連


        #region データグリッド共通

        /// <summary>
        /// Gives the current cell a LemonChiffon selection colour when it is in an editable number
        /// column.
        /// </summary>
        private void dgvEdit_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var dgv = (DataGridView)sender;

            // Column 3 is the concentration and column 4 is the multiplier. Air, Cell and
            // Background grids have no editable concentration, so iNumber becomes -1, which no
            // column index matches.
            int iNumber = 3;
            int iMulti = 4;

            switch (dgv.Name)
            {
                case "dgvAirFile":
                case "dgvCellFile":
                case "dgvBackgroundFile":
                    iNumber = -1;
                    break;
            }
            // 指定セルに対する処理
            if (dgv[e.ColumnIndex, e.RowIndex].Equals(dgv.CurrentCell))
            {
                // 指定列の場合背景色と文字色を変更
                if (dgv.CurrentCell.ColumnIndex == iNumber || dgv.CurrentCell.ColumnIndex == iMulti)
                {   // 選択色に統一
                    e.CellStyle.SelectionBackColor = Color.LemonChiffon;
                    e.CellStyle.SelectionForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// データグリッドビューセルをフォーマットに合わせる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvEdit_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // Normalises typed numbers in the same columns that dgvEdit_CellFormatting highlights.
            var dgv = (DataGridView)sender;

            int iNumber = 3;
            int iMulti = 4;

            switch (dgv.Name)
            {
                case "dgvAirFile":
                case "dgvCellFile":
                case "dgvBackgroundFile":
                    iNumber = -1;
                    break;
            }

            if (dgv.Columns[e.ColumnIndex].Index == iNumber || dgv.Columns[e.ColumnIndex].Index == iMulti)
            {
                double dVal = 0d;
                // A failed parse leaves dVal at 0, so text that is not a number is stored as zero
                // instead of being rejected.
                double.TryParse(e.Value.ToString(), out dVal);
                // Rounds half away from zero to five decimals: "1.234565" becomes 123456.5, then
                // 123457, then 1.23457. The value is then printed with the five-decimal format.
                dVal = Math.Round(dVal * 100000, 0, MidpointRounding.AwayFromZero) / 100000;

                string sVal = dVal.ToString(clsCommonUtil.getFormatToString(5));
                e.Value = sVal;
                // ParsingApplied tells the grid to take e.Value as already parsed and skip its own
                // conversion.
                e.ParsingApplied = true;
            }
        }

        /// <summary>
        /// エディット状態になったときに発生するイベント
        /// </summary>
        private void dgvFile_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // TextBoxEditControlのとき、キーを制限する処理を追加	
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                // Attaches the numeric key filter when a text cell starts editing, and records the
                // grid being edited in FORM_MAIN.DG_EDIT.
                DataGridView dgv = (DataGridView)sender;
                FORM_MAIN.DG_EDIT = dgv;

                // The grid reuses one editing control across cells. The handler is removed first
                // so it is never attached twice, and it is then added back only for columns 3 and
                // 4.
                DataGridViewTextBoxEditingControl control = (DataGridViewTextBoxEditingControl)e.Control;
                // イベント重複回避用
                control.KeyDown -= dgTextBox_KeyDown;

                // 数値入力列は数値のみ
                if (dgv.CurrentCell.OwningColumn.Index == 3 || dgv.CurrentCell.OwningColumn.Index == 4)
                {
                    control.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }

        /// <summary>
        /// Suppresses keys in numeric cells by setting Handled. This works on KeyDown only, so
        /// typed characters that come through KeyPress are not covered here.
        /// </summary>
        private void dgTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            bool bFlag = false;

            // テキストボックスのキーを制限する処理
            if ((e.Modifiers & Keys.Control) == Keys.Control)
            {   // CTRLは押されている
                // With Ctrl held, only Ctrl+C and Ctrl+V are allowed, so Ctrl+A or Ctrl+X are
                // suppressed.
                if ((e.KeyCode != Keys.C) && (e.KeyCode != Keys.V))
                {   // 未定義のキー処理
                    bFlag = true;
                }
            }
            else if ((e.Modifiers & Keys.Shift) == Keys.Shift)
            {   // Shiftは押されている
                // With Shift held, only Home, End, Left and Right are allowed, for selecting text.
                // Shift+digit is suppressed.
                if ((e.KeyCode != Keys.Home) && (e.KeyCode != Keys.End) && (e.KeyCode != Keys.Left) && (e.KeyCode != Keys.Right))
                {   // 未定義のキー処理
                    bFlag = true;
                }
            }
            else
            {   // 数値のみ受け付ける
                // Without modifiers, the allowed keys are the top-row and keypad digits,
                // Backspace, Delete, keypad Decimal, keypad Subtract, Left, Right, Home and End.
                // Every other key is suppressed.
                if (((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)) && (e.KeyCode != Keys.Back) && (e.KeyCode != Keys.Decimal) && (e.KeyCode != Keys.Subtract) && (e.KeyCode != Keys.Delete) && (e.KeyCode != Keys.Left) && (e.KeyCode != Keys.Right) && (e.KeyCode != Keys.Home) && (e.KeyCode != Keys.End))
                {   // 入力エラー
                    bFlag = true;
                }
            }

            e.Handled = bFlag;
        }

        /// <summary>
        /// Remembers the sample concentration when its cell is entered, so
        /// dgvSampleFile_CellValueChanged can tell whether it changed. This only happens when the
        /// grid holds exactly one row.
        /// </summary>
        private void dgvSampleFile_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvSampleFile.Rows.Count != 1)
            {
                return;
            }

            // 試料濃度以外を除外
            if (e.ColumnIndex == 3)
            {
                if (!double.TryParse(dgvSampleFile.Rows[0].Cells[3].Value.ToString(), out m_dBeforeEnter))
                {
                    // Text that is not a number is remembered as -1, so the next valid value
                    // counts as a change.
                    m_dBeforeEnter = -1d;
                }
            }
        }

        /// <summary>
        /// Updates the concentration and phase labels when the single sample's concentration really
        /// changes.
        /// </summary>
        private void dgvSampleFile_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvSampleFile.Rows.Count != 1)
            {
                return;
            }

            // 試料濃度以外を除外
            if (e.ColumnIndex == 3)
            {
                double dNow = 0d;

                if (double.TryParse(dgvSampleFile.Rows[0].Cells[3].Value.ToString(), out dNow))
                {
                    // Exact double comparison with the value from entry. Retyping 1.5 over 1.5
                    // changes nothing, while 1.5 to 1.50001 updates both labels.
                    if (m_dBeforeEnter != dNow)
                    {
                        // 濃度値
                        lbl_SetTextDouble(lblConc, dNow, "0.000");

                        // 位相シフト量
                        double dPsv = decimal.ToDouble(ntbPsv.Value);
                        // The phase is recomputed with GetPhi from the new concentration and the
                        // current ntbPsv value, and shown with five decimals.
                        lbl_SetTextDouble(lblPhi, GetPhi(dNow, dPsv), "0.00000");
                    }
                }
            }
        }

        /// <summary>
        /// Highlights a numeric field on entry and stores its starting value in the same
        /// m_dBeforeEnter used by the sample grid.
        /// </summary>
        private void ntbCheckValue_Enter(object sender, EventArgs e)
        {
            // 入力時色変更
            ControlEnter(sender, e);

            NumericUpDown ntb = (NumericUpDown)sender;

            switch (ntb.Name)
            {
                case "ntbPsv":
                case "ntbConversionFactor":
                    m_dBeforeEnter = decimal.ToDouble(ntb.Value);
                    break;

                default:
                    // Other fields store NaN. Because NaN is unequal to every value, any later
                    // comparison with it counts as a change.
                    m_dBeforeEnter = double.NaN;
                    break;
            }
        }

        /// <summary>
        /// Sets the entry highlight colour. When called off the UI thread, the write goes through
        /// FORM_MAIN.Invoke; Invoke waits for it to finish.
        /// </summary>
        private void ControlEnter(object sender, EventArgs e)
        {
            Control ctr = (Control)sender;
            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => ctr.BackColor = Color.LemonChiffon));
            }
            else
            {
                ctr.BackColor = Color.LemonChiffon;
            }
        }

        /// <summary>
        /// Restores the normal Window background, with the same thread marshalling as ControlEnter.
        /// </summary>
        private void ControlLeave(object sender, EventArgs e)
        {
            Control ctr = (Control)sender;
            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => ctr.BackColor = SystemColors.Window));
            }
            else
            {
                ctr.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// On leaving a NumericUpDown whose text was cleared, writes its current Value back as
        /// text, so the field never stays blank. It then removes the entry highlight.
        /// </summary>
        private void NudLeave(object sender, EventArgs e)
        {
            // 型チェック
            System.Type type = sender.GetType();
            // Compares the exact runtime type name, so senders of any other type, including types
            // derived from NumericUpDown, return without any change.
            if (type.Name != "NumericUpDown") return;

            // キャストできる型であることがわかっている場合は直接キャスト
            NumericUpDown nud = (NumericUpDown)sender;

            // NumericUpDown の Text が空の場合、値を書き戻す
            if (nud.Text.Trim().Length == 0)
            {
                string sText = string.Format("{0}", nud.Value);
                if (FORM_MAIN.InvokeRequired)
                {
                    FORM_MAIN.Invoke(new MethodInvoker(() => nud.Text = sText));
                }
                else
                {
                    nud.Text = sText;
                }
                nud.Text = nud.Value.ToString();
            }
            ControlLeave(sender, e);
        }

        /// <summary>
        /// Removes all rows of a grid. A null grid or an empty grid is left alone.
        /// </summary>
        private void DgvClear(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (dgv.Rows.Count > 0)
                {
                    if (FORM_MAIN.InvokeRequired)
                    {
                        FORM_MAIN.Invoke(new MethodInvoker(() => dgv.Rows.Clear()));
                    }
                    else
                    {
                        dgv.Rows.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Removes both the selection and the current cell, so no cell stays highlighted after
        /// focus leaves.
        /// </summary>
        private void DgvClearSelection(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (FORM_MAIN.InvokeRequired)
                {
                    FORM_MAIN.Invoke(new MethodInvoker(() => dgv.ClearSelection()));
                    FORM_MAIN.Invoke(new MethodInvoker(() => dgv.CurrentCell = null));
                }
                else
                {
                    dgv.ClearSelection();
                    dgv.CurrentCell = null;
                }
            }
        }

        /// <summary>
        /// Used as the Leave handler of grids, so that leaving a grid clears its selection.
        /// </summary>
        private void DgvLeave(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            //フォーカスが外れた時、DataGridViewの選択を解除する
            DgvClearSelection(dgv);
        }
        #endregion データグリッド共通

        #region コンボボックス共通

        /// <summary>
        /// Selects a combo item only when the index is below the item count. Larger indices are
        /// ignored, while -1 passes through and clears the selection.
        /// </summary>
        private void cmbSelectIndex(ComboBox cmb, int iIndex)
        {
            if (cmb.Items.Count <= iIndex)
            {
                return;
            }

            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => cmb.SelectedIndex = iIndex));
            }
            else
            {
                cmb.SelectedIndex = iIndex;
            }
        }
        #endregion コンボボックス共通

        #region linstボックス共通

        /// <summary>
        /// リストボックスにカテゴリ情報を登録する
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="arrFile"></param>
        private void lstFile_SetItem(ListBox lst, string[] arrFile, bool bPath)
        {
            // A null array leaves the list unchanged. Otherwise the list is cleared and refilled
            // in array order.
            if (arrFile != null)
            {
                if (FORM_MAIN.InvokeRequired)
                {
                    FORM_MAIN.Invoke(new MethodInvoker(() => lst.Items.Clear()));
                }
                else
                {
                    lst.Items.Clear();
                }

                string sFile = "";
                for (int ii = 0; ii < arrFile.Length; ii++)
                {
                    sFile = arrFile[ii];
                    if (!bPath)
                    {
                        // With bPath false, only the file name from getFileName is listed, not the
                        // full path.
                        sFile = clsCommonUtil.getFileName(sFile);
                    }

                    if (FORM_MAIN.InvokeRequired)
                    {
                        FORM_MAIN.Invoke(new MethodInvoker(() => lst.Items.Add(sFile)));
                    }
                    else
                    {
                        lst.Items.Add(sFile);
                    }
                }
            }
        }
        #endregion linstボックス共通

        #region lblラベル共通

        /// <summary>
        /// ファイル数表示 (bDef true: DEF_STR)
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="iFileNum"></param>
        /// <param name="bDef"></param>
        private void lblFileNum_SetText(Label lbl, int iFileNum, bool bDef)
        {
            // bDef true shows DEF_STR instead of a count; otherwise getFileNumStr formats the
            // number.
            string sText = bDef ? DEF_STR : clsCommonUtil.getFileNumStr(iFileNum);
            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => lbl.Text = sText));
            }
            else
            {
                lbl.Text = sText;
            }
        }

        /// <summary>
        /// 指定ラベルの右端移動
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="iLeftEnd"></param>
        /// <param name="iFileNum"></param>
        /// <param name="bDef"></param>
        private void lblFileNum_SetText(Label lbl, int iLeftEnd, int iFileNum, bool bDef)
        {
            // Sets the text first, so the right-alignment below uses the label's width after the
            // text change. The label's Left becomes iLeftEnd minus its width; for example 210 - 50
            // = 160.
            lblFileNum_SetText(lbl, iFileNum, bDef);

            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => lbl.Left = iLeftEnd - lbl.Width));
            }
            else
            {
                lbl.Left = iLeftEnd - lbl.Width;
            }
        }

        /// <summary>
        /// 指定ラベルの右端をコントロールに合わせて移動
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="ctrlLeftEnd"></param>
        /// <param name="iFileNum"></param>
        /// <param name="bDef"></param>
        private void lblFileNum_SetText(Label lbl, Control ctrlLeftEnd, int iFileNum, bool bDef)
        {
            // Aligns the label's right edge with the right edge of the given control, using Left +
            // Width.
            int iLeftEnd = ctrlLeftEnd.Left + ctrlLeftEnd.Width;
            lblFileNum_SetText(lbl, iLeftEnd, iFileNum, bDef);
        }

        /// <summary>
        /// ラベルに小数点数を同期
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="dValue"></param>
        /// <param name="sFormat"></param>
        /// <param name="bDef"></param>
        private void lbl_SetTextDouble(Label lbl, double dValue, string sFormat, bool bDef = false)
        {
            // bDef true shows DEF_STR; otherwise the value is printed with sFormat, for example
            // 1.23456 with "0.000" gives "1.235".
            string sText = DEF_STR;
            if (!bDef)
            {
                sText = dValue.ToString(sFormat);
            }

            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => lbl.Text = sText));
            }
            else
            {
                lbl.Text = sText;
            }
        }

        /// <summary>
        /// 感度較正補正の更新
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="emMode"></param>
        private void lblConversionFactorFlg_setText(Label lbl, emAbsBaseType emMode)
        {
            // Shows the enum name as the label text and hides the label when the mode is None, so
            // only active modes are visible.
            bool bVal = true;
            if (emMode.Equals(emAbsBaseType.None))
            {
                bVal = false;
            }

            string sText = emMode.ToString();
            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => lbl.Text = sText));
            }
            else
            {
                lbl.Text = sText;
            }

            lblConversionFactorFlg_setVisible(lbl, bVal);
        }

        /// <summary>
        /// Sets label visibility, through FORM_MAIN.Invoke when called off the UI thread.
        /// </summary>
        private void lblConversionFactorFlg_setVisible(Label lbl, bool bVisible)
        {
            if (FORM_MAIN.InvokeRequired)
            {
                FORM_MAIN.Invoke(new MethodInvoker(() => lbl.Visible = bVisible));
            }
            else
            {
                lbl.Visible = bVisible;
            }
        }
        #endregion lblラベル共通
    }
}
