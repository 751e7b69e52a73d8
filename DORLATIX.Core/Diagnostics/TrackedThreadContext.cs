using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DORLATIX.Diagnostics
{
    /// <summary>
    /// Marks the current thread as tracked for as long as the context lives, so diagnostics
    /// (e.g. a trace dump) can name it.
    /// </summary>
    public sealed class TrackedThreadContext : IDisposable
    {
        static readonly ConcurrentDictionary<int, Thread> threads = new ConcurrentDictionary<int, Thread>();

        readonly int id;

        public TrackedThreadContext()
        {
            id = Thread.CurrentThread.ManagedThreadId;
            threads[id] = Thread.CurrentThread;
        }

        public void Dispose()
        {
            threads.TryRemove(id, out _);
        }

        public static bool TryGetThread(int managedThreadId, out Thread thread)
        {
            return threads.TryGetValue(managedThreadId, out thread);
        }
    }
}
