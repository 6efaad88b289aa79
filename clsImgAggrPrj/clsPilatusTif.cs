using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// Pilatus TIFF reader/writer
    public class clsPilatusTif : clsImgData
    {
        public clsPilatusTif(clsImgData source) { } // TIFF writer initialised from an aggregated image (copy size, header, data)
        public clsPilatusTif() { } // empty Pilatus TIFF image
        public int DataByte; // bytes per pixel (4)
        public emDataType DataType; // pixel type for writing
        public string ErrMsg;
        public string ErrTrace;
        public int FileCount; // number of summed files
        public int Offset; // header size for writing (4096)
        public emDataType ShowType; // pixel type for display
        public void AveImgData(int count) => throw null; // divide summed pixels by count
        public bool SetImageFile(string path, emDataType dataType) => throw null; // read a Pilatus TIFF (.tif); dataType (emDataType)(-1) = from file. [domain knowledge, not visible in callers: 4096-byte header, 32-bit signed LE pixels; the app itself writes TIFF with Offset 4096 / 4-byte pixels, FL:fmMain.10.cs:74]
        public byte[] SetImgByteData() => throw null; // serialise to TIFF bytes: Offset header (4096) + pixels as DataByte bytes (float when DataType Float, int32 when Long)
        public bool SumImgData(clsPilatusTif other) => throw null; // add other image pixel-wise, FileCount++
    }
}
