using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// statistics of one ring (radius bin)
    public class clsAggregateData
    {
        public double Average; // mean intensity of valid pixels (NaN if none)
        public int Count; // number of pixels on the ring
        public int Dead; // dead (negative) pixels
        public double Distance; // ring radius in px (output multiplies by PixWidth*PixPitch*1e7 then converts to X unit)
        public int Invalid; // invalid (masked/over threshold) pixels
        public double StdDev; // standard error / deviation written as "SE" column
        public double Total; // sum of valid intensities
        public bool SetAggregateDist(clsImgData image, Point[] ringCoords, int[][] mask, int ringNo, int fileCount, double adoptionThreshold, double threshold, bool defaultFile, ref string notExists, ref string counterErr, ref string aggrErr) => throw null; // aggregate the pixel values of one ring: fill Count, Dead, Invalid, Total, Average, StdDev ("SE"), Distance (ring radius px); false = ring dropped. Inferred from output columns (FL:clsOutputAveraging.cs:499-577) and names: masked/dead/over-threshold pixels excluded, ring kept only if valid ratio >= adoptionThreshold
    }
}
