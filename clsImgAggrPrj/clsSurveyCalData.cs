namespace clsImgAggrPrj
{
    /// <summary>
    /// 1 つの d について採取した動径プロファイル (キャリブレーション用).
    /// </summary>
    public class clsSurveyCalData
    {
        public bool bEnabled;
        public double d;
        public stImageInfo[] stArrData;
    }
}
