/*
 * Refines the calibration parameters of a set of calibration rings (center, wavelength, distance,
 * tilts) on a background worker, and holds smaller form helpers around that work.
 * RefCalibrationParam starts from BEFORE_CALI_PARAM and measures each ring's dispersion. It then
 * runs up to five comparison passes that refit center, wavelength/distance and tilts per ring and
 * combine the rings by weighted averages, keeping a result only while CompareDispersion accepts
 * it. The chosen set goes to AFTER_CALI_PARAM and ARR_PARAM_HISTORY, and progress is sent as
 * tagged labels through ReportProgress. Trace commands from another process arrive in
 * clsFileInfo_OnTrance and are dispatched by ReceiveCommand, and ReceiveData applies a threshold
 * and a mask file to the form on the UI thread. The remaining helpers map grid rows to file
 * categories, count enabled range-list processes, build the sample category list and copy channel
 * or circle-coordinate arrays.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Security.Cryptography;

using clsImgAggrPrj;

using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Flounder.Properties;
using System.Diagnostics.Eventing.Reader;
using Microsoft.Win32;



using Flounder;

using System.IO.Pipes;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public partial class fmMain : clsInvisibleForm
    {
        /// <summary>
        /// Runs as the BackgroundWorker DoWork body: sender must be the worker, and both sender and
        /// e are passed on to CheckRunProcCancel. Cancellation inside the try, a failed survey read
        /// or any other exception is logged and gives false. Shared fields it reads and rewrites
        /// include ARR_REFINE_CALI_D (ring records, updated in place), BEFORE_CALI_PARAM,
        /// AFTER_CALI_PARAM, ARR_PARAM_HISTORY and CLS_DEBUG.
        /// </summary>
        private bool RefCalibrationParam(object sender, DoWorkEventArgs e)
        {
            // bRet is set to true only when the refinement pass finishes without an error.
            bool bRet = false;
            BackgroundWorker worker = (BackgroundWorker)sender;
            string sLbl = "";
            string sDispP = "", sDisp = "", sVis = "", sBar = "";
            int iProg = 0;
            string sMsg = "";
            List<string> arrDebugList = new List<string>();
            string sErrMsg = "", sErrCap = "", sLog = "";
            arrDebugList.Clear();

            sMsg = $"{clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff")} --> Refine Start";

            // A cancellation seen here returns before the try block, so the finally below does not
            // run: no closing label is reported and CLS_DEBUG is left as it is.
            if (!CheckRunProcCancel(worker, e))
            {
                return bRet;
            }

            // Progress labels are tab-separated tagged fields read by the progress handler; this
            // one carries a caption and the <notvis> tag.
            sLbl = "<cap>Preparing...\t<notvis>";
            worker.ReportProgress(0, sLbl);

            // === 旧☆キャリブレーションパラメーター調整
            clsRefineCalibration cRefCali = new clsRefineCalibration(); //CalibrationCircleリスト
            // listCalc holds one fitted parameter set per ring, in the same order as
            // ARR_REFINE_CALI_D, and is indexed by ring position throughout. scCaliPrm is the
            // combined result of the latest pass, and preCalibrationParam is the starting point it
            // is compared against.
            List<clsImgAggrPrj.stCalibrationParam> listCalc = new List<clsImgAggrPrj.stCalibrationParam>(); //算出結果リスト
            clsImgAggrPrj.stCalibrationParam scCaliPrm;//補正キャリブしたリング毎パラメータ
            scCaliPrm = new clsImgAggrPrj.stCalibrationParam();
            clsImgAggrPrj.stCalibrationParam preCalibrationParam;//全体誤差を最小にしたパラメータ
            preCalibrationParam = new clsImgAggrPrj.stCalibrationParam();

            // キャリブレーションターゲット画像の半径（Pixel単位）の算出パラメータ
            //-- 画像Pixel取得
            int width = ((clsImgAggrPrj.clsImgData)CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0]).Width; //base画像情報で初期化
            int height = ((clsImgAggrPrj.clsImgData)CLS_SETUP.CLS_IMG_OPE.ImageObjectList[0]).Height; //base画像情報で初期化
            //-- Pixcel実寸
            double pixDef = (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixWidth + CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.PixHeight) / 2;


            listCalc.Clear();
            double[] arrDef = null;
            try
            {
                // arrDef starts as each ring's d value for GetSurveyData. From the comparison
                // passes on, it is reallocated to hold each ring's dispersion, or -1 for a ring
                // whose fit failed.
                arrDef = new double[ARR_REFINE_CALI_D.Count];
                for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
                {
                    arrDef[i] = ARR_REFINE_CALI_D[i].d;
                }

                //--解析パラメータ initial
                double dAveD = 0;
                double dDisp = 0, dBefDisp = 0;
                double dDefDisp = 0;
                bool bRefined = false;
                bool bErrRefine = false;
                bool bErrCnt = false;
                double dReliability = 0;
                double dAveEDN;//加重平均用
                string sAction = "";//ログメッセージ
                List<string> arrErrorList = new List<string>();//ログメッセージリスト

                // 測定パラメーターをコピーして初期化する
                double dCalcAveD = 0;       // 実験値の平均値
                // Only the geometry fields are copied from BEFORE_CALI_PARAM; D, EnableDataNum, N
                // and Reliability start at zero.
                preCalibrationParam.D = 0;
                preCalibrationParam.EnableDataNum = 0;
                preCalibrationParam.N = 0;
                preCalibrationParam.Reliability = 0;
                preCalibrationParam.Center = new PointF((float)BEFORE_CALI_PARAM.Center.X, (float)BEFORE_CALI_PARAM.Center.Y);
                preCalibrationParam.WaveLength = BEFORE_CALI_PARAM.WaveLength;
                preCalibrationParam.Distance = BEFORE_CALI_PARAM.Distance;
                preCalibrationParam.Horizontal = BEFORE_CALI_PARAM.Horizontal;
                preCalibrationParam.Vertical = BEFORE_CALI_PARAM.Vertical;

                // iCnt counts rings with a non-negative dispersion for the baseline mean. iLoopMax
                // (11) is sent in the <max> tag and as the final progress value.
                int iCnt = 0;
                int iLoopMax = 11;
                bool bBreak = false;

                // bBreak is set when too few data points are enabled, which ends the refinement
                // with BEFORE_CALI_PARAM as the result.
                for (int iLoop = 0; iLoop < 1; iLoop++)
                {
                    if(bBreak) { break; }
                    if (iLoop > 0)
                    {
                        //Cal-Off時の解析結果
                        if (REFINE_CALIBRAION.bCenter) { preCalibrationParam.Center = new PointF((float)scCaliPrm.Center.X, (float)scCaliPrm.Center.Y); } //中心点マップ対象外
                        if (REFINE_CALIBRAION.bWaveLength) { preCalibrationParam.WaveLength = scCaliPrm.WaveLength; }
                        if (REFINE_CALIBRAION.bDistance) { preCalibrationParam.Distance = scCaliPrm.Distance; }
                        if (REFINE_CALIBRAION.bTilts) { preCalibrationParam.Horizontal = scCaliPrm.Horizontal; preCalibrationParam.Vertical = scCaliPrm.Vertical; }
                        scCaliPrm = new clsImgAggrPrj.stCalibrationParam(); //再計算用に初期化
                    }
                    //---- 計測データ取得
                    if (!GetSurveyData(worker, e, width, height, arrDef, pixDef, preCalibrationParam, iLoop, 1, ref cRefCali, ref sAction))
                    {
                        // A false return from GetSurveyData throws, so the catch below logs the
                        // "[Data] Failed." message and the method returns false.
                        bRet = false;
                        throw new Exception("[Data] Failed.");
                    }

                    bool bChanged = false;

                    sDispP = "<vis>\t<percent>";

                    // Only this first label carries <max> with iLoopMax; later labels repeat the
                    // caption, sErrCap and the <vis>/<percent> tags.
                    sLbl = "<max>" + iLoopMax.ToString() + "\t";
                    sLbl += "<cap>Refine Parameters...";// ++++++ キャリブレーションパラメーターの調整
                    sLbl += sErrCap;
                    sLbl += "\t";
                    sLbl += sDispP;
                    worker.ReportProgress(0, sLbl); //パラメータ解析開始(プログレスバー)
                    dDefDisp = 0.0;

                    worker.ReportProgress(iProg++, sLbl); //スタート用の位置補正結果(プログレスバー)
                    sAction = "Action before...";
                    arrErrorList.Clear();
                    // Baseline: every ring is set to the starting parameters and its dispersion is
                    // measured. A negative dispersion disables the ring and leaves it out of the
                    // mean; for example, dispersions 0.4, -1 and 0.8 give dDefDisp 1.2, iCnt 2 and
                    // dBefDisp 0.6.
                    for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                    {
                        //--Refine位置補正後の誤差
                        clsImgAggrPrj.clsCalibrationCircle clsCali = cRefCali.getCalibrationCircle(idx); //リングidx
                        // SetTwoTheta and SetDefRadius are called after center, distance,
                        // wavelength and tilts are set, so the ring radius is recomputed from the
                        // values just assigned.
                        clsCali.Center = new PointF((float)preCalibrationParam.Center.X, (float)preCalibrationParam.Center.Y);       //初期:中心
                        // The stored Distance is scaled by 10^7 before it is given to a circle;
                        // every assignment of clsCali.Distance in this method applies the same
                        // factor.
                        clsCali.Distance = preCalibrationParam.Distance * Math.Pow(10d, 7d);                                        //初期:距離
                        clsCali.Wavelength = preCalibrationParam.WaveLength;                                                        //初期:波長
                        clsCali.SetTilts(preCalibrationParam.Horizontal, preCalibrationParam.Vertical);                             //初期:X,Y軸傾き
                        clsCali.SetTwoTheta();
                        clsCali.SetDefRadius();                                                                                     //Pixcelリング径再計算

                        arrErrorList.Clear();
                        // The circle's position-difference log replaces arrErrorList, with sAction
                        // naming the step.
                        arrErrorList = clsCali.DebugLogDifferencePosition(sAction);


                        //--誤差の中心からの距離
                        double dEachDisp;
                        dEachDisp = clsCali.GetCircleCenterDispersion(); //Std
                        stRefineCalibrantInfo stRef = ARR_REFINE_CALI_D[idx];
                        //--誤差範囲内の場合
                        if (dEachDisp < 0)
                        {
                            stRef.bEnable = false;
                        }
                        else
                        {
                            stRef.bEnable = true;
                            dDefDisp += dEachDisp;
                            iCnt++;

                        }
                        // The updated ring record is written back at the same index, so
                        // ARR_REFINE_CALI_D keeps its order and stays aligned with the circles in
                        // cRefCali and with listCalc.
                        ARR_REFINE_CALI_D.RemoveAt(idx);//idx削除⇒同一メソッド
                        ARR_REFINE_CALI_D.Insert(idx, stRef);//idx削除:ring_No:補正後誤差dEachDisp
                    }

                    // If every ring is disabled, iCnt is 0 and this double division yields NaN
                    // instead of throwing.
                    dBefDisp = dDefDisp / iCnt;                                  //キャリブレーションリング毎の平均誤差


                    //--最初の補正結果と次の補正結果を比較して小さい方の値を採用。次の補正は最初の補正結果をもとに補正する。
                    //--複数回の比較に対応
                    int iCompareNum = 5;
                    // Each pass refits from the previous pass's result and continues only while
                    // CompareDispersion accepts the new mean dispersion. A pass can also end early
                    // on a center-fit failure, on too few enabled data, or on cancellation.
                    for (int iCompCnt = 0; iCompCnt < iCompareNum; iCompCnt++)
                    {
                        // Cancellation inside the try throws, so the catch logs "[Refine]
                        // Interrupted." and the finally still reports the label and releases
                        // CLS_DEBUG.
                        if (!CheckRunProcCancel(worker, e))
                        {
                            bRet = false;
                            throw new Exception("[Refine] Interrupted.");
                        }
                        sLbl = "<cap>Refine Parameters...";// ++++++ キャリブレーションパラメーターの調整
                        sLbl += sErrCap;
                        sLbl += "\t";
                        sLbl += sDispP;
                        worker.ReportProgress(iProg++, sLbl);


                        //再解析@キャリブレーション/中心点

                        if (iCompCnt > 0)
                        {
                            // From the second pass on, the previous combined result replaces the
                            // start values, but only for quantities whose refine flags are set;
                            // tilts are not carried over at this step. scCaliPrm is then cleared
                            // for the new pass.
                            if (REFINE_CALIBRAION.bCenter) { preCalibrationParam.Center = new PointF((float)scCaliPrm.Center.X, (float)scCaliPrm.Center.Y); } //中心点マップ対象外
                            if (REFINE_CALIBRAION.bWaveLength) { preCalibrationParam.WaveLength = scCaliPrm.WaveLength; }
                            if (REFINE_CALIBRAION.bDistance) { preCalibrationParam.Distance = scCaliPrm.Distance; }
                            scCaliPrm = new clsImgAggrPrj.stCalibrationParam(); //再計算用に初期化
                        }

                        //-- 解析値
                        arrDef = new double[ARR_REFINE_CALI_D.Count];          // リング毎の誤差
                        listCalc.Clear();
                        //評価
                        CreateTheoryCircles(preCalibrationParam, ref cRefCali);   //理論値リング作成
                        // Theory circles are rebuilt from the current preCalibrationParam before
                        // JudgeSurveyData runs on the same cRefCali.
                        JudgeSurveyData(ref cRefCali);      //計測データのエラー除外

                        //-- 計測位置用データ調整
                        List<stDebugSurveyPoint> arrSvP = new List<stDebugSurveyPoint>();
                        // Collects for display every point whose survey and theory entries are
                        // both enabled. iNo restarts at 0 for each ring, so a point is identified
                        // by the pair (iIdxD, iNo).
                        arrSvP.Clear();
                        for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                        {
                            clsImgAggrPrj.clsCalibrationCircle cSvy = cRefCali.getCalibrationCircle(idx);
                            int iNo = 0;
                            for (int j = 0; j < cSvy.Count; j++)
                            {
                                if (cSvy.m_arrSurvey[j].bEnable
                                    && cSvy.m_arrTheory[j].bEnable)
                                {
                                    // Positions are rounded half away from zero, so 10.5 becomes
                                    // 11, -10.5 becomes -11 and 10.49 becomes 10.
                                    int iPx = (int)Math.Round((double)(cSvy.m_arrSurvey[j].pfPos).X, 0, MidpointRounding.AwayFromZero);
                                    int iPy = (int)Math.Round((double)(cSvy.m_arrSurvey[j].pfPos).Y, 0, MidpointRounding.AwayFromZero);
                                    stDebugSurveyPoint sP = new stDebugSurveyPoint();
                                    sP.iIdxD = idx;
                                    sP.iNo = iNo;
                                    sP.pos = new Point(iPx, iPy);
                                    arrSvP.Add(sP);
                                    iNo++;
                                }
                            }
                        }
                        stDebugSurveyPoint[] arrSurP = new stDebugSurveyPoint[arrSvP.Count];
                        arrSurP = arrSvP.ToArray();
                        // uclPict receives this pass's enabled points on every comparison pass.
                        uclPict.SetSurveyPointData(arrSurP);


                        // listCalc must hold at least one entry per ring, because it is indexed by
                        // ring position below. CheckDataEnableNum decides whether enough data is
                        // enabled to refine at all, and a false result ends the refinement with
                        // BEFORE_CALI_PARAM.
                        listCalc = new List<clsImgAggrPrj.stCalibrationParam>(GetDataEnabledNum(cRefCali));
                        //--有効データ数の確認
                        bool bEnableDataEn = CheckDataEnableNum(listCalc.ToArray());
                        if (bEnableDataEn)
                        {
                            // pf starts at the current center, so when center refinement is off it
                            // keeps that value and still becomes the center of the combined
                            // result.
                            PointF pf = new PointF((float)preCalibrationParam.Center.X, (float)preCalibrationParam.Center.Y);


                            //-- Center ---------
                            double dCenterDisp;
                            // RefineCenter returns the new center in pf. On failure, the break
                            // leaves the comparison loop and control moves to the final check
                            // after it.
                            if (REFINE_CALIBRAION.bCenter)
                            {
                                dCenterDisp = 0;
                                // 各リング中心点 - リングの傾き情報を取得する
                                if (!RefineCenter(preCalibrationParam, cRefCali, ref dCenterDisp, ref pf))
                                {
                                    bRefined = false;
                                    sErrMsg = "Refine Center Err!";
                                    break;
                                }

                                //平均値[=中心点探りpf]を取得し、解析結果として残す
                                //-- 解析結果に中心点誤差計算の結果を戻す
                                preCalibrationParam.Center = new PointF((float)pf.X, (float)pf.Y);
                                // The refined center is written into each ring's parameter set;
                                // the theory circles are then rebuilt around it and listCalc is
                                // taken again from the updated circles.
                                for (int i = 0; i < listCalc.Count; i++)
                                {
                                    clsImgAggrPrj.stCalibrationParam cp = listCalc[i];
                                    cp.Center = new PointF((float)pf.X, (float)pf.Y);
                                    listCalc.RemoveAt(i);
                                    listCalc.Insert(i, cp);
                                }

                                //再計算@キャリブレーション/中心点
                                CreateTheoryCircles(preCalibrationParam, ref cRefCali);
                                listCalc = new List<clsImgAggrPrj.stCalibrationParam>(GetDataEnabledNum(cRefCali));
                            }

                            if (!CheckRunProcCancel(worker, e))
                            {
                                bRet = false;
                                throw new Exception("[Refine] Interrupted.");
                            }
                            sLbl = "<cap>Refine Parameters...";// ++++++ キャリブレーションパラメーターの調整
                            sLbl += sErrCap;
                            sLbl += "\t";
                            sLbl += sDispP;
                            worker.ReportProgress(iProg++, sLbl);


                            // Per-ring fit: each circle is reset to the current parameters, then
                            // distance and/or wavelength are refined with the tilts held at the
                            // current values.
                            for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                            {
                                clsImgAggrPrj.stCalibrationParam aCalResult = listCalc[idx];
                                clsImgAggrPrj.clsCalibrationCircle clsCali = cRefCali.getCalibrationCircle(idx);
                                clsCali.Center = new PointF((float)preCalibrationParam.Center.X, (float)preCalibrationParam.Center.Y);
                                clsCali.Distance = preCalibrationParam.Distance * Math.Pow(10d, 7d);
                                clsCali.Wavelength = preCalibrationParam.WaveLength;
                                clsCali.SetTilts(preCalibrationParam.Horizontal, preCalibrationParam.Vertical);
                                clsCali.SetTwoTheta();
                                clsCali.SetDefRadius();

                                // bRefined is reset for every ring, so one ring's failure affects
                                // only that ring's record.
                                bRefined = true;
                                int iEnableDataNum = clsCali.GetEnableDataNum();
                                // Rings with 4 or fewer enabled points are skipped: their record
                                // and listCalc entry keep the values already there.
                                if (iEnableDataNum > 4)
                                {

                                    // ------ 距離/波長/傾きの調整
                                    int iOpe = 1;
                                    for (int i = 0; i < (iOpe == 1 ? 1 : 2); i++)
                                    {
                                        if (i > 0)
                                        {
                                            preCalibrationParam.Distance = aCalResult.Distance;
                                            preCalibrationParam.WaveLength = aCalResult.WaveLength;
                                            preCalibrationParam.Horizontal = aCalResult.Horizontal;
                                            preCalibrationParam.Vertical = aCalResult.Vertical;
                                        }
                                        if (REFINE_CALIBRAION.bDistance || REFINE_CALIBRAION.bWaveLength)
                                        {
                                            if (!clsCali.RefineWavelengthDistance(REFINE_CALIBRAION, preCalibrationParam.Horizontal, preCalibrationParam.Vertical, ref aCalResult.WaveLength, ref aCalResult.Distance))
                                            {
                                                // RefineWavelengthDistance writes straight into
                                                // aCalResult.WaveLength and aCalResult.Distance by
                                                // ref; a false return marks this ring as failed
                                                // without stopping the loop.
                                                bRefined = false;
                                                sErrMsg = "Refine WavelengthDistance Err!";
                                            }
                                        }
                                        else
                                        {
                                            // With neither distance nor wavelength flagged, the
                                            // ring result simply takes the current values.
                                            aCalResult.Distance = preCalibrationParam.Distance;
                                            aCalResult.WaveLength = preCalibrationParam.WaveLength;
                                        }

                                        // The circle is updated with the ring's fitted values, and
                                        // the differences are logged under sAction.
                                        clsCali.Distance = aCalResult.Distance * Math.Pow(10d, 7d);
                                        clsCali.Wavelength = aCalResult.WaveLength;
                                        clsCali.SetTwoTheta();      // はじめから調整した値なので 1 回の計算
                                        clsCali.SetDefRadius();
                                        clsCali.SetTilts(preCalibrationParam.Horizontal, preCalibrationParam.Vertical);
                                        arrErrorList.Clear();
                                        sAction = $"[{i + 1}]Calibration Center & Distance/Wavelength...";
                                        arrErrorList = clsCali.DebugLogDifferencePosition(sAction);
                                    }

                                    stRefineCalibrantInfo stRef = ARR_REFINE_CALI_D[idx];
                                    // A successful ring stores its dispersion in arrDef. A failed
                                    // ring is disabled, its parameter set is zeroed and its arrDef
                                    // slot is set to -1, which keeps it out of the weighted
                                    // averages below.
                                    if (bRefined)
                                    {
                                        arrDef[idx] = clsCali.GetCircleCenterDispersion();
                                        stRef.bEnable = true;
                                    }
                                    else
                                    {
                                        stRef.bEnable = false;
                                        aCalResult.Horizontal = 0d;
                                        aCalResult.Vertical = 0d;
                                        aCalResult.WaveLength = 0d;
                                        aCalResult.Distance = 0d;
                                        aCalResult.Center = new PointF(0f, 0f);
                                        aCalResult.Reliability = 0d;
                                        aCalResult.EnableDataNum = 0;
                                        arrDef[idx] = -1d;
                                    }
                                    // The ring record and the ring result are written back at idx,
                                    // keeping ARR_REFINE_CALI_D and listCalc aligned.
                                    ARR_REFINE_CALI_D.RemoveAt(idx);//idx削除:ring_No:補正後誤差dEachDisp
                                    ARR_REFINE_CALI_D.Insert(idx, stRef);

                                    listCalc.RemoveAt(idx);
                                    listCalc.Insert(idx, aCalResult);

                                }
                            }
                            //----- ここで結果の取り出し
                            scCaliPrm = new clsImgAggrPrj.stCalibrationParam(); // 距離と波長の補正結果を取り出す。 
                            // Combines the enabled rings. Wavelength and distance use weights
                            // EnableDataNum*N over their sum; tilts use N over the sum of N. For
                            // example, rings with (EnableDataNum, N) = (10, 2) and (5, 4) both
                            // weigh 20 of 40, so distances 0.10 and 0.20 give 0.15, while their
                            // tilt weights are 2/6 and 4/6.
                            double dLSMdist = 0, dLSMWave = 0, dLSMh = 0, dLSMv = 0;
                            double dNorm = 0, dNormDist = 0, dSubDist = 0, dSubWave = 0;
                            int iMaxN = 0, iSumMappingN = 0;
                            // The first loop sums the weights. With no enabled ring both sums stay
                            // 0 and the next loop adds nothing, so no division is made.
                            for (int j = 0; j < ARR_REFINE_CALI_D.Count; j++)
                            {
                                if (ARR_REFINE_CALI_D[j].bEnable)
                                {
                                    dSubDist += (listCalc[j].EnableDataNum * listCalc[j].N);
                                    iSumMappingN += listCalc[j].N;
                                    if (iMaxN < listCalc[j].N) iMaxN = listCalc[j].N;
                                }
                            }
                            int iEnCnt = 0;
                            for (int k = 0; k < ARR_REFINE_CALI_D.Count; k++)
                            {
                                if (ARR_REFINE_CALI_D[k].bEnable)
                                {
                                    // dEnDNs is this ring's share in the wavelength and distance
                                    // sums.
                                    double dEnDNs = listCalc[k].EnableDataNum * listCalc[k].N;
                                    double dDiffN = (double)(iMaxN + 1 - listCalc[k].N);
                                    dSubWave += listCalc[k].WaveLength * (dEnDNs / dSubDist);
                                    dLSMv += listCalc[k].Vertical * ((double)listCalc[k].N / iSumMappingN);
                                    dLSMdist += listCalc[k].Distance * (dEnDNs / dSubDist);
                                    dLSMh += listCalc[k].Horizontal * ((double)listCalc[k].N / iSumMappingN);
                                    iEnCnt++;
                                }
                            }


                            // Center, wavelength and distance are final here; tilts are set below,
                            // either refitted or copied.
                            scCaliPrm.Center = new PointF((float)pf.X, (float)pf.Y);
                            scCaliPrm.WaveLength = dSubWave;
                            scCaliPrm.Distance = dLSMdist;

                            if (!CheckRunProcCancel(worker, e))
                            {
                                bRet = false;
                                throw new Exception("[Refine] Interrupted.");
                            }
                            sLbl = "<cap>Refine Parameters...";// ++++++ キャリブレーションパラメーターの調整
                            sLbl += sErrCap;
                            sLbl += "\t";
                            sLbl += sDispP;
                            worker.ReportProgress(iProg++, sLbl);

                            //---- 傾き

                            if (REFINE_CALIBRAION.bTilts)
                            {
                                
                                // The tilt refit uses the new center, distance and wavelength,
                                // with the current tilts passed in; RefineTiltsOne writes each
                                // ring's tilts into its listCalc entry.
                                clsImgAggrPrj.stCalibrationParam stCaInputPrm;
                                stCaInputPrm = new clsImgAggrPrj.stCalibrationParam();
                                stCaInputPrm.Center = new PointF((float)scCaliPrm.Center.X, (float)scCaliPrm.Center.Y);
                                stCaInputPrm.Distance = scCaliPrm.Distance;
                                stCaInputPrm.WaveLength = scCaliPrm.WaveLength;
                                stCaInputPrm.Horizontal = preCalibrationParam.Horizontal;
                                stCaInputPrm.Vertical = preCalibrationParam.Vertical;

                                for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                                {
                                    clsImgAggrPrj.stCalibrationParam calTilts;
                                    calTilts = listCalc[idx];

                                    clsImgAggrPrj.clsCalibrationCircle clsCali = cRefCali.getCalibrationCircle(idx);
                                    clsCali.Center = new PointF((float)stCaInputPrm.Center.X, (float)stCaInputPrm.Center.Y);
                                    clsCali.Distance = stCaInputPrm.Distance * Math.Pow(10d, 7d);
                                    clsCali.Wavelength = stCaInputPrm.WaveLength;
                                    clsCali.SetTwoTheta();
                                    clsCali.SetDefRadius();
                                    clsCali.RefineTiltsOne(width, height, stCaInputPrm.Horizontal, stCaInputPrm.Vertical, ref calTilts.Horizontal, ref calTilts.Vertical);
                                    listCalc.RemoveAt(idx);
                                    listCalc.Insert(idx, calTilts);
                                }


                                // 再計算結果の算出
                                dSubDist = 0;
                                // The tilt averages are recomputed over the enabled rings only,
                                // with N weights as before.
                                iSumMappingN = 0;
                                iMaxN = 0;
                                for (int j = 0; j < ARR_REFINE_CALI_D.Count; j++)
                                {
                                    if (ARR_REFINE_CALI_D[j].bEnable)
                                    {
                                        iSumMappingN += listCalc[j].N;
                                        if (iMaxN < listCalc[j].N) { iMaxN = listCalc[j].N; }
                                    }
                                }
                                iEnCnt = 0;
                                dLSMv = 0;
                                dLSMh = 0;
                                for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
                                {
                                    if (ARR_REFINE_CALI_D[i].bEnable)
                                    {
                                        dLSMh += listCalc[i].Horizontal * ((double)listCalc[i].N / iSumMappingN);
                                        dLSMv += listCalc[i].Vertical * ((double)listCalc[i].N / iSumMappingN);
                                        iEnCnt++;
                                    }
                                }

                                scCaliPrm.Horizontal = dLSMh;
                                scCaliPrm.Vertical = dLSMv;
                            }
                            else
                            {
                                // Without tilt refinement, the tilts stay as in
                                // preCalibrationParam.
                                scCaliPrm.Horizontal = preCalibrationParam.Horizontal;
                                scCaliPrm.Vertical = preCalibrationParam.Vertical;
                            }


                            // Match is computed from the finished parameter set against cRefCali
                            // and the image size.
                            scCaliPrm.Match = GetCalMatch(scCaliPrm, cRefCali, width, height);


                            //再計算 ---------------------- デバッグ用ログ
                            sAction = $"[{iCompCnt}] Param";


                            sAction = "Center X=" + scCaliPrm.Center.X.ToString() + " Y=" + scCaliPrm.Center.Y.ToString();
                            sAction += " Wavelength=" + scCaliPrm.WaveLength.ToString() + " Distance=" + scCaliPrm.Distance.ToString();
                            sAction += " Tilts H=" + scCaliPrm.Horizontal.ToString() + " V=" + scCaliPrm.Vertical.ToString();
                            sAction += " Match=" + scCaliPrm.Match.ToString();

                            dDisp = 0;
                            sDisp = "";


                            //誤差に変更があれば、処理を進める。なければbreak;
                            dCalcAveD = 0;
                            dReliability = 0;
                            dSubDist = 0;
                            iCnt = 0;
                            // Re-measures each ring's dispersion with the combined result. As in
                            // the baseline, a negative value disables the ring and the rest form
                            // the mean dAveD.
                            for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                            {
                                //--キャリブレーションパラメータのセット
                                clsImgAggrPrj.clsCalibrationCircle clsCali = cRefCali.getCalibrationCircle(idx);
                                clsCali.Center = new PointF((float)scCaliPrm.Center.X, (float)scCaliPrm.Center.Y);
                                clsCali.Distance = scCaliPrm.Distance * Math.Pow(10d, 7d);
                                clsCali.Wavelength = scCaliPrm.WaveLength;
                                clsCali.SetTilts(scCaliPrm.Horizontal, scCaliPrm.Vertical);
                                clsCali.SetTwoTheta();
                                clsCali.SetDefRadius();
                                double dEachDisp;
                                dEachDisp = clsCali.GetCircleCenterDispersion(); //Std

                                stRefineCalibrantInfo stRef = ARR_REFINE_CALI_D[idx];
                                if (dEachDisp < 0)
                                {
                                    stRef.bEnable = false;
                                }
                                else
                                {
                                    stRef.bEnable = true;
                                    dDisp += dEachDisp;
                                    iCnt++;

                                }
                                ARR_REFINE_CALI_D.RemoveAt(idx);
                                ARR_REFINE_CALI_D.Insert(idx, stRef);
                            }
                            // dAveD is the mean over the rings still enabled; with none enabled it
                            // is NaN.
                            dAveD = dDisp / iCnt;                                  //キャリブレーションリング毎の平均誤差

                            sAction = "[" + (iCompCnt).ToString("0") + "] Disp Def=" + dDefDisp.ToString()
                                           + " Bef=" + dBefDisp.ToString()
                                           + " Aft=" + dAveD.ToString();

                            //----  次の補正の方が誤差が小さいかチェック
                            if (CompareDispersion(dBefDisp, dAveD))
                            {
                                // dBefDisp only moves down, so each later pass is compared with
                                // the best mean so far; for example, 0.6 followed by 0.45 makes
                                // 0.45 the new reference.
                                if (dBefDisp > dAveD)
                                {
                                    //--平均誤差を画面表示用に引数に戻す
                                    dBefDisp = dAveD;
                                }
                            }
                            else
                            {
                                //-- 最初のキャリブ値の方が良い場合は、ループ終了
                                scCaliPrm = preCalibrationParam;
                                // For a rejected pass, the result reverts to the parameters this
                                // pass started from, and bErrCnt skips the final check below.
                                bErrCnt = true;

                                break;
                            }

                        }
                        else
                        {
                            // With too few enabled data points, the result reverts to
                            // BEFORE_CALI_PARAM and bBreak skips the final check.
                            scCaliPrm = BEFORE_CALI_PARAM;
                            bBreak = true;
                            break;
                        }
                    }
                    // Runs when the comparison loop used up its passes or ended at the center-fit
                    // break. The final result is measured once more and reverts to
                    // preCalibrationParam if CompareDispersion rejects it against the best mean.
                    if (!bBreak && !bErrCnt)
                    {
                        dAveD = 0;
                        iCnt = 0;
                        for (int idx = 0; idx < ARR_REFINE_CALI_D.Count; idx++)
                        {
                            //--キャリブレーションパラメータのセット
                            clsImgAggrPrj.clsCalibrationCircle clsCali = cRefCali.getCalibrationCircle(idx);
                            clsCali.Center = new PointF((float)scCaliPrm.Center.X, (float)scCaliPrm.Center.Y);
                            clsCali.Distance = scCaliPrm.Distance * Math.Pow(10d, 7d);
                            clsCali.Wavelength = scCaliPrm.WaveLength;
                            clsCali.SetTwoTheta();
                            clsCali.SetDefRadius();
                            clsCali.SetTilts(scCaliPrm.Horizontal, scCaliPrm.Vertical);
                            double dEachDisp;
                            dEachDisp = clsCali.GetCircleCenterDispersion(); //Std

                            stRefineCalibrantInfo stRef = ARR_REFINE_CALI_D[idx];
                            if (dEachDisp < 0)
                            {
                                stRef.bEnable = false;
                            }
                            else
                            {
                                stRef.bEnable = true;
                                dAveD += dEachDisp;
                                iCnt++;

                            }
                            ARR_REFINE_CALI_D.RemoveAt(idx);
                            ARR_REFINE_CALI_D.Insert(idx, stRef);
                        }
                        dAveD = dAveD / iCnt;                                  //キャリブレーションリング毎の平均誤差
                        // CompareDispersion is given the best mean seen (dBefDisp) and the final
                        // mean.
                        if (!CompareDispersion(dBefDisp, dAveD))
                        {
                            scCaliPrm = preCalibrationParam;
                        }
                    }
                    // Whichever path led here, the chosen set becomes AFTER_CALI_PARAM and is
                    // appended to ARR_PARAM_HISTORY.
                    AFTER_CALI_PARAM = scCaliPrm;
                    ARR_PARAM_HISTORY.Add(scCaliPrm);

                    sLbl = "<cap>Refine Parameters...";// ++++++ キャリブレーションパラメーターの調整
                    sLbl += sErrCap;
                    sLbl += "\t";
                    sLbl += sDispP;
                    // Progress is pushed to iLoopMax, then the worker thread sleeps for
                    // AUTORUN_STR_HIDE milliseconds before the completion label is set.
                    worker.ReportProgress(iLoopMax, sLbl);
                    Thread.Sleep(AUTORUN_STR_HIDE);

                    // === ログファイルにキャリブレーションパラメーターの解析結果を出力する
                    arrDebugList.Clear();
                    // The result log lines come from SetRefResultLog for AFTER_CALI_PARAM.
                    arrDebugList = new List<string>(SetRefResultLog(AFTER_CALI_PARAM));

                    sLbl = "<cap>All Complete!\t<notvis>";
                    bRet = true;
                }
            }
            catch (Exception exRS)
            {
                // Every thrown failure inside the try ends here, including cancellation and the
                // survey read: the message becomes the final label and is logged.
                sLbl = "Err fRefCalibrationParam: " + exRS.Message;
                CLS_LOG.HandleMessage(sLbl, false, true, true);
                bRet = false;
            }
            finally
            {
                // Reports either the completion label or the error text, then closes, disposes and
                // clears CLS_DEBUG.
                worker.ReportProgress(0, sLbl);
                if (CLS_DEBUG != null)
                {
                    CLS_DEBUG.Close();
                    CLS_DEBUG.Dispose();
                    CLS_DEBUG = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Maps a grid row index to its file category: 0 Dark, 1 Air, 2 Cell, 3 Background, 4
        /// Sample; any other index gives None.
        /// </summary>
        private emFileCategory GetFileCategoryToDgvRow(int iIndex)
        {
            emFileCategory retCate = emFileCategory.None;
            switch (iIndex)
            {
                case 0: retCate = emFileCategory.Dark; break;
                case 1: retCate = emFileCategory.Air; break;
                case 2: retCate = emFileCategory.Cell; break;
                case 3: retCate = emFileCategory.Background; break;
                case 4: retCate = emFileCategory.Sample; break;
            }
            return retCate;
        }

        /// <summary>
        /// Average and Subtract_2 read m_cCategoryData. In any other mode cCate stays null, so the
        /// following call fails with a null reference.
        /// </summary>
        private clsCategoryDataInfo GetCategoryDataToDgvRow(int iIndex, emCategoryMode emMode)
        {
            // The row index is first turned into a category by GetFileCategoryToDgvRow, so an
            // index outside 0-4 asks for the None category.
            emFileCategory eCate = emFileCategory.None;
            eCate = GetFileCategoryToDgvRow(iIndex);
            clsCategoryDataAll cCate = null;
            clsCategoryDataInfo cCateGory = null;
            switch (emMode)
            {
                case emCategoryMode.Average:
                case emCategoryMode.Subtract_2:
                    cCate = m_cCategoryData;
                    break;
            }
            cCateGory = cCate.GetCategoryDataInfo(eCate);
            cCate = null;
            return cCateGory;
        }

        private bool CompareDispersion(double dBefore, double dCurrent)
        {
            bool bRet = true;
            string sErrMsg = "";
            // dErr is the rise from dBefore to dCurrent; a rise above 100, for example from 0.5 to
            // 120.5, sets sErrMsg.
            double dErr = dCurrent - dBefore;
            if (dErr > 100)
            {
                sErrMsg = "Higher dispersion!";
            }
            else
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Casting an int to an enum does not throw in C#. For a value with no named member,
        /// ToString returns the number as text (for example "99"), and "Unknown" is kept only if
        /// ToString throws.
        /// </summary>
        private string GetCommandString(int iCommand)
        {
            string sRet = "Unknown";
            RemoteTrance.emRemoteTraceCommand eCd = (RemoteTrance.emRemoteTraceCommand)(-1);
            try
            {
                eCd = (RemoteTrance.emRemoteTraceCommand)iCommand;
                sRet = eCd.ToString();
            }
            catch (Exception exC)
            {
            }
            return sRet;
        }


        /// <summary>
        /// Traceイベント受信 (AzimuthalIntensityHistogram など、別プロセスから)
        /// </summary>
        /// <param name="e"></param>
        private void clsFileInfo_OnTrance(RemoteTranceObject.clsFileInfo.clsFileInfoEventArg e)
        {
            // Logs the command name, point value and file count before dispatching; m_bDebug is
            // passed as the last flag to HandleMessage.
            string sLog = "OnTrace --> ";
            sLog += "Cmd=" + GetCommandString(e.Command) + ", ";
            sLog += "Pt=" + e.Point.ToString() + ", ";
            sLog += "File=" + e.FileList.Length.ToString();
            CLS_LOG.HandleMessage(sLog, false, true, m_bDebug);

            // The form is touched only in ReceiveData, which invokes onto the UI thread itself.
            ReceiveCommand(e.Command, e.Point, e.FileList);
        }

        /// <summary>
        /// Applies a received threshold and mask file. The threshold goes to the mask label and the
        /// averaging threshold control, the file goes to both mask-file text boxes, and the mask is
        /// redrawn through the draw button's click handler.
        /// </summary>
        private void ReceiveData(double dPoint, string sFile)
        {
            try
            {
                // Off the UI thread, each step is marshalled by its own synchronous Invoke, in the
                // same order as the direct branch, so the redraw runs after the mask file text is
                // set.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => lblMskThreshold.Text = dPoint.ToString()));
                    this.Invoke(new MethodInvoker(() => ntbAveThreshold.Value = (decimal)dPoint));
                    this.Invoke(new MethodInvoker(() => txtMskMaskFile.Text = sFile));
                    this.Invoke(new MethodInvoker(() => btnMskDraw_Click(btnMskDraw, null)));
                    this.Invoke(new MethodInvoker(() => lblMskReflectUniformity_SetVisible(true)));
                    this.Invoke(new MethodInvoker(() => txtAveMaskFile.Text = sFile));
                }
                else
                {
                    lblMskThreshold.Text = dPoint.ToString();
                    ntbAveThreshold.Value = (decimal)dPoint;
                    txtMskMaskFile.Text = sFile;
                    btnMskDraw_Click(btnMskDraw, null);
                    lblMskReflectUniformity_SetVisible(true);
                    txtAveMaskFile.Text = sFile;
                }
            }
            catch (Exception exR)
            {
                // All steps share one try, so a failure, such as converting a NaN point to
                // decimal, stops the remaining steps.
                string str = string.Format("ReceiveData Err: {0}", exR.Message);
            }

            return;
        }

        /// <summary>
        /// Only Flounder_FilterSum acts, passing the point and the first file name to ReceiveData,
        /// so arrFile must hold at least one entry for that command. Every other command, listed or
        /// not, does nothing.
        /// </summary>
        private void ReceiveCommand(int iCommand, double dPoint, string[] arrFile)
        {
            RemoteTrance.emRemoteTraceCommand eCd = (RemoteTrance.emRemoteTraceCommand)iCommand;
            switch (eCd)
            {
                case RemoteTrance.emRemoteTraceCommand.Flounder_LaunchForm: // For debug

                    break;
                case RemoteTrance.emRemoteTraceCommand.Flounder_CloseForm: //For debug

                    break;
                case RemoteTrance.emRemoteTraceCommand.Flounder_FilterSum:
                    this.ReceiveData(dPoint, arrFile[0]);
                    break;
                case RemoteTrance.emRemoteTraceCommand.Flounder_AverageClick:
                    break;
                case RemoteTrance.emRemoteTraceCommand.Launcher_ExecuteFlounder:

                    break;
                case RemoteTrance.emRemoteTraceCommand.Launcher_CloseFlounder:

                    break;
                case RemoteTrance.emRemoteTraceCommand.Launcher_GetHostInfo:

                    break;
            }
        }

        //外部モード・コマンドラインモード
        private int GetValidRangeListData()
        {
            // Counts the processing rows to run: each range entry adds 1 if its process is enabled
            // for individual processing and 1 more if it is enabled for averaging. For example,
            // three entries with both, individual only and neither give 3.
            int iRet = 0;
            if (ARR_RANGE_LIST.Count > 0)
            {
                for (int i = 0; i < ARR_RANGE_LIST.Count; i++)
                {
                    clsImgAggrPrj.clsRangeSpecification stRange = ARR_RANGE_LIST[i];
                    //行の対象？
                    if (CLS_SETUP.CLS_CONF_PRC.getPrcIndiv(stRange.Process))
                    {
                        iRet++;
                    }

                    if (CLS_SETUP.CLS_CONF_PRC.getPrcAverage(stRange.Process))
                    {
                        iRet++;
                    }
                }
            }
            return iRet;
        }

        /// <summary>
        /// Rebuilds m_arrCategorySample from scratch: one Sample entry per individual process unit,
        /// then one per collect unit. Each entry gets that unit's files and a channel count from
        /// m_cCategoryData.
        /// </summary>
        private void SetCategorySample()
        {
            m_arrCategorySample = new List<clsCategoryDataInfo>();

            //-- middle
            for (int i = 0; i < CLS_SETUP.ARR_PROCESS_UNIT_INDIV.Count; i++)
            {
                string sNo = "";
                // CounterNo is the 1-based, two-digit position of the averaging counter file in
                // m_arrCounterFile, so index 2 gives "03"; if the file is not found it stays
                // empty.
                for (int j = 0; j < m_arrCounterFile.Count; j++)
                {
                    if (m_stAveragingInfo.sCounterFile.Equals((string)m_arrCounterFile[j]))
                    {
                        sNo = string.Format("{0:00}", (j + 1));
                        break;
                    }
                }
                clsCategoryDataInfo cSample = new clsCategoryDataInfo();
                cSample.Category = emFileCategory.Sample;
                cSample.CounterNo = sNo;
                cSample.CounterFile = m_stAveragingInfo.sCounterFile;
                cSample.SetFile(CLS_SETUP.ARR_PROCESS_UNIT_INDIV[i].arrFile);
                //Ch数取得
                cSample = m_cCategoryData.SetChCount(cSample);
                // SetChCount returns the entry to store, which replaces cSample before it is
                // added.
                m_arrCategorySample.Add(cSample);
            }

            // Collect units are appended after the individual ones, so list order is individual
            // units first.
            for (int i = 0; i < CLS_SETUP.ARR_PROCESS_UNIT_COLLECT.Count; i++)
            {
                string sNo = "";
                for (int j = 0; j < m_arrCounterFile.Count; j++)
                {
                    if (m_stAveragingInfo.sCounterFile.Equals(m_arrCounterFile[j]))
                    {
                        sNo = string.Format("{0:00}", (j + 1));
                        break;
                    }
                }
                clsCategoryDataInfo cSample = new clsCategoryDataInfo();
                cSample.Category = emFileCategory.Sample;
                cSample.CounterNo = sNo;
                cSample.CounterFile = m_stAveragingInfo.sCounterFile;
                cSample.SetFile(CLS_SETUP.ARR_PROCESS_UNIT_COLLECT[i].arrFile);
                cSample = m_cCategoryData.SetChCount(cSample);
                m_arrCategorySample.Add(cSample);
            }
        }


        /// <summary>
        /// サンプルごとのCH数をコピーして返す
        /// </summary>
        private stChCount[] GetNormFactorToFile(stChCount[] arrSampleCh, double dMultiplier, double dSampleThickness)
        {
            // Returns a new array of the same length with the elements copied by Array.Copy;
            // replacing an element of the result does not change the input array.
            stChCount[] retCh = new stChCount[arrSampleCh.Length];
            //ディープコピー
            Array.Copy(arrSampleCh, retCh, arrSampleCh.Length);

            return retCh;
        }


        /// <summary>
        /// 指定インデックスの半径の円周上の座標を取得して返す。
        /// </summary>
        private void ParallelCoordinate(clsSlopeCoordinate cSlope, int iIndex, int iWidth, int iHeight, double dPixPitch, ref Point[][] retCoord)
        {
            // Fills slot iIndex of retCoord with the points of a circle of radius (iIndex + 1) *
            // dPixPitch; with pitch 2.5, index 0 gives 2.5 and index 3 gives 10. retCoord must
            // already have more than iIndex slots, and each call writes only its own slot.
            Point[] arrCoor = null;
            CLS_SETUP.CLS_IMG_OPE.GetAllCoordinatesCircle(cSlope, iWidth, iHeight, (iIndex + 1) * dPixPitch, ref arrCoor);
            // The points are copied into a fresh array instead of storing arrCoor itself.
            retCoord[iIndex] = new Point[arrCoor.Length];
            //配列のコピー
            Array.Copy(arrCoor, retCoord[iIndex], arrCoor.Length);
        }
    }
}
