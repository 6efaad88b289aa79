namespace Flounder
{
    /// <summary>
    /// tabMain のページ番号 (fmMain.Designer.cs の Controls.Add の順).
    /// </summary>
    public enum emTabMainIndex
    {
        Detector = 0,
        Mask = 1,
        Calibration = 2,
        Averaging = 3,
        AbsW = 4,           //Subtraction_1
        Sub2 = 5,
        Subtract_2 = 5,
        Sub3 = 6,
        Subtract_3 = 6,
        Datk = Averaging,   //暗用の dgvCategory は Averaging タブにある
    }
}
