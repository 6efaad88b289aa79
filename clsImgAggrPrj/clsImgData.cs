using System;

namespace clsImgAggrPrj
{
    /// base 2D detector image (pixels, size, file name) with pixel arithmetic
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

        /// pixel-wise add other image into this (parallel partial sums)
        public void addImgData(clsImgData other)
        {
            if (!sumImage(other))
            {
                throw new InvalidOperationException(ErrMsg);
            }
        }

        /// normalise in place: (I - dark) / factor (the .dat legend: I(export) = I(ORG) / [...]); factor -1 leaves the data unchanged
        public bool adjustStdData(clsImgData dark, double factor)
        {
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

        /// pixel value at (x,y)
        public double getImgData(int x, int y)
        {
            return arrData[y * Width + x];
        }

        /// set a freshly read image
        protected void setImage(string path, int width, int height, double[] data, string[] header)
        {
            FileName = path;
            Width = width;
            Height = height;
            Size = (ulong)data.Length;
            arrData = data;
            FileCount = 1;
            HeaderLines = header ?? new string[0];
        }

        /// copy size, name, header and data of another image
        protected void copyImage(clsImgData other)
        {
            FileName = other.FileName;
            Width = other.Width;
            Height = other.Height;
            Size = other.Size;
            arrData = other.arrData == null ? null : (double[])other.arrData.Clone();
            FileCount = other.FileCount;
            HeaderLines = other.HeaderLines;
        }

        /// add other image into this; an empty image takes a copy of other
        protected bool sumImage(clsImgData other)
        {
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

        /// record an exception as ErrMsg / ErrTrace
        protected bool setError(Exception ex)
        {
            ErrMsg = ex.Message;
            ErrTrace = ex.StackTrace;
            return false;
        }
    }
}
