// Stands in for the HID interface of the Power Vision CX (the PVCX bootloader's link): it passes reports to and from its PV12Unit.
using DORLATIX.Devices.Comms.Hid;

namespace DZX.Devices.USB.Units
{
    /// <summary>
    /// The HID interface a PV12Unit shows while plugged in (made anew each time it starts a program).
    /// </summary>
    public class PV12HidInterface : HidDevice
    {
        private readonly PV12Unit unit;

        internal PV12HidInterface(PV12Unit unit, HidInfo info)
            : base(info)
        {
            this.unit = unit;
        }

        public override bool GetFeature(byte[] report)
        {
            return unit.GetFeature(report);
        }

        public override void Write(byte[] report)
        {
            unit.HidReceive(this, report);
        }

        internal void Reply(byte[] report)
        {
            Send(report);
        }
    }
}
