using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// holds loaded images + mask and does the radial (circular) aggregation around the beam centre
    public class clsImgAggr
    {
        public clsImgAggr(clsConfigProcess config, bool debug) { } // image aggregator bound to the loaded configuration
        public clsImgAggr(clsConfigProcess config, bool debug, object reserved) { } // same; 3rd argument is always null at callers
        public bool[] bMaskArr; // internal flattened mask; callers only null it
        public string ErrMsg; // last error text
        public dynamic[] ImageObjectList; // loaded/summed images; [0] is a clsImgData (or subclass). CONFLICT: assigned new object[1] (clsSetup.cs:1016) and read as [0].Width (fmMain.5.cs:283) -> dynamic[] or fix callers
        public int[][] MaskData; // mask set by SetMaskData
        public clsResultData ResultData; // radial aggregation result holder
        public clsImgAggr Clone() => throw null; // deep copy (image list, mask, result)
        public void Dispose() => throw null; // release image buffers
        public void GetAllCoordinatesCircle(clsSlopeCoordinate slope, int width, int height, double radius, ref Point[] coords) => throw null; // all integer pixel coordinates inside the image lying on the tilt-corrected ring of the given radius (radius step = pixel pitch); core of circular averaging
        public long GetCenterEdge(double cx, double cy) => throw null; // distance in px from beam centre to the farthest image corner/edge of the loaded image
        public long GetCenterEdge(float cx, float cy, long width, long height) => throw null; // same for an explicit image size; sizes the radius loop
        public void GetCircleCenter(ref double cx, ref double cy) => throw null; // return the centre set by SetCircleCenter
        public void GetImgMaxMin(ref double max, ref double min) => throw null; // max/min pixel value of ImageObjectList[0] (display scaling)
        public string[] GetOutputHeaderLine(emDataImage imageType) => throw null; // header lines (detector/image metadata, e.g. Pilatus TIFF header) to copy into the .dat output
        public void SetCircleCenter(float cx, float cy) => throw null; // set beam centre (px) for the radial aggregation
        public void SetMaskData(int[][] mask) => throw null; // store mask [y][x] (1 = masked) used by aggregation
    }
}
