/*
 * Carries three long values, a double and a reversal flag that defaults to true, and the typed
 * Clone copies all five into a new instance.
 */
using System;
using System.Windows.Forms;

namespace Flounder
{
	public class cBrightInfo : ICloneable
	{
		public long lMax = 0;
		public long lMin = 0;
		public long lAve = 0;
		public double dBright = 0;
		public bool bReversal = true ;

		#region ICloneable 成員

		public cBrightInfo Clone()
		{
			cBrightInfo objRet = new cBrightInfo ();
			objRet.bReversal = this.bReversal;
			objRet.dBright = this.dBright ;
			objRet.lAve = this.lAve ;
			objRet.lMax = this.lMax ;
			objRet.lMin = this.lMin ;
			return objRet;
        }

        /// <summary>
        /// Callers using ICloneable get that same copy, typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone(); 
        }

        #endregion
    }
}
