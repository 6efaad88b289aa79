/*
 * Keeps one calibration circle per d value, built from a shared geometry, and finds the peak of
 * each d's radial profile. The calls have to come in order. init sets the image size, sector
 * count, scaled pixel size and mask, and clears the circles. setCalibrationTotal stores the
 * wavelength, distance, tilts and centre. Each setTheoryData call then appends a circle built from
 * the values stored at that moment. Circles are addressed by their position in the list.
 * getPeakToGnuplot takes each profile's maximum and refines it with getCenterValueInfo's
 * half-height centroid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// キャリブレーションのリファイン. Calibrant の d ごとに clsCalibrationCircle を 1 つ持つ.
    /// </summary>
    public class clsRefineCalibration
    {
        private int m_iWidth = 0;
        private int m_iHeight = 0;
        private int m_iSectors = 0;
        /// <summary>
        /// Scaled in init by LENGTH_SCALE, so a pixel size of 0.172 mm is held as 1,720,000.
        /// </summary>
        private double m_dPxDist = 0; // mm * 1e7 (circles hold Distance in the same unit)
        private int[][] m_arrMask = null;
        private bool m_bDebug = false;
        private double m_dWavelength = 0;
        /// <summary>
        /// Stored exactly as given to setCalibrationTotal, with no scaling, unlike m_dPxDist.
        /// </summary>
        private double m_dDistance = 0; // mm * 1e7
        private double m_dH = 0;
        private double m_dV = 0;
        private PointF m_pfCenter;
        /// <summary>
        /// Indexes follow the order of setTheoryData calls made since the last init.
        /// </summary>
        private List<clsCalibrationCircle> m_arrCircle = new List<clsCalibrationCircle>();

        public clsCalibrationCircle getCalibrationCircle(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException.
            return m_arrCircle[index];
        }

        /// <summary>
        /// 動径プロファイルの maxIndex まわりのピーク中心のインデックス: 半値を超える連続部分の重心
        /// (バックグラウンドは有効な最小値) を最も近いサンプルに丸める.
        /// </summary>
        public bool getCenterValueInfo(List<stImageInfo> profile, int maxIndex, ref int centerIndex)
        {
            // getMaxValueInfo returns -1 when the profile has no enabled, non-NaN sample, so that
            // case also ends here.
            if (maxIndex < 0 || maxIndex >= profile.Count || !profile[maxIndex].bEnabled) return false;
            // The background is the lowest enabled, non-NaN value anywhere in the profile, not
            // only near the peak.
            double dBase = double.MaxValue;
            foreach (stImageInfo o in profile)
            {
                if (o.bEnabled && !double.IsNaN(o.dValue) && o.dValue < dBase) dBase = o.dValue;
            }
            double dHeight = profile[maxIndex].dValue - dBase;
            // Written as !(dHeight > 0) so that a NaN height is rejected along with a flat profile
            // whose peak equals the background.
            if (!(dHeight > 0)) return false;
            double dHalf = dBase + dHeight / 2;

            // The run grows outward while the neighbour is enabled and strictly above half height;
            // a disabled sample or one at or below half height stops it.
            int iFrom = maxIndex;
            int iTo = maxIndex;
            while (iFrom - 1 >= 0 && profile[iFrom - 1].bEnabled && profile[iFrom - 1].dValue > dHalf) iFrom--;
            while (iTo + 1 < profile.Count && profile[iTo + 1].bEnabled && profile[iTo + 1].dValue > dHalf) iTo++;
            // dW stays positive because the run contains maxIndex, whose weight is dHeight > 0,
            // and every other sample in it lies above half height. Example: values 0,8,10,6,0 with
            // maxIndex 2 give a half height of 5 and a run of indices 1..3. The weights are
            // 8,10,6, so dWi/dW = 46/24 = 1.92, which rounds to 2.
            double dW = 0;
            double dWi = 0;
            for (int i = iFrom; i <= iTo; i++)
            {
                double w = profile[i].dValue - dBase;
                dW += w;
                dWi += w * i;
            }
            // A midpoint rounds away from zero, so 1.5 becomes index 2.
            centerIndex = (int)System.Math.Round(dWi / dW, MidpointRounding.AwayFromZero);
            return true;
        }

        /// <summary>
        /// 1 セクターの各 d のプロファイルのピーク (最大値、続いて半値部分の重心). 見つからなければ false.
        /// </summary>
        public bool getPeakToGnuplot(double angle, bool debug, double[] dValues, clsSurveyCalData[] profiles, ref stSurveyPeak[] peaks)
        {
            bool bRet = false;
            // One entry per d, even when profiles is shorter; any d that is skipped keeps bEnabled
            // false and a NaN value.
            peaks = new stSurveyPeak[dValues.Length];
            for (int t = 0; t < dValues.Length; t++)
            {
                peaks[t].stPeak.bEnabled = false;
                peaks[t].stPeak.dValue = double.NaN;
                if (t >= profiles.Length || profiles[t] == null || !profiles[t].bEnabled || profiles[t].stArrData == null) continue;
                List<stImageInfo> ls = new List<stImageInfo>(profiles[t].stArrData);
                int iMax = -1;
                int iCenter = -1;
                // Sets iMax to -1 when no usable sample exists; getCenterValueInfo then returns
                // false.
                clsSettingUtil.getMaxValueInfo(ls, ref iMax);
                if (!getCenterValueInfo(ls, iMax, ref iCenter)) continue;
                // The peak is the sample at the centroid index, which can differ from the maximum
                // sample; its position and value come from that sample.
                peaks[t].stPeak = ls[iCenter];
                peaks[t].stPeak.bEnabled = true;
                bRet = true;
            }
            // True when at least one d produced a peak.
            return bRet;
        }

        /// <summary>
        /// 画像サイズ、セクター数、画素サイズ [mm] (Distance と同じ mm * 1e7 で保持)、マスクを設定する.
        /// </summary>
        public void init(int width, int height, int sectors, double pxDist, int[][] mask, bool debug)
        {
            m_iWidth = width;
            m_iHeight = height;
            m_iSectors = sectors;
            m_dPxDist = pxDist * clsSettingUtil.LENGTH_SCALE;
            m_arrMask = mask;
            m_bDebug = debug;
            // Clearing here restarts circle indexes at 0.
            m_arrCircle.Clear();
        }

        /// <summary>
        /// 初期ジオメトリを設定する: 波長 [Å]、距離 [mm * 1e7]、傾き [deg]、中心 [px].
        /// </summary>
        public void setCalibrationTotal(double wavelength, double distance, double h, double v, PointF center)
        {
            m_dWavelength = wavelength;
            m_dDistance = distance;
            m_dH = h;
            m_dV = v;
            // Circles that already exist are not rebuilt; only circles added later by
            // setTheoryData use these values.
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
            // Stores the given instance in place of the old one, with no copy.
            m_arrCircle[index] = circle;
        }
    }
}
