// Stand-in for System.Management.ManagementObject (WMI), which Mono does not implement.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>();

        /// <summary>The value of a property; null for a property this stand-in does not know.</summary>
        public object GetPropertyValue(string propertyName)
        {
            object value;
            return Properties.TryGetValue(propertyName, out value) ? value : null;
        }
    }
}
