namespace clsImgAggrPrj
{
    /// which calibration parameters to refine
    public struct stRefineCalibrationFlg
    {
        public bool bCenter;
        public bool bDistance;
        public bool bTilts;
        public bool bWaveLength;
    }
}
