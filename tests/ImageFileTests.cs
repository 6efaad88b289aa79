/*
 * Writes tiny 3 x 2 images by hand as Pilatus TIFF, byte-offset CBF and R-AXIS, then reads them
 * back with the library readers to check size, pixels and header lines. The same files, cut short
 * or replaced by text, must fail with an error message. Write and Read both choose by the format
 * key, and anything other than "tif" or "cbf" is treated as R-AXIS. Each instance works in its own
 * temp folder, which the constructor makes and Dispose deletes with its contents. Two further
 * tests cover summing a file whose extension no reader takes, and dark subtraction with scaling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class ImageFileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and no files
        /// are shared.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ImageFileTests_" + Guid.NewGuid().ToString("N"));
        private static readonly int[] PIX = { 0, 5, 200, -100000, 70000, -2 }; // 3 x 2, int8/int16/int32 deltas for CBF

        public ImageFileTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        // Pilatus TIFF: little-endian, description "# ..." lines, int32 pixels at 4096
        private string WriteTif(string name, int[] pix)
        {
            var b = new byte[4096 + pix.Length * 4];
            // w stores the low n bytes of v, least significant first, which is the little-endian
            // order that "II" declares; for example, w(2, 42, 2) puts 42, 0 at offset 2.
            Action<int, long, int> w = (p, v, n) => { for (int i = 0; i < n; i++) b[p + i] = (byte)(v >> (8 * i)); };
            byte[] desc = Encoding.ASCII.GetBytes("# Pixel_size 172e-6 m x 172e-6 m\r\n# Exposure_time 1.0 s\r\n\0");
            b[0] = b[1] = (byte)'I'; w(2, 42, 2); w(4, 8, 4); w(8, 8, 2);
            // These are standard TIFF tags: width 3, height 2, 32 bits per sample, no compression,
            // the description at offset 200, the strip at 4096 with its byte size, and sample
            // format 2 for signed integers.
            int[][] tags = { new[] { 256, 4, 1, 3 }, new[] { 257, 4, 1, 2 }, new[] { 258, 3, 1, 32 }, new[] { 259, 3, 1, 1 },
                new[] { 270, 2, desc.Length, 200 }, new[] { 273, 4, 1, 4096 }, new[] { 279, 4, 1, pix.Length * 4 }, new[] { 339, 3, 1, 2 } };
            for (int t = 0; t < tags.Length; t++)
            {
                // Entries are 12 bytes each, starting after the 2-byte count at 8. Type 3 values
                // take 2 bytes and the others 4. The eight entries end at 106, and the zero bytes
                // that follow end the directory chain before the description.
                int p = 10 + t * 12;
                w(p, tags[t][0], 2); w(p + 2, tags[t][1], 2); w(p + 4, tags[t][2], 4); w(p + 8, tags[t][3], tags[t][1] == 3 ? 2 : 4);
            }
            Buffer.BlockCopy(desc, 0, b, 200, desc.Length);
            for (int i = 0; i < pix.Length; i++) w(4096 + i * 4, pix[i], 4);
            return Save(name, b);
        }

        private string WriteCbf(string name, int[] pix)
        {
            var data = new List<byte>();
            int prev = 0;
            foreach (int v in pix)
            {
                // Deltas run from a previous value of 0. A delta of -128 takes the escape path,
                // because that byte is the 0x80 escape itself. For PIX the deltas 0, 5, 195,
                // -100200, 170000, -70002 take 1+1+3+7+7+7 = 26 bytes, the size written below.
                int d = v - prev; prev = v;
                if (d > -128 && d < 128) data.Add((byte)(sbyte)d);
                else if (d > -32768 && d < 32768) { data.Add(0x80); data.AddRange(BitConverter.GetBytes((short)d)); }
                else { data.Add(0x80); data.AddRange(BitConverter.GetBytes(short.MinValue)); data.AddRange(BitConverter.GetBytes(d)); }
            }
            string head = "###CBF: VERSION 1.5\r\n_array_data.header_contents\r\n;\r\n# Pixel_size 172e-6 m x 172e-6 m\r\n;\r\n"
                + "--CIF-BINARY-FORMAT-SECTION--\r\nContent-Type: application/octet-stream;\r\n     conversions=\"x-CBF_BYTE_OFFSET\"\r\n"
                + "X-Binary-Size: " + data.Count + "\r\nX-Binary-Size-Fastest-Dimension: 3\r\nX-Binary-Size-Second-Dimension: 2\r\n\r\n";
            return Save(name, Encoding.ASCII.GetBytes(head).Concat(new byte[] { 0x0C, 0x1A, 0x04, 0xD5 }).Concat(data).ToArray());
        }

        // R-AXIS: big-endian header record of 1024 bytes, ratio 8, uint16 pixels (negative -> high bit set)
        private string WriteOsc(string name, int[] pix)
        {
            var b = new byte[1024 + pix.Length * 2];
            Action<int, int> w = (p, v) => { b[p] = (byte)(v >> 24); b[p + 1] = (byte)(v >> 16); b[p + 2] = (byte)(v >> 8); b[p + 3] = (byte)v; };
            w(768, 3); w(772, 2); w(784, 1024); w(800, BitConverter.ToInt32(BitConverter.GetBytes(8f), 0));
            // The division truncates, so a negative value survives the round trip only if its
            // magnitude is a multiple of 8 and its eighth stays below 0x8000. The largest plain
            // value is 32767.
            for (int i = 0; i < pix.Length; i++) { int v = pix[i] < 0 ? 0x8000 | (-pix[i] / 8) : pix[i]; b[1024 + i * 2] = (byte)(v >> 8); b[1025 + i * 2] = (byte)v; }
            return Save(name, b);
        }

        private string Save(string name, byte[] b) { string s = Path.Combine(_dir, name); File.WriteAllBytes(s, b); return s; }

        private clsImgData Read(string fmt, string path, out bool ok)
        {
            switch (fmt)
            {
                case "tif": var t = new clsPilatusTif(); ok = t.SetImageFile(path, (emDataType)(-1)); return t;
                case "cbf": var c = new clsPilatusCbf(); ok = c.SetImageFile(path, (emDataType)(-1)); return c;
                default: var r = new clsRaxisImg(); ok = r.SetImageFile(path); return r;
            }
        }

        private string Write(string fmt, int[] pix) =>
            fmt == "tif" ? WriteTif("a.tif", pix) : fmt == "cbf" ? WriteCbf("a.cbf", pix) : WriteOsc("a.osc", pix);

        [Theory]
        [InlineData("tif", new[] { 0, 5, 200, -100000, 70000, -2 })]
        [InlineData("cbf", new[] { 0, 5, 200, -100000, 70000, -2 })]
        [InlineData("osc", new[] { 0, 5, 200, 32767, -80000, 1 })] // -80000: stored as 10000 | high bit, read 10000 * 8
        public void Reader_LoadsPixelsWritten(string fmt, int[] pix)
        {
            clsImgData img = Read(fmt, Write(fmt, pix), out bool ok);
            Assert.True(ok, img.ErrMsg);
            Assert.Equal(new[] { 3, 2 }, new[] { img.Width, img.Height });
            // R-AXIS gives negatives back as their magnitudes, so those are what the reader is
            // expected to return.
            double[] exp = pix.Select(v => fmt == "osc" && v < 0 ? -v : (double)v).ToArray();
            // Pixels are compared row by row with x fastest, the order in which every writer laid
            // them out.
            Assert.Equal(exp, new[] { img.getImgData(0, 0), img.getImgData(1, 0), img.getImgData(2, 0), img.getImgData(0, 1), img.getImgData(1, 1), img.getImgData(2, 1) });
            if (fmt != "osc") Assert.Contains("# Pixel_size 172e-6 m x 172e-6 m", img.HeaderLines);
        }

        [Theory]
        [InlineData("tif", true)]
        [InlineData("cbf", true)]
        [InlineData("osc", true)]
        [InlineData("tif", false)]
        [InlineData("cbf", false)]
        [InlineData("osc", false)]
        public void Reader_TruncatedOrForeignFile_GivesErrMsg(string fmt, bool bTruncated)
        {
            string path = Write(fmt, PIX);
            byte[] b = File.ReadAllBytes(path);
            // Dropping 3 bytes leaves the last pixel incomplete in each format: 4 bytes in TIFF, 2
            // in R-AXIS, and the 7-byte step for -2 in CBF.
            File.WriteAllBytes(path, bTruncated ? b.Take(b.Length - 3).ToArray() : Encoding.ASCII.GetBytes("# not an image\r\n1 2 3\r\n"));
            clsImgData img = Read(fmt, path, out bool ok);
            Assert.False(ok);
            Assert.False(string.IsNullOrEmpty(img.ErrMsg));
        }

        [Fact]
        public void SumImageFile_ExtensionOfNoReader_Fails()
        {
            string path = Write("tif", PIX);
            string img = Path.ChangeExtension(path, ".img");
            File.Move(path, img);
            var cObj = new Flounder.clsImageObject(1, 1);
            cObj.SetParam(new[] { img }, "u", false, default(Flounder.clsImageObject.emNormalizeMode), 1.0, -1, 0, 0, false, false, 0, null);
            // The file holds TIFF content under an .img extension, and the call must fail without
            // producing any sum data.
            Assert.False(cObj.SumImageFile(img, new clsCategoryDataInfo[0]));
            Assert.Null(cObj.SumImageData);
        }

        [Theory]
        [InlineData(2.0, new[] { -0.5, 1.5 })]
        [InlineData(-1.0, new[] { 4.0, 9.0 })] // -1: data left as is
        public void AdjustStdData_SubtractsDarkDividesByFactor(double factor, double[] exp)
        {
            var img = new clsPilatusTif { Width = 2, Height = 1, arrData = new[] { 4.0, 9.0 } };
            var dark = new clsPilatusTif { Width = 2, Height = 1, arrData = new[] { 5.0, 6.0 } };
            // With a factor of 2, (4 - 5) / 2 = -0.5 and (9 - 6) / 2 = 1.5.
            Assert.True(img.adjustStdData(dark, factor));
            Assert.Equal(exp, img.arrData);
        }
    }
}
