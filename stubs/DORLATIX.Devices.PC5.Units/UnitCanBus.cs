// Stands in for a CAN bus with PC5-family units on it, seen from the PC through a CAN adapter port (path ending in PORT0).
using System.Collections.Generic;
using System.Threading;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Comms.Can;

namespace DORLATIX.Devices.PC5.Units
{
    /// <summary>
    /// The bus and the PC's adapter port on it. Install it (CommsService.Install) to plug the
    /// adapter in. Each attached unit announces itself every HeartbeatInterval ms (command 0 in its
    /// CAN ID's slot), answers the requests addressed to it, and sees every frame (to pass to USB).
    /// </summary>
    public class UnitCanBus : Can
    {
        public const int HeartbeatInterval = 100;

        private readonly List<PC5Unit> units = new List<PC5Unit>();
        private readonly Timer heartbeat;

        public UnitCanBus(string path)
            : base(path, 0)
        {
            heartbeat = new Timer(_ => Beat(), null, HeartbeatInterval, HeartbeatInterval);
        }

        public void Attach(PC5Unit unit)
        {
            lock (units)
                units.Add(unit);
            unit.Bus = this;
        }

        public void Detach(PC5Unit unit)
        {
            lock (units)
                units.Remove(unit);
            unit.Bus = null;
        }

        private void Beat()
        {
            foreach (PC5Unit unit in Units())
                Put(unit.Heartbeat(), unit);
        }

        private PC5Unit[] Units()
        {
            lock (units)
                return units.ToArray();
        }

        /// <summary>The PC sends a frame through the adapter.</summary>
        protected override void Transmit(Frame frame)
        {
            Put(frame, null);
        }

        /// <summary>A frame on the bus reaches the adapter (unless it sent it) and every other unit; the one it is addressed to answers.</summary>
        internal void Put(Frame frame, PC5Unit sender)
        {
            if (sender != null)
                Receive(Copy(frame));
            foreach (PC5Unit unit in Units())
            {
                if (unit == sender)
                    continue;
                unit.OnBusFrame(frame);
                if (unit.AddressedToMe(frame))
                {
                    foreach (Frame reply in unit.HandleCan(frame))
                        Put(reply, unit);
                }
            }
        }

        private static Frame Copy(Frame frame)
        {
            var copy = new Frame(frame.IdentifierSize) { ID = frame.ID, DLC = frame.DLC };
            frame.Data.CopyTo(copy.Data, 0);
            return copy;
        }
    }
}
