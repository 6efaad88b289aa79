using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// ジオメトリの static ヘルパ (距離、度とラジアン、半径から X 軸単位への変換).
    /// </summary>
    public static class clsSettingUtil
    {
        // 長さの単位: CONFIG の Distance / PixWidth / PixHeight は mm (画面表示 "[mm]", "[mm/px]")、
        // 計算ではそれを 1e7 倍した値 (1e-7 mm 単位) を使う。波長 WaveLength と d は Å。
        public const double LENGTH_SCALE = 1e7;

        /// <summary>
        /// center を通る angleDeg [deg] 方向の直線上の -width から +width px までの画素 (インデックス i = 0 .. 2*width).
        /// </summary>
        public static void getCoordinate2Distance(PointF center, double angleDeg, int width, ref List<stImageInfo> points)
        {
            if (points == null) points = new List<stImageInfo>();
            points.Clear();
            // 角度はセクター角 (度) で受け取る
            double rad = getRadianFromDegree(angleDeg);
            double dx = System.Math.Cos(rad);
            double dy = System.Math.Sin(rad);
            for (int t = -width; t <= width; t++)
            {
                stImageInfo o = new stImageInfo();
                o.i = t + width;
                o.pPos = new Point((int)System.Math.Round(center.X + t * dx, MidpointRounding.AwayFromZero),
                                   (int)System.Math.Round(center.Y + t * dy, MidpointRounding.AwayFromZero));
                o.bEnabled = true;
                o.dValue = 0;
                points.Add(o);
            }
        }

        public static double getDistance2Point(PointF a, PointF b)
        {
            return getDistance2Point(a.X, a.Y, b.X, b.Y);
        }

        public static double getDistance2Point(double x1, double y1, double x2, double y2)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// 有効な点の中で dValue が最大の点のインデックス (なければ -1).
        /// </summary>
        public static void getMaxValueInfo(List<stImageInfo> points, ref int maxIndex)
        {
            maxIndex = -1;
            double dMax = double.MinValue;
            for (int i = 0; i < points.Count; i++)
            {
                if (!points[i].bEnabled || double.IsNaN(points[i].dValue)) continue;
                if (maxIndex < 0 || points[i].dValue > dMax)
                {
                    dMax = points[i].dValue;
                    maxIndex = i;
                }
            }
        }

        /// <summary>
        /// リング半径 r (1e-7 mm 単位、px * PixWidth[mm] * pitch * 1e7) を出力型の X 値に変換する.
        /// distance はカメラ距離 [mm]、wavelength は [Å].
        /// </summary>
        public static double getOutputTypeValueToR(emOutputType type, double r, double distance, double wavelength)
        {
            double dTwoTheta = System.Math.Atan2(r, distance * LENGTH_SCALE);
            double dSinTheta = System.Math.Sin(dTwoTheta / 2.0);
            switch (type)
            {
                case emOutputType.Q_A: return 4.0 * System.Math.PI * dSinTheta / wavelength;        // q = 4π sinθ / λ [Å-1]
                case emOutputType.Q_nm: return 4.0 * System.Math.PI * dSinTheta / wavelength * 10.0;   // [nm-1]
                case emOutputType.S_A: return 2.0 * dSinTheta / wavelength;                         // s = 2 sinθ / λ = 1/d [Å-1]
                case emOutputType.S_nm: return 2.0 * dSinTheta / wavelength * 10.0;                 // [nm-1]
                case emOutputType.d_A: return wavelength / (2.0 * dSinTheta);                       // d = λ / 2 sinθ [Å]
                case emOutputType.d_nm: return wavelength / (2.0 * dSinTheta) / 10.0;               // [nm]
                case emOutputType.TwoTheta: return dTwoTheta * 180.0 / System.Math.PI;              // 2θ [deg]
                case emOutputType.r_mm: return r / LENGTH_SCALE;                                    // r [mm]
                default: return r;
            }
        }

        public static double getRadianFromDegree(double deg)
        {
            return deg * System.Math.PI / 180.0;
        }
    }
}
