using System;
using System.Collections.Concurrent;

namespace DORLATIX.Devices.Comms.Listeners
{
    /// <summary>
    /// Collects the items (e.g. CAN frames) a communication receives that its key accepts, to be
    /// read in the order they came.
    /// </summary>
    public class Listener<T>
    {
        private readonly Func<T, bool> accepts;
        private readonly BlockingCollection<T> items = new BlockingCollection<T>();

        public Listener(Func<T, bool> accepts)
        {
            this.accepts = accepts;
        }

        /// <summary>Keeps the item if the listener's key accepts it.</summary>
        public bool Offer(T item)
        {
            if (!accepts(item))
                return false;
            items.Add(item);
            return true;
        }

        /// <summary>Takes the oldest item, waiting at most timeout milliseconds for one.</summary>
        public bool TryRead(out T item, int timeout)
        {
            return items.TryTake(out item, timeout);
        }
    }
}
