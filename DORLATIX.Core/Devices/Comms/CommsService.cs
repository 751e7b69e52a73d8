/*
 * Keeps a process-wide list of installed communications and two subscriber lists, one for installs
 * and one for uninstalls, each entry pairing a type with a handler. Matching uses
 * IsInstanceOfType, so a subscription to a base class or interface hears of every communication
 * deriving from it. One lock object, the installed list, guards all three lists. Subscribers hear
 * only of later changes; GetCommunications returns what is already installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.Comms
{
    /// <summary>
    /// Keeps the installed communications (e.g. CAN ports) and tells subscribers, by
    /// communication type, when one is installed or uninstalled.
    /// </summary>
    public static class CommsService
    {
        private static readonly List<ICommunication> installed = new List<ICommunication>();
        private static readonly List<Tuple<Type, EventHandler<CommunicationEventArgs>>> onInstalled = new List<Tuple<Type, EventHandler<CommunicationEventArgs>>>();
        private static readonly List<Tuple<Type, EventHandler<CommunicationEventArgs>>> onUninstalled = new List<Tuple<Type, EventHandler<CommunicationEventArgs>>>();

        public static ICommunication[] GetCommunications(Type type)
        {
            lock (installed)
                return installed.Where(type.IsInstanceOfType).ToArray();
        }

        public static void SubscribeForCommInstalled(Type type, EventHandler<CommunicationEventArgs> handler)
        {
            lock (installed)
                onInstalled.Add(Tuple.Create(type, handler));
        }

        public static void SubscribeForCommUninstalled(Type type, EventHandler<CommunicationEventArgs> handler)
        {
            lock (installed)
                onUninstalled.Add(Tuple.Create(type, handler));
        }

        public static void Install(ICommunication communication)
        {
            lock (installed)
                installed.Add(communication);
            // Duplicates are not checked, so installing the same object twice lists and announces
            // it twice.
            Notify(onInstalled, communication);
        }

        public static void Uninstall(ICommunication communication)
        {
            lock (installed)
            {
                // Removes one occurrence; a communication not in the list raises no uninstall
                // notification.
                if (!installed.Remove(communication))
                    return;
            }
            Notify(onUninstalled, communication);
        }

        private static void Notify(List<Tuple<Type, EventHandler<CommunicationEventArgs>>> subscribers, ICommunication communication)
        {
            EventHandler<CommunicationEventArgs>[] handlers;
            // Handlers are copied under the lock and invoked after it is released, so a handler
            // can subscribe, install or uninstall without altering a list while it is being
            // enumerated.
            lock (installed)
                handlers = subscribers.Where(s => s.Item1.IsInstanceOfType(communication)).Select(s => s.Item2).ToArray();
            foreach (var handler in handlers)
                handler(null, new CommunicationEventArgs(communication));
        }
    }
}
