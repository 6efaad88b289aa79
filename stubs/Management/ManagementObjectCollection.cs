// Stand-in for System.Management.ManagementObjectCollection (WMI), which Mono does not implement.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// Implements only IEnumerable, over the list it is handed; the System.Management class also
    /// implements ICollection and IDisposable, and its GetEnumerator returns a
    /// ManagementObjectEnumerator, not a plain list enumerator.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_list;

        internal ManagementObjectCollection(List<ManagementObject> list)
        {
            m_list = list;
        }

        public int Count { get { return m_list.Count; } }

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }
}
