// PLACEHOLDER (to be written for real by its issue)
using System;

namespace RemoteTrance
{
    public delegate void RemoteTraceDelegate();   // PPV only (fmMain.7.cs:625-753: Invoke(new RemoteTraceDelegate(method)))
}
