namespace clsImgAggrPrj
{
    /// radial profiles sampled for one d (calibration)
    public class clsSurveyCalData
    {
        public bool bEnabled;
        public double d;
        public stImageInfo[] stArrData;
    }
}
