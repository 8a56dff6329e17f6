using System;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Every MainForm keeps three background workers waiting for good: the pool must not starve.
    // Each test class that starts MainForm calls this from its static constructor.
    internal static void Init()
    {
        ThreadPool.SetMaxThreads(1000, 1000);
        ThreadPool.SetMinThreads(400, 400);
    }
}
