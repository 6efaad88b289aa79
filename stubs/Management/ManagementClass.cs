// Stand-in for System.Management.ManagementClass (WMI), which Mono does not implement.
// Only the class Flounder asks for (Win32_Processor) is answered, from this machine's /proc/cpuinfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string m_sPath;

        public ManagementClass(string path)
        {
            m_sPath = path;
        }

        /// <summary>
        /// One object per physical processor (socket) for Win32_Processor; none for any other class.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> list = new List<ManagementObject>();
            // Any other class gives an empty collection here, whereas WMI returns the instances of
            // that class.
            if (m_sPath != "Win32_Processor") {
                return new ManagementObjectCollection(list);
            }
            // physical id -> (name, logical count, core ids)
            Dictionary<string, string> names = new Dictionary<string, string>();
            Dictionary<string, int> logical = new Dictionary<string, int>();
            Dictionary<string, HashSet<string>> cores = new Dictionary<string, HashSet<string>>();
            string sName = "", sPhys = "0", sCore = null;
            Action flush = () => {
                if (!logical.ContainsKey(sPhys)) { logical[sPhys] = 0; cores[sPhys] = new HashSet<string>(); names[sPhys] = sName; }
                logical[sPhys]++;
                cores[sPhys].Add(sCore ?? logical[sPhys].ToString());
                if (sName.Length > 0) names[sPhys] = sName;
            };
            bool bInProc = false;
            string cpuinfo = File.Exists("/proc/cpuinfo") ? File.ReadAllText("/proc/cpuinfo") : "";
            foreach (string line in (cpuinfo + "\n").Split('\n')) {
                int idx = line.IndexOf(':');
                if (line.Trim().Length == 0) {
                    if (bInProc) flush();
                    bInProc = false; sName = ""; sPhys = "0"; sCore = null;
                    continue;
                }
                if (idx < 0) continue;
                string key = line.Substring(0, idx).Trim(), val = line.Substring(idx + 1).Trim();
                if (key == "processor") bInProc = true;
                else if (key == "model name" || key == "Model" || key == "CPU part" && sName.Length == 0) sName = val;
                else if (key == "physical id") sPhys = val;
                else if (key == "core id") sCore = val;
            }
            if (logical.Count == 0) {
                logical["0"] = Environment.ProcessorCount;
                cores["0"] = new HashSet<string>();
                for (int i = 0; i < Environment.ProcessorCount; i++) cores["0"].Add(i.ToString());
                names["0"] = "";
            }
            foreach (string id in logical.Keys) {
                // Each object carries only these three properties, whereas WMI's Win32_Processor
                // instances carry many more.
                ManagementObject mo = new ManagementObject();
                mo.Properties["Name"] = names[id].Length > 0 ? names[id] : "Unknown processor";
                mo.Properties["NumberOfCores"] = cores[id].Count;
                mo.Properties["NumberOfLogicalProcessors"] = logical[id];
                list.Add(mo);
            }
            return new ManagementObjectCollection(list);
        }
    }
}
