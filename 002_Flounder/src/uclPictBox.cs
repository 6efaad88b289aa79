using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 画像表示コントロール (Mask / Calibration タブ)
    /// 検出器画像、作成中のマスク、ビーム中心、積算範囲リング、サーベイポイントを表示する。
    /// </summary>
    public partial class uclPictBox : UserControl
    {
        #region 定数
        /// <summary> 中心の色 </summary>
        private readonly Color COLOR_CENTER = Color.Red;
        /// <summary> リングの色 (標準試料のd毎) </summary>
        private readonly Color[] COLOR_RING = { Color.Lime, Color.Cyan, Color.Magenta, Color.Orange, Color.DeepSkyBlue, Color.Yellow };
        /// <summary> 積算範囲の透過度 </summary>
        private const int ALPHA_RANGE = 80;
        /// <summary> サーベイポイントの半径 </summary>
        private const int SURVEY_RADIUS = 3;
        #endregion

        #region プロパティ
        public bool Debug = false;
        /// <summary> 積算範囲リング表示 </summary>
        public bool RangeRingFlg = false;
        /// <summary> サーベイポイント表示 </summary>
        public bool SurveyCircleFlg = false;
        /// <summary> 作成中マスク(IMG_PROCESS_ARR)の表示 </summary>
        public bool FLG_PROCESS = false;
        /// <summary> 作成中マスクの色 </summary>
        public Color PROCESS_COLOR = Color.FromArgb(255, Color.Gold);
        /// <summary> 作成中マスク [y][x] 0以外=マスク </summary>
        public int[][] IMG_PROCESS_ARR = null;
        /// <summary> 表示画像 </summary>
        public clsShowImg PBX_MAIN = null;
        /// <summary> 積算範囲リング </summary>
        public List<cRangeRingInfo> ARR_RANGERING = new List<cRangeRingInfo>();
        #endregion

        #region メンバ変数
        private fmMain m_fmOwner = null;
        private clsImgAggr m_cImgAggr = null;
        private PointF m_pfCenter = PointF.Empty;
        private stDebugSurveyPoint[] m_arrSurvey = new stDebugSurveyPoint[0];
        /// <summary> 重ね描き済みの表示画像 </summary>
        private Bitmap m_bmpShow = null;
        #endregion

        public uclPictBox(fmMain owner)
        {
            m_fmOwner = owner;
            InitializeComponent();
            pbxMain.MouseMove += new MouseEventHandler(pbxMain_MouseMove);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            pnlAction.Left = (Width - pnlAction.Width) / 2;
            pnlAction.Top = (Height - pnlAction.Height) / 2;
            pnlAction.Visible = false;
            lblPos.BackColor = BackColor;
            lblPos.Text = "";
        }

        /// <summary>
        /// 表示画像の設定 (マスク作成中データは初期化)
        /// </summary>
        public void SetImgData(clsShowImg img, clsImgAggr aggr, PointF center)
        {
            PBX_MAIN = img;
            m_cImgAggr = aggr;
            m_pfCenter = center;
            IMG_PROCESS_ARR = new int[img.HeightBase][];
            for (int i = 0; i < img.HeightBase; i++)
            {
                IMG_PROCESS_ARR[i] = new int[img.WidthBase];
            }
            FLG_PROCESS = false;
            ShowRefineRing(Color.Empty);
        }

        /// <summary>
        /// ビーム中心 [px]
        /// </summary>
        public void SetCenter(double x, double y)
        {
            m_pfCenter = new PointF((float)x, (float)y);
        }

        /// <summary>
        /// 表示画像の作成 (FLG_PROCESS の時は作成中マスクを clr で、それ以外は読込済みマスクを重ねる)
        /// </summary>
        /// <param name="clr">作成中マスクの色 Empty は PROCESS_COLOR</param>
        public void DrawImg(Color clr)
        {
            if (PBX_MAIN == null)
            {
                return;
            }
            if (FLG_PROCESS && IMG_PROCESS_ARR != null)
            {
                PBX_MAIN.MakeBitmap(clr.IsEmpty ? PROCESS_COLOR : clr, true, IMG_PROCESS_ARR);
            }
            else
            {
                PBX_MAIN.MakeBitmap();
            }
            SetShowBitmap(DrawOverlay(Color.Empty));
        }

        /// <summary>
        /// 作成した表示画像を表示
        /// </summary>
        public void LoadImage()
        {
            if (pbxMain.Image != m_bmpShow)
            {
                Image old = pbxMain.Image;
                pbxMain.Image = m_bmpShow;
                if (old != null)
                {
                    old.Dispose();
                }
            }
            pbxMain.Refresh();
        }

        /// <summary>
        /// 中心・リング・サーベイポイントを描き直して表示
        /// </summary>
        /// <param name="clr">リングの色 Empty はd毎の色</param>
        public void ShowRefineRing(Color clr)
        {
            if (PBX_MAIN == null || PBX_MAIN.bmpOriginal == null)
            {
                return;
            }
            SetShowBitmap(DrawOverlay(clr));
            LoadImage();
        }

        #region マスク
        /// <summary>
        /// 作成中マスクに追加 (論理和)
        /// </summary>
        public void AddMaskData(int[][] arr)
        {
            if (arr == null)
            {
                return;
            }
            if (IMG_PROCESS_ARR == null)
            {
                IMG_PROCESS_ARR = new int[arr.Length][];
                for (int i = 0; i < arr.Length; i++)
                {
                    IMG_PROCESS_ARR[i] = new int[arr[i].Length];
                }
            }
            for (int y = 0; y < arr.Length && y < IMG_PROCESS_ARR.Length; y++)
            {
                for (int x = 0; x < arr[y].Length && x < IMG_PROCESS_ARR[y].Length; x++)
                {
                    if (arr[y][x] != 0)
                    {
                        IMG_PROCESS_ARR[y][x] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// 作成中マスクのクリア
        /// </summary>
        public void ClearTempMask()
        {
            if (IMG_PROCESS_ARR == null)
            {
                return;
            }
            foreach (int[] arrRow in IMG_PROCESS_ARR)
            {
                Array.Clear(arrRow, 0, arrRow.Length);
            }
        }

        /// <summary>
        /// 表示中のマスク(FLG_PROCESS の時は作成中マスク、それ以外は読込済みマスク)を arr に写す
        /// </summary>
        public bool GetMaskData(ref int[][] arr, ref string sErr)
        {
            sErr = "";
            int[][] arrSrc = FLG_PROCESS ? IMG_PROCESS_ARR : (PBX_MAIN == null ? null : PBX_MAIN.MASK_DATA);
            if (arrSrc == null || arr == null)
            {
                sErr = "Err GetMaskData: no mask data.";
                return false;
            }
            if (arrSrc.Length != arr.Length)
            {
                sErr = string.Format("Err GetMaskData: mask height {0} differs from image height {1}.", arrSrc.Length, arr.Length);
                return false;
            }
            for (int y = 0; y < arr.Length; y++)
            {
                Array.Clear(arr[y], 0, arr[y].Length);
                for (int x = 0; x < arr[y].Length && x < arrSrc[y].Length; x++)
                {
                    arr[y][x] = arrSrc[y][x] != 0 ? 1 : 0;
                }
            }
            return true;
        }

        /// <summary>
        /// マスクの1行のマスク画素座標 (x, iLine)
        /// </summary>
        public Point[] GetMaskData1Line(int[][] arr, int iLine)
        {
            List<Point> arrRet = new List<Point>();
            for (int x = 0; x < arr[iLine].Length; x++)
            {
                if (arr[iLine][x] != 0)
                {
                    arrRet.Add(new Point(x, iLine));
                }
            }
            return arrRet.ToArray();
        }
        #endregion

        /// <summary>
        /// 処理中表示
        /// </summary>
        public void pnlAction_Show(bool bShow)
        {
            pnlAction.Visible = bShow;
            if (bShow)
            {
                pnlAction.BringToFront();
            }
            Refresh();
        }

        /// <summary>
        /// 操作可否
        /// </summary>
        public void LockControl(bool bEnable)
        {
            pbxMain.Enabled = bEnable;
        }

        #region リング
        /// <summary>
        /// 積算範囲リングの追加 (座標はマージン込み)
        /// </summary>
        public void SetRangeRingInfo(double dCenterX, double dCenterY, double dRadius, double dInWidth, double dOutWidth, double dHorizontal, double dVertical, Point[] posArr)
        {
            cRangeRingInfo cRing = new cRangeRingInfo();
            cRing.dCenterX = dCenterX;
            cRing.dCenterY = dCenterY;
            cRing.dRadius = dRadius;
            cRing.dInWidth = dInWidth;
            cRing.dOutWidth = dOutWidth;
            cRing.dHorizontal = dHorizontal;
            cRing.dVertical = dVertical;
            cRing.posArrCircle = posArr;
            ARR_RANGERING.Add(cRing);
        }

        public void SetSurveyPointData(stDebugSurveyPoint[] arr)
        {
            m_arrSurvey = arr ?? new stDebugSurveyPoint[0];
        }

        public void ClearSurveyPointData()
        {
            m_arrSurvey = new stDebugSurveyPoint[0];
        }
        #endregion

        #region 描画
        private void SetShowBitmap(Bitmap bmp)
        {
            if (m_bmpShow != null && m_bmpShow != pbxMain.Image)
            {
                m_bmpShow.Dispose();
            }
            m_bmpShow = bmp;
        }

        /// <summary>
        /// PBX_MAIN.bmpOriginal に中心・リング・サーベイポイントを重ねた画像
        /// </summary>
        private Bitmap DrawOverlay(Color clrRing)
        {
            int iMw = PBX_MAIN.MarginWidth;
            int iMh = PBX_MAIN.MarginHeight;
            Bitmap bmp = new Bitmap(PBX_MAIN.bmpOriginal);
            clsImageFunc cFunc = new clsImageFunc(bmp, PBX_MAIN.Width, PBX_MAIN.Height, 64, 64, new int[0][], false);
            try
            {
                // 積算範囲 (中心線と ±幅 の帯)
                if (RangeRingFlg)
                {
                    for (int i = 0; i < ARR_RANGERING.Count; i++)
                    {
                        cRangeRingInfo cRing = ARR_RANGERING[i];
                        if (cRing.posArrCircle == null || cRing.posArrCircle.Length < 3 || !(cRing.dRadius > 0))
                        {
                            continue;
                        }
                        Color clr = clrRing.IsEmpty ? COLOR_RING[i % COLOR_RING.Length] : clrRing;
                        PointF pfC = new PointF((float)cRing.dCenterX + iMw, (float)cRing.dCenterY + iMh);
                        Point[] arrIn = ScaleRing(cRing.posArrCircle, pfC, (cRing.dRadius + cRing.dInWidth) / cRing.dRadius);
                        Point[] arrOut = ScaleRing(cRing.posArrCircle, pfC, (cRing.dRadius + cRing.dOutWidth) / cRing.dRadius);
                        bmp = cFunc.DrawCurveArea(Color.FromArgb(ALPHA_RANGE, clr), arrIn, arrOut, bmp) ?? new Bitmap(PBX_MAIN.bmpOriginal);
                        bmp = cFunc.DrawCurve(clr, cRing.posArrCircle, 1, true, false, bmp) ?? new Bitmap(PBX_MAIN.bmpOriginal);
                    }
                }

                // サーベイポイント
                if (SurveyCircleFlg)
                {
                    foreach (stDebugSurveyPoint sP in m_arrSurvey)
                    {
                        Point pos1 = new Point(sP.pos.X + iMw - SURVEY_RADIUS, sP.pos.Y + iMh - SURVEY_RADIUS);
                        Point pos2 = new Point(sP.pos.X + iMw + SURVEY_RADIUS, sP.pos.Y + iMh + SURVEY_RADIUS);
                        bmp = cFunc.DrawCircle(COLOR_RING[sP.iIdxD % COLOR_RING.Length], pos1, pos2, 1, false, bmp);
                    }
                }

                // 中心 (十字)
                int iCx = (int)Math.Round(m_pfCenter.X, MidpointRounding.AwayFromZero) + iMw;
                int iCy = (int)Math.Round(m_pfCenter.Y, MidpointRounding.AwayFromZero) + iMh;
                List<Point> arrCross = new List<Point>();
                for (int d = -6; d <= 6; d++)
                {
                    arrCross.Add(new Point(iCx + d, iCy));
                    arrCross.Add(new Point(iCx, iCy + d));
                }
                bmp = cFunc.DrawDot(COLOR_CENTER, arrCross.ToArray(), bmp) ?? new Bitmap(PBX_MAIN.bmpOriginal);
            }
            finally
            {
                cFunc.Dispose();
            }
            return bmp;
        }

        /// <summary>
        /// リング座標を中心から dRatio 倍
        /// </summary>
        private static Point[] ScaleRing(Point[] arrPos, PointF pfCenter, double dRatio)
        {
            Point[] arrRet = new Point[arrPos.Length];
            for (int i = 0; i < arrPos.Length; i++)
            {
                arrRet[i] = new Point((int)Math.Round(pfCenter.X + (arrPos[i].X - pfCenter.X) * dRatio, MidpointRounding.AwayFromZero),
                                      (int)Math.Round(pfCenter.Y + (arrPos[i].Y - pfCenter.Y) * dRatio, MidpointRounding.AwayFromZero));
            }
            return arrRet;
        }
        #endregion

        /// <summary>
        /// マウス位置の画素座標と値
        /// </summary>
        private void pbxMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (PBX_MAIN == null || pbxMain.Image == null)
            {
                return;
            }
            // SizeMode.Zoom の表示位置から画素座標へ
            Image img = pbxMain.Image;
            double dScale = Math.Min((double)pbxMain.Width / img.Width, (double)pbxMain.Height / img.Height);
            double dLeft = (pbxMain.Width - img.Width * dScale) / 2;
            double dTop = (pbxMain.Height - img.Height * dScale) / 2;
            int x = (int)Math.Floor(((e.X - dLeft) / dScale - PBX_MAIN.MarginWidth) / Math.Max(1, PBX_MAIN.ShowScale));
            int y = (int)Math.Floor(((e.Y - dTop) / dScale - PBX_MAIN.MarginHeight) / Math.Max(1, PBX_MAIN.ShowScale));
            string sText = "";
            if (0 <= x && x < PBX_MAIN.WidthBase && 0 <= y && y < PBX_MAIN.HeightBase)
            {
                sText = string.Format("X: {0}  Y: {1}", x, y);
                clsImgData cImg = (m_cImgAggr != null && m_cImgAggr.ImageObjectList != null) ? m_cImgAggr.ImageObjectList[0] as clsImgData : null;
                if (cImg != null && cImg.arrData != null && x < cImg.Width && y < cImg.Height)
                {
                    sText += string.Format("  I: {0}", cImg.getImgData(x, y));
                }
            }
            lblPos.Text = sText;
        }
    }
}
