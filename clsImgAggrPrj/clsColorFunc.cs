using System;
using System.Collections.Generic;
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// colour table of the plots: m_arrColorIndex holds ColorCount ARGB values, index 0 first
    /// </summary>
    public class clsColorFunc
    {
        public int ColorCount = 0;                  // number of colours
        public int[] m_arrColorIndex = new int[0];  // colour table (Color.ToArgb values)

        /// <summary>
        /// build a table of count colours.
        /// MONOCHROME: shades of c1, from c1 itself to a light tint.
        /// SpectrumRevRGB: the spectrum from the hue of c1 (red) over yellow and green to blue, at c1's brightness.
        /// GC_CUSTOM_16_2: the first start colours run from c1 to c2, the rest from c2 on to c3 (and c4),
        /// the last being the last colour given.
        /// bReverse turns the table round; bGray turns it into grey levels.
        /// </summary>
        public void createColorTable(int count, int start, clsColorInfo c1, clsColorInfo c2, clsColorInfo c3, clsColorInfo c4,
                                     emColorTableMode mode, bool bReverse = false, bool bGray = false)
        {
            Color[] arrColor = new Color[System.Math.Max(count, 0)];
            Color col1 = ToColor(c1, Color.Red);
            for (int i = 0; i < arrColor.Length; i++)
            {
                double t = arrColor.Length > 1 ? (double)i / (arrColor.Length - 1) : 0;
                switch (mode)
                {
                    case emColorTableMode.MONOCHROME:
                        arrColor[i] = Lerp(col1, Color.FromArgb(col1.A, 255, 255, 255), 0.7 * t);
                        break;
                    case emColorTableMode.SpectrumRevRGB:
                        arrColor[i] = FromHsv(col1.A, col1.GetHue() + 240 * t, System.Math.Max(col1.R, System.Math.Max(col1.G, col1.B)));
                        break;
                    case emColorTableMode.GC_CUSTOM_16_2:
                        arrColor[i] = GetCustomColor(i, arrColor.Length, start, col1, c2, c3, c4);
                        break;
                }
            }
            if (bReverse) Array.Reverse(arrColor);
            m_arrColorIndex = new int[arrColor.Length];
            for (int i = 0; i < arrColor.Length; i++)
            {
                Color c = arrColor[i];
                if (bGray)
                {
                    int iGray = (int)System.Math.Round(0.299 * c.R + 0.587 * c.G + 0.114 * c.B);
                    c = Color.FromArgb(c.A, iGray, iGray, iGray);
                }
                m_arrColorIndex[i] = c.ToArgb();
            }
            ColorCount = m_arrColorIndex.Length;
        }

        /// <summary>colour entry by index</summary>
        public clsColorInfo getColorInfo(int index)
        {
            Color c = Color.FromArgb(m_arrColorIndex[index]);
            return new clsColorInfo(c.A, c.R, c.G, c.B);
        }

        // 2区間のグラデーション: [0, start) c1→c2, [start, count) c2→c3(→c4)
        private static Color GetCustomColor(int i, int count, int start, Color col1, clsColorInfo c2, clsColorInfo c3, clsColorInfo c4)
        {
            List<Color> lstTail = new List<Color>();
            foreach (clsColorInfo c in new[] { c3, c4 })
            {
                if (c != null) lstTail.Add(ToColor(c, col1));
            }
            Color col2 = ToColor(c2, col1);
            if (start <= 0 || start >= count || lstTail.Count == 0)
            {
                return Lerp(col1, col2, count > 1 ? (double)i / (count - 1) : 0);
            }
            if (i < start)
            {
                return Lerp(col1, col2, start > 1 ? (double)i / (start - 1) : 0);
            }
            // col2 の次から最後の色まで
            lstTail.Insert(0, col2);
            double dPos = (double)(i - start + 1) / (count - start) * (lstTail.Count - 1);
            int iSeg = System.Math.Min((int)dPos, lstTail.Count - 2);
            return Lerp(lstTail[iSeg], lstTail[iSeg + 1], dPos - iSeg);
        }

        private static Color ToColor(clsColorInfo c, Color def)
        {
            return c == null ? def : Color.FromArgb(c.Alpha, c.R, c.G, c.B);
        }

        private static Color Lerp(Color a, Color b, double t)
        {
            Func<int, int, int> mix = (x, y) => (int)System.Math.Round(x + (y - x) * t);
            return Color.FromArgb(mix(a.A, b.A), mix(a.R, b.R), mix(a.G, b.G), mix(a.B, b.B));
        }

        // 色相(度)、彩度1、明度value(0-255)の色
        private static Color FromHsv(int alpha, double hue, int value)
        {
            hue = ((hue % 360) + 360) % 360;
            double f = hue / 60 - System.Math.Floor(hue / 60);
            int v = value;
            int q = (int)System.Math.Round(value * (1 - f));
            int t = (int)System.Math.Round(value * f);
            switch ((int)(hue / 60) % 6)
            {
                case 0: return Color.FromArgb(alpha, v, t, 0);
                case 1: return Color.FromArgb(alpha, q, v, 0);
                case 2: return Color.FromArgb(alpha, 0, v, t);
                case 3: return Color.FromArgb(alpha, 0, q, v);
                case 4: return Color.FromArgb(alpha, t, 0, v);
                default: return Color.FromArgb(alpha, v, 0, q);
            }
        }
    }
}
