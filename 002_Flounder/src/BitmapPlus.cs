// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    /// <summary>Fast pixel reader over a Bitmap (LockBits).</summary>
    public class BitmapPlus
    {
        public BitmapPlus(Bitmap bmp) { }
        public void BeginAccess() { }
        public void EndAccess() { }
        public Color GetPixel(int x, int y) => Color.Empty;
    }
}
