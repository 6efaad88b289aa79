using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// calibration refinement driver holding one clsCalibrationCircle per calibrant d
    public class clsRefineCalibration
    {
        private int m_iWidth = 0;
        private int m_iHeight = 0;
        private int m_iSectors = 0;
        private double m_dPxDist = 0; // mm * 1e7 (circles hold Distance in the same unit)
        private int[][] m_arrMask = null;
        private bool m_bDebug = false;
        private double m_dWavelength = 0;
        private double m_dDistance = 0; // mm * 1e7
        private double m_dH = 0;
        private double m_dV = 0;
        private PointF m_pfCenter;
        private List<clsCalibrationCircle> m_arrCircle = new List<clsCalibrationCircle>();

        public clsCalibrationCircle getCalibrationCircle(int index)
        {
            return m_arrCircle[index];
        }

        /// peak centre index in a radial profile around maxIndex: centroid of the contiguous part above half maximum
        /// (background = lowest enabled value), rounded to the nearest sample
        public bool getCenterValueInfo(List<stImageInfo> profile, int maxIndex, ref int centerIndex)
        {
            if (maxIndex < 0 || maxIndex >= profile.Count || !profile[maxIndex].bEnabled) return false;
            double dBase = double.MaxValue;
            foreach (stImageInfo o in profile)
            {
                if (o.bEnabled && !double.IsNaN(o.dValue) && o.dValue < dBase) dBase = o.dValue;
            }
            double dHeight = profile[maxIndex].dValue - dBase;
            if (!(dHeight > 0)) return false;
            double dHalf = dBase + dHeight / 2;

            int iFrom = maxIndex;
            int iTo = maxIndex;
            while (iFrom - 1 >= 0 && profile[iFrom - 1].bEnabled && profile[iFrom - 1].dValue > dHalf) iFrom--;
            while (iTo + 1 < profile.Count && profile[iTo + 1].bEnabled && profile[iTo + 1].dValue > dHalf) iTo++;
            double dW = 0;
            double dWi = 0;
            for (int i = iFrom; i <= iTo; i++)
            {
                double w = profile[i].dValue - dBase;
                dW += w;
                dWi += w * i;
            }
            centerIndex = (int)System.Math.Round(dWi / dW, MidpointRounding.AwayFromZero);
            return true;
        }

        /// peak of each d profile of one sector, found in-process (maximum, then half-maximum centroid); false if none found
        public bool getPeakToGnuplot(double angle, bool debug, double[] dValues, clsSurveyCalData[] profiles, ref stSurveyPeak[] peaks)
        {
            bool bRet = false;
            peaks = new stSurveyPeak[dValues.Length];
            for (int t = 0; t < dValues.Length; t++)
            {
                peaks[t].stPeak.bEnabled = false;
                peaks[t].stPeak.dValue = double.NaN;
                if (t >= profiles.Length || profiles[t] == null || !profiles[t].bEnabled || profiles[t].stArrData == null) continue;
                List<stImageInfo> ls = new List<stImageInfo>(profiles[t].stArrData);
                int iMax = -1;
                int iCenter = -1;
                clsSettingUtil.getMaxValueInfo(ls, ref iMax);
                if (!getCenterValueInfo(ls, iMax, ref iCenter)) continue;
                peaks[t].stPeak = ls[iCenter];
                peaks[t].stPeak.bEnabled = true;
                bRet = true;
            }
            return bRet;
        }

        /// image size, number of sectors, pixel size [mm] (held as mm * 1e7 like the circles' Distance), mask
        public void init(int width, int height, int sectors, double pxDist, int[][] mask, bool debug)
        {
            m_iWidth = width;
            m_iHeight = height;
            m_iSectors = sectors;
            m_dPxDist = pxDist * clsSettingUtil.LENGTH_SCALE;
            m_arrMask = mask;
            m_bDebug = debug;
            m_arrCircle.Clear();
        }

        /// starting geometry: wavelength [Å], distance [mm * 1e7], tilts [deg], centre [px]
        public void setCalibrationTotal(double wavelength, double distance, double h, double v, PointF center)
        {
            m_dWavelength = wavelength;
            m_dDistance = distance;
            m_dH = h;
            m_dV = v;
            m_pfCenter = center;
        }

        public void setTheoryData(double d)
        {
            clsCalibrationCircle c = new clsCalibrationCircle(d, m_iSectors, m_iWidth, m_iHeight);
            c.PxDist = m_dPxDist;
            c.CreateTheory(m_pfCenter, m_dDistance, m_dWavelength, m_dH, m_dV);
            m_arrCircle.Add(c);
        }

        public void updateCalibrationCircle(int index, clsCalibrationCircle circle)
        {
            m_arrCircle[index] = circle;
        }
    }
}
