/*
 * Accumulates rows from several dat files into one list keyed by the first column, summing the
 * second column and the squares of the third, and counting how many rows share each key.
 * AverageDatFile loads each file and merges it through SetDatDataParamEx, which re-sorts the list
 * and records the file name. It then settles a single output type for the batch, and any exception
 * thrown along the way is caught with its message kept in ErrMsg.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Flounder
{
    public class clsDatAverageFunc
    {
        private string m_sOutputName = "";
        public string OutputName
        {
            get { return this.m_sOutputName; }
            set { this.m_sOutputName = value; }
        }

        private clsImgAggrPrj.emOutputType m_emOutputType = clsImgAggrPrj.emOutputType.UNKNOWN;
        public clsImgAggrPrj.emOutputType Output
        {
            get { return this.m_emOutputType; }
            set { this.m_emOutputType = value; }
        }

        private List<string> m_arrFile = new List<string>();

        public string[] Files
        {
            get { return this.m_arrFile.ToArray(); }
            set
            {
                // A null value clears the list; a non-null array is appended to the names already
                // held rather than replacing them.
                if (value == null)
                {
                    m_arrFile.Clear();
                }
                else
                {
                    m_arrFile.AddRange(value);
                }
            }
        }

        private List<clsDatDataParamEx> m_arrData = new List<clsDatDataParamEx>();

        public clsDatDataParamEx[] Datas
        {
            get { return this.m_arrData.ToArray(); }
            set
            {
                // As with Files, null clears the list and a non-null array appends to what is
                // already held.
                if (value == null)
                {
                    m_arrData.Clear();
                }
                else
                {
                    m_arrData.AddRange(value);
                }
            }
        }

        private string m_sErrMsg = "";

        public string ErrMsg => this.m_sErrMsg;

        public clsDatAverageFunc Clone()
        {
            clsDatAverageFunc op = new clsDatAverageFunc();

            op.m_sOutputName = this.m_sOutputName;
            op.m_emOutputType = this.m_emOutputType;
            op.m_arrFile = new List<string>(this.m_arrFile);
            // The lists are new but their clsDatDataParamEx elements are the same objects, so
            // changing an entry's Count or sums through the copy changes it here too; the error
            // message is not copied.
            op.m_arrData = new List<clsDatDataParamEx>(this.m_arrData);

            return op;
        }
        public bool AverageDatFile(string[] arrFile)
        {
            bool bRes = true;
            clsImgAggrPrj.emOutputType emOT;
            emOT = clsImgAggrPrj.emOutputType.UNKNOWN;

            try
            {
                for (int i = 0; i < arrFile.Length; i++)
                {
                    clsDatFile cDat = new clsDatFile();

                    // A load failure returns false at once, keeping the rows merged from earlier
                    // files and leaving the output type as it was.
                    if (cDat.LoadDatFile(arrFile[i]) == false)
                    {
                        return false;
                    }
                    this.SetDatDataParamEx(cDat);

                    if (i == 0)
                    {
                        emOT = cDat.OutputType;
                    }

                    // The first file sets the type and any later mismatch forces UNKNOWN, which
                    // then stays; types A, A, B end as UNKNOWN.
                    if (emOT.Equals(cDat.OutputType) == false)
                    {
                        emOT = clsImgAggrPrj.emOutputType.UNKNOWN;
                    }
                }
                this.m_emOutputType = emOT;
            }
            catch (Exception exp)
            {
                m_sErrMsg = exp.Message;
                bRes = false;
            }
            return bRes;
        }
        public void SetDatDataParamEx(clsDatFile cFile)
        {
            for (int i = 0; i < cFile.Data.Length; i++)
            {
                clsDatDataParam cFileParam = cFile.Data[i];
                int iFind = -1;

                // Matches the first entry whose Col1 exactly equals the row's Col1, so keys that
                // differ only below 1e-7 still become separate entries even though the sort treats
                // them as ties.
                var anonymous = this.m_arrData.Select((item, index) => new { Value = item, Index = index }).Where(x => x.Value.DatData.Col1 == cFileParam.Col1);
                IEnumerable<int> ieFind = anonymous.Select(item => item.Index);
                List<int> arrFind = ieFind.ToList(); ;
                if (arrFind.Count > 0)
                {
                    iFind = arrFind[0];
                }

                if (iFind >= 0)
                {
                    // Merging works this way: an entry with Count 1, Col2 2 and Col3 9 merged with
                    // a row of Col2 4 and Col3 2 becomes Count 2, Col2 6 and Col3 13.
                    this.m_arrData[iFind].Count++;
                    this.m_arrData[iFind].DatData.Col2 += cFileParam.Col2;
                    this.m_arrData[iFind].DatData.Col3 += Math.Pow(cFileParam.Col3, 2);
                    
                }
                else
                {
                    clsDatDataParamEx cDataEx = new clsDatDataParamEx();
                    cDataEx.Count = 1;
                    cDataEx.DatData.Col1 = cFileParam.Col1;
                    cDataEx.DatData.Col2 = cFileParam.Col2;
                    cDataEx.DatData.Col3 = Math.Pow(cFileParam.Col3, 2);
                    this.m_arrData.Add(cDataEx);
                }
            }
            this.SortCol1();
            m_arrFile.Add(cFile.FileName);
        }
        public void SortCol1()
        {
            // List.Sort is not stable, so entries whose scaled Col1 values tie may end up in any
            // order.
            this.m_arrData.Sort(Col1ByID);
        }
        private static int Col1ByID(clsDatDataParamEx a, clsDatDataParamEx b)
        {
            // Col1 is scaled by 10^7 and truncated, so values closer than 1e-7 compare as equal.
            // For example, 0.12345678 and 0.12345679 both become 1234567.
            double dCol1A = Math.Truncate(a.DatData.Col1 * Math.Pow(10, 7));
            double dCol1B = Math.Truncate(b.DatData.Col1 * Math.Pow(10, 7));
            return dCol1A.CompareTo(dCol1B);
        }
    }
}
