/*
 * Queries WMI's Win32_Processor class for each processor instance's core count, logical processor
 * count and name, and keeps them in a private array. The constructor fills that array at once, so
 * the count, sum and per-index getters can read it straight away. Clone gives an independent copy
 * of the same snapshot.
 */
using System;
using System.Management;


namespace Flounder
{
    public class clsSystemInfoFunc:ICloneable
    {
        public int CpuNum
        {
            get
            {
                int iNum = 0;
                // Reports 0 when no snapshot exists instead of reading Length on null.
                if (this._sysInfo != null)
                {
                    iNum = this._sysInfo.Length;
                }
                return iNum;
            }
        }
        public int TotalLogicalProcessor
        {
            get
            {
                int iNum = 0;
                // Adds up each entry's logical processors; two entries of 8 give 16.
                for (int i = 0; i < this._sysInfo.Length; i++)
                {
                    iNum += (int)this._sysInfo[i].uiLogicalProcessorNum;
                }
                return iNum;
            }
        }
        public clsSystemInfoFunc Clone()
        {
            clsSystemInfoFunc op = new clsSystemInfoFunc();
            // A fresh array is allocated so the copy shares no storage with this instance, and the
            // struct elements are copied by value.
            op._sysInfo = new stSystemInfo[this._sysInfo.Length];
            Array.Copy(this._sysInfo, op._sysInfo, this._sysInfo.Length);
            return op;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        private stSystemInfo[] _sysInfo = null;

        #region 初始化_析构函数
        public clsSystemInfoFunc()
        {
            this.GetProcessorInfo();
        }
        ~clsSystemInfoFunc()
        {
            _sysInfo = null;
        }

        #endregion
        #region 取本机信息
        public void GetProcessorInfo()
        {
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            int iLpNum = 0;//逻辑核心数
            int iCoreNum = 0;//核心数
            string sCPUName = "";
            // The array is sized from the collection count and filled in enumeration order, so
            // index i matches the i-th instance returned; calling this again replaces the previous
            // snapshot.
            this._sysInfo = new stSystemInfo[moc.Count];

            int iCount = 0;
            foreach (ManagementObject mo in moc)
            {
                iCoreNum = Convert.ToInt32(mo.GetPropertyValue("NumberOfCores"));
                iLpNum = Convert.ToInt32(mo.GetPropertyValue("NumberOfLogicalProcessors"));
                sCPUName = mo.GetPropertyValue("Name").ToString();
                this._sysInfo[iCount] = new stSystemInfo((uint)iCoreNum, (uint)iLpNum, sCPUName);
                iCount++;
            }
        }
        #endregion
        #region get & set
        public stSystemInfo GetSystemInfo(int iIndex)
        {
            // iIndex must lie in 0 to CpuNum - 1.
            return this._sysInfo[iIndex];
        }

        #endregion
    }
    public struct stSystemInfo
    {
        public uint uiCoreNum;
        public uint uiLogicalProcessorNum;
        public string sName;

        public stSystemInfo(uint uiEntCoreNum, uint uiEntLpNum, string sEntName)
        {
            this.uiCoreNum = uiEntCoreNum;
            this.uiLogicalProcessorNum = uiEntLpNum;
            this.sName = sEntName;
        }
    }
}
