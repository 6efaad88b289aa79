/*
 * Holds an image file path, a scale factor, start and center points, and a width and height, all
 * copied by the typed Clone.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Flounder
{
	public class cScaleInfo : ICloneable
	{
		public String sImgFile = "";
		public double dScale = 0;
		public Point pStart = new Point();
		public Point pCenter = new Point();
		public long lWidth = 0;
		public long lHeight = 0;

		#region ICloneable 成員

		public cScaleInfo Clone()
		{
			cScaleInfo objRet = new cScaleInfo();
			objRet.sImgFile = this.sImgFile;
			objRet.dScale = this.dScale;
			objRet.lHeight = lHeight;
			objRet.lWidth = lWidth;
			// Point is a value type, so the copy shares no point data with the source.
			objRet.pStart = new Point(this.pStart.X , this.pStart.Y );
			objRet.pCenter = new Point(this.pCenter.X , this.pCenter.Y );
			return objRet;
        }

        object ICloneable.Clone()
        {
            return Clone(); 
        }

		#endregion
    }
}
