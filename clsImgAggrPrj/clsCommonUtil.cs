using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// static utilities: files/paths, dates, number formatting/rounding, processes, MessageBox
    public static class clsCommonUtil
    {
        public static string NUM_0; // constant "0" pad character
        public static void activeProcess(IntPtr hWnd) => throw null; // bring the window to front (Win32 SetForegroundWindow/ShowWindow; Windows-only)
        public static bool checkDoubleValueEnable(double value) => throw null; // true if value is a usable number (not NaN / +-Infinity)
        public static bool checkDoubleValueMaxMin(double value, bool isMinSeed) => throw null; // true if value still equals the max/min search seed (double.MaxValue for a min search, double.MinValue for a max search), i.e. nothing found
        public static bool checkEntryPath(string path, ref string errMsg) => throw null; // validate an entered folder path (non-empty, exists); false with message otherwise
        public static int CheckFileDirEntry(string path, bool isFile) => throw null; // check that path is non-empty and exists (file if isFile, else folder); return bit flags of emFileDirErrCode, 0 = OK
        public static bool checkFileExtension(string file, string ext) => throw null; // case-insensitive test that file ends with ext (e.g. ".dat")
        public static void checkMaxMin(ref double min, ref double max) => throw null; // swap min/max if reversed (PPV)
        public static bool checkProcessByPid(int pid) => throw null; // true if a process with this PID is running
        public static bool chkDirExists(string path) => throw null; // Directory.Exists wrapper
        public static bool chkFileExists(string path) => throw null; // File.Exists wrapper
        public static string chkPathEnd(string path) => throw null; // return path guaranteed to end with a directory separator
        public static bool chkSaveFile(string fileName, ref string errMsg) => throw null; // validate a file name for saving (non-empty, no invalid path chars); false with message
        public static void closeProcess(int pid) => throw null; // close/kill the process with this PID
        public static double correctErrorValue(double value) => throw null; // remove binary floating-point noise (round to ~15 significant digits) (PPV axis ticks)
        public static bool createDirectory(string path, ref string errMsg) => throw null; // create folder (recursively); false with exception message
        public static bool deleteFile(string path, ref string errMsg) => throw null; // delete file; false with exception message
        public static string generatePassword(int length) => throw null; // random alphanumeric string of given length (used as IPC marshal key)
        public static double getBuffMaxMin(bool isMax, double value) => throw null; // widen an axis limit by a margin (max up, min down) for plotting
        public static string getDate(string dateFormat, string timeFormat) => throw null; // DateTime.Now formatted as dateFormat + " " + timeFormat
        public static string getDay(string format) => throw null; // DateTime.Now.ToString(format) (date part)
        public static int getDecimalPlaceToValue(double value) => throw null; // power-of-ten exponent of the decimal place of value (0.05 -> -2); callers take Math.Abs
        public static string getDirectoryName(string path) => throw null; // Path.GetDirectoryName
        public static string getDisitNumPadding(string number, string padChar, int width) => throw null; // left-pad number text with padChar to width ("3","0",2 -> "03")
        public static bool getFileContents(string path, ref string[] lines, ref string errMsg) => throw null; // read all lines of a text file (shared read); false with message on IO error
        public static bool GetFileDirError(int flags, emFileDirErrCode code) => throw null; // true if the flag for code is set in a CheckFileDirEntry result
        public static string getFileExtension(string path) => throw null; // lower-case extension with dot (".tif") — callers switch on ".tif/.cbf/.stl/.osc"
        public static bool getFileList(string folder, string[] extensions, bool recursive, ref List<string> files, ref string errMsg) => throw null; // list files under folder whose extension is in extensions
        public static bool getFileList(string folder, string[] extensions, bool recursive, SearchOption option, ref string[] files, ref string errMsg) => throw null; // same as above with explicit SearchOption, result as array
        public static string[] getFileListPrefix(string[] files, string[] prefixes) => throw null; // keep only files whose file name starts with one of prefixes
        public static string getFileName(string path) => throw null; // Path.GetFileName
        public static string getFileNameWithoutExtension(string path) => throw null; // Path.GetFileNameWithoutExtension
        public static string getFileNumStr(int count) => throw null; // human text for a file count, e.g. "3 files"
        public static string getFormatToString(int digits) => throw null; // numeric format string with that many decimals ("0.00000" for 5)
        public static string getIdAlphabetStr(int index, bool lower) => throw null; // index -> letter id (0->"A"/"a", 25->"Z", then "AA"...)
        public static double getIntervalMaxMin(double max, double min) => throw null; // nice axis tick interval (1/2/5 x 10^n) for the range
        public static long getMemoryInfo() => throw null; // current process memory in bytes (GC.GetTotalMemory or working set)
        public static double getOffsetValue(double interval, double min) => throw null; // offset of the first tick: distance from min up to next multiple of interval
        public static Process getProcess(int pid) => throw null; // Process.GetProcessById or null if not running
        public static double getRoundNumeric(double value, int digits, int mode) => throw null; // round value to digits decimals; mode 0 = truncate, 1 = ceiling (used for max), 2 = floor (used for min) (from caller comments)
        public static double getRoundNumeric(double value, int digits, EN_FORMAT_ROUND mode) => throw null; // round value to digits decimals; mode 0 = truncate, 1 = ceiling (used for max), 2 = floor (used for min) (from caller comments)
        public static Bitmap getSampleBitmap(Color fill, Color edge, int width, int height, int edgeWidth) => throw null; // small filled rectangle bitmap with a coloured border (legend icon)
        public static string getStrCharacterLimit(string text, int maxChars) => throw null; // truncate text to maxChars (with ellipsis) for labels
        public static string getStrNumericDouble(double value, string invalidText, string suffix) => throw null; // value.ToString() + suffix, or invalidText when NaN/Infinity
        public static string getTime(string format) => throw null; // DateTime.Now.ToString(format) (time part)
        public static DialogResult showMsg(string message) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static DialogResult showMsg(string message, int style) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static DialogResult showMsg(string message, emMsgType style) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static DialogResult showMsg(string message, enumMsgType style) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static DialogResult showMsg(string message, MessageBoxButtons style) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static DialogResult showMsg(string message, MessageBoxIcon style) => throw null; // MessageBox wrapper (GUI). int style = emMessageStyle/emMessageChoice value (0 info/OK, Warning, Question -> Yes/No buttons); returns the DialogResult
        public static bool sortList(string[] files, ref List<string> sorted, ref string errMsg) => throw null; // natural (logical) sort of file names into list
        public static bool startProcess(string exe, string args, bool wait, ref int pid, ref string stdOut, ref string stdErr) => throw null; // start external exe, return its PID; if wait, wait and capture stdout/stderr
    }
}
