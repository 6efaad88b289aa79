/*
 * Gathers facts about the calling thread and the thread pool into plain structs and formats each
 * struct as a single log line. Each Get method is paired with a GetStr formatter that takes the
 * struct it fills.
 */
using System.Threading;

namespace clsImgAggrPrj
{
    /// <summary>
    /// thread / thread pool diagnostics for the logs
    /// </summary>
    public static class clsThreadInfoUtil
    {
        /// <summary>the calling thread</summary>
        public static stThreadInfo GetThreadInfo()
        {
            Thread th = Thread.CurrentThread;
            stThreadInfo stRet = new stThreadInfo();
            stRet.ThreadId = th.ManagedThreadId;
            // Thread.Name is null for an unnamed thread; "" keeps the log text free of blanks.
            stRet.Name = th.Name ?? "";
            stRet.IsThreadPoolThread = th.IsThreadPoolThread;
            stRet.IsBackground = th.IsBackground;
            return stRet;
        }

        public static string GetStrThreadInfo(stThreadInfo info)
        {
            return string.Format("ThreadId: {0}, Name: {1}, ThreadPool: {2}, Background: {3}",
                info.ThreadId, info.Name, info.IsThreadPoolThread, info.IsBackground);
        }

        public static stThreadPoolInfo GetThreadPoolInfo()
        {
            stThreadPoolInfo stRet = new stThreadPoolInfo();
            // The available counts are only a snapshot and can change right after the call.
            ThreadPool.GetAvailableThreads(out stRet.AvailableWorker, out stRet.AvailableIo);
            ThreadPool.GetMinThreads(out stRet.MinWorker, out stRet.MinIo);
            ThreadPool.GetMaxThreads(out stRet.MaxWorker, out stRet.MaxIo);
            return stRet;
        }

        public static string GetStrThreadPoolInfo(stThreadPoolInfo info)
        {
            // Example: 1020 available, 1023 max and 8 min workers give "ThreadPool Worker:
            // 1020/1023 (min 8)".
            return string.Format("ThreadPool Worker: {0}/{1} (min {2}), IO: {3}/{4} (min {5})",
                info.AvailableWorker, info.MaxWorker, info.MinWorker, info.AvailableIo, info.MaxIo, info.MinIo);
        }
    }
}
