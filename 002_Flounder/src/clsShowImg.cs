/*
 * Builds the display bitmap of an image. It fills a margin-coloured canvas and turns each source
 * pixel into a gray level on a log contrast curve. Pixels marked in an overlay array are painted a
 * solid colour, and each pixel is drawn as a ShowScale square. Usual order: SetImgData, then
 * SetImgInfo, then SetDataIntensityInit, then MakeBitmap, which replaces bmpOriginal. Clone gets
 * its own brightness settings but shares the image, mask and bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using clsImgAggrPrj;

namespace Flounder
{
    /// <summary>
    /// 検出器画像の表示用ビットマップ作成 (uclPictBox.PBX_MAIN, fmMain.PBX_IMG)
    /// ビットマップは画像の周囲にマージン(MarginWidth, MarginHeight)を持つ
    /// </summary>
    public class clsShowImg
    {
        /// <summary> マスク色 (clsImageFunc と同じ) </summary>
        private readonly Color COLOR_MASK = Color.FromArgb(255, Color.Gold);

        /// <summary> マージン色 </summary>
        private readonly Color COLOR_MARGIN = Color.FromArgb(255, 40, 40, 40);

        /// <summary> 表示幅・高さ (元画像 × 倍率) </summary>
        public int Width, Height;
        /// <summary> 元画像の幅・高さ </summary>
        public int WidthBase, HeightBase;
        /// <summary> 表示倍率 </summary>
        public int ShowScale = 1;
        /// <summary>
        /// Margin in pixels on each side; the bitmap is Width + 2 * MarginWidth wide and Height + 2
        /// * MarginHeight high.
        /// </summary>
        public int MarginWidth, MarginHeight;

        /// <summary> 輝度情報 </summary>
        public cBrightInfo CLS_DATAINTENSITY = new cBrightInfo();

        /// <summary> 作成したビットマップ (マージン込み) </summary>
        public Bitmap bmpOriginal = null;

        /// <summary>
        /// Null until SetImgData; MakeBitmap then draws every unmarked pixel at the gray of lMin.
        /// </summary>
        private clsImgData m_cImgData = null;
        private int[][] m_arrMask = null;

        /// <summary> 読込済みマスク (SetImgData で設定) </summary>
        public int[][] MASK_DATA { get { return m_arrMask; } }

        /// <summary>
        /// These write into the current brightness object; SetDataIntensityInit swaps in a new one,
        /// so any reference held to the old object stops tracking them.
        /// </summary>
        public long MaxValue { get { return CLS_DATAINTENSITY.lMax; } set { CLS_DATAINTENSITY.lMax = value; } }
        public long MinValue { get { return CLS_DATAINTENSITY.lMin; } set { CLS_DATAINTENSITY.lMin = value; } }
        /// <summary> 中間輝度の位置 (0-1000, 対数輝度の範囲に対する千分率) </summary>
        public int AveValue { get { return (int)CLS_DATAINTENSITY.lAve; } set { CLS_DATAINTENSITY.lAve = value; } }
        /// <summary> コントラスト [%] </summary>
        public int BrightScale { get { return (int)CLS_DATAINTENSITY.dBright; } set { CLS_DATAINTENSITY.dBright = value; } }

        public clsShowImg(int iMarginWidth, int iMarginHeight)
        {
            MarginWidth = iMarginWidth;
            MarginHeight = iMarginHeight;
        }

        /// <summary>
        /// 表示する画像(読込済みの先頭画像)とマスクを設定
        /// </summary>
        public void SetImgData(clsSetup cSetup)
        {
            // Only the first image in the list is shown.
            m_cImgData = (clsImgData)cSetup.CLS_IMG_OPE.ImageObjectList[0];
            m_arrMask = cSetup.MaskData;
        }

        /// <summary>
        /// 画像サイズと倍率
        /// </summary>
        public void SetImgInfo(int iWidth, int iHeight, int iScale)
        {
            // E.g. 487 x 195 at scale 2 gives a 974 x 390 drawing area inside the margins.
            WidthBase = iWidth;
            HeightBase = iHeight;
            ShowScale = iScale;
            Width = iWidth * iScale;
            Height = iHeight * iScale;
        }

        /// <summary>
        /// 輝度情報の初期化
        /// </summary>
        public void SetDataIntensityInit(long lMin, long lMax, int iAve, int iBright, bool bReversal)
        {
            // A fresh object rather than edits, so a clone made earlier keeps its own settings.
            CLS_DATAINTENSITY = new cBrightInfo();
            CLS_DATAINTENSITY.lMin = lMin;
            CLS_DATAINTENSITY.lMax = lMax;
            CLS_DATAINTENSITY.lAve = iAve;
            CLS_DATAINTENSITY.dBright = iBright;
            CLS_DATAINTENSITY.bReversal = bReversal;
        }

        /// <summary>
        /// 画素値 → 輝度 (0-255)
        /// 最小値〜最大値を対数で 0〜1 にし、AveValue/1000 を中間輝度、BrightScale/100 を傾きとする。
        /// bReversal=false はフィルム表示(強度が高いほど暗い)。
        /// </summary>
        public static int GetGray(double dValue, cBrightInfo cInfo)
        {
            // E.g. lMin 0, lMax 999, lAve 500, dBright 150, value 99: range log10(1000) = 3, dT =
            // 2/3, dG = (0.667 - 0.5) * 1.5 + 0.5 = 0.75, gray 191, reversed to 64.
            double dRange = Math.Log10(1.0 + Math.Max(0, cInfo.lMax - cInfo.lMin));
            double dT = 0;
            // With lMax at or below lMin the range is 0 and every value maps to dT 0; the Max(0,
            // ...) terms keep each log argument at least 1.
            if (dRange > 0)
            {
                dT = Math.Log10(1.0 + Math.Max(0, dValue - cInfo.lMin)) / dRange;
            }
            double dG = (dT - cInfo.lAve / 1000.0) * cInfo.dBright / 100.0 + 0.5;
            // Clamping to 0..1 makes values past either end saturate at black or white.
            int iGray = (int)Math.Round(Math.Min(1.0, Math.Max(0.0, dG)) * 255.0, MidpointRounding.AwayFromZero);
            if (cInfo.bReversal == false)
            {
                iGray = 255 - iGray;
            }
            return iGray;
        }

        /// <summary>
        /// 画像と読込済みマスクを描画
        /// </summary>
        public void MakeBitmap()
        {
            // Uses the stored mask and mask colour; with no mask loaded nothing is overlaid.
            MakeBitmap(COLOR_MASK, true, m_arrMask);
        }

        /// <summary>
        /// 画像を描画し、arrProcess の 0 以外の画素を clrProcess で塗る
        /// </summary>
        /// <param name="clrProcess">塗る色 (Empty は塗らない)</param>
        /// <param name="bProcess">塗るか</param>
        /// <param name="arrProcess">[y][x] 塗る画素</param>
        public void MakeBitmap(Color clrProcess, bool bProcess, int[][] arrProcess)
        {
            int iBmpW = Width + MarginWidth * 2;
            int iBmpH = Height + MarginHeight * 2;
            int[] arrArgb = new int[iBmpW * iBmpH];
            int iMargin = COLOR_MARGIN.ToArgb();
            for (int i = 0; i < arrArgb.Length; i++)
            {
                arrArgb[i] = iMargin;
            }

            // Painting needs the flag, an array and a non-empty colour; otherwise every pixel
            // takes its gray.
            bool bOver = bProcess && arrProcess != null && clrProcess.IsEmpty == false;
            int iOver = clrProcess.ToArgb();
            // At least one output pixel per source pixel even when ShowScale is 0 or negative.
            int iScale = Math.Max(1, ShowScale);
            for (int y = 0; y < HeightBase; y++)
            {
                for (int x = 0; x < WidthBase; x++)
                {
                    int iArgb;
                    // The bounds checks let the overlay array be smaller than the image; pixels
                    // outside it get their gray.
                    if (bOver && y < arrProcess.Length && x < arrProcess[y].Length && arrProcess[y][x] != 0)
                    {
                        iArgb = iOver;
                    }
                    else
                    {
                        double dValue = CLS_DATAINTENSITY.lMin;
                        // Pixels beyond the image data's own size are drawn at the gray of lMin.
                        if (m_cImgData != null && x < m_cImgData.Width && y < m_cImgData.Height)
                        {
                            dValue = m_cImgData.getImgData(x, y);
                        }
                        int iGray = GetGray(dValue, CLS_DATAINTENSITY);
                        iArgb = Color.FromArgb(255, iGray, iGray, iGray).ToArgb();
                    }
                    for (int sy = 0; sy < iScale; sy++)
                    {
                        // E.g. margins 10 and 5, scale 2, source pixel (3, 4), sy 1: row (5 + 8 +
                        // 1) * iBmpW, column 10 + 6.
                        int iRow = (MarginHeight + y * iScale + sy) * iBmpW + MarginWidth + x * iScale;
                        for (int sx = 0; sx < iScale; sx++)
                        {
                            arrArgb[iRow + sx] = iArgb;
                        }
                    }
                }
            }

            // 以前のビットマップは Clone 元と共有している場合があるので破棄しない
            Bitmap bmp = new Bitmap(iBmpW, iBmpH, PixelFormat.Format32bppArgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, iBmpW, iBmpH), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < iBmpH; y++)
            {
                // Each row goes to Scan0 plus y times the bitmap's own stride, so the copy follows
                // the locked layout row by row.
                Marshal.Copy(arrArgb, y * iBmpW, bd.Scan0 + y * bd.Stride, iBmpW);
            }
            bmp.UnlockBits(bd);
            bmpOriginal = bmp;
        }

        public clsShowImg Clone()
        {
            // MemberwiseClone shares the image, mask and bitmap references; only the brightness
            // info is replaced with its own Clone.
            clsShowImg ret = (clsShowImg)MemberwiseClone();
            ret.CLS_DATAINTENSITY = CLS_DATAINTENSITY.Clone();
            return ret;
        }
    }
}
