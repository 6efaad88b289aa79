// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    public class fmPictEdit : Form
    {
        public fmPictEdit(clsLog log, clsImgAggrPrj.clsConfigProcess conf, clsImgAggrPrj.clsImgData img, object dataIntensity, Bitmap bmpOriginal, int iWidth, int iHeight, clsMaskData mask, bool bDebug) { }
    }
}
