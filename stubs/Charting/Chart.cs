// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
// A plain renderer: chart areas with their axes, series as lines or markers, legends and titles.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// The chart control: holds the model (ChartAreas, Series, Legends, Titles), draws it in
    /// OnPaint and SaveImage, and finds the data point under a pixel (HitTest).
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        // colours of series without their own, in turn
        private static readonly Color[] PALETTE = {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75),
            Color.FromArgb(0, 92, 219) };

        private static readonly Font FONT = new Font(FontFamily.GenericSansSerif, 8f);

        private bool m_bInit;

        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this, "ChartArea");
            Series = new ChartNamedElementCollection<Series>(this, "Series");
            Legends = new ChartNamedElementCollection<Legend>(this, "Legend");
            Titles = new ChartNamedElementCollection<Title>(this, "Title");
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }
        public ChartNamedElementCollection<Series> Series { get; }
        public ChartNamedElementCollection<Legend> Legends { get; }
        public ChartNamedElementCollection<Title> Titles { get; }
        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;

        public void BeginInit()
        {
            m_bInit = true;
        }

        public void EndInit()
        {
            m_bInit = false;
            Changed();
        }

        /// <summary>Repaints after a change of the model (on the control's own thread only).</summary>
        internal void Changed()
        {
            if (!m_bInit && IsHandleCreated && !InvokeRequired) {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>Writes the chart, drawn at the control's size, to the file in the format.</summary>
        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (Bitmap bmp = new Bitmap(System.Math.Max(1, Width), System.Math.Max(1, Height))) {
                using (Graphics g = Graphics.FromImage(bmp)) {
                    Draw(g);
                }
                // Any format other than Jpeg and Bmp is written as PNG here, where the real chart
                // writes Gif, Tiff and Emf in their own formats.
                ImageFormat fmt = format == ChartImageFormat.Jpeg ? ImageFormat.Jpeg
                    : format == ChartImageFormat.Bmp ? ImageFormat.Bmp : ImageFormat.Png;
                bmp.Save(imageFileName, fmt);
            }
        }

        public HitTestResult HitTest(int x, int y)
        {
            return HitTest(x, y, false);
        }

        /// <summary>
        /// The data point nearest to (x, y) within its marker (or a few pixels), the earlier series
        /// first where two lie on one another; else the plot area or nothing.
        /// </summary>
        public HitTestResult HitTest(int x, int y, bool ignoreTransparent)
        {
            // ignoreTransparent is not read. Only data points and the plotting area are found,
            // where the real HitTest also reports axes, labels, grid lines, legend items and
            // titles.
            HitTestResult ret = new HitTestResult();
            double dBest = double.MaxValue;
            Hold(true);
            try {
                HitTestAreas(x, y, ret, ref dBest);
            } finally {
                Hold(false);
            }
            return ret;
        }

        private void HitTestAreas(int x, int y, HitTestResult ret, ref double dBest)
        {
            foreach (ChartArea area in ChartAreas) {
                RectangleF rc = area.GetPlotRectangle();
                rc.Inflate(0.5f, 0.5f); // points on the right and bottom edges count too
                foreach (Series s in Series) {
                    if (!area.Holds(s)) {
                        continue;
                    }
                    Axis ax = area.AxisX;
                    Axis ay = s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
                    double dTol = System.Math.Max(4, s.MarkerSize / 2.0 + 2);
                    for (int i = 0; i < s.Points.Count; i++) {
                        PointF p;
                        if (!ToPixel(ax, ay, s.Points[i], out p) || !rc.Contains(p)) {
                            continue;
                        }
                        double d = System.Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y));
                        if (d <= dTol && d < dBest) {
                            dBest = d;
                            ret.ChartElementType = ChartElementType.DataPoint;
                            ret.Series = s;
                            ret.PointIndex = i;
                        }
                    }
                }
                if (ret.ChartElementType == ChartElementType.Nothing && rc.Contains(x, y)) {
                    ret.ChartElementType = ChartElementType.PlottingArea;
                }
            }
        }

        /// <summary>Holds (or frees) every axis' view while one drawing or hit test runs.</summary>
        private void Hold(bool bHold)
        {
            foreach (ChartArea area in ChartAreas) {
                foreach (Axis axis in area.Axes) {
                    axis.Hold(bHold);
                }
            }
        }

        /// <summary>Height taken by the titles at the top.</summary>
        internal float GetTitlesHeight()
        {
            float f = 0;
            foreach (Title t in Titles) {
                if (!string.IsNullOrEmpty(t.Text)) {
                    f += FONT.Height + 4;
                }
            }
            return f;
        }

        private void Draw(Graphics g)
        {
            Hold(true);
            try {
                DrawChart(g);
            } finally {
                Hold(false);
            }
        }

        private void DrawChart(Graphics g)
        {
            g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.TextRenderingHint = (AntiAliasing & AntiAliasingStyles.Text) != 0 ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
            g.Clear(BackColor);

            float fTop = 2;
            foreach (Title t in Titles) {
                if (string.IsNullOrEmpty(t.Text)) {
                    continue;
                }
                SizeF sz = g.MeasureString(t.Text, FONT);
                // Each title is drawn centred at the top in one fixed font and in black, where the
                // real chart uses each title's own font, colour, alignment and docking.
                g.DrawString(t.Text, FONT, Brushes.Black, (Width - sz.Width) / 2, fTop);
                fTop += FONT.Height + 4;
            }

            foreach (ChartArea area in ChartAreas) {
                RectangleF rc = area.GetPlotRectangle();
                foreach (Axis axis in area.Axes) {
                    if (axis.IsShown()) {
                        axis.DrawGrid(g, rc);
                    }
                }
                GraphicsState st = g.Save();
                g.SetClip(rc);
                for (int i = 0; i < Series.Count; i++) {
                    if (area.Holds(Series[i])) {
                        DrawSeries(g, area, Series[i], GetColor(i));
                    }
                }
                g.Restore(st);
                foreach (Axis axis in area.Axes) {
                    if (axis.IsShown()) {
                        axis.DrawAxis(g, rc);
                    }
                }
            }
            DrawLegends(g);
        }

        private Color GetColor(int idx)
        {
            return Series[idx].Color.IsEmpty ? PALETTE[idx % PALETTE.Length] : Series[idx].Color;
        }

        /// <summary>Pixel of a point; false where it cannot be drawn (NaN, or not above zero on a logarithmic axis).</summary>
        private static bool ToPixel(Axis ax, Axis ay, DataPoint pt, out PointF p)
        {
            p = PointF.Empty;
            double x = pt.XValue;
            double y = pt.YValues[0];
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y)
                || (ax.IsLogarithmic && x <= 0) || (ay.IsLogarithmic && y <= 0)) {
                return false;
            }
            // kept within a range the drawing can take
            p = new PointF((float)System.Math.Max(-1e5, System.Math.Min(1e5, ax.ValueToPixelPosition(x))),
                (float)System.Math.Max(-1e5, System.Math.Min(1e5, ay.ValueToPixelPosition(y))));
            return true;
        }

        private void DrawSeries(Graphics g, ChartArea area, Series s, Color color)
        {
            Axis ax = area.AxisX;
            Axis ay = s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
            int n = s.Points.Count;
            PointF[] pts = new PointF[n];
            bool[] ok = new bool[n];
            for (int i = 0; i < n; i++) {
                ok[i] = ToPixel(ax, ay, s.Points[i], out pts[i]);
            }

            // Every chart type other than Line and FastLine is drawn as markers only, so a Column,
            // Bar or Area series shows as points, unlike in the real chart.
            bool bLine = s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.FastLine;
            if (bLine) {
                using (Pen pen = new Pen(color, s.BorderWidth)) {
                    for (int i = 1; i < n; i++) {
                        if (!ok[i - 1] || !ok[i]) {
                            continue;
                        }
                        // a Line segment takes the colour of the point it goes to
                        Color c = s.ChartType == SeriesChartType.Line && !s.Points[i].Color.IsEmpty ? s.Points[i].Color : color;
                        if (c != pen.Color) {
                            pen.Color = c;
                        }
                        g.DrawLine(pen, pts[i - 1], pts[i]);
                    }
                }
            }

            // markers: Line where a style is set; Point/FastPoint always (a circle where none is set)
            if (s.ChartType == SeriesChartType.FastLine || (bLine && s.MarkerStyle == MarkerStyle.None)) {
                return;
            }
            float fSize = System.Math.Max(1, s.MarkerSize);
            for (int i = 0; i < n; i++) {
                if (!ok[i]) {
                    continue;
                }
                DataPoint pt = s.Points[i];
                Color c = !pt.MarkerColor.IsEmpty ? pt.MarkerColor : !pt.Color.IsEmpty ? pt.Color : color;
                RectangleF rm = new RectangleF(pts[i].X - fSize / 2, pts[i].Y - fSize / 2, fSize, fSize);
                using (Brush br = new SolidBrush(c)) {
                    // Every marker is a filled circle whatever MarkerStyle is set, where the real
                    // chart draws squares, diamonds, triangles and crosses.
                    g.FillEllipse(br, rm);
                }
                if (!pt.MarkerBorderColor.IsEmpty && pt.MarkerBorderWidth > 0) {
                    using (Pen pen = new Pen(pt.MarkerBorderColor, pt.MarkerBorderWidth)) {
                        g.DrawEllipse(pen, rm);
                    }
                }
            }
        }

        /// <summary>
        /// Each legend with entries is drawn as a box in the top right corner of the first area's
        /// plot rectangle, one below the other: a line and marker in the series colour, and its text.
        /// </summary>
        private void DrawLegends(Graphics g)
        {
            if (ChartAreas.Count == 0) {
                return;
            }
            RectangleF rcPlot = ChartAreas[0].GetPlotRectangle();
            float fTop = rcPlot.Top + 4;
            foreach (Legend legend in Legends) {
                List<int> items = new List<int>();
                for (int i = 0; i < Series.Count; i++) {
                    Series s = Series[i];
                    if (!s.IsVisibleInLegend) {
                        continue;
                    }
                    Legend own = Legends.FindByName(s.Legend) ?? Legends[0];
                    if (own == legend) {
                        items.Add(i);
                    }
                }
                if (items.Count == 0) {
                    continue;
                }
                float fRow = FONT.Height + 2;
                float fText = 0;
                foreach (int i in items) {
                    fText = System.Math.Max(fText, g.MeasureString(LegendText(Series[i]), FONT).Width);
                }
                // The legend always sits inside the top right corner of the first area's plot
                // rectangle. The real chart places each legend by its Docking, by default outside
                // the plot on the right.
                RectangleF rc = new RectangleF(rcPlot.Right - fText - 36, fTop, fText + 32, fRow * items.Count + 4);
                g.FillRectangle(Brushes.White, rc);
                g.DrawRectangle(Pens.Gray, rc.X, rc.Y, rc.Width, rc.Height);
                float y = rc.Top + 2;
                foreach (int i in items) {
                    Color c = GetColor(i);
                    float fMid = y + fRow / 2;
                    bool bPoint = Series[i].ChartType == SeriesChartType.Point || Series[i].ChartType == SeriesChartType.FastPoint;
                    if (!bPoint) {
                        using (Pen pen = new Pen(c, System.Math.Max(1, System.Math.Min(3, Series[i].BorderWidth)))) {
                            g.DrawLine(pen, rc.Left + 4, fMid, rc.Left + 24, fMid);
                        }
                    }
                    if (bPoint || Series[i].MarkerStyle != MarkerStyle.None) {
                        using (Brush br = new SolidBrush(c)) {
                            g.FillEllipse(br, rc.Left + 11, fMid - 3, 6, 6);
                        }
                    }
                    g.DrawString(LegendText(Series[i]), FONT, Brushes.Black, rc.Left + 28, y);
                    y += fRow;
                }
                fTop = rc.Bottom + 4;
            }
        }

        private static string LegendText(Series s)
        {
            return string.IsNullOrEmpty(s.LegendText) ? s.Name : s.LegendText;
        }
    }
}
