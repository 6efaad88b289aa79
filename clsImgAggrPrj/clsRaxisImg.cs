/*
 * Reads an R-AXIS image. The size, header record length and a float ratio come from fixed
 * big-endian header positions. Pixels follow the record as 16-bit values, with no header lines
 * kept. SumImgData adds further images.
 */
using System;
using System.IO;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Rigaku R-AXIS (.osc/.stl) の読込.
    /// </summary>
    public class clsRaxisImg : clsImgData
    {
        // big-endian header: nFast 768, nSlow 772, record length 784, photomultiplier ratio 800 (float)
        private const int POS_FAST = 768, POS_SLOW = 772, POS_RECORD = 784, POS_RATIO = 800, HEAD_MIN = 804;

        /// <summary>
        /// Rigaku R-AXIS 画像を読み込む: 1 レコードのヘッダの後に nFast x nSlow 個の 16 bit 符号なしビッグエンディアン画素.
        /// 最上位ビットが立った画素の値は (値 &amp; 0x7FFF) * ratio.
        /// </summary>
        public bool SetImageFile(string path)
        {
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                byte[] b = File.ReadAllBytes(path);
                if (b.Length < HEAD_MIN)
                {
                    ErrMsg = "R-AXIS header is truncated: " + path;
                    return false;
                }
                long lFast = rdInt(b, POS_FAST);
                long lSlow = rdInt(b, POS_SLOW);
                long lRecord = rdInt(b, POS_RECORD);
                // The ratio's four bytes are read as a big-endian integer and reinterpreted as a
                // float.
                float fRatio = BitConverter.ToSingle(BitConverter.GetBytes((int)rdInt(b, POS_RATIO)), 0);
                // Sides above 100000, or a record shorter than the header fields or longer than
                // the file, reject the file. The size check below uses long arithmetic, so the
                // product cannot overflow.
                if (lFast <= 0 || lSlow <= 0 || lFast > 100000 || lSlow > 100000 || lRecord < HEAD_MIN || lRecord > b.Length)
                {
                    ErrMsg = "Not an R-AXIS image: " + path;
                    return false;
                }
                if (lRecord + lFast * lSlow * 2 > b.Length)
                {
                    ErrMsg = "R-AXIS image data is truncated: " + path;
                    return false;
                }
                double[] arrPix = new double[lFast * lSlow];
                int p = (int)lRecord;
                for (int i = 0; i < arrPix.Length; i++, p += 2)
                {
                    // With ratio 8, raw 0x8010 gives 16 * 8 = 128, while raw 0x1234 stays 4660.
                    int v = (b[p] << 8) | b[p + 1];
                    arrPix[i] = (v & 0x8000) != 0 ? (v & 0x7FFF) * (double)fRatio : v;
                }
                setImage(path, (int)lFast, (int)lSlow, arrPix, null);
                return true;
            }
            catch (Exception ex)
            {
                return setError(ex);
            }
        }

        /// <summary>
        /// other を画素ごとに加算する.
        /// </summary>
        public bool SumImgData(clsRaxisImg other)
        {
            try
            {
                return sumImage(other);
            }
            catch (Exception ex)
            {
                return setError(ex);
            }
        }

        // signed 32-bit big-endian
        private static long rdInt(byte[] b, int p)
        {
            // Casting to int makes the top bit the sign, so FF FF FF FF gives -1, which fails the
            // size checks.
            return (int)((uint)b[p] << 24 | (uint)b[p + 1] << 16 | (uint)b[p + 2] << 8 | b[p + 3]);
        }
    }
}
