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

        /// <summary>The size of the reports the device takes, report ID included.</summary>
        public virtual int ReportSize => 64;

        /// <summary>Fills in the feature report whose ID is in report[0]; false when the device has none such.</summary>
        public virtual bool GetFeature(byte[] report)
        {
            return false;
        }

        /// <summary>A report from the program to the device.</summary>
        public abstract void Write(byte[] report);

        /// <summary>A report from the device to the program.</summary>
        protected void Send(byte[] report)
        {
            ReportReceived?.Invoke(report);
        }
    }
}
