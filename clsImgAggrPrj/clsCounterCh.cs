using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// counter channels of one image file or of a category average, in the order of the facility's
    /// counter columns
    /// </summary>
    public class clsCounterCh
    {
        public int ChCount = 0;     // number of channels

        private List<stChCount> m_lstCh = new List<stChCount>();

        /// <summary>copy of source (empty when source is null)</summary>
        public clsCounterCh(clsCounterCh source)
        {
            if (source != null)
            {
                SetChAll(source.m_lstCh.ToArray());
            }
        }

        /// <summary>channel by index; a default channel (value 0) when there is none</summary>
        public stChCount GetCh(int index)
        {
            if (index < 0 || index >= m_lstCh.Count) return new stChCount();
            return m_lstCh[index];
        }

        /// <summary>channel by column name; a default channel (value 0) when there is none</summary>
        public stChCount GetCh(string colName)
        {
            int iIdx = IndexOf(colName);
            return iIdx < 0 ? new stChCount() : m_lstCh[iIdx];
        }

        public stChCount[] GetChAll()
        {
            return m_lstCh.ToArray();
        }

        /// <summary>add a channel, or replace the value of the channel with that name</summary>
        public void SetCh(string name, double value)
        {
            stChCount stCh = new stChCount(name, value);
            int iIdx = IndexOf(name);
            if (iIdx < 0)
            {
                m_lstCh.Add(stCh);
            }
            else
            {
                m_lstCh[iIdx] = stCh;
            }
            ChCount = m_lstCh.Count;
        }

        internal void SetChAll(stChCount[] channels)
        {
            m_lstCh = new List<stChCount>(channels ?? new stChCount[0]);
            ChCount = m_lstCh.Count;
        }

        private int IndexOf(string colName)
        {
            return m_lstCh.FindIndex(c => c.sColName == colName);
        }
    }
}
