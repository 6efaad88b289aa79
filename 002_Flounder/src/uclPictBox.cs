// PLACEHOLDER (to be written for real by its issue): declarations only
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
    /// <summary>Image/mask/ring picture control on fmMain (created in code, fmMain.2.cs:199).</summary>
    public class uclPictBox : UserControl
    {
        public uclPictBox(fmMain owner) { }
        public void Init() { }
        public bool Debug, RangeRingFlg, SurveyCircleFlg, FLG_PROCESS;
        public Color PROCESS_COLOR;
        public int[][] IMG_PROCESS_ARR;
        public clsShowImg PBX_MAIN;
        public List<cRangeRingInfo> ARR_RANGERING = new List<cRangeRingInfo>();
        public void SetImgData(clsShowImg img, clsImgAggrPrj.clsImgAggr aggr, object center) { }
        public void SetCenter(double x, double y) { }
        public void DrawImg(Color c) { }
        public void LoadImage() { }
        public void AddMaskData(int[][] arr) { }
        public void ClearTempMask() { }
        public bool GetMaskData(ref int[][] arr, ref string sErr) => false;
        public Point[] GetMaskData1Line(int[][] arr, int iLine) => null;
        public void pnlAction_Show(bool b) { }
        public void LockControl(bool b) { }
        public void ShowRefineRing(Color c) { }
        public void SetRangeRingInfo(double a, double b, double c, double d, double e, double f, double g, object h) { }
        public void SetSurveyPointData(stDebugSurveyPoint[] arr) { }
        public void ClearSurveyPointData() { }
    }
}
