/*
 * Runs one averaging job over a unit of image files. MakeDarkAggrData loads the DarkUnit files
 * into DarkAggr. MakeImgAggrData loads the AveUnit files into ImgAggr, passing along the dark
 * image at index 0 when one exists, and computes per-coordinate aggregates. OutputAve writes
 * ImgAggr's result together with the stored options and counter information, and AveragingProcess
 * chains the image build and the output while collecting log lines and error items for the caller.
 * AveUnit and DarkUnit must be assigned before the matching Make call, since both are read for
 * their file lists and process names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder {
    public class clsAveragingFunc {

        /// <summary>
        /// Dark aggregate used by MakeImgAggrData; set from the constructor argument when non-null,
        /// or replaced by MakeDarkAggrData, which leaves it null after a failed load.
        /// </summary>
        public clsImgAggrPrj.clsImgAggr DarkAggr { get; private set; } = null;
        public clsImgAggrPrj.clsImgAggr ImgAggr { get; private set; } = null;
        public string AppName { get; private set; } = "";
        public string AppVersion { get; private set; } = "";

        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        public stAveragingProcess AveUnit { get; set; }
        public stAveragingProcess DarkUnit { get; set; }
        /// <summary>
        /// Each read returns a new array, so callers cannot change the stored list through it.
        /// </summary>
        public stErrItem[] ErrItem { get { return this._arrErrItem.ToArray(); } }
        private List<stErrItem> _arrErrItem = new List<stErrItem>();
        private Object _syncLock = new Object();
        public string[] ErrFile { get { return this._arrErrFile.ToArray(); } }
        private List<string> _arrErrFile = new List<string>();

        /// <summary>
        /// Averaging options (normalisation, factors, counter file names, threshold, output type)
        /// fixed at construction and read by both the load and the output step.
        /// </summary>
        private stAveragingInfo _stAveInfo;

        // プロセス内論理コア数
        private bool _bDebug = false;
        private int _iTotalLogicalProcessor = 0;
        private bool _bParallel = false;

        private clsCategoryDataAll _cCategoryData = null;

        private clsSetup CLS_SETUP = null;
        private clsLog CLS_LOG = null;

        /// <summary>
        /// Only stores dependencies and options; no file is read until one of the Make methods is
        /// called.
        /// </summary>
        public clsAveragingFunc(
                clsSetup cSetup,
                clsLog cLog,
                clsCategoryDataAll cCatAll,
                stAveragingInfo stAveInfo,
                clsImgAggrPrj.clsImgAggr cDarkAggr,
                String sAppName, String sAppVersion,
                int iTotalLogicalProcessor, bool bParallel,
                bool bDebug) {
            this.CLS_SETUP = cSetup;
            this.CLS_LOG = cLog;
            this._cCategoryData = cCatAll;
            if (cDarkAggr != null) {
                this.DarkAggr = cDarkAggr;
            }
            this._iTotalLogicalProcessor = iTotalLogicalProcessor;
            this._bParallel = bParallel;
            this._bDebug = bDebug;
            this._stAveInfo = stAveInfo;
            this.AppName = sAppName; this.AppVersion = sAppVersion;
            Init();
        }

        ~clsAveragingFunc() {
            this.CLS_SETUP = null;
            this.CLS_LOG = null;
            this._cCategoryData = null;
            this.DarkAggr = null;
            System.GC.Collect();
        }

        private void Init() {
            this._arrErrFile.Clear();
        }

        // ダーク平均データを作成
        public bool MakeDarkAggrData() {
            bool bRet = false;

            clsImgAggrPrj.clsImgAggr cImgAggr = new clsImgAggrPrj.clsImgAggr(CLS_SETUP.CLS_CONF_PRC, this._bDebug);
            List<clsImgAggrPrj.clsAggregateData> arrAggr = new List<clsImgAggrPrj.clsAggregateData>();

            clsCategoryDataInfo[] arrCatInfo = null;
            stErrItem[] arrErrItem = null;

            // Dark frames are loaded with normalisation and dark subtraction off, no dark image,
            // column index -1 and a normalise factor of 1.0 with the other factors 0.0; the
            // parallel flag comes from construction.
            if (CLS_SETUP.LoadImgData(this.DarkUnit.arrFile, false, _cCategoryData, DarkUnit.sProcessName, null, -1, 1.0, 0.0, 0.0, 0.0, false, false, this._iTotalLogicalProcessor, this._bParallel, ref cImgAggr, ref arrCatInfo, ref arrErrItem)) {
                bRet = true;
                //
                this.DarkAggr = cImgAggr;
                // The setup's mask is attached only after a successful load; on failure DarkAggr
                // becomes null, so a later MakeImgAggrData runs without a dark image.
                this.DarkAggr.SetMaskData(CLS_SETUP.MaskData);
            } else {
                this.DarkAggr = null;
                bRet = false;
            }
            
            return bRet;
        }

        // 平均画像データ
        public bool MakeImgAggrData(bool bParallel) {
            bool bRet = false;
            
            clsImgAggrPrj.clsImgAggr cImgAggr = new clsImgAggrPrj.clsImgAggr(CLS_SETUP.CLS_CONF_PRC, this._bDebug);
            List<clsImgAggrPrj.clsAggregateData> arrAggr = new List<clsImgAggrPrj.clsAggregateData>();

            clsImgData cDark = null;
            if (this.DarkAggr != null) {
                if (this.DarkAggr.ImageObjectList != null) {
                    // Only element 0 is passed on as the dark image; when DarkAggr or its list is
                    // null, cDark stays null and the sample load gets no dark image.
                    cDark = (clsImgData)DarkAggr.ImageObjectList[0];   // ダーク平均データを保持しているのは0番目だけ
                }
            }
            
            // A single Sample category covering all AveUnit files is built and passed by
            // reference, so LoadImgData may hand back a changed array.
            clsCategoryDataInfo cCatInfo = new clsCategoryDataInfo();
            cCatInfo.Category = emFileCategory.Sample;
            cCatInfo.SetFile(this.AveUnit.arrFile);
            cCatInfo.CounterFile = this._stAveInfo.sCounterFile;
            string sUnitName = cCatInfo.UnitName;
            if (sUnitName.Length == 0) sUnitName = cCatInfo.Files[0];
            sUnitName = clsCommonUtil.getFileName(sUnitName);
            List<clsCategoryDataInfo> arrCatInfo = new List<clsCategoryDataInfo>();
            arrCatInfo.Add(cCatInfo);
            clsCategoryDataInfo[] arrCatData = arrCatInfo.ToArray();
            stErrItem[] arrErrItem = null;
            //
            if (CLS_SETUP.LoadImgData(this.AveUnit.arrFile, this._stAveInfo.bNormlize, this._cCategoryData, AveUnit.sProcessName, cDark, this._stAveInfo.iColIndex, this._stAveInfo.dNormalizeFactor, this._stAveInfo.dMultiplier, this._stAveInfo.dDarkFactor, this._stAveInfo.dSampleThickness, this._stAveInfo.bSubtractDark, this._stAveInfo.bDarkCount, this._iTotalLogicalProcessor, bParallel, ref cImgAggr, ref arrCatData, ref arrErrItem)) {
                arrCatInfo = new List<clsCategoryDataInfo>(arrCatData);
                this.ImgAggr = cImgAggr;
                this.ImgAggr.SetMaskData(CLS_SETUP.MaskData);

                // Error items replace the stored list only when the load returned at least one, so
                // a load without errors leaves the earlier items in place.
                if (arrErrItem != null) {
                    if (arrErrItem.Length > 0) {
                        this._arrErrItem = new List<stErrItem>(arrErrItem.ToArray());
                    }
                }
                // The centre from the process configuration is set before the result data is
                // cleared and rebuilt below.
                this.ImgAggr.SetCircleCenter(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X, CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y);

                // 初期化
                this.ImgAggr.ResultData.ClearAggrData();

                // CSV形式計算対象外ファイルリスト作成
                List<string> arrSkipFile = new List<string>();

                List<string> arrNotCounter = new List<string>();
                string sNotExists = "";
                // Aggregation runs only when image 0 exists and is a clsImgData; otherwise the
                // method returns false even though ImgAggr has already been replaced.
                if (this.ImgAggr.ImageObjectList[0] != null) {
                    if (this.ImgAggr.ImageObjectList[0] is clsImgData) {
                        bool bDefaultFile = false;

                        // Each non-null coordinate entry is one region, numbered from 1 (index 0
                        // is region 1); only entries whose SetAggregateDist call succeeds are
                        // kept, in coordinate order.
                        for (int no = 0; no < this.CLS_SETUP.ARR_COORDINATE.Count; no++) {
                            var cC = this.CLS_SETUP.ARR_COORDINATE[no];
                            if (cC == null) continue;
                            sNotExists = "";
                            string sCounterEx = "";
                            string sAggrEx = "";

                            clsAggregateData cAggrData = new clsAggregateData();

                            if (cAggrData.SetAggregateDist((clsImgData)this.ImgAggr.ImageObjectList[0], cC, this.ImgAggr.MaskData, no + 1, this.AveUnit.arrFile.Length, CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.AdoptionThreshold, this._stAveInfo.dThreshold, bDefaultFile, ref sNotExists, ref sCounterEx, ref sAggrEx)) {
                                arrAggr.Add(cAggrData);
                            }
                            cAggrData = null;

                            if (sNotExists.Length > 0) {
                                arrNotCounter.Add(sNotExists);
                            }
                        }

                        // Counts regions with a non-zero Average: averages 0, 0 and 5.2 give 1, so
                        // all three regions are kept; if every average is 0 the list is emptied
                        // and no aggregate data is added.
                        int iCenterCount = 0;
                        for (int no = 0; no < arrAggr.Count; no++) {
                            if (arrAggr[no].Average != 0) iCenterCount++;
                        }
                        // センター算出がひとつでも存在していればOK
                        if (iCenterCount == 0) {
                            arrAggr.Clear();
                        }

                        this.ImgAggr.ResultData.AddrangeAggrData(arrAggr.ToArray());

                        bRet = true;
                    }
                }
            } else {
                bRet = false;
            }
            
            return bRet;

        }

        // 平均データに出力カレクション情報をセットして出力
        public bool OutputAve(clsCounterCh cDarkCh, clsCounterCh cCh) {
            bool bRet = false;

            string sOutFile = this.AveUnit.sProcessName;

            string sDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");

            string sColName = "";
            clsCounterFile cCounterFile = new clsCounterFile();
            // Looks up the counter entry whose number equals sColNo; when none is found the column
            // name written out stays empty.
            if (this.CLS_SETUP.CLS_CONF_PRC.getCounterFileInfo(this._stAveInfo.sColNo, clsImgAggrPrj.emCounterFileSearch.No, ref cCounterFile)) {
                sColName = cCounterFile.Name;
            }

            // The image type follows the first AveUnit file's extension; the switch compares
            // exactly, so any other extension, including one differing only in case, stays Raw,
            // and .osc is written as STL like .stl.
            clsImgAggrPrj.emDataImage emImage = clsImgAggrPrj.emDataImage.Raw;
            string sEx = clsCommonUtil.getFileExtension(this.AveUnit.arrFile[0]);
            switch (sEx) {
                case ".tif": emImage = clsImgAggrPrj.emDataImage.TIFF; break;
                case ".stl": emImage = clsImgAggrPrj.emDataImage.STL; break;
                case ".osc": emImage = clsImgAggrPrj.emDataImage.STL; break; // どっちもSTLで出力
                case ".cbf": emImage = clsImgAggrPrj.emDataImage.CBF; break;
            }

            string sDir = clsCommonUtil.getDirectoryName(sOutFile);
            string sFile = clsCommonUtil.getFileName(sOutFile);

            List<string> arrHeader = new List<string>(this.ImgAggr.GetOutputHeaderLine(emImage));

            clsOutputAveraging cout = new clsOutputAveraging(emOutputDataType.ImgAverage, this.AppName, this.AppVersion, this._bDebug);
            cout.Center = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center;
            cout.Wavelength = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength;
            cout.Distance = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance;
            cout.Horizontal = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH;
            cout.Vertical = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV;
            cout.PixWidth = this.CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth;
            cout.PixPitch = this._stAveInfo.dPixPitch;
            cout.CounterFile = this._stAveInfo.sCounterFile;
            cout.DarkCounterFile = this._stAveInfo.sDarkCounterFile;
            cout.DarkFactor = this._stAveInfo.dDarkFactor;
            cout.NormalizeFactor = this._stAveInfo.dNormalizeFactor;
            cout.Multiplier = this._stAveInfo.dMultiplier;
            cout.NormCol = this._stAveInfo.sColNo;
            cout.NormColName = sColName;
            cout.Normlize = this._stAveInfo.bNormlize;
            cout.UseFactor = this._stAveInfo.bUseFactor;
            cout.UseDarkCount = this._stAveInfo.bDarkCount;
            cout.OutputType = this._stAveInfo.emOutputType;
            cout.SetOutputFile(sDir, sFile);
            cout.SampleThickness = this._stAveInfo.dSampleThickness;
            cout.Threshold = this._stAveInfo.dThreshold;
            cout.SubtractDark = this._stAveInfo.bSubtractDark;
            cout.SetImgHeader(arrHeader.ToArray());
            cout.SetData(this.ImgAggr.ResultData);
            cout.SetFile(this.AveUnit.arrFile);
            // Dark file names come from the category data, not from DarkUnit.
            cout.SetDarkFile(this._cCategoryData.DarkData.Files);
            cout.ProcessUnit = this.AveUnit.emUnit;
            cout.Facility = this._stAveInfo.cFacility;

            Boolean isAdoptionDetailOutput = false;
            // Any AdoptionDetailOutput value above 0 turns detail output on; 0 or a negative value
            // leaves it off.
            if (this.CLS_SETUP.CLS_CONF_PRC.SYSTEM_INFO.AdoptionDetailOutput > 0) {
                isAdoptionDetailOutput = true;
            }
            cout.AdoptionDetailOutput = isAdoptionDetailOutput;

            // Channel counts are handed to the writer only when factors are not used.
            if (this._stAveInfo.bUseFactor == false) {
                cout.SetChCount(cDarkCh, cCh);
            }

            bRet = cout.OutputData();

            cout = null;
            System.GC.Collect();
            return bRet;
        }

        /// <summary>
        /// Returns true only when the aggregate is built, the sample's NoFiles list is empty and
        /// OutputAve succeeds; retLog is always a new list, and retErrItems stays null unless the
        /// stored error list has items.
        /// </summary>
        public bool AveragingProcess(clsCategoryDataInfo cSample, bool bParallel, ref List<string> retLog, ref stErrItem[] retErrItems) {
            bool bRet = false;
            string sMsg = "";
            retLog = new List<string>();
            retLog.Clear();
            retErrItems = null;
            List<clsPlotParam> arrPlot = new List<clsPlotParam>();

            // A failed aggregate build returns false with an empty log and no error items.
            if (MakeImgAggrData(bParallel)) {
                string sFile = cSample.UnitName;
                if (sFile.Length == 0) sFile = cSample.Files[0];
                sFile = clsImgAggrPrj.clsCommonUtil.getFileName(sFile);
                sMsg = string.Format("[{0}] NoFile: {1}", sFile, cSample.NoFiles.Length);
                retLog.Add(sMsg);

                if (this.ErrItem != null) {
                    if (this.ErrItem.Length != 0) {
                        retErrItems = new stErrItem[this.ErrItem.Length];
                        Array.Copy(this.ErrItem, retErrItems, this.ErrItem.Length);
                    }
                }

                // Output is written only when NoFiles is empty; otherwise the method returns false
                // with just the file-count log line.
                if (cSample.NoFiles.Length == 0) {

                    string sOutFileName = "";
                    // A single-file sample is labelled by that file's name; otherwise the label is
                    // the process name without its extension.
                    if (cSample.FileCount == 1) {
                        sOutFileName = clsCommonUtil.getFileName(cSample.Files[0]);
                    }
                    else {
                        sOutFileName = clsCommonUtil.getFileNameWithoutExtension(this.AveUnit.sProcessName);
                    }
                    sMsg = " [" + sOutFileName + "] ";
                    retLog.Add(sMsg);

                    sMsg = " - OutputFile: " + this.AveUnit.sProcessName;
                    if (this.OutputAve(this._cCategoryData.DarkData.ChAve, cSample.ChAve) == false) {
                        sMsg += "...NG.";
                        retLog.Add(sMsg);
                        bRet = false;
                        return bRet;
                    }
                    else {
                        sMsg += "...OK.";
                        retLog.Add(sMsg);
                    }
                
                    bRet = true;
                }
            }
            else {
                string sMsg2 = string.Format("MakeImgAggrData Err: {0}", AveUnit.sProcessName);
                bRet = false;
            }
            return bRet;

        }
    }
}
