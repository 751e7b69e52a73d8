using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Devices.Comms.Listeners;

namespace DORLATIX.Devices.Comms.Can
{
    /// <summary>
    /// A CAN port. The adapter behind it sends the frames (Transmit) and hands in the frames it
    /// receives (Receive), which go to every listener whose key accepts them. A lower priority
    /// number marks a better path to the bus.
    /// </summary>
    public abstract class Can : ICommunication
    {
        private readonly List<Listener<Frame>> listeners = new List<Listener<Frame>>();

        public int priority;

        protected Can(string path, int priority)
        {
            Path = path;
            this.priority = priority;
        }

        public string Path { get; }

        protected abstract void Transmit(Frame frame);

        /// <summary>Hands a received frame to the listeners.</summary>
        protected void Receive(Frame frame)
        {
            if (frame.Timestamp == default(DateTime))
                frame.Timestamp = DateTime.Now;
            Listener<Frame>[] current;
            lock (listeners)
                current = listeners.ToArray();
            foreach (var listener in current)
                listener.Offer(frame);
        }

        public Listener<Frame> AddListener(CanListenerKey key)
        {
            var listener = new Listener<Frame>(key.Accepts);
            lock (listeners)
                listeners.Add(listener);
            return listener;
        }

        public void RemoveListener(Listener<Frame> listener)
        {
            lock (listeners)
                listeners.Remove(listener);
        }

        /// <summary>Sends the request and returns the first reply the key accepts, or null after timeout ms.</summary>
        public Frame Exchange(Frame request, CanListenerKey key, int timeout)
        {
            return Exchange(new[] { request }, new[] { key }, timeout, 1)?[0];
        }

        public Frame[] Exchange(Frame request, CanListenerKey key, int timeout, int count)
        {
            return Exchange(new[] { request }, new[] { key }, timeout, count);
        }

        public Frame[] Exchange(Frame[] requests, CanListenerKey key, int timeout, int count)
        {
            return Exchange(requests, new[] { key }, timeout, count);
        }

        /// <summary>
        /// Sends the requests in order and collects the replies any of the keys accepts, until
        /// count replies came (count -1: one per request) or none came for timeout ms. Returns the
        /// replies in the order they came, or null if none came.
        /// </summary>
        public Frame[] Exchange(Frame[] requests, CanListenerKey[] keys, int timeout, int count)
        {
            if (count < 0)
                count = requests.Length;
            var listener = new Listener<Frame>(f => keys.Any(k => k.Accepts(f)));
            lock (listeners)
                listeners.Add(listener);
            try
            {
                foreach (var request in requests)
                    Transmit(request);
                var replies = new List<Frame>();
                while (replies.Count < count && listener.TryRead(out Frame reply, timeout))
                    replies.Add(reply);
                return replies.Count > 0 ? replies.ToArray() : null;
            }
            finally
            {
                RemoveListener(listener);
            }
        }
    }
}
