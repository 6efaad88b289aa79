using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// one category (Dark/Air/Cell/Background/Sample...) of image files with counter-channel data
    public class clsCategoryDataInfo
    {
        public clsCategoryDataInfo(emFileCategory category) { } // new for a category, or copy constructor
        public clsCategoryDataInfo() { } // empty (Category None)
        public clsCategoryDataInfo(clsCategoryDataInfo source) { } // new for a category, or copy constructor
        public emFileCategory Category;
        public clsCounterCh ChAve;
        public int CountCh;
        public string CounterFile;
        public string CounterNo;
        public int FileCount;
        public bool FileLoad;
        public string[] Files;
        public string Id;
        public string[] NoFiles;
        public string UnitName;
        public void ClearFile() => throw null; // clear files
        public void ClearNoFile() => throw null; // clear missing-file list
        public clsCategoryDataInfo Clone() => throw null; // deep copy
        public double GetAverageCh(clsCategoryDataInfo dark, int col0, int col1) => throw null; // average ratio/difference of counter columns col0/col1 over files after dark subtraction (normalisation factor)
        public string GetCategoryStr(bool lower, bool withCount) => throw null; // category label for logs/grids, e.g. "Sample (3 files)"
        public clsCounterCh GetChInfo(string file) => throw null; // counter channels of one image file or null
        public string GetIdAlphabetStr(bool lower) => throw null; // letter id of this category entry (getIdAlphabetStr of its index)
        public void InitChInfo() => throw null; // reset per-file counter channel info
        public void SetAverageChInfo(stChCount[] channels) => throw null; // set averaged channels into ChAve
        public void SetChAveInfo(clsCounterCh channels) => throw null; // replace ChAve (null clears)
        public void SetChInfo(string file, stChCount[] channels) => throw null; // set counter channels read for one image file (null removes)
        public void SetFile(string[] files) => throw null; // set image files; FileCount = files.Length
        public void SetNoFile(string file) => throw null; // add one file missing from the counter file
        public void SetNoFileList(string[] files) => throw null; // replace missing-file list (null clears)
    }
}
