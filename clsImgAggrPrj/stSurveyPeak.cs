/*
 * Wraps the profile sample chosen as a peak; getPeakToGnuplot fills one for each d.
 */
namespace clsImgAggrPrj
{
    /// <summary>
    /// 動径プロファイルで見つけたピーク.
    /// </summary>
    public struct stSurveyPeak
    {
        public stImageInfo stPeak;
    }
}
