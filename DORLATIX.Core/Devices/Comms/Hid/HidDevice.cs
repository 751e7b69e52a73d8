using System;

namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>
    /// The device end of a HID link: the program writes reports to it (Write) and it sends reports
    /// back (Send), which reach ReportReceived. The USB HID hardware and its OS driver are outside
    /// the program; whatever stands for them derives from this and is attached with Hid.Attach.
    /// </summary>
    public abstract class HidDevice
    {
        protected HidDevice(HidInfo info)
        {
            Info = info;
        }

        public HidInfo Info { get; }

        public event Action<byte[]> ReportReceived;

        /// <summary>A report from the program to the device.</summary>
        public abstract void Write(byte[] report);

        /// <summary>A report from the device to the program.</summary>
        protected void Send(byte[] report)
        {
            ReportReceived?.Invoke(report);
        }
    }
}
