// Stand-in for AzimuthalIntensityHistogram.exe, which Flounder's Mask tab "Uniformity" starts (fmMain_Workers.cs
// btnMskUniformity_Click) and which is not in the repository. It takes Flounder's arguments
// (ParentPID= Process= Marshal= MaskFile= Ext= Debug=), computes a threshold from the image of the mask file, sends it
// back through RemoteTrance as Flounder_FilterSum (point = threshold, files = { mask file }; Flounder's ReceiveData sets
// it as the averaging threshold and redraws with that mask), and exits. ParentPID is not needed: it does not stay open.
using System;
using System.Collections.Generic;
using System.IO;
using clsImgAggrPrj;
using RemoteTrance;

namespace AzimuthalIntensityHistogram
{
    static class Program
    {
        static int Main(string[] args)
        {
            // key=value (Flounder quotes MaskFile)
            Dictionary<string, string> dicArg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string sArg in args)
            {
                int iPos = sArg.IndexOf('=');
                if (iPos > 0)
                {
                    dicArg[sArg.Substring(0, iPos)] = sArg.Substring(iPos + 1).Trim('"');
                }
            }
            string sProcess = GetArg(dicArg, "Process");
            string sMarshal = GetArg(dicArg, "Marshal");
            string sMask = GetArg(dicArg, "MaskFile");
            bool bDebug = GetArg(dicArg, "Debug") == "1";

            double dThreshold = 0;
            string sErr = "";
            if (!GetThreshold(sMask, GetArg(dicArg, "Ext"), ref dThreshold, ref sErr))
            {
                Console.Error.WriteLine("AzimuthalIntensityHistogram: " + sErr);
                return 1;
            }

            clsRemoteClient cClient = new clsRemoteClient(sProcess, sMarshal);
            if (!cClient.StartClient())
            {
                Console.Error.WriteLine("AzimuthalIntensityHistogram: " + cClient.ErrMsg);
                return 1;
            }
            try
            {
                cClient.FileInfo.DataTrance((int)emRemoteTraceCommand.Flounder_FilterSum, new string[] { sMask }, dThreshold);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("AzimuthalIntensityHistogram: " + cClient.ProcessUri + ": " + ex.Message);
                return 1;
            }
            if (bDebug)
            {
                Console.WriteLine("Flounder_FilterSum -> " + cClient.ProcessUri + " Threshold=" + dThreshold + " MaskFile=" + sMask);
            }
            return 0;
        }

        private static string GetArg(Dictionary<string, string> dicArg, string sKey)
        {
            string sVal;
            return dicArg.TryGetValue(sKey, out sVal) ? sVal : "";
        }

        /// <summary>
        /// The threshold from the mask's image ("# ImageFile=" of the .mask file that Flounder's Mask Save writes, then
        /// lines of tab-separated "x y" masked pixels). Rule: over the unmasked pixels that are not dead (>= 0),
        /// ceiling(mean + 5 standard deviations); pixels above it are the outliers that the averaging leaves out.
        /// </summary>
        private static bool GetThreshold(string sMask, string sExt, ref double dThreshold, ref string sErr)
        {
            string[] arrLine = null;
            if (sMask.Length == 0 || !clsCommonUtil.getFileContents(sMask, ref arrLine, ref sErr))
            {
                sErr = "Mask file cannot be read: [" + sMask + "] " + sErr;
                return false;
            }
            string sImg = "";
            HashSet<long> hsMask = new HashSet<long>();
            foreach (string sLine in arrLine)
            {
                if (sLine.StartsWith("#"))
                {
                    if (sLine.StartsWith("# ImageFile=")) { sImg = sLine.Substring(12).Trim(); }
                    continue;
                }
                foreach (string sXY in sLine.Split('\t'))
                {
                    string[] arrXY = sXY.Trim().Split(' ');
                    int x, y;
                    if (arrXY.Length == 2 && int.TryParse(arrXY[0], out x) && int.TryParse(arrXY[1], out y))
                    {
                        hsMask.Add(((long)y << 32) | (uint)x);
                    }
                }
            }

            // The reader by the detector's extension (Ext=), else by the image file's own
            string sType = (sExt.Length > 0 ? sExt : Path.GetExtension(sImg)).ToLower();
            if (!sType.StartsWith(".")) { sType = "." + sType; }
            clsImgData cImg = null;
            bool bRead = false;
            switch (sType)
            {
                case ".tif": { clsPilatusTif c = new clsPilatusTif(); bRead = c.SetImageFile(sImg, (emDataType)(-1)); cImg = c; break; }
                case ".cbf": { clsPilatusCbf c = new clsPilatusCbf(); bRead = c.SetImageFile(sImg, (emDataType)(-1)); cImg = c; break; }
                case ".stl":
                case ".osc": { clsRaxisImg c = new clsRaxisImg(); bRead = c.SetImageFile(sImg); cImg = c; break; }
                default: sErr = "Unknown image type: [" + sType + "]"; return false;
            }
            if (!bRead)
            {
                sErr = "Image of the mask cannot be read: [" + sImg + "] " + cImg.ErrMsg;
                return false;
            }

            double dSum = 0, dSum2 = 0;
            long lCount = 0;
            for (int y = 0; y < cImg.Height; y++)
            {
                for (int x = 0; x < cImg.Width; x++)
                {
                    double d = cImg.getImgData(x, y);
                    if (double.IsNaN(d) || d < 0 || hsMask.Contains(((long)y << 32) | (uint)x)) { continue; }
                    dSum += d;
                    dSum2 += d * d;
                    lCount++;
                }
            }
            if (lCount == 0)
            {
                sErr = "No unmasked pixel in [" + sImg + "]";
                return false;
            }
            double dMean = dSum / lCount;
            dThreshold = Math.Ceiling(dMean + 5 * Math.Sqrt(Math.Max(0, dSum2 / lCount - dMean * dMean)));
            return true;
        }
    }
}
