/*
 * Carries one whole Pv3Message to handlers when ResponseBuilder raises MessageReceived.
 */
using System;

namespace DORLATIX.Devices.PV3
{
    public class PV3MessageEventArgs : EventArgs
    {
        public PV3MessageEventArgs(Pv3Message message)
        {
            Message = message;
        }

        public Pv3Message Message { get; }
    }
}
