/*
 * Reads a CBF file by first finding the four-byte binary mark. The size, binary length and
 * compression name are parsed from the text before that mark. The byte-offset data after it is
 * then unpacked into a running pixel value. Text lines starting with "# " become HeaderLines
 * through setImage, and SumImgData adds further CBF images.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Pilatus CBF (x-CBF_BYTE_OFFSET) の読込.
    /// </summary>
    public class clsPilatusCbf : clsImgData
    {
        private static readonly byte[] BINARY_MARK = { 0x0C, 0x1A, 0x04, 0xD5 };

        /// <summary>
        /// Pilatus CBF (.cbf) を読み込む: テキストヘッダと、0x0C 0x1A 0x04 0xD5 の後のバイナリ部.
        /// </summary>
        public bool SetImageFile(string path, emDataType dataType)
        {
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                byte[] b = File.ReadAllBytes(path);
                int iMark = -1;
                // The first occurrence of the mark ends the text part. That text is decoded as
                // ISO-8859-1, so each byte maps to one character.
                for (int i = 0; i + 4 <= b.Length; i++)
                {
                    if (b[i] == BINARY_MARK[0] && b[i + 1] == BINARY_MARK[1] && b[i + 2] == BINARY_MARK[2] && b[i + 3] == BINARY_MARK[3])
                    {
                        iMark = i;
                        break;
                    }
                }
                if (iMark < 0)
                {
                    ErrMsg = "Not a CBF file (no binary section): " + path;
                    return false;
                }
                string sHead = Encoding.GetEncoding("iso-8859-1").GetString(b, 0, iMark);
                long lFast = getHeadValue(sHead, "X-Binary-Size-Fastest-Dimension");
                long lSlow = getHeadValue(sHead, "X-Binary-Size-Second-Dimension");
                long lSize = getHeadValue(sHead, "X-Binary-Size");
                if (lFast <= 0 || lSlow <= 0)
                {
                    ErrMsg = "CBF header without image size: " + path;
                    return false;
                }
                if (sHead.IndexOf("x-CBF_BYTE_OFFSET", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    ErrMsg = "Unsupported CBF compression (x-CBF_BYTE_OFFSET only): " + path;
                    return false;
                }

                // byte offset: 差分 int8、-128 で int16、-32768 で int32
                int p = iMark + 4;
                // Reading stops X-Binary-Size bytes after the mark when the header gives that
                // size, else at the end of the file. Every read checks this limit first, so short
                // data gives the truncated error instead of an index exception.
                long lEnd = lSize > 0 ? System.Math.Min(b.Length, p + lSize) : b.Length;
                double[] arrPix = new double[lFast * lSlow];
                int v = 0;
                // Each delta is added to v, the running value that starts at 0: delta bytes 05
                // then FE give pixels 5 and 3. An escaped delta uses 3 or 7 bytes for a single
                // pixel.
                for (int i = 0; i < arrPix.Length; i++)
                {
                    if (p + 1 > lEnd) return truncated(path);
                    int d = (sbyte)b[p++];
                    if (d == -128)
                    {
                        if (p + 2 > lEnd) return truncated(path);
                        d = BitConverter.ToInt16(b, p);
                        p += 2;
                        if (d == short.MinValue)
                        {
                            if (p + 4 > lEnd) return truncated(path);
                            d = BitConverter.ToInt32(b, p);
                            p += 4;
                        }
                    }
                    v += d;
                    arrPix[i] = v;
                }

                string[] arrHead = sHead.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Where(s => s.StartsWith("# ")).ToArray();
                setImage(path, (int)lFast, (int)lSlow, arrPix, arrHead);
                return true;
            }
            catch (Exception ex)
            {
                return setError(ex);
            }
        }

        /// <summary>
        /// other を画素ごとに加算する.
        /// </summary>
        public bool SumImgData(clsPilatusCbf other)
        {
            try
            {
                return sumImage(other);
            }
            catch (Exception ex)
            {
                return setError(ex);
            }
        }

        // "Key: 123" of the MIME header, -1 when missing
        private static long getHeadValue(string sHead, string sKey)
        {
            // The key must begin a line and be followed directly by a colon, so "X-Binary-Size"
            // does not match the "X-Binary-Size-Fastest-Dimension" line. A missing key gives -1,
            // which callers treat as having no value.
            Match m = Regex.Match(sHead, "^" + Regex.Escape(sKey) + @":\s*(\d+)", RegexOptions.Multiline);
            return m.Success ? long.Parse(m.Groups[1].Value) : -1;
        }

        private bool truncated(string path)
        {
            ErrMsg = "CBF binary data is truncated: " + path;
            return false;
        }
    }
}
