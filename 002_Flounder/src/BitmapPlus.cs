/*
 * Reads pixels quickly by locking the bitmap once and copying all its bytes into a managed buffer
 * that GetPixel indexes. Calls go BeginAccess, then GetPixel, then EndAccess, which unlocks the
 * bitmap and drops the buffer. GetPixel needs that buffer, so it works only between the two calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Flounder
{
    /// <summary>
    /// Bitmap処理を高速化 (LockBits で画素をまとめて読む)
    /// </summary>
    public class BitmapPlus
    {
        private Bitmap m_bmp = null;
        private BitmapData m_bmpData = null;
        private byte[] m_arrBuf = null;
        private int m_iStride = 0;

        public BitmapPlus(Bitmap bmp)
        {
            m_bmp = bmp;
        }

        /// <summary>
        /// 画素アクセス開始 (32bppArgb で読み出し)
        /// </summary>
        public void BeginAccess()
        {
            // Requesting 32bppArgb gives 4 bytes per pixel whatever the source format, which
            // GetPixel's indexing relies on.
            m_bmpData = m_bmp.LockBits(new Rectangle(0, 0, m_bmp.Width, m_bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // Stride is the row length in bytes including padding; the buffer holds Height such
            // rows.
            m_iStride = Math.Abs(m_bmpData.Stride);
            m_arrBuf = new byte[m_iStride * m_bmp.Height];
            Marshal.Copy(m_bmpData.Scan0, m_arrBuf, 0, m_arrBuf.Length);
        }

        /// <summary>
        /// 画素アクセス終了
        /// </summary>
        public void EndAccess()
        {
            if (m_bmpData != null)
            {
                m_bmp.UnlockBits(m_bmpData);
                m_bmpData = null;
            }
            m_arrBuf = null;
        }

        /// <summary>
        /// 画素の色 (BeginAccess 〜 EndAccess の間)
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            // E.g. stride 40, x 2, y 1 gives byte 48, whose four bytes are blue, green, red,
            // alpha.
            int i = y * m_iStride + x * 4;
            // BGRA の順
            return Color.FromArgb(m_arrBuf[i + 3], m_arrBuf[i + 2], m_arrBuf[i + 1], m_arrBuf[i]);
        }
    }
}
