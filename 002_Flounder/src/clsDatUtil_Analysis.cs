/*
 * Reads a data file into the analysis info. It sets the output type and mode, then adds one
 * stAnalysisData per line that begins with a digit, with the derived quantities the plot views
 * need. The original curve is rebuilt from empty, and the shown curve becomes a separate copy.
 */
using System;
using System.Text.RegularExpressions;

namespace Flounder
{
    /// <summary>
    /// 分析プロット (fmAnaPlt) 用の読込. PointPickViewer も clsDatUtil.cs を使うので別ファイル (Flounder のみ).
    /// </summary>
    public static partial class clsDatUtil
    {
        /// <summary>
        /// datファイルを分析プロット (Log/Kratky/Guinier) 用に読む. split 区切りで読めない行は飛ばす (0 行でも true).
        /// </summary>
        public static bool LoadDatLnAnalysisToSAngler(string file, string split, emAnaPltMode emMode, ref clsAnalysisInfo retAna, ref string retErr)
        {
            string[] arrDat = null;
            string sErr = "";
            retErr = "";
            if (!clsImgAggrPrj.clsCommonUtil.getFileContents(file, ref arrDat, ref retErr))
            {
                return false;
            }
            // A missing output type is not an error here; sErr is discarded.
            GetOutputType(arrDat, ref retAna.sOutputType, ref sErr);
            retAna.emClass = emMode;
            // Clearing first makes a reload replace the points instead of appending.
            retAna.cOrgData.arrData.Clear();
            foreach (string line in arrDat)
            {
                clsPlotData data = null;
                // Log/Ln は正の値だけ (他は NaN).
                if (Regex.IsMatch(line.Trim(), @"^\d") && GetLineDataValue(line.Trim(), split, ref data))
                {
                    // E.g. q 0.1, I 200, sigma 4 gives dFirstSq 0.01, dIQ2 2, dIQ2Sigma 0.04 and
                    // dLogI about 2.301. Rows starting with "-" or "." fail the digit test and are
                    // skipped.
                    double q = data.Col1, i = data.Col2, s = data.Se;
                    retAna.cOrgData.arrData.Add(new stAnalysisData { dFirst = q, dLogFirst = q > 0 ? Math.Log10(q) : Double.NaN, dFirstSq = q * q,
                        dI = i, dSigma = s, dIQ2 = i * q * q, dIQ2Sigma = s * q * q, dLogI = i > 0 ? Math.Log10(i) : Double.NaN, dLnI = i > 0 ? Math.Log(i) : Double.NaN,
                        dLogSigma = s > 0 ? Math.Log10(s) : Double.NaN, dLnSigma = s > 0 ? Math.Log(s) : Double.NaN });
                }
            }
            // The clone has its own list, so scaling the shown points leaves cOrgData as read.
            retAna.cShowData = retAna.cOrgData.Clone();
            return true;
        }
    }
}
