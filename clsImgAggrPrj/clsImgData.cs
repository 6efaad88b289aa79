/*
 * Base for detector images: subclasses decode a file and hand the pixels to setImage. After that,
 * getImgData reads them, sumImage or addImgData add images of equal size while counting files in
 * FileCount, and adjustStdData normalises in place. Failures return false with ErrMsg set, except
 * addImgData, which throws.
 */
using System;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 2 次元検出器画像の基底クラス (画素、サイズ、ファイル名) と画素演算.
    /// </summary>
    public class clsImgData
    {
        public double[] arrData; // pixel buffer (row-major, x fastest)
        public string FileName;
        public int Height; // px
        public ulong Size; // pixel count (Width * Height)
        public int Width; // px
        public int FileCount; // number of files summed into arrData
        public string[] HeaderLines = new string[0]; // header text lines of the file ("# Pixel_size ..." of Pilatus)
        public string ErrMsg = "";
        public string ErrTrace = "";

        /// <summary>
        /// other を画素ごとに加算する (失敗時は例外).
        /// </summary>
        public void addImgData(clsImgData other)
        {
            if (!sumImage(other))
            {
                throw new InvalidOperationException(ErrMsg);
            }
        }

        /// <summary>
        /// (I - dark) / factor でその場で規格化する. factor が -1 ならデータを変えない.
        /// </summary>
        public bool adjustStdData(clsImgData dark, double factor)
        {
            // The -1 check comes before the no-data check, so it succeeds even with no pixels. The
            // dark is optional and is matched only on array length. For example, pixel 120, dark
            // 20 and factor 2 give 50. A factor of 0 gives infinities or NaN, as double division
            // does, not an exception.
            ErrMsg = "";
            ErrTrace = "";
            if (factor == -1)
            {
                return true;
            }
            if (arrData == null)
            {
                ErrMsg = "No image data.";
                return false;
            }
            double[] arrDark = null;
            if (dark != null && dark.arrData != null)
            {
                if (dark.arrData.Length != arrData.Length)
                {
                    ErrMsg = "Dark image size (" + dark.Width + "x" + dark.Height + ") differs from " + Width + "x" + Height + ": " + FileName;
                    return false;
                }
                arrDark = dark.arrData;
            }
            for (int i = 0; i < arrData.Length; i++)
            {
                double d = arrData[i];
                if (arrDark != null) d -= arrDark[i];
                arrData[i] = d / factor;
            }
            return true;
        }

        /// <summary>
        /// (x, y) の画素値.
        /// </summary>
        public double getImgData(int x, int y)
        {
            // The index is y * Width + x: with Width 487, pixel (2, 1) is element 489.
            return arrData[y * Width + x];
        }

        /// <summary>
        /// 読み込んだ画像を設定する.
        /// </summary>
        protected void setImage(string path, int width, int height, double[] data, string[] header)
        {
            // The data array is kept by reference, Size comes from its length and FileCount
            // restarts at 1. A null header becomes an empty array, so readers need no null check.
            FileName = path;
            Width = width;
            Height = height;
            Size = (ulong)data.Length;
            arrData = data;
            FileCount = 1;
            HeaderLines = header ?? new string[0];
        }

        /// <summary>
        /// 他の画像のサイズ、名前、ヘッダ、データをコピーする.
        /// </summary>
        protected void copyImage(clsImgData other)
        {
            FileName = other.FileName;
            Width = other.Width;
            Height = other.Height;
            Size = other.Size;
            // Pixels are cloned so that summing into this image cannot change the source, but
            // HeaderLines is shared.
            arrData = other.arrData == null ? null : (double[])other.arrData.Clone();
            FileCount = other.FileCount;
            HeaderLines = other.HeaderLines;
        }

        /// <summary>
        /// other を画素ごとに加算する. 空の画像は other のコピーになる.
        /// </summary>
        protected bool sumImage(clsImgData other)
        {
            // An image without data becomes a copy of other, so a sum can start from a blank
            // object. Width, height and array length must all match. FileCount adds up, so a
            // single image plus a three-file sum gives 4.
            ErrMsg = "";
            ErrTrace = "";
            if (other == null || other.arrData == null)
            {
                ErrMsg = "No image data to add.";
                return false;
            }
            if (arrData == null)
            {
                copyImage(other);
                return true;
            }
            if (other.Width != Width || other.Height != Height || other.arrData.Length != arrData.Length)
            {
                ErrMsg = "Image size " + other.Width + "x" + other.Height + " differs from " + Width + "x" + Height + ": " + other.FileName;
                return false;
            }
            for (int i = 0; i < arrData.Length; i++)
            {
                arrData[i] += other.arrData[i];
            }
            FileCount += other.FileCount;
            return true;
        }

        /// <summary>
        /// 例外を ErrMsg / ErrTrace に記録する.
        /// </summary>
        protected bool setError(Exception ex)
        {
            // Returns false so callers can write return setError(ex).
            ErrMsg = ex.Message;
            ErrTrace = ex.StackTrace;
            return false;
        }
    }
}
