/*
 * Sums a list of detector image files into one image, optionally normalizing each file first, and
 * records errors for the caller. SetParam must run first, because it stores the file list and the
 * normalization settings that SumFile reads. SumFile either loads and adds the files one by one,
 * or, when the list is longer than SumMax, cuts it into chunks with GetSplitArrFile. In that case
 * each chunk is summed on a Parallel.For worker through a child instance, and the chunk totals are
 * then added together. Workers share _arrTempSum, one slot per chunk, and write ErrMsg, ErrTrace
 * and _arrErrItems under _syncLock.
 */
using System;
using System.Windows.Forms; //MessageBox
using System.Reflection; //Assembly
using System.Diagnostics;
using System.Threading.Tasks; //Parallel
using System.Collections.Generic; //List
using System.Linq; //ToArray

using clsImgAggrPrj;

namespace Flounder
{
    public class clsImageObject
    {
        #region enum
        /// <summary>
        /// Stl and Osc are both read by the same loader class, clsRaxisImg, in SumFile.
        /// </summary>
        public enum emImageExtension
        {
            None,
            Tif,
            Cbf,
            Stl,
            Osc,
        }
        /// <summary>
        /// The last three members are aliases: NoNormalize equals None, NormalizedIntegralValue
        /// equals DarkCount and UserSpecification equals Factor. A switch on either name of a pair
        /// therefore runs the same case in GetNormalizeFactor.
        /// </summary>
        public enum emNormalizeMode
        {
            None,            //Normalizeなし
            DarkCount,       //sampleFile->sampleEx->NormalizeByDarkCount
            DarkFactor,      //sampleFile->sampleEx->NormalizeByDarkFactor
            Factor,          //指定Factorの倍数で正規化する
            NoNormalize = None,                 //規格化なし (clsSetup)
            NormalizedIntegralValue = DarkCount, //0x01：規格化係数に基づき規格化 (clsSetup)
            UserSpecification = Factor,         //ユーザー指定の係数 (clsSetup)
        }
        #endregion
        #region property
        /// <summary>処理されたファイルリスト </summary>
        public string[] Files
        {
            // Returns a fresh array on each call, and needs SetParam to have run first, since the
            // list is null until then and reading it earlier throws.
            get { return _arrFile.ToArray(); }
        }
        /// <summary>処理されたイメージリスト</summary>
        public object[] ImageDatas
        {
            get { return _arrImageData.ToArray(); }
        }
        /// <summary>最大加算値 </summary>
        public int SumMax { get; private set; } = -1;
        /// <summary>プロセッサの数 </summary>
        public int ProcessorMax { get; private set; } = 0;
        /// <summary>処理するファイルのリスト </summary>
        private List<string> _arrFile = null;
        /// <summary>試料のUnit名 </summary>
        public string UnitName { get; private set; } = "";
        /// <summary>処理対象の加算イメージリスト </summary>
        private List<object> _arrImageData = null;
        /// <summary>処理されたイメージ </summary>
        public object SumImageData { get; private set; } = null;
        /// <summary>処理されたイメージのリスト </summary>
        private object[] _arrTempSum = null;
        /// <summary>正規化するか </summary>
        public bool Normalize { get; private set; } = false;
        /// <summary>列番号 </summary>
        public int ColIndex { get; private set; } = -1;
        /// <summary>正規化係数 </summary>       
        public double NormalizeFactor { get; private set; } = 0.0;
        /// <summary> 乗数 </summary>
        public double Multiplier { get; private set; } = 0.0;
        /// <summary> サンプルの厚み </summary>
        public double SampleThickness { get; private set; } = 0.0;
        /// <summary> ﾀﾞｰｸのｸﾞﾛﾌﾞ減算無し（FoilのみNormalize）：0、ﾀﾞｰｸのｸﾞﾛﾌﾞ減算有り（SampleのみNormalize）</summary>
        public bool SubDark { get; private set; } = false;
        /// <summary> ﾃﾞｰﾀを正規化するか </summary>
        public bool UseDarkCount { get; private set; } = false;
        /// <summary> ダークファクター </summary>
        public double DarkFactor { get; private set; } = 0.0;
        /// <summary> ダークデータ </summary>
        public object DarkData { get; private set; } = null;
        /// <summary> 正規化方法</summary>
        public emNormalizeMode NormalizeMode { get; private set; } = emNormalizeMode.None;
        /// <summary>ステータス Item </summary>
        private List<stErrItem> _arrErrItems = new List<stErrItem>();
        /// <summary> ステータス Item </summary>
        public stErrItem[] ErrItems
        {
            // Returns a snapshot copy; in the parallel path the items from every chunk's child
            // instance are gathered here.
            get { return _arrErrItems.ToArray(); }
        }
        /// <summary> 排他処理用のロック オブジェクト </summary>
        private object _syncLock = new object();
        /// <summary> エラー処理を記録 </summary>
        public string ErrMsg { get; private set; } = "";
        /// <summary> エラー処理を記録 </summary>
        public string ErrTrace { get; private set; } = "";
        #endregion
        #region constructor
        /// <summary>
        /// コンストラクター メンバーを初期化する
        /// </summary>
        /// <param name="iSumMax">サマリーマックス</param>
        /// <param name="iProcessorMax">プロセッサの数</param>
        public clsImageObject(int iSumMax, int iProcessorMax)
        {
            // SumMax picks the strategy in SumFile. Above 1, it is both the chunk count and the
            // thread limit when there are more files than SumMax. 0 means ProcessorMax chunks with
            // no thread limit. 1 or below always sums sequentially.
            this.SumMax = iSumMax;
            // ProcessorMax is read only when SumMax is 0, as the number of chunks, and is handed
            // on unchanged to the child instances.
            this.ProcessorMax = iProcessorMax;
        }
        #endregion
        #region destructor
        /// <summary>
        /// デストラクター メンバーを終了する。
        /// </summary>
        ~clsImageObject()
        {
            if (_arrFile != null)
            {
                //既存のデータを削除する。
                _arrFile.Clear();
                _arrFile = null;
            }
            if (_arrImageData != null)
            {
                //既存のデータを削除する。
                _arrImageData.Clear();
                _arrImageData = null;
            }
            _syncLock = null;
            _arrErrItems.Clear();
            _arrErrItems = null;
        }
        #endregion

