/*
 * Reads and writes uncompressed single-sample TIFF. Reading parses the first IFD, in either byte
 * order, into a tag table. It then joins the strips, converts each sample to double by its sample
 * format, and stores the file's type, sample size and data offset as write settings.
 * SetImgByteData builds a little-endian file from those settings, with a fixed 11-entry IFD and
 * HeaderLines as the description. AveImgData divides a sum built with SumImgData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Pilatus TIFF の読み書き (非圧縮ストリップ、1 画素 1 サンプル).
    /// </summary>
    public class clsPilatusTif : clsImgData
    {
        /// <summary>
        /// Baseline TIFF tag numbers; writing emits exactly these eleven.
        /// </summary>
        private const int TAG_WIDTH = 256, TAG_HEIGHT = 257, TAG_BITS = 258, TAG_COMPRESSION = 259, TAG_PHOTOMETRIC = 262,
            TAG_DESCRIPTION = 270, TAG_STRIP_OFFSETS = 273, TAG_SAMPLES = 277, TAG_ROWS_PER_STRIP = 278,
            TAG_STRIP_BYTES = 279, TAG_SAMPLE_FORMAT = 339;

        /// <summary>
        /// 他の画像のサイズ、ヘッダ、データをコピーした TIFF 画像 (TIFF の画像からは書込設定も).
        /// </summary>
        public clsPilatusTif(clsImgData source) : this()
        {
            // this() sets the default write settings first. They are replaced only when the source
            // is itself a clsPilatusTif, so any other source is written as 4-byte Long data at
            // 4096.
            copyImage(source);
            clsPilatusTif cTif = source as clsPilatusTif;
            if (cTif != null)
            {
                Offset = cTif.Offset;
                DataByte = cTif.DataByte;
                DataType = cTif.DataType;
                ShowType = cTif.ShowType;
            }
        }
        /// <summary>
        /// 空の Pilatus TIFF 画像.
        /// </summary>
        public clsPilatusTif()
        {
            Offset = 4096;
            DataByte = 4;
            DataType = emDataType.Long;
            ShowType = emDataType.Long;
        }
        public int DataByte; // bytes per pixel for writing (4)
        public emDataType DataType; // pixel type (read: the file's; write: Float or Long)
        public int Offset; // byte offset of the pixel data for writing (4096)
        public emDataType ShowType; // pixel type for display

        /// <summary>
        /// 合計した画素値を count で割る.
        /// </summary>
        public void AveImgData(int count)
        {
            // Nothing happens without data or for a count of 0 or less, and FileCount is left
            // unchanged. A three-file sum of 30 becomes 10.
            if (arrData == null || count <= 0) return;
            for (int i = 0; i < arrData.Length; i++)
            {
                arrData[i] /= count;
            }
        }

        /// <summary>
        /// TIFF (.tif) を読み込む. dataType が (emDataType)(-1) ならファイルの型.
        /// </summary>
        public bool SetImageFile(string path, emDataType dataType)
        {
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                byte[] b = File.ReadAllBytes(path);
                if (b.Length < 8 || !((b[0] == 'I' && b[1] == 'I') || (b[0] == 'M' && b[1] == 'M')))
                {
                    ErrMsg = "Not a TIFF file: " + path;
                    return false;
                }
                // 'II' means little-endian and 'MM' big-endian, and every later multi-byte read
                // uses this order, starting with the magic 42 and the IFD offset.
                bool bBig = b[0] == 'M';
                if (rd(b, 2, 2, bBig) != 42)
                {
                    ErrMsg = "Not a TIFF file: " + path;
                    return false;
                }
                long lIfd = rd(b, 4, 4, bBig);
                if (lIfd + 2 > b.Length)
                {
                    ErrMsg = "TIFF header is truncated: " + path;
                    return false;
                }
                // The entry count and its 12-byte entries must fit in the file before any entry is
                // read.
                int iCount = (int)rd(b, (int)lIfd, 2, bBig);
                if (lIfd + 2 + iCount * 12L > b.Length)
                {
                    ErrMsg = "TIFF header is truncated: " + path;
                    return false;
                }
                var dicTag = new Dictionary<int, long[]>();
                string sDesc = "";
                for (int i = 0; i < iCount; i++)
                {
                    // Each entry holds tag, type, count and a 4-byte value field. Only types 1 to
                    // 4 are kept. Values of at most 4 bytes sit in that field; larger ones sit at
                    // the offset it holds. So one SHORT BitsPerSample is read in place, while ten
                    // LONG strip offsets (40 bytes) are read from elsewhere.
                    int p = (int)lIfd + 2 + i * 12;
                    int iTag = (int)rd(b, p, 2, bBig);
                    int iType = (int)rd(b, p + 2, 2, bBig);
                    long lNum = rd(b, p + 4, 4, bBig);
                    int iLen = iType == 3 ? 2 : (iType == 4 ? 4 : (iType == 1 || iType == 2 ? 1 : 0));
                    if (iLen == 0) continue;
                    long lPos = lNum * iLen <= 4 ? p + 8 : rd(b, p + 8, 4, bBig);
                    if (lPos + lNum * iLen > b.Length)
                    {
                        ErrMsg = "TIFF header is truncated: " + path;
                        return false;
                    }
                    // ASCII entries never enter the table; only the ImageDescription text is kept,
                    // without trailing NULs.
                    if (iType == 2)
                    {
                        if (iTag == TAG_DESCRIPTION) sDesc = Encoding.ASCII.GetString(b, (int)lPos, (int)lNum).TrimEnd('\0');
                        continue;
                    }
                    long[] arrVal = new long[lNum];
                    for (int j = 0; j < lNum; j++)
                    {
                        arrVal[j] = rd(b, (int)(lPos + j * iLen), iLen, bBig);
                    }
                    dicTag[iTag] = arrVal;
                }

                if (!dicTag.ContainsKey(TAG_WIDTH) || !dicTag.ContainsKey(TAG_HEIGHT) || !dicTag.ContainsKey(TAG_STRIP_OFFSETS))
                {
                    ErrMsg = "TIFF file without image size or strip offsets: " + path;
                    return false;
                }
                int iWidth = (int)dicTag[TAG_WIDTH][0];
                int iHeight = (int)dicTag[TAG_HEIGHT][0];
                // A missing BitsPerSample becomes 1 and is rejected below. Only 8, 16 or 32 bits
                // pass, and float samples only at 32 bits.
                int iBits = dicTag.ContainsKey(TAG_BITS) ? (int)dicTag[TAG_BITS][0] : 1;
                // SampleFormat が無い 32 bit は Pilatus の符号付き整数とみなす
                int iFormat = dicTag.ContainsKey(TAG_SAMPLE_FORMAT) ? (int)dicTag[TAG_SAMPLE_FORMAT][0] : (iBits == 32 ? 2 : 1);
                if ((dicTag.ContainsKey(TAG_COMPRESSION) && dicTag[TAG_COMPRESSION][0] != 1)
                    || (dicTag.ContainsKey(TAG_SAMPLES) && dicTag[TAG_SAMPLES][0] != 1)
                    || !(iBits == 8 || iBits == 16 || iBits == 32) || iFormat < 1 || iFormat > 3 || (iFormat == 3 && iBits != 32))
                {
                    ErrMsg = "Unsupported TIFF format (compression, samples, " + iBits + " bits, sample format " + iFormat + "): " + path;
                    return false;
                }

                // ストリップを連結して画素列にする
                int iByte = iBits / 8;
                // Strips are copied in order until Width * Height * sample-size bytes are
                // gathered, each clipped to what remains. Without StripByteCounts, one full-size
                // strip is assumed. For example, 1000 x 10 16-bit pixels (20000 bytes) with strip
                // counts of 8000 take 8000, 8000, then 4000.
                long lTotal = (long)iWidth * iHeight * iByte;
                long[] arrOffset = dicTag[TAG_STRIP_OFFSETS];
                long[] arrBytes = dicTag.ContainsKey(TAG_STRIP_BYTES) ? dicTag[TAG_STRIP_BYTES] : new long[] { lTotal };
                byte[] bPix = new byte[lTotal];
                long lDone = 0;
                for (int s = 0; s < arrOffset.Length && lDone < lTotal; s++)
                {
                    long lLen = System.Math.Min(s < arrBytes.Length ? arrBytes[s] : lTotal - lDone, lTotal - lDone);
                    if (arrOffset[s] + lLen > b.Length)
                    {
                        ErrMsg = "TIFF image data is truncated: " + path;
                        return false;
                    }
                    Buffer.BlockCopy(b, (int)arrOffset[s], bPix, (int)lDone, (int)lLen);
                    lDone += lLen;
                }
                if (lDone < lTotal)
                {
                    ErrMsg = "TIFF image data is truncated: " + path;
                    return false;
                }

                // Samples use the file's byte order. Format 3 reinterprets the 32 bits as float.
                // Format 2 sign-extends through sbyte, short or int, so 16-bit FFFF gives -1.
                // Format 1 keeps it unsigned, giving 65535.
                double[] arrPix = new double[(long)iWidth * iHeight];
                for (int i = 0; i < arrPix.Length; i++)
                {
                    long v = rd(bPix, i * iByte, iByte, bBig);
                    if (iFormat == 3) arrPix[i] = BitConverter.ToSingle(BitConverter.GetBytes((int)v), 0);
                    else if (iFormat == 2) arrPix[i] = iByte == 1 ? (sbyte)v : (iByte == 2 ? (short)v : (double)(int)v);
                    else arrPix[i] = v;
                }

                setImage(path, iWidth, iHeight, arrPix, sDesc.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries));
                // A negative dataType keeps the file's type: Float for float samples, Long
                // otherwise. SetImgByteData later uses DataType, DataByte and Offset as its write
                // settings.
                emDataType emFile = iFormat == 3 ? emDataType.Float : emDataType.Long;
                DataType = (int)dataType < 0 ? emFile : dataType;
                ShowType = DataType;
                DataByte = iByte;
                Offset = (int)arrOffset[0];
                return true;
            }
            catch (Exception ex)
            {
                return setError(ex);
            }
        }

        /// <summary>
        /// TIFF のバイト列を作る: IFD 付きヘッダ、Offset からの DataByte バイトの画素 (DataType が Float なら float、Long なら符号付き整数).
        /// </summary>
        public byte[] SetImgByteData()
        {
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                // Output is only 4-byte float or 4- or 2-byte signed integers; anything else
                // returns null with ErrMsg set.
                bool bFloat = DataType == emDataType.Float;
                if (arrData == null || !(DataByte == 4 || (!bFloat && DataByte == 2)))
                {
                    ErrMsg = arrData == null ? "No image data." : "Unsupported pixel size: " + DataByte + " bytes";
                    return null;
                }
                byte[] bDesc = Encoding.ASCII.GetBytes(string.Join("\r\n", HeaderLines ?? new string[0]) + "\0");
                // The header takes 8 bytes, then the IFD (2 + 11 * 12 + 4 bytes) ends at 146, and
                // the description follows from there. Pixels start at the larger of Offset and the
                // description's end. So Offset 4096 with a 200-byte description starts them at
                // 4096, while Offset 0 starts them at 346.
                const int IFD = 8, ENTRIES = 11;
                int iDescPos = IFD + 2 + ENTRIES * 12 + 4;
                int iOffset = System.Math.Max(Offset, iDescPos + bDesc.Length);
                long lBytes = (long)arrData.Length * DataByte;
                byte[] b = new byte[iOffset + lBytes];

                b[0] = (byte)'I'; b[1] = (byte)'I';
                wr(b, 2, 42, 2);
                wr(b, 4, IFD, 4);
                wr(b, IFD, ENTRIES, 2);
                int p = IFD + 2;
                // Writes one 12-byte entry at p and moves p on, so the calls must keep ascending
                // tag order and match ENTRIES in number. SHORT values fill the first two bytes of
                // the value field.
                Action<int, int, long, long> entry = (tag, type, count, val) =>
                {
                    wr(b, p, tag, 2); wr(b, p + 2, type, 2); wr(b, p + 4, count, 4); wr(b, p + 8, val, type == 3 ? 2 : 4);
                    p += 12;
                };
                entry(TAG_WIDTH, 4, 1, Width);
                entry(TAG_HEIGHT, 4, 1, Height);
                entry(TAG_BITS, 3, 1, DataByte * 8);
                entry(TAG_COMPRESSION, 3, 1, 1);
                entry(TAG_PHOTOMETRIC, 3, 1, 1);
                if (bDesc.Length <= 4) iDescPos = p + 8; // 4 バイト以下はエントリ内に置く
                entry(TAG_DESCRIPTION, 2, bDesc.Length, bDesc.Length <= 4 ? 0 : iDescPos);
                entry(TAG_STRIP_OFFSETS, 4, 1, iOffset);
                entry(TAG_SAMPLES, 3, 1, 1);
                entry(TAG_ROWS_PER_STRIP, 4, 1, Height);
                entry(TAG_STRIP_BYTES, 4, 1, lBytes);
                entry(TAG_SAMPLE_FORMAT, 3, 1, bFloat ? 3 : 2);
                wr(b, p, 0, 4); // next IFD なし
                // The copy follows the entry write, so a short description overwrites the 0 put in
                // its value field. The added NUL means there is always at least 1 byte.
                Buffer.BlockCopy(bDesc, 0, b, iDescPos, bDesc.Length);

                // Integers use Math.Round's default half-to-even rule and are clamped to the
                // signed range of DataByte. With 2 bytes, 40000 becomes 32767, 2.5 becomes 2 and
                // -1.4 becomes -1.
                long lMax = DataByte == 2 ? short.MaxValue : int.MaxValue;
                long lMin = DataByte == 2 ? short.MinValue : int.MinValue;
                for (int i = 0; i < arrData.Length; i++)
                {
                    int q = iOffset + i * DataByte;
                    if (bFloat)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes((float)arrData[i]), 0, b, q, 4);
                    }
                    else
                    {
                        double d = System.Math.Round(arrData[i]);
                        wr(b, q, d >= lMax ? lMax : (d <= lMin ? lMin : (long)d), DataByte);
                    }
                }
                return b;
            }
            catch (Exception ex)
            {
                setError(ex);
                return null;
            }
        }

        /// <summary>
        /// other を画素ごとに加算し、FileCount に other の枚数を足す.
        /// </summary>
        public bool SumImgData(clsPilatusTif other)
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

        // unsigned integer of n bytes at p
        private static long rd(byte[] b, int p, int n, bool bBig)
        {
            long v = 0;
            for (int i = 0; i < n; i++)
            {
                // Byte i of the value comes from p + i, or from p + n - 1 - i when big-endian: 2A
                // 00 little-endian and 00 2A big-endian both give 42.
                v |= (long)b[p + (bBig ? n - 1 - i : i)] << (8 * i);
            }
            return v;
        }

        // n bytes of v at p, little-endian
        private static void wr(byte[] b, int p, long v, int n)
        {
            // Always little-endian; negative values come out as two's complement bytes.
            for (int i = 0; i < n; i++)
            {
                b[p + i] = (byte)(v >> (8 * i));
            }
        }
    }
}
