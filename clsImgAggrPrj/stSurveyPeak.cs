namespace clsImgAggrPrj
{
    /// peak found in a radial profile
    public struct stSurveyPeak
    {
        public stImageInfo stPeak;
    }
}
