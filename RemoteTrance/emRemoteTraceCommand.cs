/*
 * Command codes carried as an int between processes, grouped by the program that receives them.
 * Several names are aliases sharing the value of another member. UNKNOWN (-1) is the value the
 * server's GetCommandToString returns for a name that is not defined.
 */
namespace RemoteTrance
{
    /// <summary>
    /// リモートコマンド (int でプロセス間を渡るため、送信側と受信側で同じ値)
    /// </summary>
    public enum emRemoteTraceCommand
    {
        UNKNOWN = -1,

        // PointPickViewer が受けるコマンド
        Show = 0,
        Exit = 1,
        CommandInputData = 2,
        CommandOutputData = 3,
        CommandMonitorStart = 4,
        CommandMonitorEnd = 5,
        CommandDrawEndOK = 6,

        // Flounder が PointPickViewer へ送る名前 (上と同じ値)
        DIRECT_EXIT = Exit,
        Data = CommandInputData,
        StartMonitoring = CommandMonitorStart,
        QuitMonitoring = CommandMonitorEnd,

        // PointPickViewer のデバッグメニュー
        ClearFile = 7,
        EventTrance = 8,
        MonitorStart = 9,
        Open = 10,
        Plot = 11,
        ReProcess = 12,
        SetOutput = 13,

        // Flounder が受けるコマンド
        Flounder_LaunchForm = 20,
        Flounder_CloseForm = 21,
        Flounder_FilterSum = 22,
        Flounder_AverageClick = 23,

        // Launcher
        Launcher_ExecuteFlounder = 30,
        Launcher_CloseFlounder = 31,
        Launcher_GetHostInfo = 32,
    }
}
