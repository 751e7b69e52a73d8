using System;
using System.Diagnostics;

namespace DORLATIX.Channels
{
    /// <summary>
    /// A clock for sample time stamps: the wall time at start-up advanced by a stopwatch, so stamps
    /// are finer than DateTime.Now and never run backwards.
    /// </summary>
    public static class HighAccuracyTimer
    {
        static readonly DateTime start = DateTime.Now;
        static readonly Stopwatch watch = Stopwatch.StartNew();

        public static DateTime Now => start + watch.Elapsed;
    }
}
