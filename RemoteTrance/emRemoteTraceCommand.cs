// PLACEHOLDER (to be written for real by its issue)
using System;

namespace RemoteTrance
{
    public enum emRemoteTraceCommand
    {
        // sent by Flounder (client side, to PointPickViewer)
        Data, StartMonitoring, QuitMonitoring, DIRECT_EXIT,
        // received by Flounder (server side)
        Flounder_LaunchForm, Flounder_CloseForm, Flounder_FilterSum, Flounder_AverageClick,
        Launcher_ExecuteFlounder, Launcher_CloseFlounder, Launcher_GetHostInfo,
        // used only by PointPickViewer (fmMain.7.cs/fmMain.8.cs)
        UNKNOWN, Show, Exit, CommandInputData, CommandOutputData, CommandMonitorStart, CommandMonitorEnd,
        CommandDrawEndOK, ClearFile, EventTrance, MonitorStart, Open, Plot, ReProcess, SetOutput,
    }
}
