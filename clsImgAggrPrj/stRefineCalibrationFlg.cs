/*
 * Flags choosing which calibration parameters to refine: centre, distance, tilts and wavelength,
 * each set independently.
 */
namespace clsImgAggrPrj
{
    /// <summary>
    /// リファインするキャリブレーションパラメータの指定.
    /// </summary>
    public struct stRefineCalibrationFlg
    {
        public bool bCenter;
        public bool bDistance;
        public bool bTilts;
        public bool bWaveLength;
    }
}
