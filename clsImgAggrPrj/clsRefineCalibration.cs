using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// calibration refinement driver holding one clsCalibrationCircle per calibrant d
    public class clsRefineCalibration
    {
        public clsCalibrationCircle getCalibrationCircle(int index) => throw null; // circle for d index
        public bool getCenterValueInfo(List<stImageInfo> profile, int maxIndex, ref int centerIndex) => throw null; // peak centre index in a radial profile around maxIndex (e.g. centroid / half-max)
        public bool getPeakToGnuplot(double angle, bool debug, double[] dValues, clsSurveyCalData[] profiles, ref stSurveyPeak[] peaks) => throw null; // find peak positions for all d along one sector (historically via gnuplot fit; implement in-process)
        public void init(int width, int height, int sectors, double pxDist, int[][] mask, bool debug) => throw null; // set image size, number of sectors, pixel size, mask
        public void setCalibrationTotal(double wavelength, double wavelength2, double h, double v, PointF center) => throw null; // set starting geometry
        public void setTheoryData(double d) => throw null; // add a calibrant d-spacing (one clsCalibrationCircle per call)
        public void updateCalibrationCircle(int index, clsCalibrationCircle circle) => throw null; // store modified circle
    }
}
