// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// An axis of a chart area. Minimum/Maximum/Interval left NaN (auto) are worked out from the
    /// data of the series on this axis, rounded out to the interval; reading them gives the values
    /// in use. Values map to pixels linearly over the plot rectangle, or by their logarithm where
    /// IsLogarithmic (Minimum, Maximum and values stay data values; Interval, IntervalOffset and
    /// custom label positions are then in powers of LogarithmBase).
    /// </summary>
    public class Axis
    {
        private readonly ChartArea m_cArea;
        private readonly bool m_bVertical;
        private readonly bool m_bSecondary;
        private double m_dMinimum = double.NaN;
        private double m_dMaximum = double.NaN;
        private double m_dInterval = double.NaN;
        // while held (one drawing or hit test), the view and plot rectangle are worked out once
        private bool m_bHold;
        private double m_tHoldMin, m_tHoldMax;
        private RectangleF m_rcHold;

        internal Axis(ChartArea area, bool bVertical, bool bSecondary)
        {
            m_cArea = area;
            m_bVertical = bVertical;
            m_bSecondary = bSecondary;
            MajorGrid = new Grid(this, true);
            MinorGrid = new Grid(this, false);
            MajorTickMark = new TickMark(this, true);
            MinorTickMark = new TickMark(this, false);
            ScaleView = new AxisScaleView(this);
        }

        public double Minimum
        {
            get {
                double dMin, dMax;
                GetLimits(out dMin, out dMax);
                return dMin;
            }
            set { m_dMinimum = value; Changed(); }
        }

        public double Maximum
        {
            get {
                double dMin, dMax;
                GetLimits(out dMin, out dMax);
                return dMax;
            }
            set { m_dMaximum = value; Changed(); }
        }

        public double Interval
        {
            get {
                double dMin, dMax;
                GetView(out dMin, out dMax);
                return GetInterval(dMin, dMax);
            }
            set { m_dInterval = value; Changed(); }
        }

        public double IntervalOffset { get; set; } = double.NaN;
        /// <summary>
        /// Nothing here reads Crossing, so the axis line always stays on the edge of the plot
        /// rectangle; the real chart draws it where the other axis takes this value.
        /// </summary>
        public double Crossing { get; set; } = double.NaN;
        public bool IsLogarithmic { get; set; }
        /// <summary>
        /// Internal here, so code outside this assembly cannot change the base as it can through
        /// the public LogarithmBase of the real Axis; it stays 10 unless code in this assembly sets
        /// it.
        /// </summary>
        internal double LogarithmBase { get; set; } = 10.0;
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Color TitleForeColor { get; set; } = Color.Black;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; }
        public Grid MinorGrid { get; }
        public TickMark MajorTickMark { get; }
        public TickMark MinorTickMark { get; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public AxisScaleView ScaleView { get; }
        public List<CustomLabel> CustomLabels { get; } = new List<CustomLabel>();
        /// <summary>
        /// This stub never reads the auto-fit settings below: labels keep LabelStyle.Font, and
        /// crowded ones are thinned to every k-th position in DrawAxis. The real chart instead
        /// shrinks, staggers or wraps them.
        /// </summary>
        public bool IsLabelAutoFit { get; set; } = true;
        public int LabelAutoFitMaxFontSize { get; set; } = 10;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; } = LabelAutoFitStyles.DecreaseFont;

        /// <summary>Pixel (in the chart) of an axis value.</summary>
        public double ValueToPixelPosition(double axisValue)
        {
            return ToPixel(ToT(axisValue));
        }

        /// <summary>Axis value at a pixel (in the chart).</summary>
        public double PixelPositionToValue(double position)
        {
            RectangleF rc = m_bHold ? m_rcHold : m_cArea.GetPlotRectangle();
            double tMin, tMax;
            GetViewT(out tMin, out tMax);
            double dFrac = m_bVertical ? (rc.Bottom - position) / rc.Height : (position - rc.Left) / rc.Width;
            return FromT(tMin + dFrac * (tMax - tMin));
        }

        internal void Changed()
        {
            if (m_cArea.Chart != null) {
                m_cArea.Chart.Changed();
            }
        }

        internal bool IsVertical
        {
            get { return m_bVertical; }
        }

        internal double ToT(double v)
        {
            return IsLogarithmic ? System.Math.Log(v, LogarithmBase) : v;
        }

        internal double FromT(double t)
        {
            return IsLogarithmic ? System.Math.Pow(LogarithmBase, t) : t;
        }

        /// <summary>Pixel of a position in axis units (the logarithm on a logarithmic axis).</summary>
        internal double ToPixel(double t)
        {
            RectangleF rc = m_bHold ? m_rcHold : m_cArea.GetPlotRectangle();
            double tMin, tMax;
            GetViewT(out tMin, out tMax);
            double dFrac = tMax > tMin ? (t - tMin) / (tMax - tMin) : 0;
            return m_bVertical ? rc.Bottom - dFrac * rc.Height : rc.Left + dFrac * rc.Width;
        }

        /// <summary>True where a series of the area is on this axis.</summary>
        internal bool Binds(Series series)
        {
            return m_cArea.Holds(series) && (m_bVertical ? series.YAxisType == (m_bSecondary ? AxisType.Secondary : AxisType.Primary) : !m_bSecondary);
        }

        /// <summary>Primary axes are always drawn, secondary ones when a series or custom label uses them.</summary>
        internal bool IsShown()
        {
            if (!m_bSecondary || CustomLabels.Count > 0) {
                return true;
            }
            if (m_cArea.Chart == null) {
                return false;
            }
            foreach (Series s in m_cArea.Chart.Series) {
                if (Binds(s)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Minimum and maximum in use: the set ones, else the data range rounded out.</summary>
        internal void GetLimits(out double dMin, out double dMax)
        {
            double dDataMin = double.MaxValue;
            double dDataMax = double.MinValue;
            if ((double.IsNaN(m_dMinimum) || double.IsNaN(m_dMaximum)) && m_cArea.Chart != null) {
                foreach (Series s in m_cArea.Chart.Series) {
                    if (!Binds(s)) {
                        continue;
                    }
                    foreach (DataPoint p in s.Points) {
                        double y = p.YValues[0];
                        if (double.IsNaN(y) || double.IsInfinity(y)) {
                            continue;
                        }
                        // X values come straight from XValue. The real chart plots points by their
                        // index where every X value is zero, which this stub does not do.
                        double v = m_bVertical ? y : p.XValue;
                        if (double.IsNaN(v) || double.IsInfinity(v) || (IsLogarithmic && v <= 0)) {
                            continue;
                        }
                        dDataMin = System.Math.Min(dDataMin, v);
                        dDataMax = System.Math.Max(dDataMax, v);
                    }
                }
            }
            double tMin, tMax;
            if (dDataMin > dDataMax) {
                tMin = 0;
                tMax = IsLogarithmic ? 1 : 100;
            } else {
                tMin = ToT(dDataMin);
                tMax = ToT(dDataMax);
                if (tMax - tMin <= System.Math.Abs(tMax) * 1e-12) {
                    tMin -= 1;
                    tMax += 1;
                }
                // out to whole intervals (to whole powers on a logarithmic axis)
                double dStep = IsLogarithmic ? 1 : NiceInterval(tMax - tMin);
                tMin = System.Math.Floor(tMin / dStep + 1e-9) * dStep;
                tMax = System.Math.Ceiling(tMax / dStep - 1e-9) * dStep;
            }
            dMin = double.IsNaN(m_dMinimum) ? FromT(tMin) : m_dMinimum;
            dMax = double.IsNaN(m_dMaximum) ? FromT(tMax) : m_dMaximum;
            if (!(dMax > dMin)) {
                if (double.IsNaN(m_dMaximum)) {
                    dMax = FromT(ToT(dMin) + (tMax - tMin));
                } else if (double.IsNaN(m_dMinimum)) {
                    dMin = FromT(ToT(dMax) - (tMax - tMin));
                }
            }
        }

        /// <summary>The shown range: the zoomed view where ScaleView is zoomed, else the limits.</summary>
        internal void GetView(out double dMin, out double dMax)
        {
            GetLimits(out dMin, out dMax);
            if (ScaleView.IsZoomed) {
                double dPos = double.IsNaN(ScaleView.Position) ? dMin : ScaleView.Position;
                dMin = dPos;
                dMax = dPos + ScaleView.Size;
            }
        }

        /// <summary>Works the view and plot rectangle out once and keeps them until Hold(false).</summary>
        internal void Hold(bool bHold)
        {
            m_bHold = false;
            if (bHold) {
                GetViewT(out m_tHoldMin, out m_tHoldMax);
                m_rcHold = m_cArea.GetPlotRectangle();
                m_bHold = true;
            }
        }

        private void GetViewT(out double tMin, out double tMax)
        {
            if (m_bHold) {
                tMin = m_tHoldMin;
                tMax = m_tHoldMax;
                return;
            }
            double dMin, dMax;
            GetView(out dMin, out dMax);
            tMin = ToT(dMin);
            tMax = ToT(dMax);
        }

        /// <summary>Interval in use (axis units): the set one, else a 1-2-5 step giving about five.</summary>
        private double GetInterval(double dViewMin, double dViewMax)
        {
            if (!double.IsNaN(m_dInterval) && m_dInterval > 0) {
                return m_dInterval;
            }
            if (IsLogarithmic) {
                return 1;
            }
            return NiceInterval(dViewMax - dViewMin);
        }

        private static double NiceInterval(double dSpan)
        {
            if (!(dSpan > 0) || double.IsInfinity(dSpan)) {
                return 1;
            }
            double dRaw = dSpan / 5;
            double dMag = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(dRaw)));
            double r = dRaw / dMag;
            return (r <= 1 ? 1 : r <= 2 ? 2 : r <= 5 ? 5 : 10) * dMag;
        }

        /// <summary>
        /// Positions (axis units) of lines every dInterval within the view: from Minimum+offset where
        /// an offset is set, else at whole multiples of the interval.
        /// </summary>
        private List<double> GetPositions(double dInterval, double dOffset)
        {
            List<double> list = new List<double>();
            double tMin, tMax;
            GetViewT(out tMin, out tMax);
            if (!(dInterval > 0) || !(tMax > tMin) || (tMax - tMin) / dInterval > 1000) {
                return list;
            }
            double tStart;
            if (double.IsNaN(dOffset)) {
                tStart = System.Math.Ceiling(tMin / dInterval - 1e-9) * dInterval;
            } else {
                double dLimMin, dLimMax;
                GetLimits(out dLimMin, out dLimMax);
                tStart = ToT(dLimMin) + dOffset;
                tStart -= System.Math.Floor((tStart - tMin) / dInterval + 1e-9) * dInterval;
            }
            double dEps = dInterval * 1e-9;
            for (int i = 0; ; i++) {
                double t = tStart + i * dInterval;
                if (t > tMax + dEps) {
                    break;
                }
                if (t >= tMin - dEps) {
                    list.Add(System.Math.Abs(t) < dEps ? 0 : t);
                }
            }
            return list;
        }

        /// <summary>Draws the grid lines of this axis across the plot rectangle.</summary>
        internal void DrawGrid(Graphics g, RectangleF rc)
        {
            if (MinorGrid.Enabled) {
                DrawLines(g, rc, MinorGrid, GetPositions(MinorGrid.OwnInterval, MinorGrid.IntervalOffset), 0);
            }
            if (MajorGrid.Enabled) {
                double dInterval = double.IsNaN(MajorGrid.OwnInterval) ? Interval : MajorGrid.OwnInterval;
                double dOffset = double.IsNaN(MajorGrid.IntervalOffset) ? IntervalOffset : MajorGrid.IntervalOffset;
                DrawLines(g, rc, MajorGrid, GetPositions(dInterval, dOffset), 0);
            }
        }

        /// <summary>Draws the axis line, tick marks, tick labels and title outside the plot rectangle.</summary>
        internal void DrawAxis(Graphics g, RectangleF rc)
        {
            bool bFar = m_bSecondary;
            using (Pen pen = new Pen(Color.Black)) {
                if (m_bVertical) {
                    float x = bFar ? rc.Right : rc.Left;
                    g.DrawLine(pen, x, rc.Top, x, rc.Bottom);
                } else {
                    float y = bFar ? rc.Top : rc.Bottom;
                    g.DrawLine(pen, rc.Left, y, rc.Right, y);
                }
            }
            if (MinorTickMark.Enabled) {
                DrawLines(g, rc, MinorTickMark, GetPositions(MinorTickMark.OwnInterval, MinorTickMark.IntervalOffset), 3);
            }
            if (MajorTickMark.Enabled) {
                double dInterval = double.IsNaN(MajorTickMark.OwnInterval) ? Interval : MajorTickMark.OwnInterval;
                double dOffset = double.IsNaN(MajorTickMark.IntervalOffset) ? IntervalOffset : MajorTickMark.IntervalOffset;
                DrawLines(g, rc, MajorTickMark, GetPositions(dInterval, dOffset), 5);
            }

            // labels: the custom ones, else one per interval (a point's AxisLabel where one stands there)
            float fExtent = 0;
            double tMin, tMax;
            GetViewT(out tMin, out tMax);
            List<KeyValuePair<double, string>> labels = new List<KeyValuePair<double, string>>();
            if (CustomLabels.Count > 0) {
                double dEps = (tMax - tMin) * 1e-9;
                foreach (CustomLabel cl in CustomLabels) {
                    double t = (cl.FromPosition + cl.ToPosition) / 2;
                    if (t >= tMin - dEps && t <= tMax + dEps) {
                        labels.Add(new KeyValuePair<double, string>(t, cl.Text));
                    }
                }
            } else {
                Dictionary<double, string> pointLabels = GetPointLabels();
                List<double> positions = GetPositions(Interval, IntervalOffset);
                // an interval too fine for the axis' length labels every k-th position (k = 1, 2, 5, 10, ...)
                float fNeed = 0;
                foreach (double t in positions) {
                    SizeF sz = g.MeasureString(FormatValue(FromT(t)), LabelStyle.Font);
                    fNeed = System.Math.Max(fNeed, (m_bVertical ? sz.Height : sz.Width) + 4);
                }
                int k = 1;
                while (positions.Count / k * fNeed > (m_bVertical ? rc.Height : rc.Width)) {
                    k = k.ToString()[0] == '2' ? k / 2 * 5 : k * 2;
                }
                for (int i = 0; i < positions.Count; i += k) {
                    double t = positions[i];
                    double v = FromT(t);
                    string s;
                    if (!pointLabels.TryGetValue(System.Math.Round(v, 9), out s)) {
                        s = FormatValue(v);
                    }
                    labels.Add(new KeyValuePair<double, string>(t, s));
                }
            }
            using (Brush br = new SolidBrush(LabelStyle.ForeColor)) {
                foreach (KeyValuePair<double, string> kv in labels) {
                    SizeF sz = g.MeasureString(kv.Value, LabelStyle.Font);
                    float p = (float)ToPixel(kv.Key);
                    float x, y;
                    if (m_bVertical) {
                        x = bFar ? rc.Right + 6 : rc.Left - 6 - sz.Width;
                        y = p - sz.Height / 2;
                        fExtent = System.Math.Max(fExtent, sz.Width);
                    } else {
                        x = p - sz.Width / 2;
                        y = bFar ? rc.Top - 6 - sz.Height : rc.Bottom + 6;
                        fExtent = System.Math.Max(fExtent, sz.Height);
                    }
                    g.DrawString(kv.Value, LabelStyle.Font, br, x, y);
                }
            }

            if (!string.IsNullOrEmpty(Title)) {
                SizeF sz = g.MeasureString(Title, TitleFont);
                float fGap = 8 + fExtent;
                using (Brush br = new SolidBrush(TitleForeColor)) {
                    if (m_bVertical) {
                        float x = bFar ? rc.Right + fGap + sz.Height : rc.Left - fGap - sz.Height;
                        float y = rc.Top + rc.Height / 2;
                        GraphicsState st = g.Save();
                        g.TranslateTransform(x, y);
                        g.RotateTransform(bFar ? 90 : -90);
                        g.DrawString(Title, TitleFont, br, -sz.Width / 2, bFar ? -sz.Height : 0);
                        g.Restore(st);
                    } else {
                        float x = rc.Left + (rc.Width - sz.Width) / 2;
                        float y = bFar ? rc.Top - fGap - sz.Height : rc.Bottom + fGap;
                        g.DrawString(Title, TitleFont, br, x, y);
                    }
                }
            }
        }

        /// <summary>Lines at the positions: across the plot (iLength 0) or outward ticks of iLength pixels.</summary>
        private void DrawLines(Graphics g, RectangleF rc, Grid grid, List<double> positions, int iLength)
        {
            using (Pen pen = new Pen(grid.LineColor)) {
                if (grid.LineDashStyle == ChartDashStyle.Dash) {
                    pen.DashStyle = DashStyle.Dash;
                }
                foreach (double t in positions) {
                    float p = (float)ToPixel(t);
                    if (m_bVertical) {
                        float x0 = iLength == 0 ? rc.Left : (m_bSecondary ? rc.Right : rc.Left - iLength);
                        float x1 = iLength == 0 ? rc.Right : x0 + iLength;
                        g.DrawLine(pen, x0, p, x1, p);
                    } else {
                        float y0 = iLength == 0 ? rc.Top : (m_bSecondary ? rc.Top - iLength : rc.Bottom);
                        float y1 = iLength == 0 ? rc.Bottom : y0 + iLength;
                        g.DrawLine(pen, p, y0, p, y1);
                    }
                }
            }
        }

        /// <summary>AxisLabel texts of the points on this (horizontal) axis, by their X value.</summary>
        private Dictionary<double, string> GetPointLabels()
        {
            Dictionary<double, string> dict = new Dictionary<double, string>();
            if (m_bVertical || m_cArea.Chart == null) {
                return dict;
            }
            foreach (Series s in m_cArea.Chart.Series) {
                if (!Binds(s)) {
                    continue;
                }
                foreach (DataPoint p in s.Points) {
                    double x = System.Math.Round(p.XValue, 9);
                    if (!string.IsNullOrEmpty(p.AxisLabel) && !dict.ContainsKey(x)) {
                        dict.Add(x, p.AxisLabel);
                    }
                }
            }
            return dict;
        }

        private string FormatValue(double v)
        {
            return v.ToString("G10");
        }
    }
}
