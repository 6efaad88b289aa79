using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// one calibrant ring: theoretical vs measured points per sector and refinement maths
    public class clsCalibrationCircle
    {
        public PointF Center; // ring centre px (fitted)
        public int Count; // number of sectors
        public double Distance; // sample-detector distance
        public stCalibrationPoint[] m_arrSurvey; // measured point per sector
        public stCalibrationPoint[] m_arrTheory; // theoretical point per sector
        public double PxDist; // pixel size (same unit as Distance)
        public double Wavelength; // X-ray wavelength
        public void CreateTheoryCircle(stCalibrationParam param) => throw null; // compute theoretical ring (per sector points) for this d from wavelength, distance, centre, tilts [domain: Bragg 2theta = 2 asin(lambda/2d)]
        public List<string> DebugLogDifferencePosition(string action) => throw null; // debug lines: measured vs theoretical positions per sector
        public double GetCircleCenterDispersion() => throw null; // std. deviation of measured radii about fitted centre; negative = unusable
        public int GetEnableDataNum() => throw null; // number of sectors with both points enabled
        public stCalibrationPoint GetSurveyPoint(int sector) => throw null; // measured point for a sector
        public stCalibrationPoint GetTheoryPoint(int sector) => throw null; // theoretical point for a sector
        public void JudgeEnableData(double maxDeviation) => throw null; // disable sectors whose measured radius deviates from theory by more than maxDeviation
        public bool RefineCenter(ref PointF center, ref double value) => throw null; // least-squares circle fit of enabled measured points; returns fitted centre and residual
        public void RefineTiltsOne(int width, int height, double h0, double v0, ref double h, ref double v) => throw null; // refine tilts for this ring (search around h0,v0)
        public bool RefineWavelengthDistance(stRefineCalibrationFlg flags, double h, double v, ref double wavelength, ref double distance) => throw null; // refine wavelength and/or distance (by flags) to match measured radii
        public void SetDefRadius() => throw null; // recompute theoretical radius (px) from 2theta, Distance, PxDist
        public void SetSurveyData(int sector, stCalibrationPoint point) => throw null; // store measured (peak) point
        public void SetTheoryData(int sector, stCalibrationPoint point) => throw null; // store theoretical point
        public void SetTilts(double horizontal, double vertical) => throw null; // set detector tilts (deg)
        public void SetTwoTheta() => throw null; // recompute 2theta of the ring from d, wavelength
    }
}
