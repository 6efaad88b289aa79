namespace RemoteTrance
{
    /// <summary>
    /// 受信スレッドから UI スレッドへ処理を渡す (Invoke 用)
    /// </summary>
    public delegate void RemoteTraceDelegate();
}
