namespace clsImgAggrPrj
{
    /// <summary>
    /// thread diagnostics (clsThreadInfoUtil.GetThreadInfo)
    /// </summary>
    public struct stThreadInfo
    {
        public int ThreadId;            // managed thread id
        public string Name;             // thread name ("" if none)
        public bool IsThreadPoolThread;
        public bool IsBackground;
    }
}
