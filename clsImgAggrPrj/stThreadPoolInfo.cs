/*
 * Thread pool snapshot: available, minimum and maximum counts of worker and I/O threads, filled by
 * clsThreadInfoUtil.GetThreadPoolInfo.
 */
namespace clsImgAggrPrj
{
    /// <summary>
    /// thread pool snapshot (clsThreadInfoUtil.GetThreadPoolInfo)
    /// </summary>
    public struct stThreadPoolInfo
    {
        public int AvailableWorker;
        public int AvailableIo;
        public int MinWorker;
        public int MinIo;
        public int MaxWorker;
        public int MaxIo;
    }
}
