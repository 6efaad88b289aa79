using System;
using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// one file category (Dark/Air/Cell/Background/Sample...): its image files, its counter file, the
    /// counter channels read for each file and their average over the category (ChAve, never null:
    /// empty when not read)
    /// </summary>
    public class clsCategoryDataInfo
    {
        public emFileCategory Category = emFileCategory.None;
        public string Id = "";
        public string UnitName = "";
        public string[] Files = new string[0];      // image files
        public int FileCount = 0;                   // Files.Length
        public bool FileLoad = false;               // data taken from a .dat file rather than a counter file
        public string[] NoFiles = new string[0];    // files missing from the counter file
        public string CounterFile = "";             // counter file path
        public string CounterNo = "";               // counter file number ("01"...)
        public clsCounterCh ChAve = new clsCounterCh(null);    // channel average of the category
        public int CountCh = 0;                     // number of channels in ChAve

        // ファイル毎のチャンネル情報（キー: Filesのパス）
        private Dictionary<string, clsCounterCh> m_dicChInfo = new Dictionary<string, clsCounterCh>();

        public clsCategoryDataInfo()
        {
        }

        /// <summary>empty category; Id is its number with two digits ("02" for Cell)</summary>
        public clsCategoryDataInfo(emFileCategory category)
        {
            Category = category;
            if (category >= 0) Id = ((int)category).ToString("00");
        }

        /// <summary>deep copy of source (an empty category when source is null)</summary>
        public clsCategoryDataInfo(clsCategoryDataInfo source)
        {
            if (source == null) return;
            Category = source.Category;
            Id = source.Id;
            UnitName = source.UnitName;
            SetFile(source.Files);
            FileLoad = source.FileLoad;
            SetNoFileList(source.NoFiles);
            CounterFile = source.CounterFile;
            CounterNo = source.CounterNo;
            SetChAveInfo(source.ChAve);
            foreach (KeyValuePair<string, clsCounterCh> kv in source.m_dicChInfo)
            {
                m_dicChInfo[kv.Key] = new clsCounterCh(kv.Value);
            }
        }

        public clsCategoryDataInfo Clone()
        {
            return new clsCategoryDataInfo(this);
        }

        #region ファイル

        /// <summary>set the image files (null: none)</summary>
        public void SetFile(string[] files)
        {
            Files = files == null ? new string[0] : (string[])files.Clone();
            FileCount = Files.Length;
        }

        public void ClearFile()
        {
            SetFile(null);
        }

        /// <summary>add a file missing from the counter file (once)</summary>
        public void SetNoFile(string file)
        {
            if (Array.IndexOf(NoFiles, file) < 0)
            {
                List<string> lst = new List<string>(NoFiles);
                lst.Add(file);
                NoFiles = lst.ToArray();
            }
        }

        /// <summary>replace the files missing from the counter file (null: none)</summary>
        public void SetNoFileList(string[] files)
        {
            NoFiles = files == null ? new string[0] : (string[])files.Clone();
        }

        public void ClearNoFile()
        {
            SetNoFileList(null);
        }

        #endregion

        #region チャンネル

        /// <summary>forget the channels of every file and the average</summary>
        public void InitChInfo()
        {
            m_dicChInfo.Clear();
            SetChAveInfo(null);
        }

        /// <summary>channels read for one image file (null removes them)</summary>
        public void SetChInfo(string file, stChCount[] channels)
        {
            if (file == null) return;
            if (channels == null)
            {
                m_dicChInfo.Remove(file);
                return;
            }
            clsCounterCh cCh = new clsCounterCh(null);
            cCh.SetChAll(channels);
            m_dicChInfo[file] = cCh;
        }

        /// <summary>channels of one image file; empty (ChCount 0) for a file without any, e.g. one missing from the counter file</summary>
        public clsCounterCh GetChInfo(string file)
        {
            clsCounterCh cCh = null;
            if (file != null && m_dicChInfo.TryGetValue(file, out cCh)) return cCh;
            return new clsCounterCh(null);
        }

        /// <summary>set the channel average (null: none)</summary>
        public void SetAverageChInfo(stChCount[] channels)
        {
            ChAve = new clsCounterCh(null);
            ChAve.SetChAll(channels);
            CountCh = ChAve.ChCount;
        }

        /// <summary>set the channel average from a copy of channels (null: none)</summary>
        public void SetChAveInfo(clsCounterCh channels)
        {
            ChAve = new clsCounterCh(channels);
            CountCh = ChAve.ChCount;
        }

        /// <summary>
        /// dark-corrected ratio of counter channel col1 to col0, (I1 - dark I1) / (I0 - dark I0), from the
        /// channel average, or without one the mean of the files' ratios. A Dark category is not corrected.
        /// -1 when there is nothing to compute it from.
        /// </summary>
        public double GetAverageCh(clsCategoryDataInfo dark, int col0, int col1)
        {
            double dDark0 = 0.0d, dDark1 = 0.0d;
            if (Category != emFileCategory.Dark && dark != null)
            {
                dDark0 = dark.ChAve.GetCh(col0).dCh;
                dDark1 = dark.ChAve.GetCh(col1).dCh;
            }
            if (ChAve.ChCount > 0)
            {
                if (!HasCh(ChAve, col0, col1)) return -1.0d;
                return (ChAve.GetCh(col1).dCh - dDark1) / (ChAve.GetCh(col0).dCh - dDark0);
            }
            double dSum = 0.0d;
            int iNum = 0;
            foreach (string sFile in Files)
            {
                clsCounterCh cCh = GetChInfo(sFile);
                if (!HasCh(cCh, col0, col1)) continue;
                dSum += (cCh.GetCh(col1).dCh - dDark1) / (cCh.GetCh(col0).dCh - dDark0);
                iNum++;
            }
            return iNum > 0 ? dSum / iNum : -1.0d;
        }

        private static bool HasCh(clsCounterCh cCh, int col0, int col1)
        {
            return col0 >= 0 && col1 >= 0 && col0 < cCh.ChCount && col1 < cCh.ChCount;
        }

        #endregion

        #region 文字列

        /// <summary>
        /// category name ("---" for none); with bOmit Background, Sample and Gc are shortened to
        /// "Back", "Samp" and "GC"; bLower gives lower case
        /// </summary>
        public string GetCategoryStr(bool bLower, bool bOmit)
        {
            string sRet = "---";
            switch (Category)
            {
                case emFileCategory.Dark:
                case emFileCategory.Air:
                case emFileCategory.Cell:
                case emFileCategory.Water:
                case emFileCategory.DriftCorrection:
                    sRet = Category.ToString();
                    break;
                case emFileCategory.Background:
                    sRet = bOmit ? "Back" : Category.ToString();
                    break;
                case emFileCategory.Sample:
                    sRet = bOmit ? "Samp" : Category.ToString();
                    break;
                case emFileCategory.Gc:
                    sRet = bOmit ? "GC" : Category.ToString();
                    break;
            }
            return bLower ? sRet.ToLower() : sRet;
        }

        /// <summary>letter id of the category: Dark "A", Air "B", ... (as the category output files)</summary>
        public string GetIdAlphabetStr(bool bLower)
        {
            return clsCommonUtil.getIdAlphabetStr((int)Category + 1, bLower);
        }

        #endregion
    }
}
