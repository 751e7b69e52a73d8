using System;
using System.IO;

namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>
    /// An open link to the HID device at a path: reports written through Writer go to the device,
    /// the reports it sends come through Reader. Connect opens the link, Dispose closes it.
    /// </summary>
    public class HidPort : IDisposable
    {
        private HidDevice device;

        public HidPort(string path)
        {
            Path = path;
            Reader = new ReportReader();
            Writer = new ReportWriter(this);
        }

        public string Path { get; }

        public ReportReader Reader { get; }

        public ReportWriter Writer { get; }

        public void Connect()
        {
            device = Hid.Open(Path) ?? throw new IOException("No HID device at " + Path);
            device.ReportReceived += Received;
        }

        private void Received(byte[] report)
        {
            Reader.Raise(this, new HidReportEventArgs(new[] { new HidReport { Data = report } }));
        }

        public void Dispose()
        {
            HidDevice open = device;
            device = null;
            if (open != null)
                open.ReportReceived -= Received;
        }

        /// <summary>Raises the reports the device sends.</summary>
        public class ReportReader
        {
            public event EventHandler<HidReportEventArgs> ReportReceived;

            internal void Raise(HidPort port, HidReportEventArgs e)
            {
                ReportReceived?.Invoke(port, e);
            }
        }

        /// <summary>Writes reports to the device; a write on a closed port throws.</summary>
        public class ReportWriter
        {
            private readonly HidPort port;

            internal ReportWriter(HidPort port)
            {
                this.port = port;
            }

            public int ReportSize => port.device?.ReportSize ?? 64;

            public void Write(HidReport report)
            {
                port.device.Write(report.Data);
            }
        }
    }
}
