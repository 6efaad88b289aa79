/*
 * Models one diffraction ring of a calibrant with spacing d as Count evenly spaced sectors, each
 * with a theoretical point and a measured point. Theory points come from centre, distance,
 * wavelength and tilts through the Bragg angle and clsSlopeCoordinate.GetTwoThetaPixel, while
 * measured points are stored through SetSurveyData. A sector takes part in any fit only while both
 * its measured and theory entries are enabled. The refinements compare each point's tilt-corrected
 * radius with the untilted ring radius m_dDefRadius, which SetDefRadius derives from m_dTwoTheta,
 * so SetTwoTheta must run first, as CreateTheory does.
 */
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Calibrant の 1 リング: セクター毎の理論点と測定点、リファインの計算.
    /// Distance と PxDist は同じ単位 (mm の 1e7 倍)、Wavelength と d は Å、角度 dAngle は度。
    /// </summary>
    public class clsCalibrationCircle
    {
        public PointF Center; // beam centre px
        public int Count; // number of sectors
        public double Distance; // sample-detector distance (mm * 1e7)
        public stCalibrationPoint[] m_arrSurvey; // measured point per sector
        public stCalibrationPoint[] m_arrTheory; // theoretical point per sector
        public double PxDist; // pixel size (same unit as Distance)
        public double Wavelength; // X-ray wavelength [Å]

        private double m_dD; // d [Å]
        /// <summary>
        /// Stays NaN until SetTwoTheta runs, and again whenever Wavelength exceeds 2d.
        /// </summary>
        private double m_dTwoTheta = double.NaN; // rad
        /// <summary>
        /// Stays NaN until SetDefRadius runs; GetCircleCenterDispersion and RefineTiltsOne give up
        /// while it is NaN.
        /// </summary>
        private double m_dDefRadius = double.NaN; // 傾きなしのリング半径 [px]
        /// <summary>
        /// Tilts used by every radius computation; DispersionAt overwrites them only for the length
        /// of one evaluation.
        /// </summary>
        private double m_dH = 0;
        private double m_dV = 0;
        private int m_iWidth;
        private int m_iHeight;

        /// <summary>
        /// width and height serve only to decide in CreateTheory whether a theory point falls on
        /// the detector; both arrays hold count entries indexed by sector.
        /// </summary>
        internal clsCalibrationCircle(double d, int count, int width, int height)
        {
            m_dD = d;
            Count = count;
            m_iWidth = width;
            m_iHeight = height;
            m_arrSurvey = new stCalibrationPoint[count];
            m_arrTheory = new stCalibrationPoint[count];
        }

        /// <summary>
        /// param の条件からこの d の理論リングを作成する (param.Distance は mm).
        /// </summary>
        public void CreateTheoryCircle(stCalibrationParam param)
        {
            // The millimetre distance is scaled by clsSettingUtil.LENGTH_SCALE into the internal
            // unit used by Distance and PxDist.
            CreateTheory(param.Center, param.Distance * clsSettingUtil.LENGTH_SCALE, param.WaveLength, param.Horizontal, param.Vertical);
        }

        internal void CreateTheory(PointF center, double distance, double wavelength, double h, double v)
        {
            Center = center;
            Distance = distance;
            Wavelength = wavelength;
            m_dH = h;
            m_dV = v;
            // Order matters: SetDefRadius reads m_dTwoTheta.
            SetTwoTheta();
            SetDefRadius();
            for (int i = 0; i < Count; i++)
            {
                PointF p = m_arrTheory[i].pfPos;
                // Overwrites the enable flag: a point is on only if its position is a number
                // inside width by height, so this is where a sector disabled earlier can come
                // back.
                m_arrTheory[i].bEnable = !float.IsNaN(p.X) && p.X >= 0 && p.X < m_iWidth && p.Y >= 0 && p.Y < m_iHeight;
            }
        }

        public List<string> DebugLogDifferencePosition(string action)
        {
            List<string> arr = new List<string>();
            arr.Add(string.Format("{0} d={1} 2Theta={2} R={3}", action, m_dD, m_dTwoTheta, m_dDefRadius));
            arr.Add("No\tAngle\tEnable\tSurveyX\tSurveyY\tTheoryX\tTheoryY\tDiff");
            for (int i = 0; i < Count; i++)
            {
                stCalibrationPoint s = m_arrSurvey[i];
                stCalibrationPoint t = m_arrTheory[i];
                // The Enable column shows the combined flag that GetEnablePoints uses, and Diff is
                // the pixel distance between measured and theory point.
                arr.Add(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", i, t.dAngle, s.bEnable && t.bEnable,
                    s.pfPos.X, s.pfPos.Y, t.pfPos.X, t.pfPos.Y, clsSettingUtil.getDistance2Point(s.pfPos, t.pfPos)));
            }
            return arr;
        }

        /// <summary>
        /// 有効な測定点の傾き補正半径と理論半径の RMS 差. 有効点が 3 点未満なら -1.
        /// </summary>
        public double GetCircleCenterDispersion()
        {
            List<PointF> arr = GetEnablePoints();
            // -1 marks an unusable result; DispersionAt callers accept only values of 0 or more.
            if (arr.Count < 3 || double.IsNaN(m_dDefRadius)) return -1;
            double dSum = 0;
            foreach (PointF p in arr)
            {
                // Uses the current m_dH and m_dV, which DispersionAt swaps in while testing tilts.
                double d = GetRadius(p, Center.X, Center.Y, m_dH, m_dV) - m_dDefRadius;
                dSum += d * d;
            }
            double dRet = System.Math.Sqrt(dSum / arr.Count);
            return double.IsNaN(dRet) ? -1 : dRet;
        }

        public int GetEnableDataNum()
        {
            return GetEnablePoints().Count;
        }

        public stCalibrationPoint GetSurveyPoint(int sector)
        {
            return m_arrSurvey[sector];
        }

        public stCalibrationPoint GetTheoryPoint(int sector)
        {
            return m_arrTheory[sector];
        }

        /// <summary>
        /// 半径が理論半径から maxDeviation [px] を超えてずれる測定点を無効にする.
        /// </summary>
        public void JudgeEnableData(double maxDeviation)
        {
            for (int i = 0; i < Count; i++)
            {
                if (!m_arrSurvey[i].bEnable || !m_arrTheory[i].bEnable) continue;
                double d = GetRadius(m_arrSurvey[i].pfPos, Center.X, Center.Y, m_dH, m_dV) - m_dDefRadius;
                // Written as a negated <= so that a NaN deviation also disables the point.
                // Example: theory radius 500, maxDeviation 3, corrected radius 504 gives 4 and the
                // point is switched off; flags are never switched back on here.
                if (!(System.Math.Abs(d) <= maxDeviation)) m_arrSurvey[i].bEnable = false;
            }
        }

        /// <summary>
        /// 有効な測定点にリングを当てはめ、傾き補正半径の最小二乗で中心と半径を求める
        /// (代数的円フィットを初期値に Gauss-Newton). value は RMS 残差 [px].
        /// </summary>
        public bool RefineCenter(ref PointF center, ref double value)
        {
            List<PointF> arr = GetEnablePoints();
            if (arr.Count < 3) return false;

            // 代数的円フィット: x² + y² + D x + E y + F = 0
            double[,] a = new double[3, 3];
            double[] b = new double[3];
            foreach (PointF p in arr)
            {
                double[] row = new double[] { p.X, p.Y, 1 };
                double z = -((double)p.X * p.X + (double)p.Y * p.Y);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++) a[i, j] += row[i] * row[j];
                    b[i] += row[i] * z;
                }
            }
            double[] s = Solve3(a, b);
            if (s == null) return false;
            double cx = -s[0] / 2;
            double cy = -s[1] / 2;
            // Clamped at 0 so a slightly negative value from rounding gives radius 0 instead of
            // NaN.
            double r = System.Math.Sqrt(System.Math.Max(cx * cx + cy * cy - s[2], 0));

            // Gauss-Newton: 残差 e = R_eq(p - c) - r
            for (int iter = 0; iter < 30; iter++)
            {
                double[,] jtj = new double[3, 3];
                double[] jte = new double[3];
                // Derivatives of the corrected radius with respect to the centre are forward
                // differences with a 0.001 px step; the derivative with respect to r is exactly
                // -1.
                const double h = 1e-3;
                foreach (PointF p in arr)
                {
                    double r0 = GetRadius(p, cx, cy, m_dH, m_dV);
                    double[] jac = new double[] { (GetRadius(p, cx + h, cy, m_dH, m_dV) - r0) / h, (GetRadius(p, cx, cy + h, m_dH, m_dV) - r0) / h, -1 };
                    double e = r0 - r;
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++) jtj[i, j] += jac[i] * jac[j];
                        // Accumulating -J^T e makes Solve3 return the Gauss-Newton step directly.
                        jte[i] -= jac[i] * e;
                    }
                }
                double[] step = Solve3(jtj, jte);
                // A singular system or a NaN step ends the iterations and keeps the last estimate.
                if (step == null || double.IsNaN(step[0])) break;
                cx += step[0];
                cy += step[1];
                r += step[2];
                // Converged once the centre moves less than 1e-6 px in total; the radius change is
                // not tested, and there are at most 30 iterations.
                if (System.Math.Abs(step[0]) + System.Math.Abs(step[1]) < 1e-6) break;
            }

            double dSum = 0;
            foreach (PointF p in arr)
            {
                double e = GetRadius(p, cx, cy, m_dH, m_dV) - r;
                dSum += e * e;
            }
            // On failure center and value are left unchanged; the fitted radius itself is not
            // returned.
            if (double.IsNaN(cx) || double.IsNaN(cy)) return false;
            center = new PointF((float)cx, (float)cy);
            value = System.Math.Sqrt(dSum / arr.Count);
            return true;
        }

        /// <summary>
        /// 分散が最小になる傾き (度) を h0, v0 のまわりで探す (中心、距離、波長は固定).
        /// </summary>
        public void RefineTiltsOne(int width, int height, double h0, double v0, ref double h, ref double v)
        {
            h = h0;
            v = v0;
            // Needs at least 5 usable points; otherwise h and v come back as h0 and v0 and nothing
            // changes.
            if (GetEnableDataNum() < 5 || double.IsNaN(m_dDefRadius)) return;
            double dBestH = h0;
            double dBestV = v0;
            // Coarse-to-fine grid search with 21 by 21 evaluations per level: steps 0.5, 0.05,
            // 0.005 and 0.0005, each level centred on the best point so far, so the first level
            // covers plus or minus 5 around h0 and v0.
            double dBest = DispersionAt(h0, v0);
            double dRange = 5.0;
            for (int iLevel = 0; iLevel < 4; iLevel++)
            {
                double dStep = dRange / 10;
                double dCenterH = dBestH;
                double dCenterV = dBestV;
                for (int i = -10; i <= 10; i++)
                {
                    for (int j = -10; j <= 10; j++)
                    {
                        double dh = dCenterH + i * dStep;
                        double dv = dCenterV + j * dStep;
                        double d = DispersionAt(dh, dv);
                        // Only non-negative dispersions count; dBest < 0 lets any valid value
                        // replace an invalid starting one.
                        if (d >= 0 && (dBest < 0 || d < dBest))
                        {
                            dBest = d;
                            dBestH = dh;
                            dBestV = dv;
                        }
                    }
                }
                dRange = dStep;
            }
            // Stores the best tilts and recomputes the theory points with them.
            SetTilts(dBestH, dBestV);
            h = dBestH;
            v = dBestV;
        }

        /// <summary>
        /// 測定点の傾き補正半径の平均が理論半径に一致するよう、距離 (波長固定) または波長 (距離固定) をリファインする.
        /// 1 リングでは両者の比しか決まらないので、両方のフラグがあるときは距離をリファインする.
        /// 波長 [Å] と距離 [mm] を返す.
        /// </summary>
        public bool RefineWavelengthDistance(stRefineCalibrationFlg flags, double h, double v, ref double wavelength, ref double distance)
        {
            List<PointF> arr = GetEnablePoints();
            if (arr.Count == 0) return false;
            double dL = Distance;
            double dLambda = Wavelength;
            if (flags.bDistance)
            {
                // Distance is solved by fixed-point iteration, L = mean radius * PxDist / tan(2θ),
                // because the tilt-corrected radius depends on L itself. Example: tan(2θ) = 0.2
                // and mean radius times PxDist = 200 give L = 1000. The loop stops at a relative
                // change of 1e-10 or after 50 passes.
                double dTth = 2.0 * System.Math.Asin(dLambda / (2.0 * m_dD));
                // NaN when the wavelength exceeds 2d, as no Bragg angle exists.
                if (double.IsNaN(dTth)) return false;
                for (int iter = 0; iter < 50; iter++)
                {
                    double dMeanR = MeanRadius(arr, dL, h, v);
                    double dNew = dMeanR * PxDist / System.Math.Tan(dTth);
                    bool bDone = System.Math.Abs(dNew - dL) <= 1e-10 * dL;
                    dL = dNew;
                    if (bDone) break;
                }
            }
            else if (flags.bWaveLength)
            {
                // With distance fixed, 2θ comes from the mean radius and λ = 2d sin(θ) follows.
                double dTth = System.Math.Atan(MeanRadius(arr, dL, h, v) * PxDist / dL);
                dLambda = 2.0 * m_dD * System.Math.Sin(dTth / 2.0);
            }
            // Neither the Distance nor the Wavelength field is updated here; with neither flag set
            // the current values are returned.
            if (double.IsNaN(dL) || double.IsNaN(dLambda) || dL <= 0) return false;
            wavelength = dLambda;
            distance = dL / clsSettingUtil.LENGTH_SCALE;
            return true;
        }

        /// <summary>
        /// 傾きなしの検出器上の理論半径 [px] を設定する.
        /// </summary>
        public void SetDefRadius()
        {
            // R = L tan(2θ) / pixel size; for example L = 1000, tan(2θ) = 0.2 and PxDist = 0.1
            // give 2000 px. A NaN angle gives a NaN radius.
            m_dDefRadius = Distance * System.Math.Tan(m_dTwoTheta) / PxDist;
            UpdateTheoryPoints();
        }

        public void SetSurveyData(int sector, stCalibrationPoint point)
        {
            // The point is stored as given, enable flag included; theory points are not
            // recomputed.
            m_arrSurvey[sector] = point;
        }

        public void SetTheoryData(int sector, stCalibrationPoint point)
        {
            m_arrTheory[sector] = point;
        }

        public void SetTilts(double horizontal, double vertical)
        {
            m_dH = horizontal;
            m_dV = vertical;
            UpdateTheoryPoints();
        }

        /// <summary>
        /// Bragg の式 2θ = 2 asin(λ / 2d) で 2θ を設定する (λ > 2d のときは NaN).
        /// </summary>
        public void SetTwoTheta()
        {
            m_dTwoTheta = 2.0 * System.Math.Asin(Wavelength / (2.0 * m_dD));
            UpdateTheoryPoints();
        }

        // 理論点の位置をいまの条件で計算し直す (有効フラグはそのまま、検出器に当たらない点は無効)
        private void UpdateTheoryPoints()
        {
            for (int i = 0; i < Count; i++)
            {
                stCalibrationPoint t = m_arrTheory[i];
                // Sector i sits at 360 i / Count degrees, so 36 sectors give 10 degree steps.
                t.dAngle = 360.0 * i / Count;
                t.dTwoTheta = m_dTwoTheta;
                double dx, dy;
                // GetTwoThetaPixel returns offsets from the centre; t.dDistance is their length in
                // pixels.
                if (!double.IsNaN(m_dTwoTheta) && PxDist > 0
                    && clsSlopeCoordinate.GetTwoThetaPixel(m_dTwoTheta, t.dAngle, Distance, PxDist, PxDist, m_dH, m_dV, out dx, out dy))
                {
                    t.pfPos = new PointF((float)(Center.X + dx), (float)(Center.Y + dy));
                    t.dDistance = System.Math.Sqrt(dx * dx + dy * dy);
                }
                else
                {
                    t.pfPos = new PointF(float.NaN, float.NaN);
                    t.dDistance = double.NaN;
                    // This is the only place where recomputation disables a point; otherwise the
                    // flag is kept, and CreateTheory re-decides it afterwards.
                    t.bEnable = false;
                }
                m_arrTheory[i] = t;
            }
        }

        private List<PointF> GetEnablePoints()
        {
            List<PointF> arr = new List<PointF>();
            for (int i = 0; i < Count; i++)
            {
                // Only positions are collected, so the list index no longer matches the sector
                // number.
                if (m_arrSurvey[i].bEnable && m_arrTheory[i].bEnable) arr.Add(m_arrSurvey[i].pfPos);
            }
            return arr;
        }

        private double DispersionAt(double h, double v)
        {
            // Saves and restores the tilts so that an evaluation leaves no trace; theory points
            // are not recomputed for the trial values.
            double dH = m_dH;
            double dV = m_dV;
            m_dH = h;
            m_dV = v;
            double d = GetCircleCenterDispersion();
            m_dH = dH;
            m_dV = dV;
            return d;
        }

        private double MeanRadius(List<PointF> arr, double distance, double h, double v)
        {
            double dSum = 0;
            foreach (PointF p in arr)
            {
                // Takes distance as a parameter instead of the field, so the distance iteration
                // can vary it; its only caller passes a non-empty list.
                dSum += clsSlopeCoordinate.GetEquivalentRadius(p.X - Center.X, p.Y - Center.Y, distance, PxDist, PxDist, h, v);
            }
            return dSum / arr.Count;
        }

        // 傾き補正した半径 [px] (距離が未設定なら単純な距離)
        private double GetRadius(PointF p, double cx, double cy, double h, double v)
        {
            // Without a distance or pixel size the plain Euclidean distance is used, so fitting
            // still works before the geometry is known.
            if (Distance > 0 && PxDist > 0)
            {
                return clsSlopeCoordinate.GetEquivalentRadius(p.X - cx, p.Y - cy, Distance, PxDist, PxDist, h, v);
            }
            return clsSettingUtil.getDistance2Point(p.X, p.Y, cx, cy);
        }

        // 3 元連立一次方程式 (部分ピボット付きガウス消去)、解けなければ null
        private static double[] Solve3(double[,] a, double[] b)
        {
            // Works on copies, so the caller's matrix and vector stay untouched; a pivot below
            // 1e-12 makes the system count as unsolvable.
            double[,] m = (double[,])a.Clone();
            double[] r = (double[])b.Clone();
            for (int k = 0; k < 3; k++)
            {
                int p = k;
                for (int i = k + 1; i < 3; i++) if (System.Math.Abs(m[i, k]) > System.Math.Abs(m[p, k])) p = i;
                if (System.Math.Abs(m[p, k]) < 1e-12) return null;
                // Swaps the pivot row into place in both the matrix and the right-hand side.
                for (int j = 0; j < 3; j++) { double t = m[k, j]; m[k, j] = m[p, j]; m[p, j] = t; }
                { double t = r[k]; r[k] = r[p]; r[p] = t; }
                for (int i = k + 1; i < 3; i++)
                {
                    double f = m[i, k] / m[k, k];
                    for (int j = k; j < 3; j++) m[i, j] -= f * m[k, j];
                    r[i] -= f * r[k];
                }
            }
            double[] x = new double[3];
            // Back substitution on the upper triangle left by elimination.
            for (int i = 2; i >= 0; i--)
            {
                double s = r[i];
                for (int j = i + 1; j < 3; j++) s -= m[i, j] * x[j];
                x[i] = s / m[i, i];
            }
            return x;
        }
    }
}
