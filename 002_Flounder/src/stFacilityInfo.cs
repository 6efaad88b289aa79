namespace Flounder
{
    /// <summary>
    /// Facility entry of fmMain.ARR_FACILITY.
    /// </summary>
    public struct stFacilityInfo
    {
    }
}
