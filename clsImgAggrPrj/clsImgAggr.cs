/*
 * Holds one aggregation job's state: the loaded images, a pixel mask, the beam centre and a
 * clsResultData of results. The image queries (size, value range, output header lines,
 * centre-to-corner reach) all read ImageObjectList[0] as clsImgData. When that slot is missing
 * they give an empty or zero answer instead of failing. Ring pixels come from the
 * clsSlopeCoordinate the caller passes in. The centre is kept between SetCircleCenter and
 * GetCircleCenter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 読み込んだ画像とマスクを保持し、ビーム中心まわりの円環集計を行う.
    /// </summary>
    public class clsImgAggr
    {
        private clsConfigProcess m_cConfig = null;
        private bool m_bDebug = false;
        /// <summary>
        /// Beam centre in pixels, 0, 0 until SetCircleCenter runs; Clone carries it over.
        /// </summary>
        private double m_dCenterX = 0;
        private double m_dCenterY = 0;

        public clsImgAggr(clsConfigProcess config, bool debug) : this(config, debug, null)
        {
        }

        /// <summary>
        /// ResultData is created here, so Clone and Dispose can use it on any constructed object
        /// without a null check.
        /// </summary>
        public clsImgAggr(clsConfigProcess config, bool debug, object reserved)
        {
            m_cConfig = config;
            m_bDebug = debug;
            ErrMsg = "";
            ResultData = new clsResultData();
        }

        public bool[] bMaskArr; // flattened mask, one flag per pixel
        public string ErrMsg; // last error text
        public dynamic[] ImageObjectList; // loaded images; [0] is a clsImgData (or subclass)
        public int[][] MaskData; // [y][x], 0 以外 = マスク
        public clsResultData ResultData; // radial aggregation result holder

        /// <summary>
        /// The arrays themselves are copied, and so is each mask row, so flag or mask edits on one
        /// object do not reach the other. Array.Clone is shallow, though, so both ImageObjectList
        /// arrays hold the same image objects. Results are re-added one at a time through
        /// AddrangeAggrData.
        /// </summary>
        public clsImgAggr Clone()
        {
            clsImgAggr ret = new clsImgAggr(m_cConfig, m_bDebug);
            ret.ErrMsg = ErrMsg;
            ret.m_dCenterX = m_dCenterX;
            ret.m_dCenterY = m_dCenterY;
            if (ImageObjectList != null) ret.ImageObjectList = (dynamic[])ImageObjectList.Clone();
            if (bMaskArr != null) ret.bMaskArr = (bool[])bMaskArr.Clone();
            if (MaskData != null)
            {
                ret.MaskData = new int[MaskData.Length][];
                for (int i = 0; i < MaskData.Length; i++)
                {
                    if (MaskData[i] != null) ret.MaskData[i] = (int[])MaskData[i].Clone();
                }
            }
            for (int i = 0; i < ResultData.GetAggrCnt(); i++)
            {
                ret.ResultData.AddrangeAggrData(new clsAggregateData[] { ResultData.GetAggrData(i) });
            }
            return ret;
        }

        /// <summary>
        /// Images and masks are dropped by reference, while ResultData is emptied but kept rather
        /// than set to null.
        /// </summary>
        public void Dispose()
        {
            ImageObjectList = null;
            MaskData = null;
            bMaskArr = null;
            ResultData.ClearAggrData();
        }

        /// <summary>
        /// 傾き補正した半径 radius [px] のリング上の画像内の画素 (等価半径が radius ± pitch/2 のもの).
        /// </summary>
        public void GetAllCoordinatesCircle(clsSlopeCoordinate slope, int width, int height, double radius, ref Point[] coords)
        {
            // The ring index is radius in units of PixPitch, with halves rounded away from zero:
            // radius 2.5 with PixPitch 1.0 gives k = 3, and radius 2.4 gives 2. A negative index,
            // an index past the table or a null ring yields an empty array, not an exception.
            List<Point>[] arrRing = slope.GetRingPoints(width, height);
            int k = (int)System.Math.Round(radius / slope.PixPitch, MidpointRounding.AwayFromZero);
            if (k < 0 || k >= arrRing.Length || arrRing[k] == null)
            {
                coords = new Point[0];
                return;
            }
            coords = arrRing[k].ToArray();
        }

        public long GetCenterEdge(double cx, double cy)
        {
            // Returns 0 without a first image; otherwise that image's size is used, with the
            // centre narrowed to float.
            if (ImageObjectList == null || ImageObjectList.Length == 0 || ImageObjectList[0] == null) return 0;
            clsImgData img = (clsImgData)ImageObjectList[0];
            return GetCenterEdge((float)cx, (float)cy, img.Width, img.Height);
        }

        /// <summary>
        /// 中心から最も遠い画像の角までの距離 [px] (切り上げ).
        /// </summary>
        public long GetCenterEdge(float cx, float cy, long width, long height)
        {
            // Only the four corner pixels, at 0 or width-1 and 0 or height-1, are measured with
            // getDistance2Point. The largest result is rounded up, so 70.2 becomes 71.
            double dMax = 0;
            double[] xs = new double[] { 0, width - 1 };
            double[] ys = new double[] { 0, height - 1 };
            foreach (double x in xs)
            {
                foreach (double y in ys)
                {
                    dMax = System.Math.Max(dMax, clsSettingUtil.getDistance2Point(cx, cy, x, y));
                }
            }
            return (long)System.Math.Ceiling(dMax);
        }

        public void GetCircleCenter(ref double cx, ref double cy)
        {
            cx = m_dCenterX;
            cy = m_dCenterY;
        }

        /// <summary>
        /// ImageObjectList[0] の画素値の最大・最小.
        /// </summary>
        public void GetImgMaxMin(ref double max, ref double min)
        {
            // Both outputs stay 0 with no image or when every pixel is NaN or infinite. bFirst
            // lets the first finite pixel seed both, so pixels NaN, 5, -3 give max 5 and min -3,
            // and an all-negative image does not report a max of 0.
            max = 0;
            min = 0;
            if (ImageObjectList == null || ImageObjectList.Length == 0 || ImageObjectList[0] == null) return;
            clsImgData img = (clsImgData)ImageObjectList[0];
            bool bFirst = true;
            for (int y = 0; y < img.Height; y++)
            {
                for (int x = 0; x < img.Width; x++)
                {
                    double d = img.getImgData(x, y);
                    if (double.IsNaN(d) || double.IsInfinity(d)) continue;
                    if (bFirst || d > max) max = d;
                    if (bFirst || d < min) min = d;
                    bFirst = false;
                }
            }
        }

        /// <summary>
        /// .dat 出力のヘッダ行: 画像形式とサイズ、続けて画像ファイルのヘッダ行 (Pilatus の "# Exposure_time ..." など).
        /// </summary>
        public string[] GetOutputHeaderLine(emDataImage imageType)
        {
            // The format line always comes first, and width and height follow only when an image
            // exists. Header lines are trimmed, blank ones dropped and a missing '#' added:
            // "Exposure_time 0.1 s" becomes "# Exposure_time 0.1 s", while "#x" stays as it is.
            List<string> arr = new List<string>();
            arr.Add("# Image format: " + imageType.ToString());
            if (ImageObjectList == null || ImageObjectList.Length == 0 || ImageObjectList[0] == null) return arr.ToArray();
            clsImgData img = (clsImgData)ImageObjectList[0];
            arr.Add("# Image width: " + img.Width.ToString());
            arr.Add("# Image height: " + img.Height.ToString());
            if (img.HeaderLines != null)
            {
                foreach (string s in img.HeaderLines)
                {
                    string t = s.Trim();
                    if (t.Length == 0) continue;
                    if (!t.StartsWith("#")) t = "# " + t;
                    // "# Image: " は .dat の読込で画像ファイル名と扱われるので写さない
                    if (!t.StartsWith("# Image: ")) arr.Add(t);
                }
            }
            return arr.ToArray();
        }

        public void SetCircleCenter(float cx, float cy)
        {
            m_dCenterX = cx;
            m_dCenterY = cy;
        }

        public void SetMaskData(int[][] mask)
        {
            // The caller's array is kept by reference, so later changes to it show through
            // MaskData.
            MaskData = mask;
        }
    }
}
