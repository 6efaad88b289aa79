using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// base 2D detector image (pixels, size, file name) with pixel arithmetic
    public class clsImgData
    {
        public double[] arrData; // pixel buffer (row-major)
        public string FileName;
        public int Height; // px (int)
        public ulong Size; // pixel count / byte size, read through dynamic ImageObjectList[0].Size (fmMain.5.cs:475); no direct reference
        public int Width; // px (int: callers assign to int)
        public void addImgData(clsImgData other) => throw null; // pixel-wise add other image into this (parallel partial sums)
        public bool adjustStdData(clsImgData dark, double factor) => throw null; // normalise this image in place using dark image and factor (inferred: (I - dark) * factor); factor -1 = leave data unchanged (comment FL:clsImageObject.cs:506)
        public double getImgData(int x, int y) => throw null; // pixel value at (x,y)
    }
}
