using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// static thread/threadpool diagnostics for logs
    public static class clsThreadInfoUtil
    {
        public static string GetStrThreadInfo(stThreadInfo info) => throw null; // format thread info for the log
        public static string GetStrThreadPoolInfo(stThreadPoolInfo info) => throw null; // format thread pool info for the log
        public static stThreadInfo GetThreadInfo() => throw null; // current managed thread id/name etc.
        public static stThreadPoolInfo GetThreadPoolInfo() => throw null; // ThreadPool.GetAvailableThreads/GetMaxThreads snapshot
    }
}
