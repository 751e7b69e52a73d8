using System;

namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>
    /// One HID report, report ID in its first byte.
    /// </summary>
    public class HidReport
    {
        public byte[] Data { get; set; }
    }

    /// <summary>The reports a HID device sent, in the order they came.</summary>
    public class HidReportEventArgs : EventArgs
    {
        public HidReportEventArgs(HidReport[] reports)
        {
            Reports = reports;
        }

        public HidReport[] Reports { get; }
    }
}
