using System;
using System.Collections.Generic;

namespace DORLATIX.Devices.Discovery
{
    /// <summary>
    /// Passes what discoverers find (by discoverer name, e.g. "HID") to the subscribers of that
    /// name, on the thread that posts it.
    /// </summary>
    public static class DiscoveryService
    {
        private static readonly Dictionary<string, EventHandler<DiscoveryResultsEventArgs>> subscribers = new Dictionary<string, EventHandler<DiscoveryResultsEventArgs>>();

        public static void SubscribeForResults(string discoverer, EventHandler<DiscoveryResultsEventArgs> handler)
        {
            lock (subscribers)
            {
                subscribers.TryGetValue(discoverer, out EventHandler<DiscoveryResultsEventArgs> existing);
                subscribers[discoverer] = existing + handler;
            }
        }

        public static void PostResults(string discoverer, object sender, object data)
        {
            EventHandler<DiscoveryResultsEventArgs> handlers;
            lock (subscribers)
                subscribers.TryGetValue(discoverer, out handlers);
            handlers?.Invoke(sender, new DiscoveryResultsEventArgs(data));
        }
    }
}
