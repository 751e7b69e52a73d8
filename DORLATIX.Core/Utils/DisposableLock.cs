using System;
using System.Threading;

namespace DORLATIX.Utils
{
    /// <summary>
    /// Takes a monitor lock for a using block, waiting at most the given time. When the wait runs
    /// out the block runs without the lock (Taken is false) rather than blocking the caller.
    /// </summary>
    public sealed class DisposableLock : IDisposable
    {
        private readonly object lockObject;

        public DisposableLock(object lockObject, int timeoutMillis)
        {
            this.lockObject = lockObject;
            Taken = Monitor.TryEnter(lockObject, timeoutMillis);
        }

        /// <summary>Whether the lock was obtained.</summary>
        public bool Taken { get; private set; }

        public void Dispose()
        {
            if (Taken)
            {
                Taken = false;
                Monitor.Exit(lockObject);
            }
        }
    }
}
