using System;

namespace DORLATIX.Utils
{
    /// <summary>
    /// A piece of async work that callers share: while it runs, every caller of Task() gets the
    /// same running task; once it has finished, the next call starts it afresh.
    /// </summary>
    public class AutoResetTask
    {
        readonly Func<System.Threading.Tasks.Task<bool>> work;
        readonly object sync = new object();
        System.Threading.Tasks.Task<bool> running;

        public AutoResetTask(Func<System.Threading.Tasks.Task<bool>> work)
        {
            this.work = work;
        }

        public System.Threading.Tasks.Task<bool> Task()
        {
            lock (sync)
            {
                // Started on the caller's thread, so work that shows dialogs keeps the UI context.
                if (running == null || running.IsCompleted)
                    running = work();
                return running;
            }
        }
    }
}
