/*
 * Stores a ring's center, radius, inner and outer widths, two axis values and an optional point
 * array. Clone returns a copy whose array is separate from the source's array.
 */
using System;
using System.Drawing;

namespace Flounder
{
	public class cRangeRingInfo : ICloneable
	{

		public double dCenterX = 0;
		public double dCenterY = 0;
		public double dRadius = 0;
		public double dInWidth = 0;
		public double dOutWidth = 0;
		public double dHorizontal = 0;
		public double dVertical = 0;
		public Point[] posArrCircle = null;

		#region ICloneable 成員

		public cRangeRingInfo Clone()
		{
			cRangeRingInfo objRet = new cRangeRingInfo ();
			objRet.dCenterX = this.dCenterX;
			objRet.dCenterY = this.dCenterY;
			objRet.dRadius = this.dRadius;
			objRet.dInWidth = this.dInWidth ;
			objRet.dOutWidth = this.dOutWidth ;
			objRet.dHorizontal = this.dHorizontal ;
			objRet.dVertical = this.dVertical  ;
			// The copy gets its own array, so editing its points leaves the source unchanged. A
			// null or empty source array leaves the copy's array null.
			if(this.posArrCircle!=null)
			{
				if(this.posArrCircle.Length>0)
				{
					objRet.posArrCircle = new Point[this.posArrCircle.Length]; 
					Array.Copy(this.posArrCircle ,objRet.posArrCircle ,this.posArrCircle.Length);
				}
			}

			return objRet;
        }

        object ICloneable.Clone()
        {
            return Clone(); 
        }

		#endregion

		/// <summary>
		/// The finalizer only clears the array reference.
		/// </summary>
		~cRangeRingInfo() 
		{
			if(this.posArrCircle!=null)
			{
				this.posArrCircle = null;
			}
		}
	}
}
