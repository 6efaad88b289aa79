/*
 * Holds aggregate data in one list. AddrangeAggrData appends in order, so indexes follow adding
 * order across calls. ClearAggrData empties the list, and GetAggrCnt and GetAggrData read the
 * count and an item by index.
 */
using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// clsAggregateData のリスト (リングごとに 1 つ).
    /// </summary>
    public class clsResultData
    {
        private List<clsAggregateData> m_arrAggr = new List<clsAggregateData>();

        public void AddrangeAggrData(clsAggregateData[] rings)
        {
            m_arrAggr.AddRange(rings);
        }

        public void ClearAggrData()
        {
            m_arrAggr.Clear();
        }

        public int GetAggrCnt()
        {
            return m_arrAggr.Count;
        }

        public clsAggregateData GetAggrData(int index)
        {
            return m_arrAggr[index];
        }
    }
}
