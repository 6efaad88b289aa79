using System.Drawing;

namespace clsImgAggrPrj
{
    /// debug record of a survey point
    public struct stDebugSurveyPoint
    {
        public int iIdxD;
        public int iNo;
        public Point pos;
    }
}