        #region method
        /// <summary>
        /// 指定ファイルを加算する
        /// </summary>
        /// <param name="sFile">ファイル名</param>
        /// <param name="arrSample">加算データ</param>
        /// <returns>bool</returns>
        public bool SumImageFile(string sFile, clsCategoryDataInfo[] arrSample)
        {
            bool bRet = false;
            // The extension must match one of the lower-case cases exactly. Anything else gives
            // None, and SumFile then fails.
            emImageExtension emExt = GetImageExtension(sFile);
            // Old error items are dropped first, so ErrItems afterwards reports only this run.
            _arrErrItems.Clear();
            // sFile only picks the loader type; the files actually summed are the list given to
            // SetParam.
            bRet = SumFile(emExt, arrSample);
            if (!bRet)
            {
                //失敗時
            }
            return bRet;
        }
        /// <summary>
        /// 指定ファイルを平均する
        /// </summary>
        /// <param name="sFile">ファイル名</param>
        /// <param name="arrSample">平均データ</param>
        /// <returns>bool</returns>
        public bool AverageImageFile(string sFile, clsCategoryDataInfo[] arrSample)
        {
            bool bRet = false;
            emImageExtension emExt = GetImageExtension(sFile);
            return bRet;
        }
        /// <summary>
        /// 分割加算を行う際の分割単位でのファイル配列を取得する
        /// </summary>
        /// <param name="arrFile">ファイル配列</param>
        /// <param name="iStart">開始インデックス</param>
        /// <param name="iLength">処理個数</param>
        /// <returns>string[]</returns>
        public string[] GetFile(string[] arrFile, int iStart, int iLength)
        {
            // Copies at most iLength entries starting at iStart and stops at the end of arrFile.
            // For example, 10 files with iStart 8 and iLength 4 give entries 8 and 9, while an
            // iStart past the end or an iLength of 0 or less gives an empty array.
            List<string> arrFileList = new List<string>();
            for (int Index = iStart; Index < iStart + iLength; Index++)
            {
                if (!(Index < arrFile.Length))
                {
                    break;
                }
                arrFileList.Add(arrFile[Index]);
            }
            return arrFileList.ToArray();
        }
        /// <summary>
        /// ワークの配列を作成する
        /// </summary>
        /// <returns>List<string[]></returns>
        private List<string[]> GetSplitArrFile()
        {
            // Returns an empty list when the file count does not exceed SumMax; SumFile only calls
            // this after checking the opposite.
            List<string[]> arrSplitFileList = new List<string[]>();
            //対象ファイルの取得
            //加算制限数より対象ファイル多い場合→順次加算
            if ( _arrFile.Count > SumMax)
            {
                // iSumMax is the number of chunks produced, falling back to ProcessorMax when
                // SumMax is 0.
                int iSumMax = SumMax;
                if (SumMax == 0)
                {
                    iSumMax = ProcessorMax;
                }
                //SumMaxの数を利用した場合でで余りが出たら、分割数に余りファイル分増える
                int iCntSplit = 0;
                int iCntMod = 0;
                int iCntOne = 0;
                // iCntSplit becomes the chunk size, rounded up: 10 files with iSumMax 3 give 10 /
                // 3 = 3, plus 1 for the remainder of 1, so 4 files per chunk.
                iCntSplit = _arrFile.Count / iSumMax;
                iCntMod = _arrFile.Count % iSumMax;
                iCntOne = iCntSplit;
                if (iCntMod > 0)
                {
                    iCntSplit++;
                }

                //分割単位でワークを作成
                for (int Index = 0; Index < iSumMax; Index++)
                {
                    iCntOne = iCntSplit;
                    // The last chunks are cut to what is left: in the 10-file example chunk 2
                    // starts at 8 and gets 10 - 8 = 2 files, giving 4, 4 and 2. When the rounded
                    // size uses the files up early, later chunks start past the end and come back
                    // empty, so 5 files in 4 chunks give 2, 2, 1 and 0.
                    if (_arrFile.Count <= Index * iCntSplit + iCntOne)
                    {
                        iCntOne = _arrFile.Count - (Index * iCntSplit);
                    }
                    string[] arrFile = GetFile(_arrFile.ToArray(), Index * iCntSplit, iCntOne);
                    arrSplitFileList.Add(arrFile);
                }
            }
            return arrSplitFileList;
        }
        /// <summary>
        /// 実行用設定の設定
        /// </summary>
        /// <param name="arrFile">ファイル配列</param>
        /// <param name="sUnitName">Unit名</param>
        /// <param name="bNormalize">正規化する</param>
        /// <param name="emMode">正規化方法</param>
        /// <param name="dNormalizeFactor">正規化係数</param>
        /// <param name="iColIndex">列番号</param>
        /// <param name="dSampleThickness">サンプルの厚み</param>
        /// <param name="dMultiplier">乗数（Sample)</param>
        /// <param name="bSubDark">ダークを差し引くか(Sample)</param>
        /// <param name="bUseDarkCount">Normalizeを行うか(Foil)</param>
        /// <param name="dDarkFactor">ダークファクター(Foil)</param>
        /// <param name="cDark">ダーク情報</param>
        public void SetParam(string[] arrFile, string sUnitName, bool bNormalize, emNormalizeMode emMode, double dNormalizeFactor, int iColIndex, double dSampleThickness, double dMultiplier, bool bSubDark, bool bUseDarkCount, double dDarkFactor, object cDark)
        {
            // The list constructor copies the entries, so later changes to the caller's array do
            // not reach this object. SumParallelFile calls this on each child with the parent's
            // own values.
            _arrFile = new List<string>(arrFile);
            UnitName = sUnitName;
            Normalize = bNormalize;
            NormalizeMode = emMode;
            NormalizeFactor = dNormalizeFactor;
            ColIndex = iColIndex;
            SampleThickness = dSampleThickness;
            Multiplier = dMultiplier;
            SubDark = bSubDark;
            UseDarkCount = bUseDarkCount;
            DarkFactor = dDarkFactor;
            DarkData = cDark;
        }
        /// <summary>
        /// 正規化方法の設定
        /// </summary>
        /// <param name="emMode"></param>
        /// <param name="dDarkFactor"></param>
        /// <param name="dFactor"></param>
        private void SetNormalizeMode(emNormalizeMode emMode, double dDarkFactor, double dFactor)
        {
            // SumFile passes back the values these properties already hold, after storing the
            // freshly computed factor in NormalizeFactor.
            this.NormalizeMode = emMode;
            this.DarkFactor = dDarkFactor;
            this.NormalizeFactor = dFactor;
        }
        /// <summary>
        /// 正規化係数値の取得
        /// </summary>
        /// <param name="sFile">ファイル名</param>
        /// <param name="arrSample">平均データ</param>
        /// <param name="dFactor">設定値</param>
        /// <returns>係数値</returns>
        public double GetNormalizeFactor(string sFile, clsCategoryDataInfo[] arrSample, double dFactor)
        {
            // The unit is looked up by the file's name without extension, matching either a
            // sample's UnitName or one of its listed files.
            string sUnitName = clsCommonUtil.getFileNameWithoutExtension(sFile);
            //Normalizeに使用するSampleExを取得する。

            clsCategoryDataInfo cCategoryDataInfo = GetCategorySampleToUnit(arrSample, sUnitName);
            // 1.0 is returned when arrSample is empty or the mode is None. The two dark modes
            // scale a channel value by Multiplier and SampleThickness, for example 2 × 0.5 × 100 =
            // 100. Factor returns dFactor unchanged.
            double dRetFactor = 1.0;
            double dFoil = 0.0;
            string sErrInfo = "";
            if (arrSample.Length > 0)
            {
                switch (NormalizeMode)
                {
                    case emNormalizeMode.DarkCount:
                        // DarkCount uses the channel's dark-subtracted value, and DarkFactor
                        // subtracts DarkFactor from the raw value. Both modes dereference the
                        // matched sample, so a file with no matching sample throws here, and
                        // inside SumFile that exception becomes a failed run.
                        dFoil = cCategoryDataInfo.ChAve.GetCh(ColIndex).dChSubDark;
                        dRetFactor = Multiplier * SampleThickness * dFoil;
                        break;
                    case emNormalizeMode.DarkFactor:
                        dFoil = cCategoryDataInfo.ChAve.GetCh(ColIndex).dCh - DarkFactor;
                        dRetFactor = Multiplier * SampleThickness * dFoil;
                        break;
                    case emNormalizeMode.Factor:
                        dRetFactor = dFactor;
                        break;
                }
            }
            return dRetFactor;
        }
        /// <summary>
        /// TempSum配列の初期化
        /// </summary>
        /// <param name="iLength"></param>
        public void SetTempSumInit(int iLength)
        {
            // SumFile sizes this to the chunk count, and each parallel iteration writes only its
            // own slot.
            _arrTempSum = new object[iLength];
        }
        /// <summary>
        /// 並列処理時に加算を行うためメソッド
        /// </summary>
        /// <param name="iIndex">分割単位時のインデックス（行列情報の格納場所）</param>
        /// <param name="emExt">拡張子</param>
        /// <param name="arrFile">ファイル配列</param>
        /// <param name="arrSample">平均データ</param>
        private void SumParallelFile(int iIndex, emImageExtension emExt, string[] arrFile, clsCategoryDataInfo[] arrSample)
        {
            try
            {
                // A child with SumMax 1 always takes the sequential path in SumFile, so chunks are
                // never split again. It receives this object's settings, and its own
                // NormalizeFactor updates stay local to it.
                clsImageObject cImageObject = new clsImageObject(1, ProcessorMax);
                cImageObject.SetParam(arrFile, UnitName, Normalize, NormalizeMode, NormalizeFactor, ColIndex, SampleThickness, Multiplier, SubDark, UseDarkCount, DarkFactor, DarkData);
                if (cImageObject.SumFile(emExt, arrSample))
                {
                    // On success, the child's total image is stored in this chunk's slot.
                    _arrTempSum[iIndex] = cImageObject.SumImageData;
                }
                else
                {
                    // A plain object marks the slot as failed, because SumFile later checks every
                    // slot for clsImgData. A slot left null by the catch below fails the same
                    // check.
                    _arrTempSum[iIndex] = new object();
                    lock (_syncLock)
                    {
                        this.ErrMsg = cImageObject.ErrMsg;
                        this.ErrTrace = cImageObject.ErrTrace;
                    }
                }
                // Child error items are appended under the lock, in whatever order the chunks
                // finish.
                lock (_syncLock)
                {
                    _arrErrItems.AddRange(cImageObject.ErrItems);
                }
                cImageObject = null;
            }
            catch (Exception cExp)
            {
                // Each thread overwrites the shared fields, so only the last recorded error
                // survives in ErrMsg and ErrTrace.
                lock (_syncLock)
                {
                    this.ErrMsg = cExp.Message;
                    this.ErrTrace = cExp.StackTrace;
                }
            }
        }
        /// <summary>
        /// ファイルリスト指定ファイルを加算する
        /// </summary>
        /// <param name="emExt">拡張子</param>
        /// <param name="arrSample">平均データ</param>
        /// <returns>bool</returns>
        public bool TotalFile(emImageExtension emExt, clsCategoryDataInfo[] arrSample)
        {
            bool bRet = false;
            object cTemp = null;
            object cSum = null;
            SumImageData = null;
            return bRet;
        }
        /// <summary>
        /// ファイルリスト指定ファイルを加算を行います
        /// </summary>
        /// <param name="emExt">拡張子</param>
        /// <param name="arrSample">平均データ</param>
        /// <returns>bool</returns>
        public bool SumFile(emImageExtension emExt, clsCategoryDataInfo[] arrSample)
        {
            // Returns false on every failure path. ErrMsg and ErrTrace are set where a loader or
            // an exception supplies them, but a failed SetImageFile returns without a message from
            // here.
            bool bRet = false;
            object cTemp = null;
            object cSum = null;
            SumImageData = null;

            try
            {
                switch (emExt)
                {
                    // cTemp receives each loaded file and cSum accumulates the total. None fails
                    // here.
                    case emImageExtension.Tif: cTemp = new clsPilatusTif(); cSum = new clsPilatusTif(); break;
                    case emImageExtension.Cbf: cTemp = new clsPilatusCbf(); cSum = new clsPilatusCbf(); break;
                    case emImageExtension.Stl:
                    case emImageExtension.Osc: cTemp = new clsRaxisImg(); cSum = new clsRaxisImg(); break;
                    default: return bRet;
                }
                bool bParallel = false;
                //対象ファイルの取得
                //加算制限数より対象ファイル多い場合→順次加算
                if ((SumMax > 1) || (SumMax == 0))
                {
                    if (_arrFile.Count > SumMax)
                    {
                        bParallel = true;
                    }
                }
                else
                {
                    bParallel = false;
                }

                //並列処理を行うか否か
                if (bParallel)
                {
                    //加算指定数で分割する
                    List<string[]> arrSplit = GetSplitArrFile();
                    //Temp配列を作り直す（分割数よりデータ数が小さい場合があるため）
                    SetTempSumInit(arrSplit.Count);
                    //並列処理オプション定義
                    ParallelOptions pOption = new ParallelOptions();
                    //並列処理数を定義（指定値<= 上で分割した数）
                    if (SumMax > 1)
                    {
                        pOption.MaxDegreeOfParallelism = SumMax;
                    }
                    else
                    {
                        // -1 removes the limit on concurrent iterations, leaving the count to
                        // Parallel.For.
                        if (SumMax == 0) pOption.MaxDegreeOfParallelism = -1;
                    }
                    // Each iteration sums one chunk. arrSplit.Count equals _arrTempSum's length,
                    // so i always names a valid slot.
                    Parallel.For(0, arrSplit.Count, pOption, i =>
                    {
                        //自らのスレッド情報取得
                        stThreadInfo stRet = clsThreadInfoUtil.GetThreadInfo();
                        string sRet = clsThreadInfoUtil.GetStrThreadInfo(stRet);
                        int m = i;
                        SumParallelFile(m, emExt, arrSplit[m], arrSample);
                    });
                    //分割された加算結果同士を（Sum）へ積む
                    if (Array.Exists(_arrTempSum, o => !(o is clsImgData)))
                    {
                        return bRet;
                    }
                    // Chunk 0's image becomes the total, and the other chunks are added into it in
                    // chunk order. Chunks whose arrData is null are skipped.
                    cSum = _arrTempSum[0];
                    for (int Index = 1; Index < _arrTempSum.Length; Index++)
                    {
                        clsImgData temp = (clsImgData)_arrTempSum[Index];
                        if (temp.arrData != null)
                        {
                            ((clsImgData)cSum).addImgData(temp);
                        }
                    }
                }
                else
                {
                    //対象ファイルを順次加算（配列に1つでも値のないものがあれば終了する）
                    for (int Index = 0; Index < _arrFile.Count; Index++)
                    {
                        //正規化係数の取得を行う。
                        NormalizeFactor = GetNormalizeFactor(_arrFile[Index], arrSample, NormalizeFactor);
                        // NormalizeFactor is recomputed for each file from its matching sample, or
                        // kept as it is in Factor mode. A negative factor is recorded as a
                        // DenominatorNegative item, but the file is still summed.
                        if (NormalizeFactor < 0.0)
                        {
                            stErrItem stErrItem = new stErrItem(emInformationMode.DenominatorNegative, _arrFile[Index]);
                            lock (_syncLock)
                            {
                                _arrErrItems.Add(stErrItem);
                            }
                        }
                        // A zero factor ends the loop: the files summed so far become SumImageData
                        // and the call still returns true.
                        if (NormalizeFactor == 0)
                        {
                            break;
                        }

                        SetNormalizeMode(NormalizeMode, DarkFactor, NormalizeFactor);
                        string sUnitName = clsCommonUtil.getFileNameWithoutExtension(_arrFile[Index]);
                        // cCategoryRet only gates normalization below: with Normalize set, a file
                        // with no matching sample fails the run.
                        clsCategoryDataInfo cCategoryRet = GetCategorySampleToUnit(arrSample.ToArray(), sUnitName);
                        switch (emExt)
                        {
                            case emImageExtension.Tif:
                                if (!((clsPilatusTif)cTemp).SetImageFile(_arrFile[Index], (emDataType)(-1)))
                                {
                                    return bRet;
                                }
                                //対象ファイルのCh情報を取得
                                if (Normalize)
                                {
                                    if (cCategoryRet == null)
                                    {
                                        return bRet;
                                    }
                                    if (NormalizeFactor == 0)
                                    {
                                        return bRet;
                                    }
                                    //対象ファイルの正規化を実行（正規化係数が-1のときはデータに変更は加えない）
                                    if (!((clsImgData)cTemp).adjustStdData((clsImgData)this.DarkData, NormalizeFactor))
                                    {
                                        // Normalization runs on cTemp before it is added, so cSum
                                        // accumulates normalized images. The cast of DarkData
                                        // succeeds only for a clsImgData or null.
                                        this.ErrMsg = ((clsPilatusTif)cTemp).ErrMsg;
                                        this.ErrTrace = ((clsPilatusTif)cTemp).ErrTrace;
                                        return bRet;
                                    }
                                }

                                //加算データを積む
                                if (!((clsPilatusTif)cSum).SumImgData((clsPilatusTif)cTemp))
                                {
                                    // Each file is added into cSum as soon as it is loaded, and
                                    // the next iteration reloads cTemp.
                                    this.ErrMsg = ((clsPilatusTif)cSum).ErrMsg;
                                    this.ErrTrace = ((clsPilatusTif)cSum).ErrTrace;
                                    return bRet;
                                }
                                break;
                            // Cbf files follow the same steps as the Tif case, using the Cbf
                            // loader.
                            case emImageExtension.Cbf:
                                if (!((clsPilatusCbf)cTemp).SetImageFile(_arrFile[Index], (emDataType)(-1)))
                                {
                                    return bRet;
                                }
                                //対象ファイルのCh情報を取得
                                if (Normalize)
                                {
                                    if (cCategoryRet == null)
                                    {
                                        return bRet;
                                    }
                                    if (NormalizeFactor == 0)
                                    {
                                        return bRet;
                                    }
                                    //対象ファイルの正規化を実行（正規化係数が-1のときはデータに変更は加えない）
                                    if (!((clsImgData)cTemp).adjustStdData((clsImgData)this.DarkData, NormalizeFactor))
                                    {
                                        this.ErrMsg = ((clsPilatusCbf)cTemp).ErrMsg;
                                        this.ErrTrace = ((clsPilatusCbf)cTemp).ErrTrace;
                                        return bRet;
                                    }
                                }

                                //加算データを積む
                                if (!((clsPilatusCbf)cSum).SumImgData((clsPilatusCbf)cTemp))
                                {
                                    this.ErrMsg = ((clsPilatusCbf)cSum).ErrMsg;
                                    this.ErrTrace = ((clsPilatusCbf)cSum).ErrTrace;
                                    return bRet;
                                }
                                break;
                            case emImageExtension.Stl:
                            case emImageExtension.Osc:
                                // Unlike the other two loaders, clsRaxisImg's SetImageFile takes
                                // no data type argument.
                                if (!((clsRaxisImg)cTemp).SetImageFile(_arrFile[Index]))
                                {
                                    return bRet;
                                }
                                //対象ファイルのCh情報を取得
                                if (Normalize)
                                {
                                    if (cCategoryRet == null)
                                    {
                                        return bRet;
                                    }
                                    if (NormalizeFactor == 0)
                                    {
                                        return bRet;
                                    }
                                    //対象ファイルの正規化を実行（正規化係数が-1のときはデータに変更は加えない）
                                    if (!((clsImgData)cTemp).adjustStdData((clsImgData)this.DarkData, NormalizeFactor))
                                    {
                                        this.ErrMsg = ((clsRaxisImg)cTemp).ErrMsg;
                                        this.ErrTrace = ((clsRaxisImg)cTemp).ErrTrace;
                                        return bRet;
                                    }
                                }

                                //加算データを積む
                                if (!((clsRaxisImg)cSum).SumImgData((clsRaxisImg)cTemp))
                                {
                                    this.ErrMsg = ((clsRaxisImg)cSum).ErrMsg;
                                    this.ErrTrace = ((clsRaxisImg)cSum).ErrTrace;
                                    return bRet;
                                }
                                break;
                        }
                    }
                    //スレッド情報取得
                    stThreadInfo stRet = clsThreadInfoUtil.GetThreadInfo();
                }
                // Reached after either path completes; an empty file list on the sequential path
                // yields the freshly created, empty cSum.
                SumImageData = cSum;
                bRet = true;
            }
            catch (Exception exp)
            {
                // Exceptions from loaders, casts or the merge end here, and the call returns
                // false.
                bRet = false;
                this.ErrMsg = exp.Message;
                this.ErrTrace = exp.StackTrace;
            }
            return bRet;
        }
        /// <summary>
        /// 試料データを取得する
        /// </summary>
        /// <param name="arrSample">平均結果データ配列</param>
        /// <param name="sUnit">ファイル名</param>
        /// <returns>試料データ</returns>
        private clsCategoryDataInfo GetCategorySampleToUnit(clsCategoryDataInfo[] arrSample, string sUnit)
        {
            // Returns null when no sample matches.
            clsCategoryDataInfo cRet = null;
            int iIndex = indexOfSampleToUnit(arrSample, sUnit);
            if (iIndex >= 0)
            {
                cRet = arrSample[iIndex];
            }
            return cRet;
        }
        /// <summary>
        /// 指定ファイルの試料インデックスを取得する。
        /// </summary>
        /// <param name="arrSample">平均結果データ配列</param>
        /// <param name="sUnit">ファイル名</param>
        /// <returns>試料データインデックス</returns>
        private int indexOfSampleToUnit(clsCategoryDataInfo[] arrSample, string sUnit)
        {
            // The first sample whose UnitName equals sUnit ends the scan. A file match only breaks
            // the inner loop, so without any UnitName match the last sample listing a file with
            // that base name wins. Comparisons are case-sensitive, and a null arrSample gives -1.
            int iRet = -1;
            if (arrSample != null)
            {
                for (int i = 0; i < arrSample.Length; i++)
                {
                    if (sUnit.Equals(arrSample[i].UnitName))
                    {
                        iRet = i;
                        break;
                    }

                    for (int j = 0; j < arrSample[i].FileCount; j++)
                    {
                        if (sUnit.Equals(clsCommonUtil.getFileNameWithoutExtension(arrSample[i].Files[j])))
                        {
                            iRet = i;
                            break;
                        }
                    }
                }
            }
            return iRet;
        }
        /// <summary>
        /// ファイル拡張子から拡張名を取得する。
        /// </summary>
        /// <param name="sFile">ファイル名</param>
        /// <returns>拡張子</returns>
        private emImageExtension GetImageExtension(string sFile)
        {
            emImageExtension emRet = emImageExtension.None;
            // getFileExtension's result is matched with its leading dot included; any other string
            // leaves None.
            string sExt = clsCommonUtil.getFileExtension(sFile);
            switch (sExt)
            {
                case ".tif": emRet = emImageExtension.Tif;break;
                case ".cbf": emRet = emImageExtension.Cbf; break;
                case ".stl": emRet = emImageExtension.Stl; break;
                case ".osc": emRet = emImageExtension.Osc; break;
            }
            return emRet;
        }
        #endregion

    }
}
