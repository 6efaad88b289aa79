/*
 * Tab numbers for selection; Subtract_1 and AbsW both equal 4, so value 4 has two names.
 */
namespace Flounder
{
    /// <summary>
    /// 選択タブ (tabMain のページ番号と同じ).
    /// </summary>
    public enum emSelectTab
    {
        Detector = 0,
        Mask = 1,
        Calibration = 2,
        Averaging = 3,
        Subtract_1 = 4,
        AbsW = 4,
        Subtract_2 = 5,
        Subtract_3 = 6,
    }
}
