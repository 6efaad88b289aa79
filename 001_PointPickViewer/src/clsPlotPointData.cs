/*
 * Groups picked points under one Point value; each point is a clsPlotPointParam holding a clsData
 * sample and a transmittance. Entries are keyed by Id when added. The extreme queries scan an
 * index range and skip entries whose PlotFlg is false.
 */
using System.Collections.Generic;

namespace PointPickViewer
{
    public class clsPlotPointData : clsPlotBase
    {
        public double Point { get; set; }
        /// <summary>
        /// Returns a new array on each call; the entries in it are the stored objects.
        /// </summary>
        public clsPlotPointParam[] arrData { get { return m_arrData.ToArray(); } }
        private List<clsPlotPointParam> m_arrData = new List<clsPlotPointParam>();

        public clsPlotPointData() : base()
        {
        }
        ~clsPlotPointData()
        {
            m_arrData.Clear();
            m_arrData = null;
        }
        /// <summary>
        /// Replaces the list with a copy of the array, so later changes to that array do not reach
        /// it.
        /// </summary>
        public void SetData(clsPlotPointParam[] arrData)
        {
            m_arrData = new List<clsPlotPointParam>(arrData);
        }
        /// <summary>
        /// Replaces the first entry with the same Id in place, or else appends the new entry.
        /// </summary>
        public void AddData(clsPlotPointParam cData)
        {
            int iIndex = -1;

            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (cData.Id.Equals(m_arrData[ii].Id))
                {
                    iIndex = ii;
                    break;
                }
            }
            if (iIndex < 0)
            {
                m_arrData.Add(cData);
            }
            else
            {
                m_arrData.RemoveAt(iIndex);
                m_arrData.Insert(iIndex, cData);
            }
        }

        public void ClearData()
        {
            m_arrData.Clear();
        }

        /// <summary>
        /// Both index bounds are inclusive. iLastIndex is clamped to the last entry, but
        /// iStartIndex is not checked. Values are not filtered, yet NaN fails both comparisons and
        /// so never becomes an extreme. The outputs stay NaN when no entry qualifies.
        /// </summary>
        public void GetMaxMinValue(bool bLog, int iStartIndex, int iLastIndex, ref double retMax, ref double retMin)
        {
            retMax = double.NaN;
            retMin = double.NaN;

            double dMax = double.MinValue;
            double dMin = double.MaxValue;

            if (iLastIndex >= m_arrData.Count)
            {
                iLastIndex = m_arrData.Count - 1;
            }

            for (int ii = iStartIndex; ii <= iLastIndex; ii++)
            {
                if (m_arrData[ii].PlotFlg == false)
                {
                    continue;
                }
                double dCmpValue = 0;

                if (bLog)
                {
                    dCmpValue = m_arrData[ii].Data.LogCol2;
                }
                else
                {
                    dCmpValue = m_arrData[ii].Data.Col2;
                }
                if (dMax < dCmpValue)
                {
                    dMax = dCmpValue;
                }
                if (dMin > dCmpValue)
                {
                    dMin = dCmpValue;
                }
            }

            if (dMax.Equals(double.MinValue) == false)
            {
                retMax = dMax;
            }
            if (dMin.Equals(double.MaxValue) == false)
            {
                retMin = dMin;
            }
        }

        /// <summary>
        /// Here iLastIndex is exclusive, and both bounds work by skipping, so indices outside the
        /// list are never read. With entries 0-4, start 1 and last 3, only entries 1 and 2 are
        /// compared.
        /// </summary>
        public void GetMaxMinTransmittance(int iStartIndex, int iLastIndex, ref double retMax, ref double retMin)
        {
            retMax = double.NaN;
            retMin = double.NaN;

            double dMax = double.MinValue;
            double dMin = double.MaxValue;

            for (int ii = 0; ii < m_arrData.Count; ii++)
            {
                if (ii < iStartIndex || ii >= iLastIndex || m_arrData[ii].PlotFlg == false)
                {
                    continue;
                }
                double dCmpValue = m_arrData[ii].Transmittance;

                if (dMax < dCmpValue)
                {
                    dMax = dCmpValue;
                }
                if (dMin > dCmpValue)
                {
                    dMin = dCmpValue;
                }
            }

            if (dMax.Equals(double.MinValue) == false)
            {
                retMax = dMax;
            }
            if (dMin.Equals(double.MaxValue) == false)
            {
                retMin = dMin;
            }
        }
    }
    /// <summary>
    /// One picked point: a sample plus its transmittance, with base fields such as Id, which
    /// clsPlotPointData.AddData uses for matching.
    /// </summary>
    public class clsPlotPointParam : clsPlotBase
    {
        public clsData Data { get; set; }
        public double Transmittance { get; set; }

        public clsPlotPointParam()
        {
        }
    }
}
