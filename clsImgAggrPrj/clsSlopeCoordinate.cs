using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// tilted detector geometry: radius <-> 2theta and ring coordinates
    public class clsSlopeCoordinate
    {
        public clsSlopeCoordinate(PointF center, double distance, double pixWidth, double pixHeight, double pixPitch, double slopeH, double slopeV) { } // tilted-detector geometry: beam centre px, distance and pixel sizes (callers pass config values x 1e7), radius step (pixel pitch), tilts in degrees
        public Point[] GetCoordinateArr(double radius, double angle, int steps) => throw null; // ring points (steps around 360 deg) for display of a range ring
        public double GetTwoTheta(double radius) => throw null; // scattering angle 2theta for a radius on the tilted detector
    }
}
