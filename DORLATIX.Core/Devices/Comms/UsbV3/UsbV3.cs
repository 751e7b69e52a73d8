using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.Comms.Listeners;

namespace DORLATIX.Devices.Comms.UsbV3
{
    /// <summary>
    /// The version 3 USB protocol over a HID device: each message is one report. Replies go to
    /// the exchange waiting for them; other messages (e.g. stream data) raise MessageReceived.
    /// </summary>
    public class UsbV3 : ICommunication, IDisposable
    {
        private readonly HidDevice device;
        private readonly List<Listener<UsbV3Message>> waiting = new List<Listener<UsbV3Message>>();

        /// <summary>Opens the HID device at the path; throws IOException when none is there.</summary>
        public UsbV3(string path)
        {
            Path = path;
            device = Hid.Hid.Open(path) ?? throw new IOException("No HID device at " + path);
            device.ReportReceived += OnReport;
        }

        public string Path { get; }

        public event EventHandler<MessageReceivedEventArgs<UsbV3Message>> MessageReceived;

        /// <summary>
        /// Sends the request and returns the first message the key accepts, or null when none came
        /// within timeout milliseconds.
        /// </summary>
        public UsbV3Message Exchange(UsbV3Message request, UsbV3ListenerKey key, int timeout)
        {
            var listener = new Listener<UsbV3Message>(key.Accepts);
            lock (waiting)
                waiting.Add(listener);
            try
            {
                device.Write(request.ToBytes());
                return listener.TryRead(out UsbV3Message reply, timeout) ? reply : null;
            }
            finally
            {
                lock (waiting)
                    waiting.Remove(listener);
            }
        }

        private void OnReport(byte[] report)
        {
            UsbV3Message message = UsbV3Message.FromBytes(report);
            if (message == null)
                return;
            message.Timestamp = DateTime.Now;
            Listener<UsbV3Message>[] listeners;
            lock (waiting)
                listeners = waiting.ToArray();
            if (!listeners.Any(l => l.Offer(message)))
                MessageReceived?.Invoke(this, new MessageReceivedEventArgs<UsbV3Message>(new[] { message }));
        }

        public void Dispose()
        {
            device.ReportReceived -= OnReport;
        }
    }
}
