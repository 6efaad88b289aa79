/*
 * Models a tilted flat detector, mapping pixel offsets to scattering angle and back, and groups
 * pixels into rings by tilt-corrected radius. GetPixelTwoTheta places a pixel in 3D on the tilted
 * axes and measures its angle from the beam. GetEquivalentRadius turns that angle into the radius
 * on an untilted detector. GetTwoThetaPixel does the reverse by intersecting a ray with the tilted
 * plane. GetCoordinateArr uses the reverse mapping to trace ring outlines, and GetRingPoints uses
 * the forward mapping to bin every pixel. The binning is cached per image size under a lock, and
 * the geometry is fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 傾いた検出器のジオメトリ: 半径と 2θ の変換、リングの座標.
    /// 試料から距離 distance の位置でビームが検出器に当たる点が center (px)。検出器は H (縦軸まわり)、
    /// V (横軸まわり) [deg] だけ傾く。長さは distance と画素サイズで同じ単位なら何でもよい。
    /// </summary>
    public class clsSlopeCoordinate
    {
        private PointF m_pfCenter;
        private double m_dDistance;
        private double m_dPixWidth;
        private double m_dPixHeight;
        private double m_dPixPitch;
        private double m_dSlopeH;
        private double m_dSlopeV;

        // 画素 → リング番号 (半径/ピッチ) の振り分け結果 (画像サイズ毎に一度だけ作る)
        private List<Point>[] m_arrRing = null;
        /// <summary>
        /// -1 ensures no real image size matches before the first build.
        /// </summary>
        private int m_iRingWidth = -1;
        private int m_iRingHeight = -1;
        /// <summary>
        /// Serializes building and reading of the ring cache, so concurrent callers build it once
        /// and share it.
        /// </summary>
        private readonly object m_objLock = new object();

        public clsSlopeCoordinate(PointF center, double distance, double pixWidth, double pixHeight, double pixPitch, double slopeH, double slopeV)
        {
            m_pfCenter = center;
            m_dDistance = distance;
            m_dPixWidth = pixWidth;
            m_dPixHeight = pixHeight;
            m_dPixPitch = pixPitch;
            m_dSlopeH = slopeH;
            m_dSlopeV = slopeV;
        }

        /// <summary>
        /// 半散乱角 angle [rad] のリング上の点 (360 度を steps 等分). angle が使えないときは半径 radius [px] の円.
        /// </summary>
        public Point[] GetCoordinateArr(double radius, double angle, int steps)
        {
            List<Point> arr = new List<Point>();
            for (int k = 0; k < steps; k++)
            {
                double az = 360.0 * k / steps;
                double dx, dy;
                // A NaN or non-positive angle falls back to a plain circle of radius px around the
                // centre. A positive angle is doubled because GetTwoThetaPixel takes 2θ.
                if (angle > 0 && !double.IsNaN(angle))
                {
                    // Azimuths whose ray misses the detector are dropped, so the result can hold
                    // fewer than steps points.
                    if (!GetTwoThetaPixel(2.0 * angle, az, m_dDistance, m_dPixWidth, m_dPixHeight, m_dSlopeH, m_dSlopeV, out dx, out dy)) continue;
                }
                else
                {
                    dx = radius * System.Math.Cos(clsSettingUtil.getRadianFromDegree(az));
                    dy = radius * System.Math.Sin(clsSettingUtil.getRadianFromDegree(az));
                }
                arr.Add(new Point((int)System.Math.Round(m_pfCenter.X + dx, MidpointRounding.AwayFromZero),
                                  (int)System.Math.Round(m_pfCenter.Y + dy, MidpointRounding.AwayFromZero)));
            }
            return arr.ToArray();
        }

        /// <summary>
        /// 傾きなしの (等価な) 検出器上の半径 radius (distance と同じ単位) の 2θ [rad].
        /// </summary>
        public double GetTwoTheta(double radius)
        {
            // radius and distance must share a unit; a radius of 0 gives 0.
            return System.Math.Atan2(radius, m_dDistance);
        }

        /// <summary>
        /// 中心からの画素オフセット (dx, dy) の散乱角 2θ [rad]
        /// </summary>
        internal static double GetPixelTwoTheta(double dx, double dy, double distance, double pixWidth, double pixHeight, double slopeH, double slopeV)
        {
            double h = clsSettingUtil.getRadianFromDegree(slopeH);
            double v = clsSettingUtil.getRadianFromDegree(slopeV);
            // u and w are the pixel offsets in length units, each axis scaled by its own pixel
            // size.
            double u = dx * pixWidth;
            double w = dy * pixHeight;
            // P = (0, 0, L) + u * ex + w * ey、ex = (cosH, 0, -sinH)、ey = (sinH sinV, cosV, cosH sinV)
            double px = u * System.Math.Cos(h) + w * System.Math.Sin(h) * System.Math.Sin(v);
            double py = w * System.Math.Cos(v);
            double pz = distance - u * System.Math.Sin(h) + w * System.Math.Cos(h) * System.Math.Sin(v);
            // Angle between P and the beam along z. With no tilt, dx = 100 px, pixWidth 0.1 and
            // distance 100 give u = 10 and 2θ = atan(0.1) ≈ 0.0997 rad.
            return System.Math.Atan2(System.Math.Sqrt(px * px + py * py), pz);
        }

        /// <summary>
        /// 傾きを補正した等価半径 (傾きなしの検出器上の半径) [px of pixWidth]
        /// </summary>
        internal static double GetEquivalentRadius(double dx, double dy, double distance, double pixWidth, double pixHeight, double slopeH, double slopeV)
        {
            double tth = GetPixelTwoTheta(dx, dy, distance, pixWidth, pixHeight, slopeH, slopeV);
            // At 2θ of 90° or more, an untilted detector has no finite radius, so NaN is returned;
            // GetRingPoints skips such pixels.
            if (tth >= System.Math.PI / 2) return double.NaN;
            // The radius is divided by pixWidth even when pixHeight differs. With no tilt and
            // square pixels, dx = 3 and dy = 4 give 5.
            return distance * System.Math.Tan(tth) / pixWidth;
        }

        /// <summary>
        /// 散乱角 2θ [rad]、方位角 [deg] の光線が検出器に当たる位置 (中心からの px)。当たらなければ false
        /// </summary>
        internal static bool GetTwoThetaPixel(double twoTheta, double azimuthDeg, double distance, double pixWidth, double pixHeight, double slopeH, double slopeV, out double dx, out double dy)
        {
            double h = clsSettingUtil.getRadianFromDegree(slopeH);
            double v = clsSettingUtil.getRadianFromDegree(slopeV);
            double az = clsSettingUtil.getRadianFromDegree(azimuthDeg);
            // Unit ray direction; azimuth 0 points along +x.
            double rx = System.Math.Sin(twoTheta) * System.Math.Cos(az);
            double ry = System.Math.Sin(twoTheta) * System.Math.Sin(az);
            double rz = System.Math.Cos(twoTheta);
            // 検出器面の法線 n = (sinH cosV, -sinV, cosH cosV)
            double nx = System.Math.Sin(h) * System.Math.Cos(v);
            double ny = -System.Math.Sin(v);
            double nz = System.Math.Cos(h) * System.Math.Cos(v);
            double dn = rx * nx + ry * ny + rz * nz;
            dx = double.NaN;
            dy = double.NaN;
            // A ray that is parallel to the plane or points away from it has no hit, so the
            // outputs stay NaN.
            if (dn <= 1e-12 || double.IsNaN(dn)) return false;
            // The plane passes through (0, 0, distance) with normal n. Solving (t·r − (0, 0,
            // distance))·n = 0 gives t = distance·nz / dn.
            double t = distance * nz / dn;
            double wx = t * rx;
            double wy = t * ry;
            double wz = t * rz - distance;
            // Projects the hit onto the same ex and ey axes as GetPixelTwoTheta, which makes the
            // two methods inverses of each other.
            double u = wx * System.Math.Cos(h) - wz * System.Math.Sin(h);
            double w = wx * System.Math.Sin(h) * System.Math.Sin(v) + wy * System.Math.Cos(v) + wz * System.Math.Cos(h) * System.Math.Sin(v);
            dx = u / pixWidth;
            dy = w / pixHeight;
            return true;
        }

        /// <summary>
        /// 画像内の全画素を等価半径でリング (番号 k = round(r / pitch)) に振り分ける
        /// </summary>
        internal List<Point>[] GetRingPoints(int width, int height)
        {
            lock (m_objLock)
            {
                if (m_arrRing != null && m_iRingWidth == width && m_iRingHeight == height) return m_arrRing;

                // Upper bound of twice the image diagonal over the pitch, plus 2; larger ring
                // numbers are dropped further down.
                int iMax = (int)(2.0 * System.Math.Sqrt((double)width * width + (double)height * height) / m_dPixPitch) + 2;
                List<Point>[] arr = new List<Point>[iMax];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double r = GetEquivalentRadius(x - m_pfCenter.X, y - m_pfCenter.Y, m_dDistance, m_dPixWidth, m_dPixHeight, m_dSlopeH, m_dSlopeV);
                        if (double.IsNaN(r)) continue;
                        // Rounds half up to the nearest ring. With pitch 2, r = 7.4 gives
                        // floor(4.2) = 4 and r = 6.9 gives floor(3.95) = 3.
                        double k = System.Math.Floor(r / m_dPixPitch + 0.5);
                        if (k >= iMax) continue;
                        // Lists are created only for rings that get pixels; the other entries stay
                        // null, and callers must allow for that.
                        if (arr[(int)k] == null) arr[(int)k] = new List<Point>();
                        arr[(int)k].Add(new Point(x, y));
                    }
                }
                // The cache is keyed only by width and height, because the geometry fields never
                // change after construction. Every caller receives the same array instance.
                m_arrRing = arr;
                m_iRingWidth = width;
                m_iRingHeight = height;
                return m_arrRing;
            }
        }

        internal double PixPitch
        {
            // The pitch used by GetRingPoints to bin radii.
            get { return m_dPixPitch; }
        }
    }
}
