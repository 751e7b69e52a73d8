using System.Threading;

namespace DORLATIX.Utils
{
    /// <summary>
    /// A flag that threads can change atomically.
    /// </summary>
    public class AtomicBool
    {
        int value;

        public AtomicBool(bool initial)
        {
            value = initial ? 1 : 0;
        }

        /// <summary>
        /// Sets the flag to true; returns true only for the one caller that changed it from false.
        /// </summary>
        public bool TryToggleTrue()
        {
            return Interlocked.CompareExchange(ref value, 1, 0) == 0;
        }

        public void Set(bool newValue)
        {
            Interlocked.Exchange(ref value, newValue ? 1 : 0);
        }

        public static implicit operator bool(AtomicBool flag)
        {
            return Volatile.Read(ref flag.value) == 1;
        }

        /// <summary>
        /// Sets the flag to false; returns true only for the one caller that changed it from true.
        /// </summary>
        public bool TryToggleFalse()
        {
            return Interlocked.CompareExchange(ref value, 0, 1) == 1;
        }
    }
}
