using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 1 リング (半径ビン) の集計値.
    /// </summary>
    public class clsAggregateData
    {
        public double Average; // mean intensity of the adopted pixels (NaN if none)
        public int Count; // number of in-image pixels on the ring
        public int Dead; // dead pixels (negative value)
        public double Distance; // ring number = radius / pixel pitch (output: Distance * PixWidth * PixPitch * 1e7)
        public int Invalid; // masked or over-threshold pixels
        public double StdDev; // standard error of the mean ("SE" column)
        public double Total; // sum of the adopted intensities

        /// <summary>
        /// fileCount 枚を合計した画像の 1 リングを集計する (値は fileCount で割った平均画像の値).
        /// マスク画素と threshold (> 0) を超える画素は Invalid、負 (または NaN) の画素は Dead とし、
        /// 有効な画素がないか採用率が adoptionThreshold (> 0) 未満なら false.
        /// </summary>
        public bool SetAggregateDist(clsImgData image, Point[] ringCoords, int[][] mask, int ringNo, int fileCount, double adoptionThreshold, double threshold, bool defaultFile, ref string notExists, ref string counterErr, ref string aggrErr)
        {
            Distance = ringNo;
            Count = 0;
            Dead = 0;
            Invalid = 0;
            Total = 0;
            Average = double.NaN;
            StdDev = double.NaN;

            double dDiv = fileCount > 0 ? fileCount : 1;
            double dMean = 0;
            double dM2 = 0; // 平均からの偏差の二乗和 (Welford)
            int n = 0;
            if (ringCoords != null)
            {
                foreach (Point p in ringCoords)
                {
                    if (p.X < 0 || p.Y < 0 || p.X >= image.Width || p.Y >= image.Height) continue;
                    Count++;
                    if (mask != null && p.Y < mask.Length && mask[p.Y] != null && p.X < mask[p.Y].Length && mask[p.Y][p.X] != 0)
                    {
                        Invalid++;
                        continue;
                    }
                    double d = image.getImgData(p.X, p.Y);
                    if (double.IsNaN(d) || d < 0)
                    {
                        Dead++;
                        continue;
                    }
                    d /= dDiv;
                    if (threshold > 0 && d > threshold)
                    {
                        Invalid++;
                        continue;
                    }
                    Total += d;
                    n++;
                    double dDelta = d - dMean;
                    dMean += dDelta / n;
                    dM2 += dDelta * (d - dMean);
                }
            }

            if (n == 0)
            {
                aggrErr = string.Format("Ring {0}: no usable point ({1} points, {2} dead, {3} invalid).", ringNo, Count, Dead, Invalid);
                return false;
            }
            if (adoptionThreshold > 0 && (double)n / Count < adoptionThreshold)
            {
                aggrErr = string.Format("Ring {0}: adopted {1}/{2} points is below {3}.", ringNo, n, Count, adoptionThreshold);
                return false;
            }

            Average = Total / n;
            // 標準誤差 = 標本標準偏差 / √n (1 点のときは 0)
            StdDev = 0;
            if (n > 1)
            {
                StdDev = System.Math.Sqrt(dM2 / (n - 1) / n);
            }
            return true;
        }
    }
}
