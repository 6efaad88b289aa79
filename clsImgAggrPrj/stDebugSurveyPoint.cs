/*
 * Records a survey point's pixel position with its d index and number, for debugging.
 */
using System.Drawing;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 探索点のデバッグ記録.
    /// </summary>
    public struct stDebugSurveyPoint
    {
        public int iIdxD;
        public int iNo;
        public Point pos;
    }
}
