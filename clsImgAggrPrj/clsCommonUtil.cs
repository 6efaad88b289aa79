using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// <summary>
    /// static utilities: files/paths, dates, number formatting/rounding, axis ticks, processes, MessageBox
    /// </summary>
    public static class clsCommonUtil
    {
        /// <summary>pad character of getDisitNumPadding</summary>
        public const string NUM_0 = "0";

        private static readonly CultureInfo INV = CultureInfo.InvariantCulture;
        // Windowsで使えないファイル名文字（どちらのOSで開かれても良いように）
        private static readonly char[] INVALID_NAME_CHARS = "\\/:*?\"<>|".ToCharArray().Union(Path.GetInvalidFileNameChars()).ToArray();

        #region 数値

        /// <summary>true if value is a usable number (not NaN / +-Infinity)</summary>
        public static bool checkDoubleValueEnable(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>true if value still equals the seed of a min search (MaxValue) or max search (MinValue)</summary>
        public static bool checkDoubleValueMaxMin(double value, bool bMin)
        {
            return bMin ? value == double.MaxValue : value == double.MinValue;
        }

        /// <summary>swap so that max >= min (pixel positions of a Y axis come reversed)</summary>
        public static void checkMaxMin(ref double max, ref double min)
        {
            if (max < min)
            {
                double dTmp = max;
                max = min;
                min = dTmp;
            }
        }

        /// <summary>remove binary floating-point noise: 0.1 * 3 = 0.30000000000000004 gives 0.3 (15 significant digits)</summary>
        public static double correctErrorValue(double value)
        {
            if (!checkDoubleValueEnable(value) || value == 0) return value;
            return double.Parse(value.ToString("G15", INV), INV);
        }

        /// <summary>
        /// axis tick interval: the smallest 1, 2 or 5 times a power of ten that splits max - min into at
        /// most 10 steps (span 37 gives 5, span 0.37 gives 0.05); 0 (automatic) when the span is empty
        /// </summary>
        public static double getIntervalMaxMin(double max, double min)
        {
            double dSpan = System.Math.Abs(max - min);
            if (!checkDoubleValueEnable(dSpan) || dSpan == 0) return 0;

            int[] arrPattern = { 1, 2, 5 };
            int iExp = (int)System.Math.Floor(System.Math.Log10(dSpan)) - 1;
            while (true)
            {
                foreach (int iPattern in arrPattern)
                {
                    double dValue = correctErrorValue(iPattern * System.Math.Pow(10, iExp));
                    if (correctErrorValue(dSpan / dValue) <= 10) return dValue;
                }
                iExp++;
            }
        }

        /// <summary>
        /// distance of min from the multiple of interval at or below it (towards zero); an axis
        /// IntervalOffset of -offset puts grid lines on multiples of interval (min 7, interval 5: 2)
        /// </summary>
        public static double getOffsetValue(double interval, double min)
        {
            if (!checkDoubleValueEnable(interval) || !checkDoubleValueEnable(min) || interval == 0) return 0;
            double dQuot = min / interval;
            double dRound = System.Math.Round(dQuot);
            if (System.Math.Abs(dQuot - dRound) < 1e-9) return 0;
            return correctErrorValue(min - System.Math.Truncate(dQuot) * interval);
        }

        /// <summary>widen an axis limit by 5% of its size: the maximum up, the minimum down</summary>
        public static double getBuffMaxMin(bool bMax, double value)
        {
            if (!checkDoubleValueEnable(value)) return value;
            double dBuff = System.Math.Abs(value) * 0.05;
            return correctErrorValue(bMax ? value + dBuff : value - dBuff);
        }

        /// <summary>exponent of the last decimal place of value, 0 for whole numbers (0.05: -2, 0.2: -1, 5: 0)</summary>
        public static int getDecimalPlaceToValue(double value)
        {
            if (!checkDoubleValueEnable(value)) return 0;
            double dAbs = System.Math.Abs(value);
            for (int i = 0; i < 15; i++)
            {
                double dScaled = dAbs * System.Math.Pow(10, i);
                if (System.Math.Abs(dScaled - System.Math.Round(dScaled)) <= 1e-9 * System.Math.Max(1.0, dScaled)) return -i;
            }
            return -15;
        }

        /// <summary>
        /// round value to digits decimals; mode 0 truncates, 1 (EN_CEILING) rounds up, 2 (EN_FLOOR) rounds down
        /// </summary>
        public static double getRoundNumeric(double value, int digits, int mode)
        {
            if (!checkDoubleValueEnable(value)) return value;
            double dPow = System.Math.Pow(10, digits);
            double dScaled = correctErrorValue(value * dPow);
            switch (mode)
            {
                case (int)EN_FORMAT_ROUND.EN_CEILING:
                    dScaled = System.Math.Ceiling(dScaled);
                    break;
                case (int)EN_FORMAT_ROUND.EN_FLOOR:
                    dScaled = System.Math.Floor(dScaled);
                    break;
                default:
                    dScaled = System.Math.Truncate(dScaled);
                    break;
            }
            return correctErrorValue(dScaled / dPow);
        }

        public static double getRoundNumeric(double value, int digits, EN_FORMAT_ROUND mode)
        {
            return getRoundNumeric(value, digits, (int)mode);
        }

        #endregion

        #region 文字列

        /// <summary>numeric format with that many decimals: 5 gives "0.00000", 0 gives "0"</summary>
        public static string getFormatToString(int digits)
        {
            return digits > 0 ? "0." + new string('0', digits) : "0";
        }

        /// <summary>left-pad text to width ("3", "0", 2 gives "03")</summary>
        public static string getDisitNumPadding(string number, string padChar, int width)
        {
            char cPad = string.IsNullOrEmpty(padChar) ? ' ' : padChar[0];
            return (number ?? "").PadLeft(width, cPad);
        }

        /// <summary>text of a file count: "1 file", "3 files"</summary>
        public static string getFileNumStr(int count)
        {
            return count == 1 ? "1 file" : count.ToString() + " files";
        }

        /// <summary>letter id of a 1-based number: 1 "A", 26 "Z", 27 "AA" (lower case if bLower); "" below 1</summary>
        public static string getIdAlphabetStr(int index, bool bLower)
        {
            string sRet = "";
            int iNum = index;
            while (iNum > 0)
            {
                iNum--;
                sRet = (char)('A' + iNum % 26) + sRet;
                iNum /= 26;
            }
            return bLower ? sRet.ToLower() : sRet;
        }

        /// <summary>value formatted with format, or invalidText when it is NaN or infinite</summary>
        public static string getStrNumericDouble(double value, string invalidText, string format)
        {
            if (!checkDoubleValueEnable(value)) return invalidText;
            return value.ToString(format);
        }

        /// <summary>shorten text to maxChars, keeping its end (the file name of a path) after "..."</summary>
        public static string getStrCharacterLimit(string text, int maxChars)
        {
            if (text == null) return "";
            if (text.Length <= maxChars) return text;
            const string ELLIPSIS = "...";
            if (maxChars <= ELLIPSIS.Length) return text.Substring(text.Length - System.Math.Max(maxChars, 0));
            return ELLIPSIS + text.Substring(text.Length - (maxChars - ELLIPSIS.Length));
        }

        #endregion

        #region 日付

        /// <summary>now as dateFormat + " " + timeFormat ("yyyy/MM/dd", "HH:mm:ss")</summary>
        public static string getDate(string dateFormat, string timeFormat)
        {
            return DateTime.Now.ToString(dateFormat + " " + timeFormat, INV);
        }

        public static string getDay(string format)
        {
            return DateTime.Now.ToString(format, INV);
        }

        public static string getTime(string format)
        {
            return DateTime.Now.ToString(format, INV);
        }

        #endregion

        #region ファイル、パス

        public static bool chkFileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static bool chkDirExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>path ending with a directory separator ("" stays "")</summary>
        public static string chkPathEnd(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            if (path.EndsWith("/") || path.EndsWith("\\")) return path;
            return path + Path.DirectorySeparatorChar;
        }

        public static string getFileName(string path)
        {
            return string.IsNullOrEmpty(path) ? "" : Path.GetFileName(path);
        }

        public static string getFileNameWithoutExtension(string path)
        {
            return string.IsNullOrEmpty(path) ? "" : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>extension with dot in lower case (".tif"), "" if none</summary>
        public static string getFileExtension(string path)
        {
            return string.IsNullOrEmpty(path) ? "" : Path.GetExtension(path).ToLowerInvariant();
        }

        /// <summary>folder part of path, "" if none</summary>
        public static string getDirectoryName(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            return Path.GetDirectoryName(path) ?? "";
        }

        /// <summary>true if file has extension ext (".dat" or "dat"), without case</summary>
        public static bool checkFileExtension(string file, string ext)
        {
            return getFileExtension(file).Equals(NormExtension(ext), StringComparison.OrdinalIgnoreCase);
        }

        // ".tif" / "tif" / "*.tif" → ".tif"
        private static string NormExtension(string ext)
        {
            string sExt = (ext ?? "").Trim().TrimStart('*');
            if (sExt.Length > 0 && !sExt.StartsWith(".")) sExt = "." + sExt;
            return sExt;
        }

        /// <summary>
        /// check an entered file (bFile) or folder path: 0 if it exists, else emFileDirErrCode flags
        /// (Enty = nothing entered, FileNothing = does not exist)
        /// </summary>
        public static int CheckFileDirEntry(string path, bool bFile)
        {
            if (string.IsNullOrWhiteSpace(path)) return (int)emFileDirErrCode.Enty;
            bool bExists = bFile ? File.Exists(path) : Directory.Exists(path);
            return bExists ? 0 : (int)emFileDirErrCode.FileNothing;
        }

        public static bool GetFileDirError(int flags, emFileDirErrCode code)
        {
            return (flags & (int)code) != 0;
        }

        /// <summary>true if path (file or folder) is entered and exists; else a message</summary>
        public static bool checkEntryPath(string path, ref string errMsg)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                errMsg = "- Please enter the path. ";
                return false;
            }
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                errMsg = "- The path does not exist. ";
                return false;
            }
            return true;
        }

        /// <summary>true if fileName can be used as a file name on Windows and Linux; else a message</summary>
        public static bool chkSaveFile(string fileName, ref string errMsg)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                errMsg = "Please enter the file name. ";
                return false;
            }
            if (fileName.IndexOfAny(INVALID_NAME_CHARS) >= 0)
            {
                errMsg = "The file name contains a character that cannot be used ( \\ / : * ? \" < > | ). ";
                return false;
            }
            return true;
        }

        public static bool createDirectory(string path, ref string errMsg)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        public static bool deleteFile(string path, ref string errMsg)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// read all lines of a text file (Shift-JIS, as the programs write them), sharing it with a writer
        /// (counter files are written by the instrument while they are read)
        /// </summary>
        public static bool getFileContents(string path, ref string[] lines, ref string errMsg)
        {
            try
            {
                List<string> lstLine = new List<string>();
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("shift_jis")))
                {
                    string sLine;
                    while ((sLine = sr.ReadLine()) != null)
                    {
                        lstLine.Add(sLine);
                    }
                }
                lines = lstLine.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// files of folder (not its subfolders) whose extension is one of extensions (all files if none),
        /// in natural order; full paths if bFullPath, else file names
        /// </summary>
        public static bool getFileList(string folder, string[] extensions, bool bFullPath, ref List<string> files, ref string errMsg)
        {
            string[] arrFile = null;
            bool bRet = getFileList(folder, extensions, bFullPath, SearchOption.TopDirectoryOnly, ref arrFile, ref errMsg);
            files = bRet ? new List<string>(arrFile) : new List<string>();
            return bRet;
        }

        /// <summary>as above with a SearchOption; names are relative to folder when not bFullPath</summary>
        public static bool getFileList(string folder, string[] extensions, bool bFullPath, SearchOption option, ref string[] files, ref string errMsg)
        {
            try
            {
                if (!chkDirExists(folder))
                {
                    errMsg = "The folder does not exist. [" + folder + "]";
                    return false;
                }
                string[] arrExt = (extensions ?? new string[0]).Select(NormExtension).Where(e => e.Length > 0).ToArray();
                string sFolder = chkPathEnd(folder);
                List<string> lstRet = new List<string>();
                foreach (string sFile in Directory.GetFiles(folder, "*", option))
                {
                    if (arrExt.Length > 0 && !arrExt.Any(e => checkFileExtension(sFile, e))) continue;
                    if (bFullPath)
                    {
                        lstRet.Add(sFile);
                    }
                    else
                    {
                        lstRet.Add(sFile.StartsWith(sFolder) ? sFile.Substring(sFolder.Length) : Path.GetFileName(sFile));
                    }
                }
                lstRet.Sort(new LogicalStringComparer());
                files = lstRet.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>files (names or paths, kept as given) whose file name starts with one of prefixes</summary>
        public static string[] getFileListPrefix(string[] files, string[] prefixes)
        {
            if (files == null) return new string[0];
            if (prefixes == null || prefixes.Length == 0) return files;
            return files.Where(f => prefixes.Any(p => p != null && getFileName(f).StartsWith(p, StringComparison.Ordinal))).ToArray();
        }

        /// <summary>files in natural order ("img2" before "img10")</summary>
        public static bool sortList(string[] files, ref List<string> sorted, ref string errMsg)
        {
            if (files == null)
            {
                errMsg = "No file to sort.";
                return false;
            }
            sorted = files.OrderBy(f => f, new LogicalStringComparer()).ToList();
            return true;
        }

        #endregion

        #region プロセス

        /// <summary>
        /// start exe with args (a managed .exe runs under Mono); pid of the new process; on failure
        /// false with retMsg (and retTrace). bWait waits for its end.
        /// </summary>
        public static bool startProcess(string exe, string args, bool bWait, ref int pid, ref string retTrace, ref string retMsg)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(exe, args ?? "");
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (proc == null)
                    {
                        retMsg = "The process could not be started. [" + exe + "]";
                        return false;
                    }
                    pid = proc.Id;
                    if (bWait) proc.WaitForExit();
                }
                return true;
            }
            catch (Exception ex)
            {
                retMsg = ex.Message + " [" + exe + "]";
                retTrace = ex.StackTrace;
                return false;
            }
        }

        /// <summary>running process with this pid, or null</summary>
        public static Process getProcess(int pid)
        {
            if (pid <= 0) return null;
            try
            {
                Process proc = Process.GetProcessById(pid);
                if (proc.HasExited) return null;
                return proc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool checkProcessByPid(int pid)
        {
            return getProcess(pid) != null;
        }

        /// <summary>ask the process to close its window; kill it if it has none or does not end in 3 s</summary>
        public static void closeProcess(int pid)
        {
            Process proc = getProcess(pid);
            if (proc == null) return;
            try
            {
                if (!proc.CloseMainWindow() || !proc.WaitForExit(3000))
                {
                    proc.Kill();
                    proc.WaitForExit(3000);
                }
            }
            catch (Exception)
            {
                // 既に終了している
            }
        }

        /// <summary>
        /// bring a window forward. Without Win32 only a window of this process can be reached (through
        /// Control.FromHandle); another program's window is left as it is.
        /// </summary>
        public static void activeProcess(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero) return;
            Form frm = Control.FromHandle(hWnd) as Form;
            if (frm == null) return;
            if (frm.WindowState == FormWindowState.Minimized) frm.WindowState = FormWindowState.Normal;
            frm.Activate();
        }

        /// <summary>random letters and digits (marshal key of the IPC channels)</summary>
        public static string generatePassword(int length)
        {
            const string CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            byte[] arrByte = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(arrByte);
            }
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in arrByte)
            {
                sb.Append(CHARS[b % CHARS.Length]);
            }
            return sb.ToString();
        }

        /// <summary>managed memory in use, in bytes</summary>
        public static long getMemoryInfo()
        {
            return GC.GetTotalMemory(false);
        }

        #endregion

        #region GUI

        /// <summary>message box with an OK button</summary>
        public static DialogResult showMsg(string message)
        {
            return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// style: 0 information (OK), 1 warning (OK), 2 error (OK), 3 question (Yes/No),
        /// 4 question (Yes/No/Cancel) — emMessageStyle / emMessageChoice values
        /// </summary>
        public static DialogResult showMsg(string message, int style)
        {
            switch (style)
            {
                case 0: return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                case 1: return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                case 2: return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                case 3: return showMsg(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                case 4: return showMsg(message, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                default: return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }

        public static DialogResult showMsg(string message, emMsgType style)
        {
            return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult showMsg(string message, enumMsgType style)
        {
            return showMsg(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult showMsg(string message, MessageBoxButtons style)
        {
            return showMsg(message, style, MessageBoxIcon.None);
        }

        public static DialogResult showMsg(string message, MessageBoxIcon style)
        {
            return showMsg(message, MessageBoxButtons.OK, style);
        }

        private static DialogResult showMsg(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            string sCaption = Assembly.GetEntryAssembly()?.GetName().Name ?? "";
            return MessageBox.Show(message, sCaption, buttons, icon);
        }

        /// <summary>width x height bitmap filled with fill inside a border of edgeWidth pixels in edge</summary>
        public static Bitmap getSampleBitmap(Color fill, Color edge, int width, int height, int edgeWidth)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush br = new SolidBrush(fill))
            {
                g.Clear(edge);
                g.FillRectangle(br, edgeWidth, edgeWidth, width - 2 * edgeWidth, height - 2 * edgeWidth);
            }
            return bmp;
        }

        #endregion
    }
}
