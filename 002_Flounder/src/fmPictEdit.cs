/*
 * Opens a dialog where the user draws a mask over an image with pen, polygon, rectangle or circle
 * tools, with an eraser option. The image is zoomed with the wheel and moved with any non-left
 * drag. A clsImageFunc instance owns the layered image and the view transform. Mouse handlers
 * collect points in bitmap coordinates into m_arrDraw, and DrawScreen overlays them as a red
 * preview. On mouse-up, DrawDecision commits the shape to layer 1 and UpdateView rebuilds the
 * composed bitmap. OK copies the mask-colored pixels of layer 1 back into the clsMaskData that was
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// マスク描画画面 (Mask タブの Drawing)
    /// 画像の上にマスクを手描きし、OK で clsMaskData に書き戻す。
    /// 描画は clsImageFunc のレイヤー1 (マスク色の画素がマスク)。
    /// </summary>
    public partial class fmPictEdit : Form
    {
        #region 定数
        /// <summary> マスク色 (clsImageFunc.GetMaskData が判定する色) </summary>
        private readonly Color COLOR_MASK = Color.FromArgb(255, Color.Gold);
        /// <summary> 描画中の線の色 </summary>
        private readonly Color COLOR_PREVIEW = Color.FromArgb(200, Color.Red);
        /// <summary> マスクレイヤー </summary>
        private const int MASK_LAYER = 1;
        /// <summary> ホイール1段の倍率 </summary>
        private const double WHEEL_SCALE = 1.25;
        #endregion

        #region メンバ変数
        private clsLog m_cLog = null;
        private clsConfigProcess m_cConf = null;
        private clsImgData m_cImgData = null;
        private clsMaskData m_cMask = null;
        private bool m_bDebug = false;

        /// <summary>
        /// Owns the layers and the view matrix; the designer Dispose releases it.
        /// </summary>
        private clsImageFunc m_cImg = null;
        /// <summary> レイヤー合成済み画像 </summary>
        private Bitmap m_bmpView = null;
        /// <summary> 表示用 (pbxMain のサイズ) </summary>
        private Bitmap m_bmpScreen = null;

        /// <summary> 描画中の座標 (ビットマップ座標) </summary>
        private List<Point> m_arrDraw = new List<Point>();
        private bool m_bDrawing = false;
        private bool m_bMoving = false;
        private Point m_posMove = Point.Empty;
        #endregion

        /// <summary>
        /// The mask's current array seeds the image function, so any earlier mask shows up on layer
        /// 1 from the start.
        /// </summary>
        public fmPictEdit(clsLog log, clsConfigProcess conf, clsImgData img, cBrightInfo dataIntensity, Bitmap bmpOriginal, int iWidth, int iHeight, clsMaskData mask, bool bDebug)
        {
            InitializeComponent();

            m_cLog = log;
            m_cConf = conf;
            m_cImgData = img;
            m_cMask = mask;
            m_bDebug = bDebug;

            // 描画済みのマスクをレイヤー1の初期値にする
            m_cImg = new clsImageFunc(bmpOriginal, iWidth, iHeight, 160, 160, mask.m_arrMaskData, dataIntensity.bReversal);
            // Layer 1 is made the active drawing layer before the first composed bitmap is taken.
            m_cImg.EnableLayer = MASK_LAYER;
            m_bmpView = m_cImg.MainBitmap();

            this.Load += new EventHandler(fmPictEdit_Load);
            pbxMain.Resize += new EventHandler(pbxMain_Resize);
            pbxMain.MouseDown += new MouseEventHandler(pbxMain_MouseDown);
            pbxMain.MouseMove += new MouseEventHandler(pbxMain_MouseMove);
            pbxMain.MouseUp += new MouseEventHandler(pbxMain_MouseUp);
            pbxMain.MouseWheel += new MouseEventHandler(pbxMain_MouseWheel);
            pbxMain.MouseEnter += new EventHandler(pbxMain_MouseEnter);
            btnReset.Click += new EventHandler(btnReset_Click);
            btnOK.Click += new EventHandler(btnOK_Click);
        }

        #region Event
        private void fmPictEdit_Load(object sender, EventArgs e)
        {
            // 全体が入る倍率
            double dScale = Math.Min((double)pbxMain.Width / m_cImg.BackWidth, (double)pbxMain.Height / m_cImg.BackHeight);
            m_cImg.SetMatrix(dScale, 0, 0);
            DrawScreen();
        }

        private void pbxMain_Resize(object sender, EventArgs e)
        {
            // Resize can arrive before construction ends or with a zero size while minimized, so
            // both cases skip redrawing.
            if (m_cImg != null && pbxMain.Width > 0 && pbxMain.Height > 0)
            {
                DrawScreen();
            }
        }

        private void pbxMain_MouseEnter(object sender, EventArgs e)
        {
            // Wheel events go to the focused control, so focusing on enter lets the wheel zoom
            // without a click first.
            pbxMain.Focus();
        }

        private void pbxMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Left starts a new shape at the press point; any other button starts a move.
            if (e.Button == MouseButtons.Left)
            {
                m_bDrawing = true;
                m_arrDraw.Clear();
                m_arrDraw.Add(GetBitmapPos(e.X, e.Y));
            }
            else
            {
                m_bMoving = true;
                m_posMove = e.Location;
            }
        }

        private void pbxMain_MouseMove(object sender, MouseEventArgs e)
        {
            Point pos = GetBitmapPos(e.X, e.Y);
            // GetBitmapPos adds the margins, so they are subtracted again here to give image pixel
            // coordinates for the status line.
            int x = pos.X - m_cImg.MarginWidth;
            int y = pos.Y - m_cImg.MarginHeight;
            string sText = string.Format("X: {0}  Y: {1}", x, y);
            // The intensity is added only when the point lies inside the image data.
            if (m_cImgData != null && 0 <= x && x < m_cImgData.Width && 0 <= y && y < m_cImgData.Height)
            {
                sText += string.Format("  I: {0}", m_cImgData.getImgData(x, y));
            }
            lblPos.Text = sText + string.Format("  Scale: {0}%", m_cImg.MainScale100);

            if (m_bDrawing)
            {
                if (rdbPen.Checked || rdbArea.Checked)
                {
                    // Pen and area paths skip a point equal to the last one; the list is never
                    // empty here because MouseDown added the start point.
                    if (pos != m_arrDraw[m_arrDraw.Count - 1])
                    {
                        m_arrDraw.Add(pos);
                    }
                }
                else
                {
                    // 四角・円は始点と終点
                    if (m_arrDraw.Count > 1)
                    {
                        // Rectangles and circles keep just the start point and the current point.
                        // Example: [A,B] drops B and adds C, giving [A,C]; the first move turns
                        // [A] into [A,B].
                        m_arrDraw.RemoveAt(1);
                    }
                    m_arrDraw.Add(pos);
                }
                DrawScreen();
            }
            else if (m_bMoving)
            {
                m_cImg.MovePicture(e.X - m_posMove.X, e.Y - m_posMove.Y);
                m_posMove = e.Location;
                DrawScreen();
            }
        }

        private void pbxMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_bDrawing)
            {
                m_bDrawing = false;
                // The shape is committed from a copy of the points before the list is cleared,
                // then the composed view is rebuilt to show it.
                DrawDecision(m_arrDraw.ToArray());
                m_arrDraw.Clear();
                UpdateView();
            }
            // Moving ends on any release, including the end of a draw.
            m_bMoving = false;
        }

        private void pbxMain_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel step zooms by 1.25 in or by 1/1.25 = 0.8 out, centered on the mouse
            // position.
            double dScale = e.Delta > 0 ? WHEEL_SCALE : 1.0 / WHEEL_SCALE;
            m_cImg.SetScale(e.X, e.Y, dScale, false);
            DrawScreen();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // 開いた時のマスクに戻す
            m_cImg.DrawReset();
            // The composed bitmap is rebuilt so the view shows the reset layer.
            UpdateView();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // レイヤー1のマスク色の画素 → マスク配列
            m_cMask.CopyMaskData(m_cImg.GetMaskData(MASK_LAYER));
            // Setting DialogResult closes the modal dialog with OK; Cancel leaves the mask
            // unchanged.
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region 描画
        /// <summary>
        /// 表示座標 → ビットマップ座標 (マージン込み)
        /// </summary>
        private Point GetBitmapPos(int iMsX, int iMsY)
        {
            Point pos = m_cImg.GetActualPositionToMain(iMsX, iMsY, m_bDebug);
            // The display point is mapped through the view, then offset by the margins into
            // full-bitmap coordinates.
            return new Point(pos.X + m_cImg.MarginWidth, pos.Y + m_cImg.MarginHeight);
        }

        /// <summary>
        /// 図形をレイヤー1に確定
        /// </summary>
        private void DrawDecision(Point[] arrPos)
        {
            // A commit with no points does nothing.
            if (arrPos.Length == 0)
            {
                return;
            }
            bool bErase = ckbErase.Checked;
            float fScale = (float)m_cImg.MainScale;
            Point pos1 = arrPos[0];
            // Rectangles and circles use only the first and last points, ordered into top-left and
            // bottom-right. Example: a start of (50,80) and an end of (20,100) give (20,80) and
            // (50,100).
            Point pos2 = arrPos[arrPos.Length - 1];
            // The bitmap of layer 1 is taken as the drawing target for the chosen tool.
            Bitmap bmp = m_cImg.DrawArrangement(MASK_LAYER, true);
            Bitmap bmpRet = null;
            if (rdbPen.Checked)
            {
                bmpRet = m_cImg.DrawPoint(COLOR_MASK, arrPos, true, bErase, bmp);
                // 確定描画では元のビットマップは呼び出し側で破棄
                bmp.Dispose();
            }
            else if (rdbArea.Checked)
            {
                bmpRet = m_cImg.DrawPolygon(COLOR_MASK, arrPos, false, 0, true, bErase, bmp);
            }
            else if (rdbRect.Checked)
            {
                bmpRet = m_cImg.DrawSquare(COLOR_MASK, fScale, new Point(Math.Min(pos1.X, pos2.X), Math.Min(pos1.Y, pos2.Y)),
                                           new Point(Math.Max(pos1.X, pos2.X), Math.Max(pos1.Y, pos2.Y)), false, 0, true, bErase, bmp);
            }
            else
            {
                bmpRet = m_cImg.DrawCircleFrame(COLOR_MASK, fScale, new Point(Math.Min(pos1.X, pos2.X), Math.Min(pos1.Y, pos2.Y)),
                                                new Point(Math.Max(pos1.X, pos2.X), Math.Max(pos1.Y, pos2.Y)), false, 0, true, bErase, bmp);
            }
            // Drawing errors are logged, but a returned bitmap is still posted to the layer.
            if (m_cImg.ErrMsg.Length > 0)
            {
                m_cLog.HandleMessage("Err fmPictEdit: " + m_cImg.ErrMsg, false, true, m_bDebug);
            }
            if (bmpRet != null)
            {
                // The result is written back to layer 1 and then disposed here.
                m_cImg.DrawPostProcess(MASK_LAYER, true, bmpRet);
                bmpRet.Dispose();
            }
        }

        /// <summary>
        /// レイヤー合成画像の作り直し
        /// </summary>
        private void UpdateView()
        {
            if (m_bmpView != null)
            {
                // The previous composed bitmap is disposed before it is replaced.
                m_bmpView.Dispose();
            }
            m_bmpView = m_cImg.MainBitmap();
            DrawScreen();
        }

        /// <summary>
        /// 表示 (変換行列で画像を描き、描画中の図形を重ねる)
        /// </summary>
        private void DrawScreen()
        {
            // The screen bitmap and its Graphics are rebuilt only when the picture box size
            // changes.
            if (m_bmpScreen == null || m_bmpScreen.Width != pbxMain.Width || m_bmpScreen.Height != pbxMain.Height)
            {
                // 変換行列を残して Graphics を作り直す
                m_cImg.ResizeGraphics();
                // The image is detached before the old bitmap is disposed, so the box never paints
                // a disposed bitmap.
                pbxMain.Image = null;
                if (m_bmpScreen != null)
                {
                    m_bmpScreen.Dispose();
                }
                // A size of at least 1 pixel is kept, because a Bitmap cannot be created with zero
                // width or height.
                m_bmpScreen = new Bitmap(Math.Max(1, pbxMain.Width), Math.Max(1, pbxMain.Height));
                m_cImg.CreateGraphices(m_bmpScreen);
                m_cImg.SetGraphics(m_cImg.MainGraphics);
            }
            m_cImg.SetMainShowSize(pbxMain.Width, pbxMain.Height);
            m_cImg.DrawGraphics(pbxMain.BackColor, m_bmpView);

            if (m_bDrawing && m_arrDraw.Count > 0)
            {
                Graphics g = m_cImg.MainGraphics;
                // Preview points are in bitmap coordinates, so the pen width is divided by the
                // scale. At a scale of 2 the pen is 0.5 units wide.
                using (Pen hPen = new Pen(COLOR_PREVIEW, (float)(1.0 / m_cImg.MainScale)))
                {
                    Point pos1 = m_arrDraw[0];
                    Point pos2 = m_arrDraw[m_arrDraw.Count - 1];
                    Rectangle rect = new Rectangle(Math.Min(pos1.X, pos2.X), Math.Min(pos1.Y, pos2.Y), Math.Abs(pos2.X - pos1.X), Math.Abs(pos2.Y - pos1.Y));
                    // A single point is shown as a 1x1 box, because lines and shapes need two
                    // points.
                    if (m_arrDraw.Count == 1)
                    {
                        g.DrawRectangle(hPen, pos1.X, pos1.Y, 1, 1);
                    }
                    else if (rdbPen.Checked)
                    {
                        g.DrawLines(hPen, m_arrDraw.ToArray());
                    }
                    else if (rdbArea.Checked)
                    {
                        g.DrawPolygon(hPen, m_arrDraw.ToArray());
                    }
                    else if (rdbRect.Checked)
                    {
                        g.DrawRectangle(hPen, rect);
                    }
                    else
                    {
                        g.DrawEllipse(hPen, rect);
                    }
                }
            }
            // Reassigning and invalidating makes the picture box repaint with the new frame.
            pbxMain.Image = m_bmpScreen;
            pbxMain.Invalidate();
        }
        #endregion
    }
}
