/*
 * Holds the aggregation conditions shared across the program: configuration, the image folder and
 * its file list, the queued processing units, the dark unit, the mask and the normalization
 * settings. MakeArrProcessUnit rebuilds the individual and averaged unit lists from the folder
 * listing and the configured ranges through GetPrcIndividual and GetPrcAverage, and both of those
 * name outputs with MakeSaveFileName. LoadImgData passes a file set to clsImageObject and stores
 * the summed image in the caller's clsImgAggr. MakeMaskData thresholds the image held in
 * CLS_IMG_OPE, while LoadMaskData marks listed points in MaskData, which InitMaskData must size
 * first. Failing methods return false and keep the exception text in ErrMsg and ErrTrace, which
 * those methods clear on entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 取りまとめのための条件を格納するクラスです
    /// </summary>
    public  class clsSetup : ICloneable
    {
        #region 定数

        /// <summary>
        /// マスク指定ファイルの区切り文字
        /// </summary>
        private const char IMG_MASK_SPLIT = '\t';
        /// <summary>
        /// 未定義時の文字列
        /// </summary>
        private const string DEF_STR = "---";
        /// <summary>
        /// Read-only accessor that exposes the private suffix below, so callers see the same
        /// "_sub.dat" value the class defines.
        /// </summary>
        public string SubtractFileExtension { get { return SUBTRACT_FILE_EXTENSION; } }
        /// <summary>
        /// 差分データファイルのファイル拡張子
        /// </summary>
        private const string SUBTRACT_FILE_EXTENSION = "_sub.dat";

        /// <summary>
        /// 差分データファイルのデータ区切り文字
        /// </summary>
        private const string SUBTRACT_OUTPUT_SPLIT = "\t";

        private const int LOADIMAGE_PARALLEL_NUM = 4;

        #endregion

        #region パブリック変数

        /// <summary>
        /// 規格化モード取得設定
        /// </summary>
        /// <returns>規格化モード</returns>
        public int NORMLIZE_MODE { get { return _NormlizeMode; } }

        /// <summary>
        /// 入力波高値取得設定
        /// </summary>
        /// <returns>入力波高値</returns>
        public double ENTER_NORMLIZE_FACTOR { get { return _EnterNormlizeFactor; } }

        /// <summary>
        /// 平均化された画像イメージ
        /// </summary>
        public clsImgAggr CLS_IMG_OPE = null;

        /// <summary>
        /// マスクデータ
        /// </summary>
        public int[][] MaskData = null;

        /// <summary>
        /// 各コンフィグファイルのクラスを保持
        /// </summary>
        public clsImgAggrPrj.clsConfigProcess CLS_CONF_PRC = new clsImgAggrPrj.clsConfigProcess();

        /// <summary>
        /// 処理予約用配列個別。一つの画像ファイルに対して一つの確定。
        /// </summary>
        public List<stAveragingProcess> ARR_PROCESS_UNIT_INDIV = new List<stAveragingProcess>();

        /// <summary>
        /// 処理予約用配列集計。複数の画像ファイルを指定して一つの確定。
        /// </summary>
        public List<stAveragingProcess> ARR_PROCESS_UNIT_COLLECT = new List<stAveragingProcess>();

        /// <summary>
        /// ダークファイルの構造体
        /// </summary>
        public stAveragingProcess DARK_UNIT = new stAveragingProcess();

        /// <summary>
        /// 処理済みリストは上場時に強制処理を行わないファイルのリスト
        /// </summary>
        public List<string> AUTORUN_PRCED_FILE = new System.Collections.Generic.List<string>();

        /// <summary>
        /// 最初段階で処理をしていたファイルの判定データ
        /// ture時には面倒になるのでリストは表示しない
        /// </summary>
        public bool AUTORUN_PRC_FLG = false;

        /// <summary>
        /// 自動実行が起動中だった場合
        /// </summary>
        public bool AUTORUN_ON = false;

        #endregion
        #region プライベート変数
        /// <summary>
        /// 規格化モード内部データ
        /// </summary>
        private int _NormlizeMode = (int)clsImageObject.emNormalizeMode.NoNormalize;

        /// <summary>
        /// 積分値平均
        /// </summary>
        public double ABS_AVE_VALUE = 0;

        /// <summary>
        /// 規格化ファイルが分からなかったファイルリスト
        /// </summary>
        public List<string> ARR_NO_STANDARD_INFO = new List<string>();

        // 入力規格化用波高値
        private double _EnterNormlizeFactor = 0;

        /// <summary>
        /// List of point arrays; Clone copies the list, but both instances then share the same
        /// Point[] arrays.
        /// </summary>
        public List<Point[]> ARR_COORDINATE = null;
        /// <summary>
        /// 保存ファイル拡張子
        /// </summary>
        public string[] SAVE_FILE_EXTENSION = { ".dat" };

        /// <summary>
        /// 画像ファイルのフォルダパス
        /// </summary>
        public string FILE_PATH = "";

        /// <summary>
        /// フォルダ内の全画像ファイル
        /// </summary>
        public List<string> ARR_ALL_FILE = new List<string>();

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// エラートレース
        /// </summary>
        public string ErrTrace { get; private set; } = "";
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsSetup()
        {

        }

        /// <summary>
        /// The finalizer only drops the two references; it does not dispose either object.
        /// </summary>
        ~clsSetup()
        {
            CLS_IMG_OPE = null;
            CLS_CONF_PRC = null;
        }

        /// <summary>
        /// clsSetupの複製を返す
        /// </summary>
        /// <returns>複製したインスタンス</returns>
        public clsSetup Clone()
        {
      
            // The copy starts from the constructor defaults, so any field not assigned below keeps
            // its default in the copy. This covers DARK_UNIT, the AUTORUN fields, ABS_AVE_VALUE
            // and the normalization mode and factor.
            clsSetup ret = new clsSetup();

            // The aggregate image is copied through its own Clone, and only when present, so a
            // null source stays null in the copy.
            if (this.CLS_IMG_OPE != null) ret.CLS_IMG_OPE = CLS_IMG_OPE.Clone();
            if (this.MaskData!=null)
            {
                // The mask is copied row by row into new arrays, so editing the copy's mask leaves
                // this instance's mask unchanged.
                ret.MaskData = new int[this.MaskData.Length][];
                for (int ii = 0; ii < MaskData.Length; ++ii)
                {
                    ret.MaskData[ii] = new int[MaskData[ii].Length];
                    Array.Copy(MaskData[ii], ret.MaskData[ii], MaskData[ii].Length);
                }
            }

            // Called without a null check, so CLS_CONF_PRC must be non-null before cloning.
            ret.CLS_CONF_PRC = CLS_CONF_PRC.Clone();

            // New lists holding the same elements, so adding to or removing from the copy's queues
            // does not change this instance's queues.
            if (this.ARR_PROCESS_UNIT_INDIV!=null) ret.ARR_PROCESS_UNIT_INDIV = new List<stAveragingProcess>(this.ARR_PROCESS_UNIT_INDIV);
            if (this.ARR_PROCESS_UNIT_COLLECT!=null) ret.ARR_PROCESS_UNIT_COLLECT = new List<stAveragingProcess>(this.ARR_PROCESS_UNIT_COLLECT);
            
            if (this.ARR_NO_STANDARD_INFO != null) ret.ARR_NO_STANDARD_INFO = new List<string>(this.ARR_NO_STANDARD_INFO);

            // Only the list is new; the Point[] elements are the same array references.
            if (this.ARR_COORDINATE!=null)
                ret.ARR_COORDINATE = new List<Point[]>(this.ARR_COORDINATE);


            // The array reference is shared, so writing an element through either instance is seen
            // by both.
            ret.SAVE_FILE_EXTENSION = this.SAVE_FILE_EXTENSION;
            ret.FILE_PATH = this.FILE_PATH;
            if (this.ARR_ALL_FILE!=null) ret.ARR_ALL_FILE = new List<string>(this.ARR_ALL_FILE);
            
            // The private setters are reachable here because the copy is the same class, so the
            // last error text carries over.
            ret.ErrMsg = this.ErrMsg;
            ret.ErrTrace = this.ErrTrace;


            return ret;
        }

        /// <summary>
        /// Explicit ICloneable implementation; it defers to the typed Clone so both paths give the
        /// same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// イメージ画像から保存ファイル名をフルパスで作成する
        /// </summary>
        /// <param name="arrFile">イメージ画像配列</param>
        /// <returns>保存ファイル名</returns>
        public string MakeSaveFileName(List<string> arrFile)
        {

            //保存パス
            string sOutFolder = clsCommonUtil.chkPathEnd(CLS_CONF_PRC.CONFIG_INFO.OutputFolder);

            // Uses the first file's name without extension and, for several files, appends the
            // last one. For example, files s_001.img and s_010.img give "s_001-s_010" plus the
            // first save extension ".dat". An empty list makes arrFile[0] throw.
            string sFile = clsCommonUtil.getFileNameWithoutExtension(arrFile[0].ToString());
            if (arrFile.Count > 1)
            {
                // Only the first and last entries count, so the list order decides the name;
                // middle files never appear in it.
                sFile += "-" + clsCommonUtil.getFileNameWithoutExtension(arrFile[arrFile.Count - 1].ToString());
            }
            // Only the first entry of SAVE_FILE_EXTENSION is used, even if more are set.
            sFile += this.SAVE_FILE_EXTENSION[0];

            string ret = sOutFolder + sFile;

            return ret;
        }

        /// <summary>
        /// Overload that takes a ready-made base name, for example "Average". It adds the output
        /// folder and the ".dat" extension without stripping anything from the name.
        /// </summary>
        public string MakeSaveFileName(string file)
        {

            //保存パス
            string sOutFolder = clsCommonUtil.chkPathEnd(CLS_CONF_PRC.CONFIG_INFO.OutputFolder);
            string sFile = file;
            sFile += this.SAVE_FILE_EXTENSION[0];

            string ret = sOutFolder + sFile;

            return ret;
        }

        /// <summary>
        /// マスクデータを取得します
        /// </summary>
        /// <param name="x">x　座標　左端が0</param>
        /// <param name="y">y　座標　上端が0</param>
        /// <returns>値 0:処理を行わない 1:処理を行う</returns>
        public int GetMaskData(int x, int y)
        {
            int ret = 0;
            try
            {
                // The mask is indexed by row (y) and then by column (x), matching how InitMaskData
                // and MakeMaskData lay it out.
                ret = MaskData[y][x];
            }
            catch (Exception ex)
            {
                // A null mask or an out-of-range coordinate lands here. The message with the
                // coordinates is shown and 0 is returned, so the pixel counts as unprocessed.
                string trcMsg = ex.Message + "\r\n";
                trcMsg += string.Format("x={0}, y={1}\r\n", x, y);
                trcMsg += string.Format("Trace: {0}", ex.StackTrace);
                clsCommonUtil.showMsg(trcMsg);
            }

            return ret;
        }

        /// <summary>
        /// 検出器ファイルモデル選択コンボボックスにアイテムを追加する
        /// </summary>
        /// <param name="cmb">対象コンボボックス</param>
        public void SetDetectorNameCmbBox(ComboBox cmb)
        {
            // Wraps the refill in clsGuiUtil's update bracket so the list is rebuilt in one go.
            // The text is reset to the "---" placeholder.
            clsGuiUtil.BeginUpdate( cmb );
            cmb.Items.Clear();
            cmb.Text = DEF_STR;
            // Items are added in the configured FileType order, so a selected index matches the
            // position in DETECTOR_INFO.FileType.
            for (int ii = 0; ii < CLS_CONF_PRC.DETECTOR_INFO.FileType.Count; ii++)
            {
                cmb.Items.Add(CLS_CONF_PRC.DETECTOR_INFO.FileType[ii].Name);
            }
            clsGuiUtil.EndUpdate(cmb);
        }

        /// <summary>
        /// 検出器『タイプ』選択コンボボックスにアイテムを追加する
        /// </summary>
        /// <param name="cmb">対象コンボボックス</param>
        /// <param name="sEqual">選択されているファイルのファイル名またはID</param>
        /// <param name="emSearch">名称又はString</param>
        public void SetDetectorModelCmbBox(ComboBox cmb, string sEqual, clsImgAggrPrj.emFileTypeSearch emSearch)
        {
            // The box is cleared and reset to "---" even when no file type matches, so an unknown
            // key leaves an empty list.
            cmb.Items.Clear();
            cmb.Text = DEF_STR;
            clsFileType cFileType = CLS_CONF_PRC.getFileType(sEqual, emSearch);
            if (cFileType != null)
            {
                clsGuiUtil.BeginUpdate(cmb);
                for (int ii = 0; ii < cFileType.DetectorType.Count; ii++)
                {
                    clsDetectorType cDetectorType = cFileType.DetectorType[ii];
                    // Each entry shows the name with its size, for example "Type (100x200)".
                    string sFixed = " (" + cDetectorType.Width.ToString() + "x" + cDetectorType.Height.ToString() + ")";

                    //IDを取得する
                    string sDetectorTypeId = CLS_CONF_PRC.getDetectorTypeId(cDetectorType.Id);
                    // Types whose id matches CODE_CUSTOM drop the size suffix and show only their
                    // name.
                    if (sDetectorTypeId.Equals(CLS_CONF_PRC.CODE_CUSTOM))
                    {
                        sFixed = "";
                    }

                    string sViewModel = cDetectorType.Name + sFixed;

                    cmb.Items.Add(sViewModel);
                }
                clsGuiUtil.EndUpdate(cmb);
            }

        }

        /// <summary>
        /// 施設名選択コンボボックスにアイテムを追加する
        /// </summary>
        /// <param name="cmb">対象コンボボックス</param>
        public void SetFacilityCmbBox(ComboBox cmb)
        {
            clsGuiUtil.BeginUpdate(cmb);
            cmb.Items.Clear();
            cmb.Text = DEF_STR;
            for (int ii = 0; ii < CLS_CONF_PRC.FACILITY_INFO.Facility.Count; ii++)
            {
                cmb.Items.Add(CLS_CONF_PRC.FACILITY_INFO.Facility[ii].Name);
            }
            clsGuiUtil.EndUpdate(cmb);
        }

        /// <summary>
        /// Both outputs are first reset to empty strings, so an empty id yields "" for the name and
        /// the pixel size.
        /// </summary>
        public void GetDetectorName(string sFileTypeId, ref string retFileTypeName, ref string retPxSize)
        {
            retFileTypeName = "";
            retPxSize = "";

            if (sFileTypeId.Length > 0)
            {
                // The result of getFileType is dereferenced without a check, so the id must exist
                // in the configuration.
                clsFileType cFileType = CLS_CONF_PRC.getFileType(sFileTypeId, clsImgAggrPrj.emFileTypeSearch.Id);
                retFileTypeName = cFileType.Name;

                //ピクセルサイズを設定する
                retPxSize = "(" + cFileType.PixWidth.ToString("0.#####") + " x " + cFileType.PixHeight.ToString("0.#####") + " [mm/px])";
            }
        }

        /// <summary>
        /// Builds the display text from the type name and the caller's sizes. For example, width
        /// 100 and height 200 give "Name (100 x 200 [px])". An empty id returns "".
        /// </summary>
        public string GetDetectorModel(string sDetectorTypeId, long lWidth, long lHeight)
        {
            string sTypeName = "";
            if (sDetectorTypeId.Length > 0)
            {
                // The type found for the id is used unchecked, so the id must be one the
                // configuration knows.
                clsDetectorType cDetectorType = CLS_CONF_PRC.getDetectorType(sDetectorTypeId);

                sTypeName = cDetectorType.Name;
                sTypeName += " (" + lWidth.ToString() + " x " + lHeight.ToString() + " [px])";
            }

            return sTypeName;
        }

        //施設コンボボックスの要素を登録
        public void cmbCol_SetItem(ComboBox cmb, string sFacName, bool bDefAdd)
        {
            // Uses the ComboBox's own BeginUpdate and EndUpdate, unlike the other fillers, which
            // go through clsGuiUtil.
            cmb.BeginUpdate();
            cmb.Items.Clear();

            // When bDefAdd is set, the "---" placeholder becomes item 0, which shifts every
            // counter-file index by one.
            if (bDefAdd)
            {
                cmb.Items.Add(DEF_STR);
            }

            if (sFacName.Length > 0)
            {
                //指定された施設のｶｳﾝﾀｰファイル情報を取得
                clsFacility cFalicity = null;
                // Items are added only when the facility is found by name; otherwise the box holds
                // at most the placeholder.
                bool bRet = CLS_CONF_PRC.getFacilityInfo(sFacName, emFacilitySearch.Name, ref cFalicity); 
                if (bRet)
                {
                    for (int ii = 0; ii < cFalicity.CounterFile.Count; ii++)
                    {
                        cmb.Items.Add(cFalicity.CounterFile[ii].Name);
                    }
                }
            }

            cmb.EndUpdate();
        }


        /// <summary>
        /// 指定されたファイルから撮影回数、通番、カウンタIDを抽出する。
        /// </summary>
        /// <param name="file"></param>
        /// <param name="cycle"></param>
        /// <param name="img"></param>
        /// <param name="chkHead">結合用フラグ</param>
        /// <returns></returns>
        public bool GetImgNo(string file, ref string chkHead, ref string cycle, ref string img)
        {
            // Splits the bare file name on underscores: the last part is the serial number and the
            // one before it is the cycle. chkHead is only written after the underscore check, so a
            // name without '_' leaves the caller's chkHead unchanged and returns false.
            cycle = "";
            img = "";
            bool ret = false;
            string sTok = clsCommonUtil.getFileNameWithoutExtension(file); //拡張子なしのファイル名

            string[] sSplit = sTok.Split('_');

            //ファイル名に_が無い場合エラーで抜ける
            if(sSplit.Length == 1)
            {
                return ret;
            }

            //配列の数によって処理が決まる
            //後部は必ず存在する
            img = sSplit[sSplit.Length - 1];        //通し番号
            // With exactly two parts, for example "a_b", img is "b", cycle stays "" and chkHead is
            // "a".
            if (sSplit.Length > 2)
            {
                cycle = sSplit[sSplit.Length - 2];  //撮影回数
            }
            //先頭
            chkHead = sSplit[0];
            // For "a_b_c_d_e", img is "e" and cycle is "d", and the loop joins parts 1 up to but
            // not including Length-3, giving chkHead "a_b". For "a_b_c_d" the loop does not run,
            // so chkHead is "a".
            if (sSplit.Length > 3)
            {
                for (int ii = 1; ii < sSplit.Length - 3; ii++)
                {
                    chkHead += "_" + sSplit[ii];
                }
            }

            ret = true;

            return ret;

        }

        /// <summary>
        /// 指定された番号間のみの配列を返やします
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="arrRet"></param>
        /// <returns></returns>
        public bool GetTargetFile(string start, string end, ref System.Collections.ArrayList arrRet)
        {
            // The caller's list is cleared, and then the local arrRet reference is set to null.
            // The result is a new ArrayList only when the range is non-empty.
            bool ret = false;

            arrRet.Clear();
            this.ErrMsg = "";
            this.ErrTrace = "";

            int iStart = -1;
            int iEnd = -1;
            System.Collections.ArrayList arrSelect = new System.Collections.ArrayList();
            arrRet = null;


            try
            {

                //全ファイルから開始点、終了点のインデックスを見つける。
                //見つけたらすぐにリターン
                for (int ii = 0; ii < this.ARR_ALL_FILE.Count; ii++)
                {
                    // Names are compared exactly against ARR_ALL_FILE, and the scan stops as soon
                    // as both indices are known.
                    if (start.Equals(ARR_ALL_FILE[ii]))
                    {
                        iStart = ii;
                    }
                    if (end.Equals(ARR_ALL_FILE[ii]))
                    {
                        iEnd = ii;
                    }
                    if (iStart >= 0 && iEnd >= 0)
                    {
                        break;
                    }
                }

                //都市見つかった場合は範囲のファイルを配列にいれ、戻り値に代入する
                if (iStart >= 0 && iEnd >= 0)
                {
                    // Entries from start to end inclusive are taken in list order. If the end
                    // comes before the start, nothing is collected.
                    for (int ii = iStart; ii <= iEnd; ii++)
                    {
                        arrSelect.Add(ARR_ALL_FILE[ii]); 
                    }
                }
                // When either name is missing or nothing falls in the range, arrRet stays null
                // while the method still returns true.
                if (arrSelect.Count > 0)
                {
                    arrRet = new System.Collections.ArrayList(arrSelect);
                }
                ret = true;

            }
            catch (Exception ex)
            {
                // Only an exception gives false; the message and the trace are kept for the
                // caller.
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }
            return ret;
        }


        /// <summary>
        /// 個別処理、集計処理の情報から処理単位配列を作成する
        /// </summary>
        /// <param name="stAve"></param>
        /// <returns></returns>
        public bool MakeArrProcessUnit(stAveragingInfo stAve, clsCategoryDataInfo cDark, string sPrefix="")
        {
            // The prefix argument is a comma-separated list, for example "A,B" becomes {"A","B"}.
            // An empty string disables filtering.
            string[] arrPrefix = null;
            if (sPrefix.Length > 0)
            {
                arrPrefix = sPrefix.Split(',');
            }

            bool bRet = false;

            //前回のデータを削除する
            ARR_PROCESS_UNIT_COLLECT.Clear();
            // Both queues are rebuilt from scratch on every call. An early false return leaves
            // them holding whatever was added before the failure.
            ARR_PROCESS_UNIT_INDIV.Clear();

            //拡張子のデリミタをセミコロンに変える
            string strExt = CLS_CONF_PRC.CONFIG_INFO.ImgExtension;
            string[] arrExt = CLS_CONF_PRC.getImgExtension(strExt);

            string strError = "";
            // Refreshes ARR_ALL_FILE from FILE_PATH with the configured image extensions. If
            // listing fails, false is returned with both queues already empty.
            if (!clsCommonUtil.getFileList(FILE_PATH, arrExt, false, ref ARR_ALL_FILE, ref strError))
            {
                return bRet;
            }
            List<string> arrWkAllFile = new List<string>();
            //ARR_ALL_FILEはSortの都合で上書きしたくない
            arrWkAllFile.AddRange(ARR_ALL_FILE);

            //接頭文字が指定されていれば絞込む
            if (arrPrefix != null)
            {
                // Filtering is done on a working copy, so ARR_ALL_FILE keeps the full, unfiltered
                // listing.
                string[] retArr = clsImgAggrPrj.clsCommonUtil.getFileListPrefix(arrWkAllFile.ToArray(), arrPrefix);
                arrWkAllFile = new List<string>(retArr);
            }

            //ダークは特別な状態
            if (stAve.bSubtractDark)
            {
                // The dark unit is rebuilt only when dark subtraction is requested. It averages
                // the dark category's first FileCount files, so cDark must be non-null in that
                // case.
                DARK_UNIT = new stAveragingProcess();
                DARK_UNIT.sProcessName = "Dark";
                DARK_UNIT.emUnit = emProcessUnit.AllAverage;

                DARK_UNIT.arrFile = new string[cDark.FileCount];
                Array.Copy(cDark.Files, DARK_UNIT.arrFile, cDark.FileCount);
            }


            // Files waiting in ARR_NO_STANDARD_INFO are queued first as single-file units and then
            // the list is emptied, so each is queued once per pending entry.
            if (ARR_NO_STANDARD_INFO != null)
            {
                if (ARR_NO_STANDARD_INFO.Count > 0)
                {
                    foreach (string strNoStdInfo in ARR_NO_STANDARD_INFO)
                    {
                        stAveragingProcess stNoStd = new stAveragingProcess();
                        stNoStd.sProcessName = MakeSaveFileName(clsCommonUtil.getFileNameWithoutExtension(strNoStdInfo));
                        stNoStd.emUnit = emProcessUnit.Individual;
                        stNoStd.arrFile = new string[1] { strNoStdInfo };
                        ARR_PROCESS_UNIT_INDIV.Add(stNoStd);
                    }
                    ARR_NO_STANDARD_INFO.Clear();
                }
            }

            //全実行を保存
            if (CLS_CONF_PRC.getPrcIndiv(stAve.iProcessAll))
            {
                if (arrWkAllFile.Count > 0)
                {
                    List<stAveragingProcess> arrIndiv = new List<stAveragingProcess>();

                    bRet = GetPrcIndividual(arrWkAllFile, ref arrIndiv);
                    if (!bRet) return bRet;

                    for (int iCntFile = 0; iCntFile < arrIndiv.Count; iCntFile++)
                    {
                        // Finds the positions of queued units whose sProcessName equals the new
                        // one. Names come from MakeSaveFileName of the bare file name, so a file
                        // already queued above gets the same name.
                        var queryList = ARR_PROCESS_UNIT_INDIV.Select((item, index) => new { Item = item, Index = index }).
                        Where(ano => ano.Item.sProcessName.Equals(arrIndiv[iCntFile].sProcessName)).
                        Select(ano => ano.Index);

                        List<int> liTarget = queryList.ToList();
                        //一度も見つかっていなければ追加する
                        if (liTarget.Count > 0)
                        {
                            if (liTarget[0] < 0)
                            {
                                ARR_PROCESS_UNIT_INDIV.Add(arrIndiv[iCntFile]);
                            }
                        }
                        else if (liTarget.Count == 0)
                        {
                            // The unit is appended only when no queued unit shares its name, which
                            // stops whole-folder entries from duplicating the ones queued from
                            // ARR_NO_STANDARD_INFO.
                            ARR_PROCESS_UNIT_INDIV.Add(arrIndiv[iCntFile]);
                        }
                    }


                }
            }

            //全実行を集積
            if (CLS_CONF_PRC.getPrcAverage(stAve.iProcessAll))
            {
                if (arrWkAllFile.Count > 0)
                {
                    stAveragingProcess stCollect = new stAveragingProcess();

                    // The whole filtered folder becomes one averaged unit named after
                    // sPrcAllAveName.
                    bRet = GetPrcAverage(arrWkAllFile, stAve.sPrcAllAveName, ref stCollect);
                    if (!bRet) return bRet;

                    ARR_PROCESS_UNIT_COLLECT.Add(stCollect);
                }
            }

            //各入力を保存
            for (int ii = 0; ii < CLS_CONF_PRC.CONFIG_INFO.Range.Count; ii++)
            {
                // The loop count comes from the configuration's Range list but indexes
                // stAve.arrRange, so arrRange must have at least that many entries.
                clsRangeSpecification cRange = stAve.arrRange[ii];
                List<string> arrWkRange = new List<string>();

                for (int jj = 0; jj < cRange.RangeItem.Count; jj++)
                {
                    arrWkRange.Add(cRange.RangeItem[jj].FileName);
                }

                if (CLS_CONF_PRC.getPrcIndiv(cRange.Process))
                {
                    if (arrWkRange.Count > 0)
                    {
                        List<stAveragingProcess> arrIndiv = new List<stAveragingProcess>();

                        bRet = GetPrcIndividual(arrWkRange, ref arrIndiv);
                        if (!bRet) return bRet;

                        // Range units are appended without the name check used for the
                        // whole-folder units, so a file in both can be queued twice.
                        ARR_PROCESS_UNIT_INDIV.AddRange(arrIndiv);
                    }
                }

                if (CLS_CONF_PRC.getPrcAverage(cRange.Process))
                {
                    if (arrWkRange.Count > 0)
                    {
                        stAveragingProcess stCollect = new stAveragingProcess();

                        bRet = GetPrcAverage(arrWkRange, cRange.Name, ref stCollect);
                        if (!bRet) return bRet;

                        ARR_PROCESS_UNIT_COLLECT.Add(stCollect);
                    }
                }
            }
            bRet = true;

            return bRet;
        }

        /// <summary>
        /// 規格化モードを保持します(設定用)
        /// </summary>
        /// <param name="factor">入力規格化用波高値</param>
        public void SetNormlizeFactor(double factor)
        {
            // Stores mode 3 together with the entered factor; GetNormlizeFactor returns that
            // factor only when the mode equals UserSpecification.
            _NormlizeMode = 3;
            _EnterNormlizeFactor = factor;
        }

        /// <summary>
        /// 規格化モードを保持します(設定用)
        /// </summary>
        /// <param name="iMode">規格化モード</param>
        public void SetNormlizeMode(int iMode)
        {
            // Any integer is accepted; a mode that GetNormlizeFactor does not handle makes it
            // return 1.
            _NormlizeMode = iMode;
        }


        #endregion

        #region 内部メソッド

        /// <summary>
        /// サンプル確定で設定されある施設の最大カラムを取得
        /// </summary>
        /// <param name="cFalicity">施設確定済みクラス</param>
        /// <returns>最大のカラム番号</returns>
        private int GetCounterMaxCol(clsImgAggrPrj.clsFacility cFalicity)
        {

            // Returns the largest Col among the facility's counter files minus one. For example,
            // columns 1, 3 and 2 give 2, and no counter files give -1.
            int iRet = 0;
            //保持するカウンタの最大数を取得
            //1列めはダミーなので無視する
            for (int ii = 0; ii < cFalicity.CounterFile.Count; ii++)
            {
                if (iRet < cFalicity.CounterFile[ii].Col)
                {
                    iRet = cFalicity.CounterFile[ii].Col;
                }
            }

            return iRet - 1;
        }


        /// <summary>
        /// 個別解析の単位実行構造体を設定します
        /// </summary>
        /// <param name="arrFile"></param>
        /// <param name="retList"></param>
        /// <returns>正否</returns>
        public bool GetPrcIndividual(List<string> arrFile, ref List<stAveragingProcess> retList)
        {
            // retList is cleared and must be non-null. Each input file becomes its own Individual
            // unit named through MakeSaveFileName.
            retList.Clear();
            string wkStrFileFullPath = "";
            string strFolderPath = clsCommonUtil.chkPathEnd(FILE_PATH);

            bool bRet = true;
            ErrMsg = "";
            ErrTrace = "";
            try
            {

                //個別に処理していく
                for (int ii = 0; ii < arrFile.Count; ii++)
                {
                    List<string> arrWkFile = new List<string>();
                    stAveragingProcess stAveProcess = new stAveragingProcess();

                    stAveProcess.sProcessName = MakeSaveFileName( clsCommonUtil.getFileNameWithoutExtension(arrFile[ii]));
                    stAveProcess.emUnit = emProcessUnit.Individual;

                    wkStrFileFullPath = arrFile[ii].ToString();

                    string pattern = "\\";
                    //引数が全く含まれていない場合
                    if (wkStrFileFullPath.IndexOf(Convert.ToChar(pattern)) < 0 && wkStrFileFullPath.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0)
                    {
                        // A bare name with no '\' and no platform separator is placed under
                        // FILE_PATH. For example, "s_001.img" becomes the folder path with its
                        // ending added plus "s_001.img".
                        wkStrFileFullPath = strFolderPath + wkStrFileFullPath;
                    }


                    //自動実行時は処理済みに無い場合のみ実行する
                    if (AUTORUN_ON)
                    {
                        // In auto-run, a file whose full path string is already in
                        // AUTORUN_PRCED_FILE is blanked and so skipped. The match is exact, so the
                        // same file written with a different path form is not skipped.
                        int iIdx = AUTORUN_PRCED_FILE.IndexOf(wkStrFileFullPath);
                        if (iIdx >= 0)
                        {
                            wkStrFileFullPath = "";
                        }
                    }


                    // Skipped files add no entry, so retList can be shorter than arrFile.
                    if (wkStrFileFullPath.Length > 0)
                    {
                        //列挙内部で使うらしいので実データをコピーする
                        arrWkFile.Add(wkStrFileFullPath);
                        // Each individual unit holds exactly one full path.
                        stAveProcess.arrFile = new string[arrWkFile.Count];
                        Array.Copy(arrWkFile.ToArray(), stAveProcess.arrFile, arrWkFile.Count);

                        retList.Add(stAveProcess);
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 集計解析の単位実行構造体を設定します
        /// </summary>
        /// <param name="arrFile"></param>
        /// <param name="name"></param>
        /// <param name="retAve"></param>
        /// <returns></returns>
        public bool GetPrcAverage(List<string> arrFile, string name, ref stAveragingProcess retAve)
        {

            // Builds one AllAverage unit from all the given files. Unlike GetPrcIndividual, this
            // applies no auto-run filtering.
            string wkStrFileFullPath = "";
            string strFolderPath = clsCommonUtil.chkPathEnd(FILE_PATH);

            bool bRet = true;
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                //まとめて処理
                List<string> arrWkFile = new List<string>();

                // retAve is replaced with a new unit, so whatever the caller passed in is
                // discarded.
                retAve = new stAveragingProcess();
                retAve.sProcessName = MakeSaveFileName(name);
                retAve.emUnit = emProcessUnit.AllAverage;

                for (int jj = 0; jj < arrFile.Count; jj++)
                {
                    wkStrFileFullPath = arrFile[jj];

                    string pattern = "\\";
                    //引数が全く含まれていない場合
                    if (wkStrFileFullPath.IndexOf(Convert.ToChar(pattern)) < 0 && wkStrFileFullPath.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0)
                    {
                        // Relative names get the same folder prefix as in GetPrcIndividual.
                        wkStrFileFullPath = strFolderPath + wkStrFileFullPath;
                    }

                    arrWkFile.Add(wkStrFileFullPath);
                }

                retAve.arrFile = new string[arrWkFile.Count];
                Array.Copy(arrWkFile.ToArray(), retAve.arrFile, arrWkFile.Count);
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
                bRet = false;
            }

            return bRet;
        }


        //サンプルファイル名から一致するデータを取得
        private clsCategoryDataInfo GetCategorySampleToUnit(clsCategoryDataInfo[] arrSample, string sUnit)
        {
            // Returns the matching sample or null when indexOfSampleToUnit finds none.
            clsCategoryDataInfo cRet = null;

            //共通関数化
            int iIdx = indexOfSampleToUnit(arrSample, sUnit);
            if (iIdx >= 0)
            {
                cRet = arrSample[iIdx];
            }

            return cRet;
        }


        /// <summary>
        /// ファイル名からサンプル情報配列の先頭を取得
        /// </summary>
        /// <param name="arrSample">案サンプル配列</param>
        /// <param name="sUnit">ユニット名</param>
        /// <returns>辞インデックス【０～】(取得できなければ-1)</returns>
        private int indexOfSampleToUnit(clsCategoryDataInfo[] arrSample, string sUnit)
        {
            // -1 means no match. A null array also gives -1.
            int iRet = -1;

            if (arrSample != null)
            {
                for (int ii = 0; ii < arrSample.Length; ii++)
                {

                    //ユニット名はファイル名よりpathを抜いたものなので
                    //それを弾く
                    if (sUnit.Equals(arrSample[ii].UnitName))
                    {
                        // A UnitName match stops the whole search at once.
                        iRet = ii;
                        break;
                    }

                    // A file-name match only ends this inner loop. The outer loop continues, so a
                    // later sample that matches by UnitName or by file name replaces the index.
                    for (int jj = 0; jj < arrSample[ii].FileCount; jj++)
                    {
                        if (sUnit.Equals(clsCommonUtil.getFileNameWithoutExtension(arrSample[ii].Files[jj])))
                        {
                            iRet = ii;
                            break;
                        }
                    }
                }
            }

            return iRet;
        }


        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 指定のファイルを読み込んで平均化に用いるデータを取得します。<br/>
        /// 読込ファイルが複数の場合は引数ファイルを加算して平均化に用いるデータを取得します。<br>
        /// 差分処理用のデータ群を引数の配列に設定される場合はすでに設定されている内容に追加で設定されます</br>
        /// </summary>
        /// <param name="arrFile">読込対象のイメージファイル(.img)のファイルパス配列</param>
        /// <param name="cImgOpe">平均化に用いるデータを取得できたか否か、できなかった場合は下スレブレット以降に理由が格納されています</param>
        /// <returns>読込処理に正否</returns>
        public bool LoadImgData(string[] arrFile, 
                                bool bNormlize, 
                                clsCategoryDataAll cCatAll, 
                                string sUnitName, 
                                clsImgAggrPrj.clsImgData cDark, 
                                int iColIndex, 
                                double dNormalizeFactor, 
                                double dMultiplier, 
                                double dDarkFactor, 
                                double dSampleThickness, 
                                bool bSubDark, 
                                bool bUseDarkCount, 
                                int iTotalLogicalProcessor, 
                                bool bParallel, 
                                ref clsImgAggr retImgAggr, 
                                ref clsCategoryDataInfo[] retSample, 
                                ref stErrItem[] retErrItems,
                                ToolStripProgressBar tsProgress = null)
        {


            // Works on a copy of retSample; at the end retSample is replaced by this list even
            // when an exception occurred.
            System.Collections.Generic.List<clsCategoryDataInfo> cSampleWk = new System.Collections.Generic.List<clsCategoryDataInfo>();
            if (retSample != null)
            {
                cSampleWk = new System.Collections.Generic.List<clsCategoryDataInfo>(retSample);
            }
            clsCategoryDataInfo cDarkWk = null;
            if (cCatAll != null)
            {
                cDarkWk = cCatAll.DarkData;
            }


            //平均化された画像イメージ
            bool ret = false;

            // retImgAggr is dereferenced outside the try block, so it must be non-null. Its mask
            // and image list are reset before loading.
            retImgAggr.bMaskArr = null;


            retImgAggr.ImageObjectList = null;

            clsImgAggr clsImgOpeWk = null;
            clsPilatusTif clsPlTif = null;
            clsPilatusTif clsPlTifDark = null;
            clsPilatusCbf clsPlCbf = null;
            clsPilatusCbf clsPlCbfDark = null;
            clsRaxisImg clsRimg = null;
            clsRaxisImg clsRimgDark = null;
            string Save_file_path = "";

            ErrMsg = "";
            ErrTrace = "";

            

            try
            {
                // A one-slot list: slot 0 receives the summed image only when SumImageFile
                // succeeds; otherwise it stays null.
                retImgAggr.ImageObjectList = new object[1];
                // This work aggregate is disposed after the try block whether or not loading
                // fails.
                clsImgOpeWk = new clsImgAggr(null, false, null);

                //分割総数(平均化された画像イメージ
                int iSumDivCount = 0;

                if (bNormlize)
                {
                    // When normalizing, each sample is replaced by the result of
                    // cCatAll.SetChCount, so cCatAll must be non-null if samples exist. UnitName
                    // becomes the bare file name for a single-file sample and "Average" otherwise.
                    for (int ii = 0; ii < cSampleWk.Count; ii++)
                    {
                        clsCategoryDataInfo cWk = cCatAll.SetChCount(cSampleWk[ii]);
                        string sWkUnitName = "";
                        if (cSampleWk[ii].FileCount == 1)
                        {
                            sWkUnitName = clsCommonUtil.getFileNameWithoutExtension(cSampleWk[ii].Files[0]);
                        }
                        else
                        {
                            sWkUnitName = "Average";
                        }
                        cWk.UnitName = sWkUnitName;
                        // Removing and inserting at the same index keeps the sample order, so
                        // index ii keeps referring to the same sample.
                        cSampleWk.RemoveAt(ii);
                        cSampleWk.Insert(ii, cWk);
                    }
                }

                clsCategoryDataInfo cDarkTmp = null;

                Stopwatch stop_watch = new Stopwatch();
                stop_watch.Start();

                int iParsent = 0;
                // Parallel loads use the configured MaxParallelism as the worker count; otherwise
                // one worker is used.
                if (bParallel)
                {
                    iParsent = CLS_CONF_PRC.SYSTEM_INFO.MaxParallelism;
                }
                else
                {
                    iParsent = 1;
                }
                clsImageObject cImgObj = new clsImageObject(iParsent, iTotalLogicalProcessor);

                // The normalization mode is taken from this instance, so SetNormlizeMode or
                // SetNormlizeFactor must run before this call.
                cImgObj.SetParam(arrFile, sUnitName, bNormlize, (Flounder.clsImageObject.emNormalizeMode)this._NormlizeMode, dNormalizeFactor, iColIndex, dSampleThickness, dMultiplier, bSubDark, bUseDarkCount, dDarkFactor, cDark);
                // The first file is passed separately along with the full list already given to
                // SetParam, so arrFile must hold at least one entry.
                if (cImgObj.SumImageFile(arrFile[0], cSampleWk.ToArray()))
                {
                    ((object[])retImgAggr.ImageObjectList)[0] = cImgObj.SumImageData;
                }

                // Error items are copied only when there are any; otherwise the caller's
                // retErrItems is left as it was.
                if (cImgObj.ErrItems != null)
                {
                    if (cImgObj.ErrItems.Length > 0)
                    {
                        retErrItems = new stErrItem[cImgObj.ErrItems.Length];
                        Array.Copy(cImgObj.ErrItems, retErrItems, cImgObj.ErrItems.Length);
                    }
                }

                cImgObj = null;

                stop_watch.Stop();
                // true means no exception was thrown. A failed SumImageFile still returns true,
                // with slot 0 left null.
                ret = true;

            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }



            if (clsImgOpeWk != null)
            {
                clsImgOpeWk.Dispose();
                clsImgOpeWk = null;
            }


            retSample = cSampleWk.ToArray();

            return ret;

        }

        /// <summary>
        /// マスクデータ配列を取得します
        /// </summary>
        /// <param name="file">マスクデータ定義ファイル</param>
        /// <param name="width">読み込み横ピクセル値</param>
        /// <param name="height">読み込み縦ピクセル値</param>
        /// <returns>正否</returns>
        public bool LoadMaskData(string file, int width, int height)
        {
            // MaskData must already be sized with InitMaskData, because points are written
            // straight into it.
            bool ret = false;

            string[] arrLoad = null;
            string strRetErr = "";
            ErrMsg = "";
            ErrTrace = "";

            if (clsCommonUtil.getFileContents(file, ref arrLoad, ref strRetErr))
            {
                foreach (string strWk in arrLoad)
                {
                    // Lines starting with '#' are skipped. Each other line is split on tabs, and
                    // every field must read "x y".
                    if (!Regex.IsMatch(strWk, "^#"))
                    {
                        string[] split = strWk.Split(IMG_MASK_SPLIT);

                        //座標格納配列に登録
                        if (!SetMaskData(split, width, height))
                        {
                            // The first bad line ends the load with false, but points from earlier
                            // lines stay set. A blank line also fails, because int.Parse cannot
                            // read an empty field.
                            return ret;
                        }

                    }
                }
                ret = true;
            }
            else
            {
                // A file that cannot be read returns false with the reader's message; ErrTrace
                // stays empty.
                ErrMsg = strRetErr;
            }


            return ret;

        }

        /// <summary>
        /// マスクデータをジャッジします。
        /// </summary>
        /// <param name="x">x座標</param>
        /// <param name="y">y座標</param>
        /// <param name="dGreater">最大波高値(調査非対象:-999)</param>
        /// <param name="dLess">最小波高値(調査非対象:-999)</param>
        /// <param name="bIncludeZero">オベントゼロを含むか否か</param>
        /// <returns>マスクデータによる判定結果(1:マスク対象　0:判定対象)</returns>
        private int JudgeMaskData(int x, int y, double dGreater, double dLess, bool bIncludeZero)
        {
            int result = 0;
            int x_wk = x;
            int y_wk = y;
            // Reads the pixel from slot 0 of CLS_IMG_OPE, so that image must be loaded before
            // judging.
            double dResWk = ((clsImgData)((object[])CLS_IMG_OPE.ImageObjectList)[0]).getImgData(x_wk, y_wk);

            // -999 turns a bound off. A value above dGreater is masked (1).
            if (!dGreater.Equals(-999))
            {
                if (dGreater < dResWk)
                {
                    result = 1;
                }
            }
            if (!dLess.Equals(-999))
            {
                // With bIncludeZero the lower bound also masks equal values. For example, with
                // dLess 0 a pixel of 0 is masked (1) when included and kept (0) otherwise.
                if (bIncludeZero)
                {
                    if (dResWk <= dLess)
                    {
                        result = 1;
                    }
                }
                else
                {
                    if ((dResWk < dLess))
                    {
                        result = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// マスクデータを作成します
        /// </summary>
        /// <param name="less">最小波高値</param>
        /// <param name="greater">最大波高値</param>
        /// <param name="include0">0を含むか否か</param>
        /// <param name="retMask">マスク配列（参照）</param>
        /// <returns>正否</returns>
        public bool MakeMaskData(double less, double greater, bool include0, ref int[][] retMask)
        {

            bool ret = false;

            int[][] work_mask = null;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // The mask size follows the image in slot 0 of CLS_IMG_OPE, laid out as
                // [height][width].
                int iHeight = ((clsImgData)((object[])this.CLS_IMG_OPE.ImageObjectList)[0]).Height;
                int iWidth = ((clsImgData)((object[])this.CLS_IMG_OPE.ImageObjectList)[0]).Width;

                work_mask = new int[iHeight][];
                for (int ii = 0; ii < iHeight; ii++)
                {
                    work_mask[ii] = new int[iWidth];
                }

                for (int x = 0; x < iWidth; x++)
                {
                    for (int y = 0; y < iHeight; y++)
                    {
                        // Each pixel is judged separately; the arguments go in JudgeMaskData's
                        // order of greater and then less.
                        work_mask[y][x] = this.JudgeMaskData(x, y, greater, less, include0);
                    }
                }

                //データを移し替える
                retMask = CopyMaskData(work_mask);

                // retMask is set only on success, and the MaskData field is not touched; the
                // caller decides where the mask goes.
                ret = true;

            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return ret;
        }

        /// <summary>
        /// マスクデータをコピーする
        /// </summary>
        /// <param name="source"></param>
        public int[][] CopyMaskData(int[][] source)
        {
            // Each row is copied into a new array, so the result shares no rows with the source. A
            // null source throws.
            int[][] ret = new int[source.Length][];
            for (int ii = 0; ii < source.Length; ii++)
            {
                ret[ii] = new int[source[ii].Length];
                Array.Copy(source[ii], ret[ii], source[ii].Length);
            }
            return ret;
        }

        /// <summary>
        /// マスクデータの初期化
        /// </summary>
        public void InitMaskData(int width, int height)
        {
            // Allocates height rows of width zeros, so every pixel starts as not to be processed
            // until points are marked.
            this.MaskData = new int[height][];
            for (int ii = 0; ii < height; ii++)
            {
                this.MaskData[ii] = new int[width];
                for (int jj = 0; jj < width; jj++)
                {
                    this.MaskData[ii][jj] = 0;
                }
            }
        }

        /// <summary>
        /// マスクデータの行を設定
        /// </summary>
        /// <param name="sLine"></param>
        /// <param name="iMaxWidth"></param>
        /// <param name="iMaxHeight"></param>
        private void SetMaskDataLine(string sLine, int iMaxWidth, int iMaxHeight)
        {
            int x = 0;
            int y = 0;

            // A field is split on single spaces. The first two tokens are x and y, and any further
            // tokens are ignored.
            string[] arrLoad = sLine.Split(' ');
            x = int.Parse(arrLoad[0]);
            y = int.Parse(arrLoad[1]);
            // Points outside 0..width-1 or 0..height-1 are dropped without error. For example, "5
            // 7" sets MaskData[7][5] = 1.
            if (0 <= x && x < iMaxWidth && 0 <= y && y < iMaxHeight)
            {
                this.MaskData[y][x] = 1;
            }
        }

        /// <summary>
        /// マスクデータの定義配列を取得します。<br/>
        /// 配列の要素は『X,Y』です。<br/>
        /// 配列の要素数は０始まりです。
        /// </summary>
        /// <param name="maskArr">マスクデータ定義配列</param>
        /// <param name="width">横幅</param>
        /// <param name="height">高さ</param>
        /// <returns>正否</returns>
        public bool SetMaskData(string[] maskArr, int width, int height)
        {
            bool ret = false;
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // Each field of a line is one "x y" point. A parse failure anywhere throws out of
                // this loop, so the rest of the line is not applied.
                for (int ii = 0; ii < maskArr.Length; ii++)
                {
                    SetMaskDataLine(maskArr[ii], width, height);
                }

                ret = true;

            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }

            return ret;
        }



        /// <summary>
        /// 指定された条件の取りまとめ画像を取得する
        /// </summary>
        /// <param name="arrFiles">サンプル情報配列(作成は外部依存)</param>
        /// <param name="dMultiFactor">波高値を規格化するときの係数</param>
        /// <param name="dSampleThickness">厚さ</param>
        /// <returns></returns>
        public double[] GetNormalizeFactors(clsCategoryDataInfo[] arrFiles, int iFacilityColMax, double dMultiFactor, double dSampleThickness)
        {

            // Averages the per-column factors over all samples. For example, two samples with
            // column 0 factors 2 and 4 give 3.
            double[] ret = new double[iFacilityColMax];

            //規格化係数を求める
            int iLastIdx = 0;
            for (int ii = 0; ii < arrFiles.Length; ii++)
            {
                iLastIdx = ii;
                double[] dWk = GetNormalizeFactors(arrFiles[ii], iFacilityColMax, dMultiFactor, dSampleThickness);
                for (int jj = 0; jj < dWk.Length; jj++)
                {
                    ret[jj] += dWk[jj];

                }

            }

            for (int ii = 0; ii < ret.Length; ii++)
            {
                // Dividing by the sample count gives NaN in every column when arrFiles is empty,
                // because 0.0 / 0 is NaN for doubles.
                ret[ii] = ret[ii] / arrFiles.Length;
            }

            return ret.ToArray();
        }


        /// <summary>
        /// 指定された条件の取りまとめ画像を取得する
        /// </summary>
        /// <param name="cSample">サンプル情報(作成は外部依存)</param>
        /// <param name="dMultiFactor">波高値を規格化するときの係数</param>
        /// <param name="dSampleThickness">厚さ</param>
        /// <returns></returns>
        public double[] GetNormalizeFactors(clsCategoryDataInfo cSample, int iFacilityColMax, double dMultiFactor, double dSampleThickness)
        {

            double[] ret = new double[iFacilityColMax];
            int iLastIdx = 0;
            // One factor per column, from 0 to iFacilityColMax - 1, each worked out by
            // GetNormlizeFactor.
            for (int jj = 0; jj < iFacilityColMax; jj++)
            {
                ret[jj] = GetNormlizeFactor(cSample, jj, dMultiFactor, dSampleThickness);
            }
            return ret;
        }

        public double GetNormlizeFactor(clsCategoryDataInfo cSample, int iColIndex, double dMultiplier, double dSampleThickness)
        {
            // 1 is the default, so an unhandled mode leaves values unscaled.
            double dRet = 1;
            double dCh = 0;
            string sMsg = "";

            if (this._NormlizeMode == (int)clsImageObject.emNormalizeMode.NormalizedIntegralValue)      //0x01：規格化係数に基づき規格化
            {

                dCh = cSample.ChAve.GetCh(iColIndex).dChSubDark;
                // Multiplier times thickness times the dark-subtracted channel value. For example,
                // 2 × 0.5 × 100 gives 100.
                dRet = dMultiplier * dSampleThickness * dCh;
            }
            else if (this._NormlizeMode == (int)clsImageObject.emNormalizeMode.UserSpecification)
            {
                dRet = this._EnterNormlizeFactor;
            }

            // Reading cSample.Files[0] here requires the sample to hold at least one file in every
            // mode.
            sMsg = string.Format("GetNormlizeFactor[{0}] NormMode: {1}\tChCnt: {2}\tReturn: {3}", cSample.Files[0], this._NormlizeMode, dCh, dRet);



            return dRet;
        }

        #endregion
    }
}
