/*
 * Event data naming the communication an event concerns, fixed when constructed and read-only
 * afterwards.
 */
using System;

namespace DORLATIX.Devices.Comms
{
    public class CommunicationEventArgs : EventArgs
    {
        public CommunicationEventArgs(ICommunication communication)
        {
            Communication = communication;
        }

        public ICommunication Communication { get; }
    }
}
