/*
 * Runs on a BackgroundWorker thread as part of fmMain and does two jobs. The first writes the
 * loaded detector images to one file, either averaged or summed. The second surveys the
 * calibration image: for every sector and every D value it samples pixels across a width around
 * the theoretical ring point, picks a peak position, and stores the theory/survey pair in the
 * shared clsRefineCalibration. Later steps read those pairs back from the same object to mark
 * enabled data, count enabled points per D, score how well theory and survey agree, and refine the
 * beam center. ARR_REFINE_CALI_D, REFINE_CALI_SECTOR and CLS_SETUP's image and mask data are
 * shared by all of these steps, and circle index i always means the i-th entry of
 * ARR_REFINE_CALI_D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Collections;

using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 「非表示アプリケーション」
    /// </summary>
    public partial class fmMain : clsInvisibleForm
    {
        //--------------------------------------------------------------------
        /// <summary>
        /// RunExecProc Output Image file.
        /// </summary>
        /// <param name="sender">起動元</param>
        /// <param name="e">DoWorkEventArgs</param>
        /// <returns>
        /// 実行結果
        /// </returns>
        private bool funcOutputImageFile(object sender, DoWorkEventArgs e)
        {
            // Stays false when LoadImgData reports failure; in that case the method returns false
            // without setting e.Cancel, unlike the exception path.
            bool bRet = false;

            // TIFFWriter
            StreamWriter objSw = null;

            try
            {
                BackgroundWorker objBw;
                objBw = (BackgroundWorker)sender;

                List<string> lslPath;
                lslPath = new List<string>();

                string sMsg;
                sMsg = "";
                
                // Progress text is a tagged string sent through ReportProgress; percentage 0 is
                // passed, so only the message matters to the receiver.
                sMsg = "<cap>Output image file...\t<novis>";
                objBw.ReportProgress(0, sMsg);

                clsImgAggrPrj.clsImgAggr clsImgAggrProc;
                // Created empty with null arguments; LoadImgData fills it through its ref
                // parameter, and its ImageObjectList is read afterwards.
                clsImgAggrProc = new clsImgAggrPrj.clsImgAggr(null, false, null);

                bool bReadRowMask;
                bReadRowMask = false;
                clsCategoryDataInfo[] arrObj;
                arrObj = null;
                stErrItem[] errItem;
                errItem = null;
                bool bRemoveDarkVal;
                bRemoveDarkVal = false;
                try
                {

                    // errItem is also filled by reference here and is checked after the file is
                    // written, so reported files do not stop the output.
                    if (CLS_SETUP.LoadImgData(_arrDetcTargetFile, false, null, "OutputImage", null, 0, 1, 0, 0, 0,
                            bReadRowMask, bRemoveDarkVal, _iTotalLogicalProcessor, false, ref clsImgAggrProc, ref arrObj, ref errItem, null))
                    {

                        clsImgAggrPrj.clsImgData objFirstData;
                        // ImageObjectList is cast to object[] and its first element is used as the
                        // template for the TIFF writer; an empty list would throw here and be
                        // caught below.
                        objFirstData = (clsImgAggrPrj.clsImgData)((object[])clsImgAggrProc.ImageObjectList)[0];

                        clsImgAggrPrj.clsPilatusTif objTiff;
                        objTiff = new clsImgAggrPrj.clsPilatusTif(objFirstData);

                        objTiff.Offset = 4096;
                        objTiff.DataByte = 4;
                        // Offset and DataByte are set the same for both modes. Ave switches to
                        // float and divides by FileCount; Add switches to long with no division.
                        // Any other output type leaves the data type as the clsPilatusTif
                        // constructor set it.
                        if (_emDetcOutputType.Equals(emDetcOutputType.Ave))
                        {
                            objTiff.DataType = emDataType.Float;
                            objTiff.ShowType = emDataType.Float;

                            // Calc average.
                            objTiff.AveImgData(objTiff.FileCount);
                        }
                        else if (_emDetcOutputType.Equals(emDetcOutputType.Add))
                        {
                            objTiff.DataType = emDataType.Long;
                            objTiff.ShowType = emDataType.Long;
                        }

                        // Set output image data.
                        Byte[] bt;
                        // Must run after the data type and averaging are settled, because the
                        // bytes are produced from the object's current state.
                        bt = objTiff.SetImgByteData();

                        // File.Create shortens an existing file to zero length, so no bytes from
                        // an older, larger file remain after the new data.
                        using (Stream objStream = File.Create(_sDetcOutputPath))
                        {
                            using (BinaryWriter objWriter = new BinaryWriter(objStream))
                            {
                                objWriter.Write(bt);
                            }
                        }

                        // check error item.
                        if (errItem != null)
                        {
                            // Only a non-empty error list raises the DenominatorNegative
                            // information, listing each affected file path in error order.
                            if (errItem.Length != 0)
                            {
                                List<string> lsPath;
                                lsPath = new List<string>();
                                for (int i = 0; i < errItem.Length; i++)
                                {
                                    lsPath.Add(errItem[i].File);
                                }
                                // 「The count value of Dark is larger than the count value of each image, and the denominator is negative.」
                                string sMessage;
                                sMessage = string.Format("The count value of Dark is larger than the count value of each image, and the denominator is negative.");
                                SetInformation(emInformationMode.DenominatorNegative, sMessage, lsPath.ToArray());
                            }
                        }

                        // Success is set only after the file has been written and errors reported,
                        // so an exception from File.Create or Write leaves it false.
                        bRet = true;

                        sMsg = "<cap>Output image file...done.\t<novis>";
                        objBw.ReportProgress(0, sMsg);

                    }


                }
                catch (Exception ec)
                {
                    string sMsg2;
                    // Any failure inside loading or writing is logged with its stack trace and
                    // also sets e.Cancel, so the worker reports cancellation.
                    sMsg2 = "Err funcOutputImageFile: " + ec.Message + "\r\n" + ec.StackTrace;
                    CLS_LOG.HandleMessage(sMsg2, false, false, m_bDebug);
                    e.Cancel = true;

                    bRet = false;
                }
            }
            finally
            {
                if (objSw != null)
                {
                    objSw.Close();
                    objSw.Dispose();
                    objSw = null;
                }
            }
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 照射点を捉えていた場合にデバック描画する
        /// </summary>
        /// <param name="arrTheory">理論値</param>
        private void DebugWriteConsoleTheory(List<clsCalibrationCycleInfo> arrTheory)
        {
            string sMsg;
            sMsg = "";

            // The header row is built first; each loop pass then replaces sMsg with one
            // tab-separated row for that point, in list order.
            sMsg = "Enable\tAngle\tX\tY\tDist\tTheta\tValue";
            if (m_bDebug)
            {
            }
            for (int i = 0; i < arrTheory.Count; i++)
            {
                sMsg = arrTheory[i].bEnable.ToString()
                    + "\t" + arrTheory[i].dAngle.ToString()
                    + "\t" + arrTheory[i].pfPos.X.ToString()
                    + "\t" + arrTheory[i].pfPos.Y.ToString()
                    + "\t" + arrTheory[i].dDistance.ToString()
                    + "\t" + arrTheory[i].dTheta.ToString()
                    + "\t" + arrTheory[i].dValue.ToString();
                if (m_bDebug)
                {
                }
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 座標を含む幅を走査し、散乱を捉えていた場合は最大画素を返す
        /// </summary>
        /// <param name="pos">X</param>
        /// <param name="angle">Angle</param>
        /// <param name="width">Width</param>
        /// <param name="imgWidth">画像横幅</param>
        /// <param name="imgHeight">画像縦幅</param>
        /// <param name="retArr">情報配列</param>
        /// <returns>成否</returns>
        private bool GetWidthSurveyData(PointF pos, double angle, int width, int imgWidth, int imgHeight, ref stImageInfo[] retArr)
        {
            List<stImageInfo> lsCircleInfo;
            lsCircleInfo = new List<stImageInfo>();
            bool bRet;
            bRet = false;
            string sMsg;
            sMsg = "";

            // Fills lsCircleInfo with the sample points lying across the given width, centred on
            // pos along the given angle.
            clsSettingUtil.getCoordinate2Distance(pos, angle, width, ref lsCircleInfo);

            sMsg = "#Width i\tX\tY\tData";
            // Walks the list backwards and puts each modified element back at the same index with
            // RemoveAt/Insert, so the list keeps its length and order.
            for (int i = lsCircleInfo.Count - 1; i >= 0; i--)
            {
                stImageInfo o;
                o = lsCircleInfo[i];

                // Points outside 0..imgWidth-1 or 0..imgHeight-1 are kept in the list but marked
                // disabled with a NaN value, so callers must skip NaN entries.
                if (o.pPos.X >= imgWidth || o.pPos.Y >= imgHeight || o.pPos.X < 0 || o.pPos.Y < 0)
                {
                    o.bEnabled = false;
                    o.dValue = Double.NaN;
                    lsCircleInfo.RemoveAt(i);
                    lsCircleInfo.Insert(i, o);
                }
                else
                {
                    // A mask value of 0 means the pixel may be read; any other mask value disables
                    // the point the same way as an out-of-image point.
                    if(CLS_SETUP.GetMaskData(o.pPos.X, o.pPos.Y) == 0)
                    {
                        // The value comes from the first image held by CLS_SETUP.CLS_IMG_OPE, not
                        // from the image loaded in funcOutputImageFile.
                        double d = ((clsImgData)((object[])CLS_SETUP.CLS_IMG_OPE.ImageObjectList)[0]).getImgData(o.pPos.X, o.pPos.Y);

                        o.dValue = d;
                        lsCircleInfo.RemoveAt(i);
                        lsCircleInfo.Insert(i, o);
                        // The result is true if at least one point was read. For example, with 5
                        // points where 2 lie off the image and 3 are masked, it stays false and
                        // the caller leaves that D disabled.
                        bRet = true;
                    }
                    else
                    {
                        o.bEnabled = false;
                        o.dValue = Double.NaN;
                        lsCircleInfo.RemoveAt(i);
                        lsCircleInfo.Insert(i, o);
                    }
                }

                sMsg = o.i.ToString()
                    + "\t" + o.pPos.X.ToString()
                    + "\t" + o.pPos.Y.ToString()
                    + "\t" + o.dValue.ToString();
            }

            // All points are returned, disabled ones included, so the caller must filter on
            // bEnabled or NaN.
            retArr = lsCircleInfo.ToArray();
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 幅走査して最大値を求める
        /// </summary>
        /// <param name="iWidth">画像横幅</param>
        /// <param name="iHeight">画像縦幅</param>
        /// <param name="arrD">D指定値配列</param>
        /// <param name="dPxDist">Pixel Length</param>
        /// <param name="stParam">清聞条件</param>
        /// <param name="retRef">Calibration Info</param>
        /// <param name="retErr">retErr</param>
        /// <returns>成否</returns>
        private bool GetSurveyData(BackgroundWorker bw, DoWorkEventArgs e, int iWidth, int iHeight, double[] arrD, double dPxDist, 
            stCalibrationParam stParam, int iCount, int iMax, ref clsRefineCalibration retRef, ref string retErr)
        {
            bool bRet;
            bRet = false;

            string sMsg;
            sMsg = "";
            string sNum;
            sNum = "";

            double dWaveLength;
            double dDistance;

            // Both values are scaled by 10^7. dWaveLength is built from stParam.Distance and
            // passed as the second setCalibrationTotal argument. dDistance is computed from
            // dPxDist but not passed on; init gets the unscaled dPxDist.
            dWaveLength = stParam.Distance * Math.Pow(10, 7);
            dDistance = dPxDist * Math.Pow(10, 7);

            retErr = "";

            try
            {
                if (m_bDebugOmitCalibration)
                {
                    if (m_bDebug)
                    {
                    }
                }
                else
                {
                    if (LINKAGE_EXTERNAL_EXE.bLinkageGnuplot)
                    {
                    }
                }
                // init must run before setCalibrationTotal and setTheoryData, and retRef must
                // already exist because it is used, not replaced.
                retRef.init(iWidth, iHeight, REFINE_CALI_SECTOR, dPxDist, CLS_SETUP.MaskData, m_bDebug);
                retRef.setCalibrationTotal(stParam.WaveLength, dWaveLength, stParam.Horizontal, stParam.Vertical, stParam.Center);

                // Adds one theory circle per D entry in list order, so getCalibrationCircle(t)
                // later matches ARR_REFINE_CALI_D[t].
                for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
                {
                    retRef.setTheoryData(ARR_REFINE_CALI_D[i].d);
                }

                // The counter text appears only for multi-run calls. For example, iCount 0 with
                // iMax 3 gives " [1/3] "; with iMax 1, sNum stays empty.
                sMsg = "<max>" + REFINE_CALI_SECTOR.ToString() + "\t<cap>Peak Fitting...";
                if (iMax > 1)
                {
                    sNum = " [" + (iCount + 1).ToString() + "/" + iMax.ToString() + "] ";
                }
                sMsg += sNum;
                sMsg += "\t";
                bw.ReportProgress(0, sMsg);

                if (m_bDebug)
                {
                }

                int iVisDivideNum;
                // Report interval is a tenth of the sector count, limited to 1..10. For example,
                // 36 sectors gives 3, 360 gives 36 which is capped to 10, and 5 gives 0 which is
                // raised to 1.
                iVisDivideNum = REFINE_CALI_SECTOR / 10;
                if (iVisDivideNum > 10)
                {
                    iVisDivideNum = 10;
                }
                if (iVisDivideNum == 0)
                {
                    iVisDivideNum = 1;
                }
                bool bOutVisual = false;

                // Sectorごとに走査して最大値を求める
                // Sector数分ループ
                for (int i = 0; i < REFINE_CALI_SECTOR; i++)
                {
                    // スレッド状態チェック
                    if (CheckRunProcCancel(bw, e) == false)
                    {
                        // Cancellation is turned into an exception so the catch below records
                        // "[Survey] Interrupted." in retErr and returns false.
                        bRet = false;
                        throw new Exception("[Survey] Interrupted.");
                    }

                    // Progress is thinned only when m_bDebugOmitCalibration is set; otherwise
                    // every sector reports, using the sector index as the percentage argument.
                    if (m_bDebugOmitCalibration)
                    {
                        if (i % iVisDivideNum == 0)
                        {
                            bOutVisual = true;
                        }
                        else
                        {
                            bOutVisual = false;
                        }
                    }
                    else
                    {
                        bOutVisual = true;
                    }
                    if (bOutVisual)
                    {
                        sMsg = "<cap>Peak Fitting...";
                        sMsg += sNum;
                        sMsg += "\t<vis>";
                        bw.ReportProgress(i, sMsg);
                    }

                    clsSurveyCalData[] arrSurCal;
                    // A fresh survey array is built for each sector, one entry per D, and handed
                    // to the peak step for that sector only.
                    arrSurCal = new clsSurveyCalData[ARR_REFINE_CALI_D.Count];

                    // D指定値分ループ
                    for (int t = 0; t < ARR_REFINE_CALI_D.Count; t++)
                    {
                        arrSurCal[t] = new clsSurveyCalData();

                        arrSurCal[t].d = ARR_REFINE_CALI_D[t].d;
                        // Each entry starts disabled and is enabled only when the width sample
                        // read at least one unmasked in-image pixel.
                        arrSurCal[t].bEnabled = false;

                        clsCalibrationCircle cCircle;
                        cCircle = retRef.getCalibrationCircle(t);

                        stCalibrationPoint stCurrC;
                        stCurrC = cCircle.GetTheoryPoint(i);

                        // Samples across the ring at this sector's theoretical point of circle t,
                        // using that D's own width.
                        if (GetWidthSurveyData(stCurrC.pfPos, stCurrC.dAngle, ARR_REFINE_CALI_D[t].iWidth, iWidth, iHeight, ref arrSurCal[t].stArrData))
                        {
                            arrSurCal[t].bEnabled = true;
                        }

                    }



                    if (m_bDebugOmitCalibration)
                    {
                        // The omit mode takes the raw brightest sample; the non-Gnuplot path also
                        // refines the position with getCenterValueInfo. A false result aborts all
                        // remaining sectors.
                        if (GetSurveyDataOmitGaussian(bw, e, i, arrD, ref retRef, ref arrSurCal, ref retErr) == false)
                        {
                            throw new Exception("[Error] OmitGaussianFitting error.");
                        }
                    }
                    else
                    {
                        if (LINKAGE_EXTERNAL_EXE.bLinkageGnuplot)
                        {
                        }
                        else
                        {
                            // Non Gnuplot
                            if (GetSurveyDataNoGnuplot(bw, e, i, arrD, ref retRef, ref arrSurCal, ref retErr) == false)
                            {
                                throw new Exception("[Error] NonGnuplot error.");
                            }
                        }
                    }

                    // Set after each completed sector, so a sector count of zero returns false
                    // even though nothing failed.
                    bRet = true;

                    if (m_bDebug)
                    {
                    }

                }
            }
            catch (Exception ec)
            {
                // Any failure, cancellation included, ends the whole survey; the message is
                // returned in retErr and logged.
                bRet = false;
                retErr = ec.Message;
                string sLog;
                sLog = string.Format("GetSurveyData Err: {0}", ec.Message);
                CLS_LOG.HandleMessage(sLog, false, true, true);
            }
            finally
            {

            }
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Survey Data Get In Gnuplot
        /// </summary>
        /// <param name="bw">Background Thread Info</param>
        /// <param name="e">Event DoWorkEventArgs</param>
        /// <param name="iIndex">Index</param>
        /// <param name="arrD">D指定値配列</param>
        /// <param name="retRef">Calibration Info</param>
        /// <param name="retSurCal">Survey Calibration Info</param>
        /// <param name="retErr">retErr</param>
        /// <returns>成否</returns>
        private bool GetSurveyDataGnuplot(BackgroundWorker bw, DoWorkEventArgs e, int iIndex,
            double[] arrD, ref clsRefineCalibration retRef, ref clsSurveyCalData[] retSurCal, ref string retErr)
        {
            bool bRet;
            bRet = false;
            retErr = "";

            string sMsg;
            sMsg = "";


            List<string> lsOut;
            lsOut = new List<string>();
            lsOut.Clear();

            double dResult2;
            dResult2 = 0;

            stSurveyPeak[] arrSP;
            arrSP = null;

            clsCalibrationCircle cCircle;
            // The peak search for all D values at once is driven by the angle of circle 0's theory
            // point at this index; arrSP holds one peak per D in the same order.
            cCircle = retRef.getCalibrationCircle(0);
            stCalibrationPoint stCurrC;
            stCurrC = cCircle.GetTheoryPoint(iIndex);
            bRet = retRef.getPeakToGnuplot(stCurrC.dAngle, false, arrD, retSurCal, ref arrSP);

            for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
            {
                stCalibrationPoint stResultC;
                stResultC = new stCalibrationPoint();

                cCircle = retRef.getCalibrationCircle(i);
                stCurrC = cCircle.GetTheoryPoint(iIndex);

                dResult2 = 0;
                stResultC.dAngle = stCurrC.dAngle;
                // Enable state, position and value are taken from the peak found for this D; the
                // angle comes from the theory point.
                stResultC.bEnable = arrSP[i].stPeak.bEnabled;
                stResultC.pfPos = new PointF((float)arrSP[i].stPeak.pPos.X, (float)arrSP[i].stPeak.pPos.Y);

                dResult2 = clsSettingUtil.getDistance2Point(stResultC.pfPos.X, stResultC.pfPos.Y, cCircle.Center.X, cCircle.Center.Y);
                stResultC.dDistance = dResult2;

                double dLength;
                dLength = stResultC.dDistance;

                double dLength_mm;
                // Pixel radius times PxDist over Distance gives the tangent that Math.Atan turns
                // into an angle in radians. For example, a ratio of 0.1 gives about 0.0997.
                dLength_mm = dLength * cCircle.PxDist / cCircle.Distance;

                stResultC.dTwoTheta = Math.Atan(dLength_mm);

                stResultC.dValue = arrSP[i].stPeak.dValue;

                // A missed peak also disables the theory point, so later comparisons such as
                // GetCalMatch skip this index for this circle.
                if(stResultC.bEnable == false)
                {
                    stCurrC.bEnable = false;
                }

                // Both points are stored on the circle and then written back through
                // updateCalibrationCircle, so retRef holds the update.
                cCircle.SetSurveyData(iIndex, stResultC);
                cCircle.SetTheoryData(iIndex, stCurrC);

                retRef.updateCalibrationCircle(i, cCircle);

                sMsg = "D=" + arrD[i].ToString() + " FLG=" + stResultC.bEnable.ToString() + " Pos X=" + stResultC.pfPos.X.ToString() + " Y=" + stResultC.pfPos.Y.ToString() + " ";
                sMsg += "Angle=" + stResultC.dAngle.ToString() + " Dist=" + stResultC.dDistance.ToString() + " Val=" + stResultC.dValue.ToString();

            }

            // Returns the result of getPeakToGnuplot; the per-D update loop runs whether that call
            // succeeded or not.
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Survey Data Get In Non Gnuplot
        /// </summary>
        /// <param name="bw">Background Thread Info</param>
        /// <param name="e">Event DoWorkEventArgs</param>
        /// <param name="iIndex">Index</param>
        /// <param name="arrD">D指定値配列</param>
        /// <param name="retRef">Calibration Info</param>
        /// <param name="retSurCal">Survey Calibration Info</param>
        /// <param name="retErr">retErr</param>
        /// <returns>成否</returns>
        private bool GetSurveyDataNoGnuplot(BackgroundWorker bw, DoWorkEventArgs e, int iIndex,
            double[] arrD, ref clsRefineCalibration retRef, ref clsSurveyCalData[] retSurCal, ref string retErr)
        {
            bool bRet;
            bRet = false;
            retErr = "";

            string sMsg;
            sMsg = "";

            int iTarget;
            iTarget = 0;
            int iPos;
            iPos = 0;
            double dDist;
            dDist = 0;

            // Indexes circles and retSurCal by arrD's position, so arrD must be no longer than
            // ARR_REFINE_CALI_D and the survey array.
            for (int i = 0; i < arrD.Length; i++)
            {
                stCalibrationPoint stResultC;
                stResultC = new stCalibrationPoint();

                clsCalibrationCircle cCircle;
                cCircle = retRef.getCalibrationCircle(i);
                stCalibrationPoint stCurrC;
                stCurrC = cCircle.GetTheoryPoint(iIndex);

                stResultC.dAngle = stCurrC.dAngle;

                // A D with no readable sample disables both the theory and survey point at this
                // index.
                if (retSurCal[i].bEnabled)
                {
                    List<stImageInfo> lsSurData = new List<stImageInfo>(retSurCal[i].stArrData);

                    stResultC.bEnable = true;

                    // MaxPeakPos in CalibrationCircle
                    clsSettingUtil.getMaxValueInfo(lsSurData, ref iTarget);

                    // getCenterValueInfo picks the final sample index iPos from the peak at
                    // iTarget. If it fails, this D is disabled at this index even though pixels
                    // were read.
                    if (retRef.getCenterValueInfo(lsSurData, iTarget, ref iPos))
                    {
                        stResultC.pfPos = new PointF(lsSurData[iPos].pPos.X, lsSurData[iPos].pPos.Y);

                        dDist = clsSettingUtil.getDistance2Point(stResultC.pfPos.X, stResultC.pfPos.Y, cCircle.Center.X, cCircle.Center.Y);
                        stResultC.dDistance = dDist;
                        double dLength_mm;
                        // Same tangent conversion as the Gnuplot path; for example, a radius of
                        // 500 with PxDist/Distance of 0.0002 gives a ratio of 0.1 and atan of
                        // about 0.0997 rad.
                        dLength_mm = stResultC.dDistance * cCircle.PxDist / cCircle.Distance;
                        stResultC.dTwoTheta = Math.Atan(dLength_mm);

                        stResultC.dValue = lsSurData[iPos].dValue;
                    }
                    else
                    {
                        stCurrC.bEnable = false;
                        stResultC.bEnable = false;
                    }

                }
                else
                {
                    stCurrC.bEnable = false;
                    stResultC.bEnable = false;
                }

                // Theory and survey points are written together so a disabled pair stays
                // consistent, then the circle is written back to retRef.
                cCircle.SetTheoryData(iIndex, stCurrC);
                cCircle.SetSurveyData(iIndex, stResultC);

                retRef.updateCalibrationCircle(i, cCircle);

                sMsg = "FLG=" + stResultC.bEnable.ToString() + " X=" + stResultC.pfPos.X.ToString() + " Y=" + stResultC.pfPos.Y.ToString() + " ";
                sMsg += "Angle=" + stResultC.dAngle.ToString() + " Dist=" + stResultC.dDistance.ToString() + " Val=" + stResultC.dValue.ToString();

            }
            // Always true; per-D misses are recorded as disabled points rather than failures.
            bRet = true;
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Survey Data Get Omit Gaussian Fitting
        /// </summary>
        /// <param name="bw">Background Thread Info</param>
        /// <param name="e">Event DoWorkEventArgs</param>
        /// <param name="iIndex">Index</param>
        /// <param name="arrD">D指定値配列</param>
        /// <param name="retRef">Calibration Info</param>
        /// <param name="retSurCal">Survey Calibration Info</param>
        /// <param name="retErr">retErr</param>
        /// <returns>成否</returns>
        private bool GetSurveyDataOmitGaussian(BackgroundWorker bw, DoWorkEventArgs e, int iIndex,
            double[] arrD, ref clsRefineCalibration retRef, ref clsSurveyCalData[] retSurCal, ref string retErr)
        {
            bool bRet;
            bRet = false;
            retErr = "";

            string sMsg;
            sMsg = "";

            int iTarget;
            iTarget = 0;
            double dResult2;
            dResult2 = 0;

            for (int i = 0; i < arrD.Length; i++)
            {
                stCalibrationPoint stResultC;
                stResultC = new stCalibrationPoint();

                clsCalibrationCircle cCircle;
                cCircle = retRef.getCalibrationCircle(i);
                stCalibrationPoint stCurrC;
                stCurrC = cCircle.GetTheoryPoint(iIndex);

                stResultC.dAngle = stCurrC.dAngle;

                if (retSurCal[i].bEnabled)
                {
                    List<stImageInfo> lsSurData = new List<stImageInfo>(retSurCal[i].stArrData);

                    stResultC.bEnable = true;

                    // MaxPeakPos in CalibrationCircle
                    clsSettingUtil.getMaxValueInfo(lsSurData, ref iTarget);
                    // Uses the brightest sample's pixel directly, without any centring step.
                    stResultC.pfPos = new PointF(lsSurData[iTarget].pPos.X, lsSurData[iTarget].pPos.Y);

                    // Same radius calculation as the other paths, through the PointF overload of
                    // getDistance2Point.
                    dResult2 = clsSettingUtil.getDistance2Point(cCircle.Center, stResultC.pfPos);
                    stResultC.dDistance = dResult2;

                    double dLength_mm;
                    dLength_mm = stResultC.dDistance * cCircle.PxDist / cCircle.Distance;

                    stResultC.dTwoTheta = Math.Atan(dLength_mm);
                    stResultC.dValue = lsSurData[iTarget].dValue;
                }
                else
                {
                    stCurrC.bEnable = false;
                    stResultC.bEnable = false;
                }

                cCircle.SetTheoryData(iIndex, stCurrC);
                cCircle.SetSurveyData(iIndex, stResultC);

                retRef.updateCalibrationCircle(i, cCircle);

                sMsg = "FLG=" + stResultC.bEnable.ToString() + " X=" + stResultC.pfPos.X.ToString() + " Y=" + stResultC.pfPos.Y.ToString() + " ";
                sMsg += "Angle=" + stResultC.dAngle.ToString() + " Dist=" + stResultC.dDistance.ToString() + " Val=" + stResultC.dValue.ToString();

            }
            // Always true; misses are recorded as disabled points, as in the non-Gnuplot path.
            bRet = true;
            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// C* Circleを作成する
        /// </summary>
        /// <param name="stCondition">キャリブレント情報</param>
        /// <param name="retRef">Calibration Info</param>
        private void CreateTheoryCircles(stCalibrationParam stCondition, 
            ref clsRefineCalibration retRef)
        {
            // D指定値分ループ
            for (int j = 0; j < ARR_REFINE_CALI_D.Count; j++)
            {
                // C生成
                clsCalibrationCircle cCircle;
                // Circles are fetched by D index and built in place from the same condition, one
                // per D entry.
                cCircle = retRef.getCalibrationCircle(j);

                cCircle.CreateTheoryCircle(stCondition);
            }


        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 有効なデータを判定する
        /// </summary>
        /// <param name="retRef">Calibration Info</param>
        private void JudgeSurveyData(ref clsRefineCalibration retRef)
        {
            double dMax;
            dMax = 0;

            // D指定値分ループ
            for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
            {
                // D指定
                dMax = ARR_REFINE_CALI_D[i].iWidth;

                clsCalibrationCircle cCircle;
                cCircle = retRef.getCalibrationCircle(i);
                // Each circle's own width, converted to double, is the threshold JudgeEnableData
                // uses to decide which survey points stay enabled.
                cCircle.JudgeEnableData(dMax);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Dataが存在するかどうかを確認する
        /// </summary>
        /// <param name="arrParam">有効数</param>
        /// <returns>成否</returns>
        private bool CheckDataEnableNum(stCalibrationParam[] arrParam)
        {
            bool bRet;
            bRet = false;

            // Returns true as soon as any D has at least one enabled point; an empty array returns
            // false.
            for (int i = 0; i < arrParam.Length; i++)
            {
                stCalibrationParam o;
                o = arrParam[i];

                if (o.EnableDataNum > 0)
                {
                    bRet = true;
                    break;
                }

            }

            return bRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 処理毎に有効な数をまとめる
        /// </summary>
        /// <param name="cRef">Calibration Info</param>
        /// <returns>パラメータ情報</returns>
        private stCalibrationParam[] GetDataEnabledNum(clsRefineCalibration cRef)
        {
            List<stCalibrationParam> lsParam;
            lsParam = new List<stCalibrationParam>();

            // D指定値分ループ
            for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
            {
                stCalibrationParam oParam;
                oParam = new stCalibrationParam();

                // 列挙してインデックスで検索する
                IEnumerable<int> iEnum;
                // Finds an existing entry with the same D value so that duplicate D values share
                // one result entry; Index is the entry's position in lsParam.
                iEnum = (
                    from ano in lsParam.Select((item, index) => new { Item = item, Index = index })
                    where ano.Item.D == ARR_REFINE_CALI_D[i].d
                    select ano.Index);

                List<int> liFind;
                liFind = iEnum.ToList();

                int iFind;
                iFind = -1;

                if (liFind.Count == 0)
                {
                    iFind = -1;
                }
                else
                {
                    if (liFind[0] < 0)
                    {
                        iFind = -1;
                    }
                    else
                    {
                        iFind = liFind[0];
                    }
                }

                // A new D value takes D and N from the list entry; a repeated D reuses the stored
                // entry.
                if (iFind < 0)
                {
                    oParam.D = ARR_REFINE_CALI_D[i].d;
                    oParam.N = ARR_REFINE_CALI_D[i].n;
                }
                else
                {
                    oParam = lsParam[iFind];
                }

                // D指定で求めた要素数
                clsCalibrationCircle cCircle;
                cCircle = cRef.getCalibrationCircle(i);

                int iEnableNum;
                iEnableNum = cCircle.GetEnableDataNum();

                // The count replaces, not adds to, any earlier count. For example, two circles
                // with the same D and counts 12 then 7 leave 7.
                oParam.EnableDataNum = iEnableNum;

                if (iFind < 0)
                {
                    lsParam.Add(oParam);
                }
                else
                {
                    // Writes the updated entry back in place so the result keeps first-seen D
                    // order.
                    lsParam.RemoveAt(iFind);
                    lsParam.Insert(iFind, oParam);
                }
            }

            return lsParam.ToArray();
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// 理論値と実測値が画像範囲内でどの程度一致するか求める。
        /// </summary>
        /// <param name="stCondition">キャリブレント情報</param>
        /// <param name="cRef">Calibration Info</param>
        /// <param name="lImgWidth">画像横幅</param>
        /// <param name="lImgHeight">画像縦幅</param>
        /// <returns>指定条件で得られる値</returns>
        private double GetCalMatch(stCalibrationParam stCondition, 
            clsRefineCalibration cRef, long lImgWidth, long lImgHeight)
        {
            double dRet;
            dRet = 0;

            double dwkAllcount;
            dwkAllcount = 0;
            double dwk;
            dwk = 0;

            // D指定値分ループ
            for (int iD = 0; iD < ARR_REFINE_CALI_D.Count; iD++)
            {
                clsCalibrationCircle cCircle;
                cCircle = cRef.getCalibrationCircle(iD);

                // Resets each circle's center, distance (scaled by 10^7), wavelength and tilts
                // from the condition and recomputes two-theta and radius, so the circles in cRef
                // keep this condition after the call.
                cCircle.Center = new PointF(stCondition.Center.X, stCondition.Center.Y);
                cCircle.Distance = stCondition.Distance * Math.Pow(10, 7);
                cCircle.Wavelength = stCondition.WaveLength;
                cCircle.SetTilts(stCondition.Horizontal, stCondition.Vertical);
                cCircle.SetTwoTheta();
                cCircle.SetDefRadius();

                // 計算可能範囲内であるか
                for (int iCount = 0; iCount < cCircle.Count; iCount++)
                {
                    stCalibrationPoint pNowT;
                    pNowT = cCircle.GetSurveyPoint(iCount);
                    stCalibrationPoint pTheoT;
                    pTheoT = cCircle.GetTheoryPoint(iCount);

                    // A pair counts only if both the survey and theory positions lie inside
                    // 0..width and 0..height, with the upper bounds excluded.
                    if (pNowT.pfPos.X >= 0f && pNowT.pfPos.X < lImgWidth && pNowT.pfPos.Y >= 0f && pNowT.pfPos.Y < lImgHeight
                        && pTheoT.pfPos.X >= 0f && pTheoT.pfPos.X < lImgWidth && pTheoT.pfPos.Y >= 0f && pTheoT.pfPos.Y < lImgHeight)
                    {
                        // 照射してるかどうか
                        if (pNowT.bEnable && pTheoT.bEnable)
                        {
                            double dd;
                            dd = clsSettingUtil.getDistance2Point(pNowT.pfPos,
                                        pTheoT.pfPos);

                            double dw;
                            dw = 0;
                            // Exact overlap scores 1.0, a distance up to 1 pixel scores 0.8, and
                            // anything farther scores 0 but still counts in the denominator.
                            if (dd == 0)
                            {
                                dw = 1.0;
                            }
                            else
                            {
                                if (dd <= 1)
                                {
                                    dw = 0.8;
                                }
                                
                            }

                            dwk += dw;
                            dwkAllcount++;
                        }
                    }
                 }
            }
            // Returns the mean score, or 0 when nothing was counted or every score was 0. For
            // example, distances 0, 0.5 and 3 give (1.0 + 0.8 + 0) / 3 = 0.6.
            if (dwk > 0 && dwkAllcount > 0)
            {
                dRet = dwk / dwkAllcount;
            }


            return dRet;
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// キャリブレントの中点をRefineする
        /// </summary>
        /// <param name="stCondition">キャリブレント情報</param>
        /// <param name="cRef">Calibration Info</param>
        /// <param name="retReliability">信頼性</param>
        /// <param name="retCenter">中点</param>
        /// <returns>成否</returns>
        private bool RefineCenter(
            stCalibrationParam stCondition, clsRefineCalibration cRef,
            ref double retReliability, ref PointF retCenter)
        {
            bool bRet;
            bRet = false;

            // On failure the caller gets an empty point and a NaN reliability.
            retCenter = new PointF();
            retReliability = Double.NaN;

            PointF pfHCenter;
            pfHCenter = new PointF();
            PointF pfVCenter;
            pfVCenter = new PointF();

            double dbH;
            dbH = Double.NaN;
            double dbV;
            dbV = Double.NaN;

            int iComplete;
            iComplete = 0;

            int iLoop;
            // With iLoop at 1 the loop body runs once, so the center taken from retCenter below
            // applies only when more passes are set.
            iLoop = 1;
            if (m_bDebug)
            {
            }
            // 回数ループ
            for (int iCount = 0; iCount < iLoop; iCount++)
            {
                if (iCount > 0)
                {
                    // On later passes each circle is rebuilt around the center found by the
                    // previous pass.
                    stCondition.Center = new PointF(retCenter.X, retCenter.Y);
                }

                // 中心点の可能性を再計算させる為の条件を求める

                // 最大有効数
                int iHFindNum;
                iHFindNum = -1;
                int iMaxEnableNum;
                iMaxEnableNum = -1;

                // D指定値分ループ
                for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
                {
                    clsCalibrationCircle cCircle;
                    cCircle = cRef.getCalibrationCircle(i);

                    cCircle.Center = new PointF((float)stCondition.Center.X, (float)stCondition.Center.Y);
                    cCircle.Distance = (double)stCondition.Distance * Math.Pow(10, 7);
                    cCircle.Wavelength = (double)stCondition.WaveLength;
                    cCircle.SetTilts(stCondition.Horizontal, stCondition.Vertical);
                    cCircle.SetTwoTheta();
                    cCircle.SetDefRadius();

                    int iEnableNum;
                    iEnableNum = cCircle.GetEnableDataNum();

                    // Strict comparison keeps the first circle when counts tie; the circle with
                    // the most enabled points is used for the first center estimate.
                    if (iMaxEnableNum < iEnableNum)
                    {
                        iHFindNum = i;
                        iMaxEnableNum = iEnableNum;
                    }
                }

                if (iHFindNum >= 0)
                {
                    // 有効数が最大の円で求める
                    clsCalibrationCircle cCircle;
                    cCircle = cRef.getCalibrationCircle(iHFindNum);

                    // Make Hcenter O Zahyou
                    if (cCircle.RefineCenter(ref pfHCenter, ref dbH))
                    {
                        // The first estimate adds 1 and the second adds 2, so iComplete reaches 3
                        // only when both succeed.
                        iComplete++;
                    }
                }

                for (int i = 0; i < ARR_REFINE_CALI_D.Count; i++)
                {
                    clsCalibrationCircle cCircle;
                    cCircle = cRef.getCalibrationCircle(i);
                    int iEnableNum;
                    iEnableNum = cCircle.GetEnableDataNum();

                    // The second estimate uses the first circle with at least 15 enabled points
                    // whose RefineCenter succeeds; this may be the same circle as the first
                    // estimate.
                    if (iEnableNum >= 15)
                    {
                        // Make Vcenter O Zahyou
                        if (cCircle.RefineCenter(ref pfVCenter, ref dbV))
                        {
                            iComplete+=2;
                            // Stops at the first success so the second estimate is counted once.
                            break;
                        }
                    }
                    
                }

                if (iComplete == 3)
                {
                    //決定
                    retCenter.X = (float)((pfHCenter.X + pfVCenter.X) / 2);
                    // The center is the midpoint of the two estimates. For example, (100, 200) and
                    // (102, 198) give (101, 199).
                    retCenter.Y = (float)((pfHCenter.Y + pfVCenter.Y) / 2);
                    // Reliability is the mean of the two values returned by the circles'
                    // RefineCenter calls.
                    retReliability = (dbH + dbV) / 2;

                    if (m_bDebug)
                    {
                    }
                    bRet = true;
                }
            }
            if (m_bDebug)
            {
            }

            return bRet;
        }
    }
}
