using System;
using System.Collections.Generic;

namespace Flounder
{
    /// <summary>
    /// Data Average File Manage Class
    /// </summary>
    public class clsDatAverageConditionInfo
    {
        #region Properties

        /// <summary>
        /// Output Directory
        /// </summary>
        public String OutputDir { get; set; }

        /// <summary>
        /// Input Directory
        /// </summary>
        public String InputDir { get; set; }

        /// <summary>
        /// Dat Average Item Data
        /// </summary>
        public clsDatAverageItem[] DatAveData
        {
            get
            {
                // Returns an empty array until SetData has run once, since the list is
                // created only there. Returns a copy, so changes to the array do not reach the
                // stored items.
                return m_arrDatAve == null ? new clsDatAverageItem[0] : m_arrDatAve.ToArray();
            }
        }

        #endregion

        #region Fields

        private List<clsDatAverageItem> m_arrDatAve = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public clsDatAverageConditionInfo()
        {
            OutputDir = "";
            InputDir = "";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set Data
        /// </summary>
        /// <param name="sDatAveFile">Dat Average File</param>
        /// <param name="arrFile">File</param>
        public void SetData(String sDatAveFile, string[] arrFile)
        {
            // The list is created lazily here, so SearchData and DeleteData must handle a null
            // list before the first call.
            if (m_arrDatAve == null) { m_arrDatAve = new List<clsDatAverageItem>(); }

            int iIndex = SearchData(sDatAveFile);
            clsDatAverageItem oDatAveItem = null;

            // Add New Item
            if (iIndex <  0)
            {
                // The Id is the list count at insert time. After a DeleteData, a later item can
                // get the same Id as one still in the list, e.g. delete index 0 of two, then add:
                // the new Id is 1 again.
                oDatAveItem = new clsDatAverageItem(m_arrDatAve.Count, sDatAveFile, arrFile);
                m_arrDatAve.Add(oDatAveItem);
            }
            else
            {
                oDatAveItem = m_arrDatAve[iIndex];
                // Matching is by exact, case-sensitive file name, so re-assigning FileName changes
                // nothing. Only the file list is replaced.
                oDatAveItem.FileName = sDatAveFile;
                oDatAveItem.SetFile(arrFile);

                // The item is already updated in place. Removing and inserting at the same index
                // keeps its position and order.
                m_arrDatAve.RemoveAt(iIndex);
                m_arrDatAve.Insert(iIndex, oDatAveItem);
            }
        }

        /// <summary>
        /// Delete Data
        /// </summary>
        /// <param name="sDatAveFile">Dat Average File</param>
        public void DeleteData(String sDatAveFile)
        {
            int iIndex = SearchData(sDatAveFile);
            if (iIndex >= 0)
            {
                m_arrDatAve.RemoveAt(iIndex);
            }
        }

        /// <summary>
        /// Search Data
        /// </summary>
        /// <param name="sDatAveFile">Dat Average File</param>
        /// <returns>&gt;= 0 : Index / &lt; 0 : None</returns>
        public int SearchData(String sDatAveFile)
        {
            int iRetVal = -1;

            if (m_arrDatAve != null)
            {
                for (int i = 0; i < m_arrDatAve.Count; i++)
                {
                    // Throws NullReferenceException when sDatAveFile is null and the list is not
                    // empty. The first match wins, and SetData keeps names unique.
                    if (sDatAveFile.Equals(m_arrDatAve[i].FileName))
                    {
                        iRetVal = i;
                        break;
                    }
                }
            }

            return iRetVal;
        }

        #endregion
    }

    /// <summary>
    /// Data Average File Manage Class Item
    /// </summary>
    public class clsDatAverageItem
    {
        #region Properties

        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }

        /// <summary>
        /// Dat Average File Name
        /// </summary>
        public String FileName
        {
            get { return m_sFileName; }
            set { m_sFileName = value; }
        }

        /// <summary>
        /// Average File Array
        /// </summary>
        public string[] AveFile
        {
            // Returns a copy, so callers cannot change the stored file list through it.
            get { return m_arrAveFile.ToArray(); }
        }

        #endregion

        #region Fields

        private int m_iId = 0;
        private String m_sFileName = "";
        private List<string> m_arrAveFile = new List<string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public clsDatAverageItem()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iId">ID</param>
        /// <param name="sName">Dat Average File Name</param>
        /// <param name="arrAveFile">Average File Array</param>
        public clsDatAverageItem(int iId, String sName, string[] arrAveFile)
        {
            m_iId = iId;
            m_sFileName = sName;
            // Copies the caller's array, so later changes to arrAveFile are not seen. A null array
            // throws.
            m_arrAveFile = new List<string>(arrAveFile);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~clsDatAverageItem()
        {
            m_arrAveFile.Clear(); m_arrAveFile = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set File
        /// </summary>
        /// <param name="arrFile">File</param>
        public void SetFile(string[] arrFile)
        {
            // Replaces rather than appends. A null array throws after Clear, which leaves the item
            // with no files.
            m_arrAveFile.Clear();
            m_arrAveFile.AddRange(arrFile);
        }

        #endregion
    }
}
