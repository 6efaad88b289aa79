// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    /// <summary>Image display model used by uclPictBox (PBX_MAIN) and fmMain.PBX_IMG.</summary>
    public class clsShowImg
    {
        public clsShowImg(int iMarginWidth, int iMarginHeight) { }
        public void SetImgData(clsSetup cSetup) { }
        public void SetImgInfo(int iWidth, int iHeight, int iScale) { }
        public int Width, Height, WidthBase, HeightBase, ShowScale, AveValue, BrightScale, MarginWidth, MarginHeight;
        public long MaxValue, MinValue;
        public void SetDataIntensityInit(long lMin, long lMax, int iAve, int iBright, bool b) { }
        public void MakeBitmap() { }
        public void MakeBitmap(Color c, bool b, object o) { }
        public object CLS_DATAINTENSITY;
        public Bitmap bmpOriginal;
        public clsShowImg Clone() => (clsShowImg)MemberwiseClone();
    }
}
