// Stands in for the framework's chart (System.Windows.Forms.DataVisualization.Charting), which Mono does not implement.
using System.Collections.ObjectModel;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart's list of named elements: by index or name; an element added without a name gets
    /// the next free one ("Series1", ...). Changes repaint the chart.
    /// </summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart m_cChart;
        private readonly string m_sPrefix;

        internal ChartNamedElementCollection(Chart chart, string sPrefix)
        {
            m_cChart = chart;
            m_sPrefix = sPrefix;
        }

        public T this[string name]
        {
            get {
                T item = FindByName(name);
                if (item == null) {
                    throw new ArgumentException("No element named '" + name + "'.");
                }
                return item;
            }
        }

        internal T FindByName(string name)
        {
            int idx = IndexOf(name);
            return idx < 0 ? null : this[idx];
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++) {
                if (this[i].Name == name) {
                    return i;
                }
            }
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            // A name already in the list is not refused here, whereas the framework's collection
            // throws when an element with an existing name is added.
            if (string.IsNullOrEmpty(item.Name)) {
                int n = 1;
                while (IndexOf(m_sPrefix + n) >= 0) {
                    n++;
                }
                item.Name = m_sPrefix + n;
            }
            item.Chart = m_cChart;
            base.InsertItem(index, item);
            m_cChart.Changed();
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Chart = null;
            item.Chart = m_cChart;
            base.SetItem(index, item);
            m_cChart.Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Chart = null;
            base.RemoveItem(index);
            m_cChart.Changed();
        }

        protected override void ClearItems()
        {
            foreach (T item in this) {
                item.Chart = null;
            }
            base.ClearItems();
            m_cChart.Changed();
        }
    }
}
