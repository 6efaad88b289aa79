using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// static geometry helpers (distance, degree/radian, radius -> X unit)
    public static class clsSettingUtil
    {
        public static void getCoordinate2Distance(PointF center, double angleRad, int width, ref List<stImageInfo> points) => throw null; // pixels along a radial line from center at angle (width px band) with index i
        public static double getDistance2Point(PointF a, PointF b) => throw null; // Euclidean distance between two points
        public static double getDistance2Point(double x1, double y1, double x2, double y2) => throw null; // Euclidean distance between two points
        public static void getMaxValueInfo(List<stImageInfo> points, ref int maxIndex) => throw null; // index of the maximum dValue among enabled points
        public static double getOutputTypeValueToR(emOutputType type, double r, double distance, double wavelength) => throw null; // convert radial length r (same units as distance) to the X value of the output type; the type list is config-defined (not visible) [domain: 2theta = atan(r/L), q = 4pi sin(theta)/lambda, d = lambda/(2 sin theta)]
        public static double getRadianFromDegree(double deg) => throw null; // deg * pi / 180
    }
}
