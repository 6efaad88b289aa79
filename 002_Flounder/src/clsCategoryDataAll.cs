/*
 * Keeps the Dark, Air, Cell and Background measurement categories of one aggregation. It links
 * each category to a counter file loaded through a clone of the facility settings, and derives
 * dark-corrected channel averages, two-channel ratios and transmittance from them. A typical path
 * is SetFacility, then SetCounterFileInfo, which rebuilds the counter file list and refreshes
 * every category through SetCategoryItemCounterInfo and SetChCount; SetAllDataToConfig fills the
 * categories from configuration items. Dark values are subtracted from the other categories, so
 * Dark is computed first. GetTransmittance and GetOutputCategoryResult then read the stored
 * averages or per-file values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 移動（移動元がFlounder/ClsImgAggrData.cs）
    /// </summary>
    /// 修正：0.1.12_20171024 フィールド、クラスの属性情報。移動元から修正。
    /// 修正：Ver.0.0.1.35 2021/07/27 Airとして登録のある連番ファイルの取得で取得ファイルパスの誤り修正
    public class clsCategoryDataAll : ICloneable
    {
        #region 定数 メッセージ文字列
        /// <summary>デフォルト文字列。</summary>
        private const string DEF_STR = "---";
        #endregion

        #region クラスの属性情報
        //---クラスの属性情報---
        public string Date { get; set; }     //計算日付
        /// <summary>
        /// Returns the stored Dark object itself rather than a copy, so changes made through it
        /// affect this instance; it is null only if the field has been cleared. The Air, Cell and
        /// Background properties below follow the same pattern.
        /// </summary>
        public clsCategoryDataInfo DarkData
        {
            get
            {
                clsCategoryDataInfo ret = null;
                if (null != _cDark)
                {
                    ret = _cDark;
                }
                return ret;
            }
        }
        public clsCategoryDataInfo AirData
        {
            get
            {
                clsCategoryDataInfo ret = null;
                if (null != _cAir)
                {
                    ret = _cAir;
                }
                return ret;
            }
        }
        public clsCategoryDataInfo CellData
        {
            get
            {
                clsCategoryDataInfo ret = null;
                if (null != _cCell)
                {
                    ret = _cCell;
                }
                return ret;
            }
        }
        public clsCategoryDataInfo BackgroundData
        {
            get
            {
                clsCategoryDataInfo ret = null;
                if (null != _cBack)
                {
                    ret = _cBack;
                }
                return ret;
            }
        }
        /// <summary>
        /// Stays null until SetCounterFileInfo first runs and is rebuilt on each call; its entries
        /// are matched by No or by full path. SetChCount and CheckCounterFile read it without a
        /// null check, so a counter file list must be loaded before they look up a counter number
        /// or path.
        /// </summary>
        private clsCounterFiles m_cCounterFiles = null;       //カウンタファイルのカウンタ数、id、name、path
        #endregion

        #region フィールド
        //---フィールド---
        private clsCategoryDataInfo _cDark = null;                  //Darkの情報
        /// <summary>
        /// The constructor and InitCategoryDataInfo-free resets in InitCategoryDataAll create these
        /// objects, and SetCategoryDataInfo replaces a field with a copy of the object it is given,
        /// so references taken earlier through the properties can stop pointing at the stored data.
        /// </summary>
        private clsCategoryDataInfo _cAir = null;                   //Airの情報
        private clsCategoryDataInfo _cCell = null;                  //Cellの情報
        private clsCategoryDataInfo _cBack = null;                  //Backの情報

        //透過率計算時に使用するカテゴリ設定
        private emFileCategory m_emTransmittanceStandardCatagory = emFileCategory.Air;            
        //カウンタファイルの取得に使用するFacility.confのデータ
        private clsImgAggrPrj.clsFacility m_cFacility = null;
        //暗電流補正設定
        public bool UseDarkCount { get; private set; } = false;
        public double DarkFactor { get; private set; } = 0.0d;

        /// <summary>
        /// Both are cleared at the start of SetCounterFileInfo and of SetChCount, so they describe
        /// only the most recent of those calls; SetChCount also runs inside SetCounterFileInfo for
        /// each category that has files.
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";
        #endregion

        #region コンストラクタ、デストラクタ
        //---コンストラクタ、デストラクタ---
        public clsCategoryDataAll()
        {
            // Creating all four category objects here means the properties and GetCategoryDataInfo
            // return non-null for these four categories right after construction; the counter file
            // list and facility stay null until they are set.
            _cDark = new clsCategoryDataInfo(emFileCategory.Dark);
            _cAir = new clsCategoryDataInfo(emFileCategory.Air);
            _cCell = new clsCategoryDataInfo(emFileCategory.Cell);
            _cBack = new clsCategoryDataInfo(emFileCategory.Background);
            Date = "";
        }
        /// <summary>
        /// Drops the held references and requests a full garbage collection when the instance is
        /// finalized.
        /// </summary>
        ~clsCategoryDataAll()
        {
            m_cCounterFiles = null;
            m_cFacility = null;
            _cDark = null;
            _cAir = null;
            _cCell = null;
            _cBack = null;
            System.GC.Collect();
        }

        /// <summary>
        /// The new instance already holds fresh category objects from the constructor, and these
        /// are then replaced by objects built with the clsCategoryDataInfo copy constructor. The
        /// facility reference is assigned directly, so source and clone share one facility object,
        /// while the counter file list goes through its own Clone. UseDarkCount, DarkFactor, ErrMsg
        /// and ErrTrace are not transferred and keep their defaults in the clone.
        /// </summary>
        public clsCategoryDataAll Clone()
        {
            clsCategoryDataAll clone = new clsCategoryDataAll();
            clone.m_emTransmittanceStandardCatagory = m_emTransmittanceStandardCatagory;
            clone.m_cFacility = m_cFacility; ;
            if (null != m_cCounterFiles)
            {
                clone.m_cCounterFiles = m_cCounterFiles.Clone();
            }
            clone.Date = this.Date;
            if (null != _cDark)
            {
                clone._cDark = new clsCategoryDataInfo(_cDark);
            }
            if (null != _cAir)
            {
                clone._cAir = new clsCategoryDataInfo(_cAir);
            }
            if (null != _cCell)
            {
                clone._cCell = new clsCategoryDataInfo(_cCell);
            }
            if (null != _cBack)
            {
                clone._cBack = new clsCategoryDataInfo(_cBack);
            }

            return clone;
        }

        /// <summary>
        /// Satisfies ICloneable by returning the typed Clone result as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion

        #region パラメータ取得、設定
        /// <summary>
        /// パラメータアクセサ
        /// </summary>
        /// <param name="emCat">透過率計算時に使用するカテゴリ</param>
        public void SetTransmittanceStandardCategory(emFileCategory emCat)
        {
            // The chosen category becomes the reference side (the denominator) of
            // GetTransmittance; it defaults to Air. A category that GetCategoryDataInfo does not
            // map, such as Sample, leaves the standard ratio at zero.
            m_emTransmittanceStandardCatagory = emCat;
        }

        /// <summary>
        /// 検索用キーワードに一致する指定カウンタファイルを取得し、返す。
        /// </summary>
        /// <param name="sSearch">検索用キーワード。</param>
        /// <param name="emSearch">検索用キーワードの判定方式。</param>
        /// <returns>指定カウンタファイル。未設定、Nothingの場合はNothingを返す。</returns>
        public clsCounterFileInfo GetCounterFileInfo(string sSearch, clsImgAggrPrj.emCounterFileSearch emSearch)
        {
            // Returns null both when no counter file list has been loaded and when the list is
            // empty, so callers need only one null check; otherwise the search is delegated with
            // the given match mode, which is No or FullPath in this class.
            clsCounterFileInfo ret = null;
            if (null != m_cCounterFiles)
            {
                if (m_cCounterFiles.Count > 0)
                {
                    ret = m_cCounterFiles.GetCounterFileInfo(sSearch, emSearch);
                }
            }

            return ret;
        }

        /// <summary>
        /// 透過率を返す。
        /// </summary>
        public double GetTransmittance(clsCategoryDataInfo cCat, int iCol0Index, int iCol1Index)
        {
            // Transmittance is the target ratio divided by the standard ratio, each ratio being
            // (ch1 − dark ch1) / (ch0 − dark ch0). Example: with dark 100/50, a standard of
            // 1000/800 gives 750/900 ≈ 0.833 and a target of 1000/400 gives 350/900 ≈ 0.389, so
            // the result is ≈ 0.467. The method returns −1 when there is no Dark object or when
            // either ratio fails checkDoubleValueEnable. The Dark category's ChAve is
            // dereferenced, so Dark must have averages.
            double ret = -1.0;
            clsCategoryDataInfo cCatStd = GetCategoryDataInfo(m_emTransmittanceStandardCatagory);
            clsCategoryDataInfo cDark = GetCategoryDataInfo(emFileCategory.Dark);
            if (null != cDark)
            {
                clsCounterCh cChDark = cDark.ChAve;

                double dAve = 0.0d, dStd = 0.0d, dCat = 0.0d;
                double dStdUseCh0 = 0.0d, dStdUseCh1 = 0.0d, dDarkUseCh0 = 0.0d, dDarkUseCh1 = 0.0d;
                double dUseCh0 = 0.0d, dUseCh1 = 0.0d;
                clsCounterCh cFilesCh = null;

                // The standard ratio uses the category's overall averages when present; otherwise
                // it falls back to averaging per-file ratios.
                if (null != cCatStd)
                {   //標準Category設定有り
                    if(null != cCatStd.ChAve)
                    {   //標準Categoryのチャンネル平均値有り
                        dStdUseCh0 = cCatStd.ChAve.GetCh(iCol0Index).dCh;
                        dDarkUseCh0 = cChDark.GetCh(iCol0Index).dCh;
                        dUseCh0 = dStdUseCh0 - dDarkUseCh0;
                        dStdUseCh1 = cCatStd.ChAve.GetCh(iCol1Index).dCh;
                        dDarkUseCh1 = cChDark.GetCh(iCol1Index).dCh;
                        dUseCh1 = dStdUseCh1 - dDarkUseCh1;
                        dStd = dUseCh1 / dUseCh0;
                    }
                    else
                    {
                        // In the per-file fallback, each file with channel values adds its own
                        // dark-corrected ratio, and the sum is divided by FileCount, so files
                        // without channel data still enlarge the divisor. Example: ratios 0.8 and
                        // 0.6 plus one empty file give 1.4 / 3 ≈ 0.467. With FileCount 0 the
                        // division is 0.0/0.0, which is NaN.
                        dAve = 0.0d;
                        for (int i = 0; i < cCatStd.FileCount; i++)
                        {
                            cFilesCh = cCatStd.GetChInfo(cCatStd.Files[i]);
                            if (null != cFilesCh)
                            {
                                if (cFilesCh.ChCount > 0)
                                {
                                    dStdUseCh0 = cFilesCh.GetCh(iCol0Index).dCh;
                                    dDarkUseCh0 = cChDark.GetCh(iCol0Index).dCh;
                                    dUseCh0 = dStdUseCh0 - dDarkUseCh0;
                                    dStdUseCh1 = cFilesCh.GetCh(iCol1Index).dCh;
                                    dDarkUseCh1 = cChDark.GetCh(iCol1Index).dCh;
                                    dUseCh1 = dStdUseCh1 - dDarkUseCh1;
                                    dAve += dUseCh1 / dUseCh0;
                                }
                            }
                        }
                        dStd = dAve / (double)cCatStd.FileCount;
                    }
                }

                // The target ratio is derived the same way as the standard ratio, from ChAve when
                // present or from the per-file mean otherwise; a null target leaves it at zero.
                if (null != cCat)
                {   //対象ファイルのCategory設定有り
                    if (null != cCat.ChAve)
                    {   //対象ファイルの平均有り
                        dStdUseCh0 = cCat.ChAve.GetCh(iCol0Index).dCh;
                        dDarkUseCh0 = cChDark.GetCh(iCol0Index).dCh;
                        dUseCh0 = dStdUseCh0 - dDarkUseCh0;
                        dStdUseCh1 = cCat.ChAve.GetCh(iCol1Index).dCh;
                        dDarkUseCh1 = cChDark.GetCh(iCol1Index).dCh;
                        dUseCh1 = dStdUseCh1 - dDarkUseCh1;
                        dCat = dUseCh1 / dUseCh0;
                    }
                    else
                    {
                        // Per-file mean for the target; every registered file must have channel
                        // info here, because ChCount is read without a null check.
                        dAve = 0.0d;
                        for (int i = 0; i < cCat.FileCount; i++)
                        {
                            cFilesCh = cCat.GetChInfo(cCat.Files[i]);
                            if (cFilesCh.ChCount > 0)
                            {
                                dStdUseCh0 = cFilesCh.GetCh(iCol0Index).dCh;
                                dDarkUseCh0 = cChDark.GetCh(iCol0Index).dCh;
                                dUseCh0 = dStdUseCh0 - dDarkUseCh0;
                                dStdUseCh1 = cFilesCh.GetCh(iCol1Index).dCh;
                                dDarkUseCh1 = cChDark.GetCh(iCol1Index).dCh;
                                dUseCh1 = dStdUseCh1 - dDarkUseCh1;
                                dAve += dUseCh1 / dUseCh0;
                            }
                        }
                        dCat = dAve / (double)cCat.FileCount;
                    }
                }
                // Both ratios must pass checkDoubleValueEnable before the division; if either
                // fails, the −1 default is returned.
                if (clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dCat)
                    && clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dStd))
                {
                    ret = dCat / dStd;
                }
            }
            return ret;
        }

        /// <summary>
        /// 透過率を返す。
        /// </summary>
        public double GetTransmittance(emFileCategory emCat, int iCol0Index, int iCol1Index)
        {
            // Only Air, Cell and Background are evaluated. Dark and every other category return −1
            // without any calculation; inside the calculation, Dark supplies the subtracted
            // offset.
            double ret = -1.0;
            if ((emCat.Equals(emFileCategory.Air))
                || (emCat.Equals(emFileCategory.Cell))
                || (emCat.Equals(emFileCategory.Background)))
            {
                clsCategoryDataInfo cCat = GetCategoryDataInfo(emCat);
                ret = GetTransmittance(cCat, iCol0Index, iCol1Index);
            }
            return ret;
        }
        #endregion パラメータ取得、設定

        #region カウンタファイルの情報取得処理
        /// <summary>
        /// 全Categoryのカウンタファイル番号とチャンネル情報をクリアする。
        /// </summary>
        public void ClearCounterDataItem()
        {
            // Resets the counter numbers and channel data of all four categories but keeps their
            // file lists and counter file paths, so a later SetCounterFileInfo can rebuild them.
            if (null != _cDark)
            {
                _cDark.CounterNo = "";
                _cDark.InitChInfo();
            }
            if (null != _cAir)
            {
                _cAir.CounterNo = "";
                _cAir.InitChInfo();
            }
            if (null != _cCell)
            {
                _cCell.CounterNo = "";
                _cCell.InitChInfo();
            }
            if (null != _cBack)
            {
                _cBack.CounterNo = "";
                _cBack.InitChInfo();
            }
        }

        /// <summary>
        /// パラメータインスタンスのセット
        /// </summary>
        /// <param name="cFacility"></param>
        public void SetFacility(clsImgAggrPrj.clsFacility cFacility)
        {
            // Stores the result of cFacility.Clone() rather than the caller's object; a null
            // argument is ignored and any earlier facility stays in place.
            if(null != cFacility)
            {
                m_cFacility = cFacility.Clone();
            }
        }

        /// <summary>
        /// Facility.confの設定の有無チェック。
        /// </summary>
        /// <returns></returns>
        public bool CheckFacility()
        {
            // Becomes true once SetFacility has received a non-null facility; SetCounterFileInfo,
            // CheckCounterFile, CheckCounterFileEntry and the channel loops of SetChCount all
            // depend on it.
            bool ret = true;
            if (null == m_cFacility)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// arrFile情報からカウンタファイル（WIC_CNTR_data.txt）を更新する。
        /// </summary>
        /// <param name="arrFile">カウンタファイル配列。元はclsCategoryDataAllの_cCat_[emFileCategory.Dark].Filesなど</param>
        public bool SetCounterFileInfo(string[] arrFile)
        {
            // Without facility settings no counter file can be loaded, so the method returns false
            // and leaves the existing list and categories untouched.
            if (null == m_cFacility)
            {
                return false;   //設定ファイルのチェック
            }

            //カウンタファイルの設定
            bool ret = true;
            //カウンタファイルの構成が変わったかどうか
            bool bChanged = false;
            // The list counts as changed only when a previous list exists and differs in length or
            // in the file name at any position. Order matters, so [a, b] followed by [b, a] is a
            // change, while the first call never is.
            if (null != m_cCounterFiles)
            {
                if (arrFile.Length != m_cCounterFiles.Count)
                {
                    bChanged = true;
                }
                else
                {
                    for (int i = 0; i < m_cCounterFiles.Count; i++)
                    {
                        if (false == m_cCounterFiles.Counters[i].FileName.Equals(arrFile[i]))
                        {
                            bChanged = true;
                            break;
                        }
                    }
                }
            }
            // The list is rebuilt from scratch, and each entry gets a two-digit, 1-based number
            // from its position: the first file is "01" and the tenth is "10". Because numbers
            // follow array order, a reordered list forces the renumbering below.
            m_cCounterFiles = new clsCounterFiles();
            this.ErrMsg = "";
            this.ErrTrace = "";
            for (int i = 0; i < arrFile.Length; i++)
            {   //カウンタファイル（WIC_CNTR_data.txt）から、カテゴリに登録されたファイルの
                clsCounterFileInfo cFileInfo = new clsCounterFileInfo();
                cFileInfo.No = string.Format("{0:00}", i + 1);
                cFileInfo.FileName = arrFile[i];
                // The loop stops at the first file that fails to load, so the list keeps only the
                // entries before it and the method returns false. The failing file's message is
                // appended to ErrMsg and its stack trace replaces ErrTrace.
                if (false == cFileInfo.LoadFile(m_cFacility))
                {
                    if(0 < this.ErrMsg.Length)
                    {
                        this.ErrMsg += "\r\n";
                    }
                    string sMsg = string.Format("SetCounterFileInfo Err: {0}\r\n{0}", cFileInfo.ErrMsg, cFileInfo.ErrStackTrace);
                    this.ErrMsg += cFileInfo.ErrMsg;
                    this.ErrTrace = cFileInfo.ErrStackTrace;
                    ret = false;
                    break;
                }
                m_cCounterFiles.AddCounterFileInfo(cFileInfo);
            }
            // Since numbers are positions, a changed list can shift them. Each category's number
            // is recomputed from where its counter file path now sits; for example, an Air counter
            // file now at index 2 becomes "03", and a missing or empty path gives "".
            if (bChanged)
            {   //カウンタファイルの構成が変わったので、各CategoryのNoをファイル名から振り直す
                int iNo = -1;
                string sNo = "";
                if (null != _cDark.CounterFile)
                {
                    if (_cDark.CounterFile.Length > 0)
                    {
                        iNo = m_cCounterFiles.indexOfToFileName(_cDark.CounterFile);
                        if (0 <= iNo)
                        {
                            sNo = string.Format("{0:00}", iNo + 1);
                        }
                    }
                }
                _cDark.CounterNo = sNo;

                iNo = -1;
                sNo = "";
                if (null != _cAir.CounterFile)
                {
                    if (_cAir.CounterFile.Length > 0)
                    {
                        iNo = m_cCounterFiles.indexOfToFileName(_cAir.CounterFile);
                        if (0 <= iNo)
                        {
                            sNo = string.Format("{0:00}", iNo + 1);
                        }
                    }
                }
                _cAir.CounterNo = sNo;

                iNo = -1;
                sNo = "";
                if (null != _cCell.CounterFile)
                {
                    if (_cCell.CounterFile.Length > 0)
                    {
                        iNo = m_cCounterFiles.indexOfToFileName(_cCell.CounterFile);
                        if (0 <= iNo)
                        {
                            sNo = string.Format("{0:00}", iNo + 1);
                        }
                    }
                }
                _cCell.CounterNo = sNo;

                iNo = -1;
                sNo = "";
                if (null != _cBack.CounterFile)
                {
                    if (_cBack.CounterFile.Length > 0)
                    {
                        iNo = m_cCounterFiles.indexOfToFileName(_cBack.CounterFile);
                        if (0 <= iNo)
                        {
                            sNo = string.Format("{0:00}", iNo + 1);
                        }
                    }
                }
                _cBack.CounterNo = sNo;
            }
            //Categoryインスタンス
            SetCategoryItemCounterInfo();
            return ret;
        }

        /// <summary>
        /// Category情報にカウンタファイルのNoを更新する。
        /// </summary>
        private void SetCategoryItemCounterInfo()
        {
            // Dark is processed first because SetChCount subtracts the stored Dark averages from
            // the other categories. _cDark is replaced before Air, Cell and Background are
            // computed, so they use the freshly computed dark values. For each category, the
            // not-found list is cleared, the number is taken from the entry matching its counter
            // file full path (or emptied if none matches), and channels are recomputed only when
            // files are registered.
            clsCounterFileInfo cFileInfo = null;
            if (null != _cDark)
            {
                _cDark.ClearNoFile();
                cFileInfo = GetCounterFileInfo(_cDark.CounterFile, clsImgAggrPrj.emCounterFileSearch.FullPath);
                if (null != cFileInfo)
                {
                    _cDark.CounterNo = cFileInfo.No;
                }
                else
                {
                    _cDark.CounterNo = "";
                }
                if (_cDark.FileCount > 0)
                {
                    _cDark = SetChCount(_cDark);
                }
            }
            if (null != _cAir)
            {
                _cAir.ClearNoFile();
                cFileInfo = GetCounterFileInfo(_cAir.CounterFile, clsImgAggrPrj.emCounterFileSearch.FullPath);
                if (null != cFileInfo)
                {
                    _cAir.CounterNo = cFileInfo.No;
                }
                else
                {
                    _cAir.CounterNo = "";
                }
                if (_cAir.FileCount > 0)
                {
                    _cAir = SetChCount(_cAir);
                }
            }
            if (null != _cCell)
            {
                _cCell.ClearNoFile();
                cFileInfo = GetCounterFileInfo(_cCell.CounterFile, clsImgAggrPrj.emCounterFileSearch.FullPath);
                if (null != cFileInfo)
                {
                    _cCell.CounterNo = cFileInfo.No;
                }
                else
                {
                    _cCell.CounterNo = "";
                }
                if (_cCell.FileCount > 0)
                {
                    _cCell = SetChCount(_cCell);
                }
            }
            if (null != _cBack)
            {
                _cBack.ClearNoFile();
                cFileInfo = GetCounterFileInfo(_cBack.CounterFile, clsImgAggrPrj.emCounterFileSearch.FullPath);
                if (null != cFileInfo)
                {
                    _cBack.CounterNo = cFileInfo.No;
                }
                else
                {
                    _cBack.CounterNo = "";
                }
                if (_cBack.FileCount > 0)
                {
                    _cBack = SetChCount(_cBack);
                }
            }
        }
        #endregion カウンタファイルの情報取得処理

        /// <summary>
        /// 暗電流補正設定を更新する。
        /// </summary>
        /// <param name="bUseDarkCount">補正フラグ。true=補正有り。</param>
        /// <param name="dDarkFactor">補正係数。</param>
        /// <returns></returns>
        public void SetUseDarkCountInfo(bool bUseDarkCount, double dDarkFactor)
        {
            this.UseDarkCount = bUseDarkCount;
            this.DarkFactor = dDarkFactor;
        }

        /// <summary>
        /// Facility.confの設定のCounterItemで、指定チャンネル文字列のID番号（0オリジン）を返す。
        /// </summary>
        /// <param name="sName">指定チャンネル文字列</param>
        /// <returns>0オリジンのCounterItem配列の番号</returns>
        public int GetIndexToFacilityColName(string sName)
        {
            // Delegates to the facility's name lookup and returns −1 when no facility has been
            // set.
            int ret = -1;
            if (null != m_cFacility)
            {
                ret = m_cFacility.indexOfCounterFileToName(sName);
            }
            return ret;
        }
        #region 基本のファイル情報のセットとカウンタファイルからの情報取得処理
        /// <summary>
        /// arrCategoryからコンフィグファイル情報を更新する。
        /// </summary>
        /// <param name="arrCategory">取得した全Categoryのデータ</param>
        public void SetAllDataToConfig(clsImgAggrPrj.clsCategoryItem[] arrCategory)
        {
            // Each of the four categories is filled from the first configuration item whose Type
            // equals the enum name. The item's CounterNo is resolved by number against the loaded
            // counter file list, so SetCounterFileInfo should run first; when no entry matches,
            // the category keeps its previous counter number and path. The file list is replaced
            // whenever an item exists, and categories without an item are left unchanged. Sample
            // items are not processed here.
            clsImgAggrPrj.clsCategoryItem itemCat = GetCategoryItem(emFileCategory.Dark, arrCategory);
            if (null != itemCat)
            {   //Darkの情報を_cCat_[clsAggregateDataInfo.CategoryId.DarkId]に更新する。
                this._cDark.Category = emFileCategory.Dark;
                clsCounterFileInfo cFileInfo = GetCounterFileInfo(itemCat.CounterNo, clsImgAggrPrj.emCounterFileSearch.No);
                if(null != cFileInfo)
                {
                    this._cDark.CounterNo = cFileInfo.No;
                    this._cDark.CounterFile = cFileInfo.FileName;
                }
                this._cDark.SetFile(itemCat.File.ToArray());
            }
            itemCat = GetCategoryItem(emFileCategory.Air, arrCategory);
            if (null != itemCat)
            {   //Airの情報を_cCat_[clsAggregateDataInfo.CategoryId.AirId]に更新する。
                this._cAir.Category = emFileCategory.Air;
                clsCounterFileInfo cFileInfo = GetCounterFileInfo(itemCat.CounterNo, clsImgAggrPrj.emCounterFileSearch.No);
                if (null != cFileInfo)
                {
                    this._cAir.CounterNo = cFileInfo.No;
                    this._cAir.CounterFile = cFileInfo.FileName;
                }
                this._cAir.SetFile(itemCat.File.ToArray());
            }
            itemCat = GetCategoryItem(emFileCategory.Cell, arrCategory);
            if (null != itemCat)
            {   //Cellの情報を_cCat_[clsAggregateDataInfo.CategoryId.CellId]に更新する。
                this._cCell.Category = emFileCategory.Cell;
                clsCounterFileInfo cFileInfo = GetCounterFileInfo(itemCat.CounterNo, clsImgAggrPrj.emCounterFileSearch.No);
                if (null != cFileInfo)
                {
                    this._cCell.CounterNo = cFileInfo.No;
                    this._cCell.CounterFile = cFileInfo.FileName;
                }
                this._cCell.SetFile(itemCat.File.ToArray());
            }
            itemCat = GetCategoryItem(emFileCategory.Background, arrCategory);
            if (null != itemCat)
            {   //Backgroundの情報を_cCat_[clsAggregateDataInfo.CategoryId.BackId]に更新する。
                this._cBack.Category = emFileCategory.Background;
                clsCounterFileInfo cFileInfo = GetCounterFileInfo(itemCat.CounterNo, clsImgAggrPrj.emCounterFileSearch.No);
                if (null != cFileInfo)
                {
                    this._cBack.CounterNo = cFileInfo.No;
                    this._cBack.CounterFile = cFileInfo.FileName;
                }
                this._cBack.SetFile(itemCat.File.ToArray());
            }
        }

        /// <summary>
        /// 全カテゴリの情報の中から、指定したカテゴリの情報を取り出す。
        /// </summary>
        /// <param name="emCat">カテゴリ。</param>
        /// <param name="arrCategory">全カテゴリの情報。</param>
        /// <returns>カテゴリ情報を返す。指定カテゴリの情報がなければnullを返す。</returns>
        private clsImgAggrPrj.clsCategoryItem GetCategoryItem(emFileCategory emCat, clsImgAggrPrj.clsCategoryItem[] arrCategory)
        {
            // Returns the first item whose Type exactly equals the enum name, case-sensitively
            // ("Air" matches but "air" does not), or null if there is none; arrCategory must not
            // be null.
            clsImgAggrPrj.clsCategoryItem ret = null;
            for(int i=0; i < arrCategory.Length; i++)
            {
                if (emCat.ToString().Equals(arrCategory[i].Type))
                {
                    ret = arrCategory[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 全カテゴリの情報の中から、Sampleの情報を取り出し、返す。
        /// </summary>
        /// <param name="arrCategory">全カテゴリの情報。</param>
        /// <returns></returns>
        private clsImgAggrPrj.clsCategoryItem[] GetCategoryItemSample(clsImgAggrPrj.clsCategoryItem[] arrCategory)
        {
            // Collects every item typed as Sample in input order and returns an empty array when
            // there are none.
            List<clsImgAggrPrj.clsCategoryItem> lstCat = new List<clsImgAggrPrj.clsCategoryItem>();
            for (int i = 0; i < arrCategory.Length; i++)
            {
                if (emFileCategory.Sample.ToString().Equals(arrCategory[i].Type))
                {
                    lstCat.Add(arrCategory[i]);
                }
            }

            return lstCat.ToArray();
        }

        /// <summary>
        /// 連番ファイルカテゴリの登録情報を取得し、カウンタファイルと連番ファイルの整合性をチェックする。
        /// 連番取ファイルはカウンタファイルにIDが登録されているか、エントリされているかをチェック。
        /// </summary>
        /// <param name="cCat">Category情報。</param>
        /// <param name="sCounterNo">カウンタファイルのNo。</param>
        /// <returns>0=OK、1=カウンタファイルが見つからない、3=カウンタファイルにエントリされていない。</returns>
        public int CheckCounterFile(clsCategoryDataInfo cCat, string sCounterNo)
        {
            // Returns 0 when the number maps to a loaded counter file and the first registered
            // file has an entry in the category's counter file. It returns 1 when the number is
            // empty, non-numeric, zero or negative, or beyond the list, and 3 when the entry check
            // fails. The number is 1-based, so "01" selects index 0, and "05" with four loaded
            // files gives 1. The entry check reads the category's own CounterFile path, not the
            // list entry at that index.
            int ret = 0;
            string sCounterFile;
            int iIndex = -1;

            if (0 == sCounterNo.Length)
            {
                ret = 1;    //カウンタファイル名が登録に無い
            }
            else
            {
                if(false == int.TryParse(sCounterNo, out iIndex))
                {
                    ret = 1;
                }
                else
                {
                    iIndex--;
                    if (0 > iIndex)
                    {
                        ret = 1;    //カウンタファイルがなくなった
                    }
                    else {
                        if (iIndex >= m_cCounterFiles.Count)
                        {            //カウンタファイル（WIC_CNTR_data.txt）から登録カテゴリのファイルへのポインタを参照
                            ret = 1;    //カウンタファイルがなくなった
                        }
                        else
                        {
                            clsCounterFileInfo cFileInfo = m_cCounterFiles.Counters[iIndex];
                            string sTargetFile = "";
                            // Only the first registered file is checked. An empty file list leaves
                            // the name empty, which CheckCounterFileEntry rejects, so the result
                            // is 3.
                            if (null != cCat.Files && 0 < cCat.Files.Length)
                            {
                                sTargetFile = clsImgAggrPrj.clsCommonUtil.getFileName(cCat.Files[0]);
                            }
                            bool bStatus = false;
                            // Without facility settings the entry cannot be checked, so the status
                            // stays false and the result is 3.
                            if(null != m_cFacility)
                            {
                                if (null == cCat.Files)
                                {
                                    bStatus = false;    //連番ファイルがなくなった
                                }
                                else
                                {
                                    bStatus = CheckCounterFileEntry(cCat.CounterFile, sTargetFile);    //ファイルのエントリをチェック
                                }
                            }
                            if (!bStatus)
                            {
                                ret = 3;    //カウンタファイルにエントリが無い
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// カウンタファイルに指定ファイルのエントリがあるかチェックする。
        /// </summary>
        /// <param name="sCounterFile">カウンタファイルのパス。</param>
        /// <param name="sCheckFileName">チェックするファイル名。</param>
        /// <returns>true=エントリあり。false=エントリなし。</returns>
        private bool CheckCounterFileEntry(string sCounterFile, string sCheckFileName)
        {
            // Loads the counter file from its path on every call instead of using the cached list,
            // then asks for the file's value under the first channel Id defined in the facility; a
            // successful lookup means the entry exists. An empty file name, a load failure or a
            // missing facility give false, and the facility must define at least one counter
            // channel.
            bool bRet = false;
            if (null != m_cFacility)
            {
                clsCounterFileInfo cFileInfo = new clsCounterFileInfo();
                cFileInfo.FileName = sCounterFile;
                if (cFileInfo.LoadFile(m_cFacility))
                {
                    if (0 < sCheckFileName.Length)
                    {
                        double dValue = 0.0d;
                        if (cFileInfo.GetCounterInfoPlus(sCheckFileName, m_cFacility.CounterFile[0].Id, ref dValue))
                        {
                            bRet = true;
                        }
                    }
                }
            }
            return bRet;
        }
        #endregion 基本のファイル情報のセットとカウンタファイルからの情報取得処理

        #region カテゴリの情報取得メソッド
        /// <summary>
        /// カテゴリの出力結果を返す。
        /// </summary>
        /// <param name="cCat">カテゴリ情報。</param>
        /// <returns>カテゴリの出力結果を返す。</returns>
        //2017/06/09暗いCHで出力判定したら、透過率が出力される。両方とも明るさのチェックが必要
        public stCategoryOutputResult GetOutputCategoryResult(clsCategoryDataInfo cCat, int iCol0Index, int iCol1Index)
        {
            // Builds the output record for one category. For non-Dark categories the Dark averages
            // are subtracted from both channels, while Dark itself uses zero offsets and reports
            // raw values. With ChAve, the ratio comes from the averaged channels; otherwise it is
            // the mean of per-file ratios, and I0/I1 are the means of the per-file corrected
            // values. Example with dark 100/50: files at 1100/850 and 600/350 give ratios 0.8 and
            // 0.6, so dAverage is 0.7, I0 is 750 and I1 is 550; note that 550/750 ≈ 0.733 differs
            // from 0.7.
            stCategoryOutputResult result;
            result = new stCategoryOutputResult();
            result.emCat = cCat.Category;
            double dUseCh0 = 0;
            double dUseCh1 = 0;
            double dCh0 = 0.0d;
            double dCh1 = 0.0d;
            clsCategoryDataInfo cDark = null;
            // Non-Dark categories need a Dark object with averages here, because its ChAve is read
            // without checks.
            if (false == cCat.Category.Equals(emFileCategory.Dark))
            {
                cDark = GetCategoryDataInfo(emFileCategory.Dark);
                dUseCh0 = cDark.ChAve.GetCh(iCol0Index).dCh;
                dUseCh1 = cDark.ChAve.GetCh(iCol1Index).dCh;
            }

            double dAve = 0.0d;
            double dAveFiles = 0;
            double dUseCh0Ave = 0, dUseCh1Ave = 0;
            double dCh0Ave = 0, dCh1Ave = 0;
            double dTotalUseCh0 = 0, dTotalUseCh1 = 0;
            clsCounterCh cFilesCh = null;
            // The file list is copied into a new array, so the result does not share the
            // category's array.
            if (null != cCat.Files)
            {
                result.arrFiles = new string[cCat.Files.Length];
                cCat.Files.CopyTo(result.arrFiles, 0);
            }

            result.sCounterFile = cCat.CounterFile;

            // When averages exist the per-file branch is skipped entirely, so dAverage is a ratio
            // of averages rather than an average of ratios.
            if (null != cCat.ChAve)
            {
                dUseCh0Ave = cCat.ChAve.GetCh(iCol0Index).dCh - dUseCh0;
                dUseCh1Ave = cCat.ChAve.GetCh(iCol1Index).dCh - dUseCh1;
                dAveFiles = dUseCh1Ave / dUseCh0Ave;
            }
            else
            {
                // With neither averages nor a file list, all three averages stay at zero.
                if (null != cCat.Files)
                {
                    dAve = 0.0d;
                    dTotalUseCh0 = 0.0d;
                    dTotalUseCh1 = 0.0d;
                    for (int i = 0; i < cCat.Files.Length; i++)
                    {
                        dCh0 = 0.0d;
                        dCh0Ave = 0.0d;
                        dCh1 = 0.0d;
                        dCh1Ave = 0.0d;
                        //個別のチェック
                        cFilesCh = cCat.GetChInfo(cCat.Files[i]);
                        if (cFilesCh.ChCount > 0)
                        {
                            dCh0 = cFilesCh.GetCh(iCol0Index).dCh;
                            dCh0Ave = dCh0 - dUseCh0;
                            dTotalUseCh0 += dCh0Ave;
                            dCh1 = cFilesCh.GetCh(iCol1Index).dCh;
                            dCh1Ave = dCh1 - dUseCh1;
                            dTotalUseCh1 += dCh1Ave;
                        }
                        else
                        {
                            //正常に読み込めなかったらの登録ファイルが1つの場合ため、
                            //暫定で、平均を追加する。
                            dCh0 = cCat.ChAve.GetCh(iCol0Index).dCh;
                            dCh0Ave = dCh0 - dUseCh0;
                            dTotalUseCh0 += dCh0Ave;
                            dCh1 = cCat.ChAve.GetCh(iCol1Index).dCh;
                            dCh1Ave = dCh1 - dUseCh1;
                            dTotalUseCh1 += dCh1Ave;
                        }
                        // Each file contributes its own corrected ratio, so files are weighted
                        // equally regardless of their signal size.
                        dAve += (dCh1Ave / dCh0Ave);
                    }
                    // All three results divide by the number of registered files; an empty file
                    // array gives 0.0/0.0, which is NaN, for each of them.
                    dAveFiles = dAve / (double)cCat.Files.Length;
                    dUseCh0Ave = dTotalUseCh0 / (double)cCat.Files.Length;
                    dUseCh1Ave = dTotalUseCh1 / (double)cCat.Files.Length;
                }
            }
            //two point
            result.dI0Average = dUseCh0Ave;
            result.dI1Average = dUseCh1Ave;

            result.dAverage = dAveFiles;         
            return result;
        }

        /// <summary>
        /// カテゴリの出力結果を返す。
        /// </summary>
        /// <param name="emCat">カテゴリ。</param>
        /// <returns>カテゴリの出力結果を返す。未設定の場合は初期値を返す。</returns>
        public stCategoryOutputResult GetOutputCategoryResult(emFileCategory emCat, int iCol0Index, int iCol1Index)
        {
            // Only the four stored categories are evaluated; any other category returns a
            // default-initialized record.
            stCategoryOutputResult result;
            result = new stCategoryOutputResult();

            if ((emCat.Equals(emFileCategory.Dark))
                || (emCat.Equals(emFileCategory.Air))
                || (emCat.Equals(emFileCategory.Cell))
                || (emCat.Equals(emFileCategory.Background)))
            {
                clsCategoryDataInfo cCat = GetCategoryDataInfo(emCat);
                result = GetOutputCategoryResult(cCat, iCol0Index, iCol1Index);
            }
            return result;
        }

        /// <summary>
        /// Categoryにファイル情報があるかどうかチェックする。
        /// </summary>
        /// <param name="emCat">Category</param>
        /// <returns>true=ファイルあり。false=ファイルなし。</returns>
        public bool CheckEntryImageFile(emFileCategory emCat, int iIndex = 0)
        {
            // Returns true only when the category is one of the four stored ones and its file
            // array is non-null and non-empty.
            bool bRet = false;    //デフォルトは登録なし判定
            clsCategoryDataInfo cCat = null;
            switch (emCat)
            {
                case emFileCategory.Dark:
                    cCat = _cDark;
                    break;
                case emFileCategory.Air:
                    cCat = _cAir;
                    break;
                case emFileCategory.Cell:
                    cCat = _cCell;
                    break;
                case emFileCategory.Background:
                    cCat = _cBack;
                    break;
            }
            if (null != cCat)
            {
                if (null != cCat.Files)
                {
                    if (0 != cCat.Files.Length)
                    {
                        bRet = true;
                    }
                }
            }
            return bRet;
        }
        #endregion カテゴリの情報取得メソッド

        #region カテゴリの情報設定メソッド
        /// <summary>
        /// 全カテゴリのジャンル、ID、ファイル情報を初期化する。
        /// 戻り値はなし。
        /// </summary>
        /// <returns></returns>
        public void InitCategoryDataAll()
        {
            // Replaces all four categories with new empty objects; the counter file list,
            // facility, standard category and Date are left as they are.
            _cDark = new clsCategoryDataInfo(emFileCategory.Dark);
            _cAir = new clsCategoryDataInfo(emFileCategory.Air);
            _cCell = new clsCategoryDataInfo(emFileCategory.Cell);
            _cBack = new clsCategoryDataInfo(emFileCategory.Background);
        }

        /// <summary>
        /// 指定されたカテゴリのジャンル、ID、ファイル情報を初期化する。
        /// 戻り値はなし。
        /// </summary>
        /// <param name="emCat">Category。</param>
        /// <returns></returns>
        public void InitCategoryDataInfo(emFileCategory emCat, int iIndex = 0)
        {
            // Unlike InitCategoryDataAll, this clears one category in place, so references
            // obtained earlier through the properties see the cleared state. The files, counter
            // file path, counter number and channel data are reset.
            if ((emCat.Equals(emFileCategory.Dark))
                || (emCat.Equals(emFileCategory.Air))
                || (emCat.Equals(emFileCategory.Cell))
                || (emCat.Equals(emFileCategory.Background)))
            {
                clsCategoryDataInfo cTmp = GetCategoryDataInfo(emCat);
                cTmp.ClearFile();
                cTmp.CounterFile = "";
                cTmp.CounterNo = "";
                cTmp.InitChInfo();
            }
        }

        /// <summary>
        /// 定義された強度情報。
        /// </summary>
        /// <param name="emCat">透過率計算時に使用するカテゴリ</param>
        /// <returns>ClsAggregateData.FluorDataInfo。見つからなかった場合はnullを返す。</returns>
        public clsCategoryDataInfo GetCategoryDataInfo(emFileCategory emCat)
        {
            // Returns the stored object itself, so modifications reach this instance; any category
            // other than the four stored ones yields null.
            clsCategoryDataInfo cRet = null;
            switch (emCat)
            {
                case emFileCategory.Dark:
                    cRet = this.DarkData;
                    break;
                case emFileCategory.Air:
                    cRet = this.AirData;
                    break;
                case emFileCategory.Cell:
                    cRet = this.CellData;
                    break;
                case emFileCategory.Background:
                    cRet = this.BackgroundData;
                    break;
            }
            return cRet;
        }

        public clsImgAggrPrj.clsCategoryItem GetConfCategoryItemToCategoryInfo(emFileCategory emCat)
        {
            // Converts one stored category back into a configuration item, the reverse of
            // SetAllDataToConfig. A category without files yields an empty item with no Type,
            // CounterNo or file list set. The category must be one of the four stored ones,
            // because the looked-up object is used without a null check.
            clsImgAggrPrj.clsCategoryItem itemCat = new clsImgAggrPrj.clsCategoryItem();
            clsCategoryDataInfo cData = GetCategoryDataInfo(emCat);
            if (cData.FileCount > 0)
            {
                itemCat.Type = cData.Category.ToString();
                itemCat.CounterNo = cData.CounterNo;
                itemCat.File = new List<string>(cData.Files);
            }
            return itemCat;
        }

        /// <summary>
        /// 指定カテゴリ区分にファイルパスを設定する。
        /// </summary>
        /// <param name="emCat">カテゴリ。</param>
        /// <param name="arrFilePath">カテゴリに関連付けして登録するファイルパス。Null可。</param>
        /// <returns></returns>
        public void SetFile(emFileCategory emCat, string[] arrFilePath, int iIndex = 0)
        {
            // The files are set on the stored object, which SetCategoryDataInfo then replaces with
            // a copy of itself; this method does not call SetChCount.
            if ((emCat.Equals(emFileCategory.Dark))
                || (emCat.Equals(emFileCategory.Air))
                || (emCat.Equals(emFileCategory.Cell))
                || (emCat.Equals(emFileCategory.Background)))
            {
                clsCategoryDataInfo cTmp = GetCategoryDataInfo(emCat);
                if (null != cTmp)
                {
                    //SetFile
                    cTmp.SetFile(arrFilePath);
                    //set
                    SetCategoryDataInfo(emCat, cTmp, iIndex);
                }
            }
        }

        /// <summary>
        /// 指定カテゴリ区分にカウンタファイルのNoとパスを設定する。
        /// </summary>
        /// <param name="emCat">カテゴリ。</param>
        /// <param name="sNo">カテゴリに関連付けして登録するカウンタファイルのNo。</param>
        /// <param name="sFilePath">カウンタファイルのパス。</param>
        /// <returns></returns>
        public void SetCounterFile(emFileCategory emCat, string sNo, string sFilePath)
        {
            // The number and path are written, the channels are recomputed with SetChCount against
            // the loaded counter file list, and the returned copy replaces the stored category.
            // For non-Dark categories, the Dark averages used are whatever is stored at that
            // moment.
            if ((emCat.Equals(emFileCategory.Dark))
                || (emCat.Equals(emFileCategory.Air))
                || (emCat.Equals(emFileCategory.Cell))
                || (emCat.Equals(emFileCategory.Background)))
            {
                clsCategoryDataInfo cTmp = GetCategoryDataInfo(emCat);
                if (null != cTmp)
                {
                    //set
                    cTmp.CounterNo = sNo;
                    cTmp.CounterFile = sFilePath;
                    //SetChCount
                    cTmp = SetChCount(cTmp);
                    // set
                    SetCategoryDataInfo(emCat, cTmp, 0);
                }
            }
        }

        /// <summary>
        /// Replaces the slot chosen by emCat with a copy of cCategory, regardless of cCategory's
        /// own Category value. Both cCategory and the slot's current object must have ChAve,
        /// because GetChAll is called on each; any category other than the four stored ones changes
        /// nothing.
        /// </summary>
        public void SetCategoryDataInfo(emFileCategory emCat, clsCategoryDataInfo cCategory, int iIndex = 0)
        {
            double dAve = 0.0d;
            double dInputAve = 0.0d;
            stChCount[] arrChCount = null;
            arrChCount = cCategory.ChAve.GetChAll();
            if (1 < arrChCount.Length)
            {
                dInputAve = arrChCount[1].dCh;
            }
            switch (emCat)
            {
                case emFileCategory.Dark:
                    arrChCount = _cDark.ChAve.GetChAll();
                    if (1 < arrChCount.Length)
                    {
                        dAve = arrChCount[1].dCh;
                    }
                    _cDark = new clsCategoryDataInfo(cCategory); 
                    break;
                case emFileCategory.Air:
                    arrChCount = _cAir.ChAve.GetChAll();
                    if (1 < arrChCount.Length)
                    {
                        dAve = arrChCount[1].dCh;
                    }
                    _cAir = new clsCategoryDataInfo(cCategory);  
                    break;
                case emFileCategory.Cell:
                    arrChCount = _cCell.ChAve.GetChAll();
                    if (1 < arrChCount.Length)
                    {
                        dAve = arrChCount[1].dCh;
                    }
                    _cCell = new clsCategoryDataInfo(cCategory); 
                    break;
                case emFileCategory.Background:
                    arrChCount = _cBack.ChAve.GetChAll();
                    if (1 < arrChCount.Length)
                    {
                        dAve = arrChCount[1].dCh;
                    }
                    _cBack = new clsCategoryDataInfo(cCategory);
                    break;
            }
        }

        /// <summary>
        /// Category区分に登録されたファイルの計測値を計算し、返す。
        /// </summary>
        /// <param name="cCat">Category区分の計測データ。</param>
        /// <returns>平均値、最大値、最小値、偏差値、Ch数を含むCountData型。</returns>
        /// <remarks>
        /// 計測データに含まれるチャンネル内容が異なる場合は致命的なエラーに繋がる可能性が有るため、要注意である。
        /// </remarks>
        public clsCategoryDataInfo SetChCount(clsCategoryDataInfo cCat)
        {
            // Computes channel data for one category and returns a new object. The passed-in
            // object is left unchanged, except that a missing counter file path is filled in and
            // stored. The counter file is found by full path when cCat has one, otherwise by
            // number when that is non-empty. Each value is stored both raw and with the stored
            // Dark average of the same channel name subtracted; for Dark itself the subtracted
            // offset is zero.
            this.ErrMsg = "";
            this.ErrTrace = "";
            clsCategoryDataInfo cDark = null;
            if (false == cCat.Category.Equals(emFileCategory.Dark))
            {   //カテゴリがダークを示していない
                cDark = GetCategoryDataInfo(emFileCategory.Dark);
            }

            //取得CategoryDataInfoの生成
            clsCategoryDataInfo clone = new clsCategoryDataInfo(cCat);

            //カウンタファイルを取得
            clsCounterFileInfo cFileInfo = null;
            bool bChk = false;

            if (null == cCat.CounterFile)
            {
                bChk = true;
            }
            else
            {
                if (0 == cCat.CounterFile.Length)
                {
                    bChk = true;
                }
            }
            if (bChk)
            {   //カウンタファイル情報が無いのでクローンしたCategoryDataInfoのカウンタファイル情報を更新
                if (0 < cCat.CounterNo.Length)
                {
                    cFileInfo = m_cCounterFiles.GetCounterFileInfo(cCat.CounterNo, clsImgAggrPrj.emCounterFileSearch.No);
                }
            }else
            {
                cFileInfo = m_cCounterFiles.GetCounterFileInfo(cCat.CounterFile, clsImgAggrPrj.emCounterFileSearch.FullPath);
            }
            // When no matching counter file is found, a category without averages gets its
            // channels initialized and ErrMsg set, and a copy whose files did not load has its
            // average cleared.
            if (null == cFileInfo)
            {
                if(null == cCat.ChAve)
                {
                    clone.InitChInfo();
                    this.ErrMsg = "- No Counter file.";
                }
                if (false == clone.FileLoad)
                {
                    clone.SetChAveInfo(null);
                }
            }
            else
            {
                bChk = false;
                if (null == cCat.CounterFile)
                {
                    bChk = true;
                }
                else
                {
                    if (0 == cCat.CounterFile.Length)
                    {
                        bChk = true;
                    }
                }
                // When the entry was found by number, its path is written back into cCat and
                // stored through SetCategoryDataInfo, so later lookups go by full path.
                if (bChk)
                {   //カウンタファイル情報が無いので登録
                    cCat.CounterFile = cFileInfo.FileName;
                    SetCategoryDataInfo(cCat.Category, cCat);
                }

                // Nothing is computed for a category without files. For each file, every facility
                // channel is averaged from that file alone; an invalid value stops the channel
                // loop for that file but keeps the channels already collected. Afterwards each
                // channel is averaged over all files together.
                if (cCat.FileCount > 0)
                {
                    cFileInfo.ClearNoFileList();
                    clsCounterCh cDarkCh = null;
                    if (false == cCat.Category.Equals(emFileCategory.Dark))
                    {
                        cDarkCh = cDark.ChAve;
                    }
                    List<stChCount> lst = new List<stChCount>();
                    string sChId = "";
                    string sChName = "";
                    double dAve = -1.0d;
                    double dCh = 0.0d;
                    bool bNotNaN = false;

                    clone.SetChAveInfo(null);
                    if (null != m_cFacility)
                    {
                        for (int i = 0; i < cCat.Files.Length; i++)
                        {
                            string sFile = cCat.Files[i];
                            bool bChkFile = false;
                            lst.Clear();
                            clone.SetChInfo(cCat.Files[i], null);
                            for (int j = 0; j < m_cFacility.CounterFile.Count; j++)
                            {
                                sChId = m_cFacility.CounterFile[j].Id;
                                sChName = m_cFacility.CounterFile[j].Name;
                                dAve = -1.0d;
                                dCh = 0.0d;
                                if (cFileInfo.GetAverageValue(new string[] { sFile }, sChId, ref dAve))
                                {
                                    if (clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dAve))
                                    {
                                        if (null != cDarkCh)
                                        {
                                            dCh = cDarkCh.GetCh(sChName).dCh;
                                        }
                                        // Each entry keeps the raw average and the dark-corrected
                                        // value; for example, a raw 1200 with a Dark average of
                                        // 200 on the same channel name stores 1200 and 1000.
                                        stChCount tmp = new stChCount(sChName, dAve, dAve - dCh);
                                        lst.Add(tmp);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // A failed lookup does not stop the loop, so the remaining
                                    // channels are still tried, but the file is then marked as not
                                    // found even if other channels succeeded.
                                    bChkFile = true;
                                }
                            }
                            if (bChkFile)
                            {
                                //Fileに登録のあるファイル情報が見つからない。
                                clone.SetNoFile(sFile);
                            }
                            else
                            {
                                clone.SetChInfo(cCat.Files[i], lst.ToArray());
                            }
                        }
                        lst.Clear();
                        // Channel averages over all registered files together; unlike the per-file
                        // loop, an invalid value here sets bNotNaN as well as stopping the loop.
                        for (int j = 0; j < m_cFacility.CounterFile.Count; j++)
                        {
                            sChId = m_cFacility.CounterFile[j].Id;
                            sChName = m_cFacility.CounterFile[j].Name;
                            dAve = -1.0d;
                            dCh = 0.0d;
                            if (cFileInfo.GetAverageValue(cCat.Files, sChId, ref dAve))
                            {
                                if (clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dAve))
                                {
                                    if (null != cDarkCh)
                                    {
                                        dCh = cDarkCh.GetCh(sChName).dCh;
                                    }
                                    stChCount tmp = new stChCount(sChName, dAve, dAve - dCh);
                                    lst.Add(tmp);
                                }
                                else
                                {
                                    bNotNaN = true;
                                    break;
                                }
                            }
                        }
                    }
                    // When an overall average was invalid and the copy still has channel averages,
                    // the first registered file is removed once from the not-found list.
                    List<string> lstNotFile = new List<string>(cFileInfo.NoFileList);
                    if (bNotNaN)
                    {
                        //読み込めないファイル追加ある
                        if(null != clone.ChAve)
                        {
                            if(clone.ChAve.ChCount > 0)
                            {
                                for (int i = 0; i < lstNotFile.Count; i++)
                                {
                                    if (clone.Files[0].Equals(lstNotFile[i]))
                                    {
                                        lstNotFile.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The overall averages are set only when at least one channel succeeded;
                    // otherwise they remain as cleared at the start of the block.
                    if (lst.Count > 0)
                    {
                        clone.SetAverageChInfo(lst.ToArray());
                    }
                    clone.SetNoFileList(lstNotFile.ToArray());
                }
            }
            return clone;
        }

        /// <summary>
        /// 基準No.をチェックする。
        /// </summary>
        /// <param name="sRetBeforeId">変更前のNo.。</param>
        /// <param name="sRetAfterId">変更後のNo.。</param>
        /// <returns>取得結果。
        /// false=ファイル一覧リストから削除する。true=変更なし。
        /// </returns>
        private bool CheckColId(ref string sRetBeforeId, ref string sRetAfterId)
        {
            // Normalizes a before/after Id pair. When both are set, equal values drop Before, so
            // ("3","3") becomes ("","3"), and the result is true. When both are empty the result
            // is false. When only Before is set it moves to After, so ("2","") becomes ("","2");
            // when only After is set the pair is unchanged and the result is true.
            bool bRet = false;

            if (0 < sRetBeforeId.Length && 0 < sRetAfterId.Length)
            {
                //Before、Afterの値が入っていたら、
                if (sRetBeforeId.Equals(sRetAfterId))
                {
                    //同一IDの座標は指定されていないことにする。
                    sRetBeforeId = "";
                }
                bRet = true;
            }
            else if (0 == sRetBeforeId.Length && 0 == sRetAfterId.Length)
            {
                //BeforeもAfterも値が入っていなかったら、
                bRet = false;
            }
            else
            {
                //Beforeのみ値が入っていたら、
                //Beforeの値をAfterにセットして、Beforeはクリア。
                if (0 < sRetBeforeId.Length)
                {
                    if (0 == sRetAfterId.Length)
                    {
                        sRetAfterId = sRetBeforeId;
                        sRetBeforeId = "";
                    }
                }
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// 文字列のカテゴリ情報を指定タイプに変換する。
        /// </summary>
        /// <param name="sCategory">文字列のカテゴリ情報。</param>
        /// <returns>指定タイプのカテゴリ情報を返す。異常時はemFileCategory.Noneを返す。</returns>
        public emFileCategory GetCategoryToString(string sCategory)
        {
            // Tries the enum values 0 through 6 in order and returns the first one whose name
            // exactly and case-sensitively matches the string; a string matching none of them
            // gives None. sCategory must not be null.
            emFileCategory ret = emFileCategory.None;
            for (int i = 0; i < 7; i++)
            {
                if (sCategory.Equals(((emFileCategory)i).ToString()))
                {
                    ret = (emFileCategory)i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// カテゴリタイプを文字列に変換する。
        /// </summary>
        /// <param name="emCat">判定するカテゴリの指定。</param>
        /// <param name="bLower">デフォルトは戻り値の文字を小文字にするか、どうか。true=小文字に変換。</param>
        /// <param name="bOmit">戻り値の文字をカテゴリ名から省略するか、どうか。</param>
        /// <returns></returns>
        public string GetCategoryStr(emFileCategory emCat, bool bLower, bool bOmit)
        {
            // Unmapped categories, such as None, return the DEF_STR placeholder. bOmit shortens
            // only Background, Sample and Gc, and bLower is applied afterwards, so with both flags
            // Gc gives "gc" and Background gives "back".
            string ret = DEF_STR;

            switch (emCat)
            {
                case emFileCategory.Dark:
                case emFileCategory.Air:
                case emFileCategory.Cell:
                    ret = emCat.ToString();
                    break;
                case emFileCategory.Background:
                    ret = bOmit ? "Back" : emCat.ToString();
                    break;
                case emFileCategory.Sample:
                    ret = bOmit ? "Samp" : emCat.ToString();
                    break;
                case emFileCategory.Gc:
                    ret = bOmit ? "GC" : emCat.ToString();
                    break;
                case emFileCategory.DriftCorrection:
                    ret = emCat.ToString();
                    break;
            }
            if (bLower)
            {
                ret = ret.ToLower();
            }
            return ret;
        }

        /// <summary>
        /// 取得できないCountDataメンバ変数を空にする。
        /// </summary>
        public void ClearNoEntryAll()
        {
            // Only the not-found file lists are reset; the files, counter data and averages stay
            // as they are.
            if (null != _cDark)
            {
                _cDark.SetNoFileList(null);
            }
            if (null != _cAir)
            {
                _cAir.SetNoFileList(null);
            }
            if (null != _cCell)
            {
                _cCell.SetNoFileList(null);
            }
            if (null != _cBack)
            {
                _cBack.SetNoFileList(null);
            }
        }

        /// <summary>
        /// 読み込めないCountDataメンバ変数からファイル名を取得し、返す。
        /// </summary>
        public string[] GetNoEntryFileAll()
        {
            // Collects the not-found files of Dark, Air, Cell and Background in that order and
            // removes duplicates, keeping the first occurrence under case-sensitive string
            // equality. Example: Dark [a, b] and Air [b, c] give [a, b, c]. Each stored category's
            // NoFiles must be non-null, because its Length is read.
            List<string> lstTmp = new List<string>();
            List<string> lstFile = new List<string>();
            if (null != _cDark)
            {
                if (_cDark.NoFiles.Length != 0)
                {
                    lstTmp.AddRange(_cDark.NoFiles);
                }
            }
            if (null != _cAir)
            {
                if (_cAir.NoFiles.Length != 0)
                {
                    lstTmp.AddRange(_cAir.NoFiles);
                }
            }
            if (null != _cCell)
            {
                if (_cCell.NoFiles.Length != 0)
                {
                    lstTmp.AddRange(_cCell.NoFiles);
                }
            }
            if (null != _cBack)
            {
                if (_cBack.NoFiles.Length != 0)
                {
                    lstTmp.AddRange(_cBack.NoFiles);
                }
            }
            for (int i = 0; i < lstTmp.Count; i++)
            {
                int iIndex = Array.IndexOf(lstFile.ToArray(), lstTmp[i]);
                if (-1 == iIndex)
                {   //登録なし
                    lstFile.Add(lstTmp[i]);
                }
            }
            return lstFile.ToArray();
        }
        #endregion カテゴリの情報設定メソッド
    }
}
