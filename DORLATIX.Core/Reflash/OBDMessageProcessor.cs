using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers an ECU gives into the values of its definition's monitors. A message
    /// holds, from offset on, the answer's service (the request's + 0x40), the identifier asked for
    /// (one byte for 0x41, current data; two bytes, big-endian, for 0x62, data by identifier), then
    /// the data. Other services (e.g. 0x7F, a refusal) carry no values.
    /// </summary>
    public abstract class OBDMessageProcessor
    {
        private readonly Dictionary<ChannelMonitor, double> latest = new Dictionary<ChannelMonitor, double>();

        protected OBDMessageProcessor(ECUDefinition definition, byte fileIndex)
        {
            Definition = definition;
            FileIndex = fileIndex;
        }

        public ECUDefinition Definition { get; }

        /// <summary>The file index of the channels the values are for (255 = live).</summary>
        public byte FileIndex { get; }

        /// <summary>Where the OBD answer starts in a Power Vision passthrough packet: after its command byte, CAN ID and length.</summary>
        public int OBDOffset => 9;

        public ChannelMonitor[] Monitors { get; set; } = new ChannelMonitor[0];

        public ChannelMonitor[] CompositeMonitors { get; set; } = new ChannelMonitor[0];

        public event MonitorValueProcessedHandler ValueProcessed;

        public void ProcessMessage(byte[] message, int offset, DateTime timestamp)
        {
            if (message.Length <= offset)
                return;
            int idSize = message[offset] == 0x41 ? 1 : message[offset] == 0x62 ? 2 : 0;
            int data = offset + 1 + idSize;
            if (idSize == 0 || data > message.Length)
                return;
            uint id = (uint)Read(message, offset + 1, idSize);
            foreach (ChannelMonitor monitor in Monitors.Where(m => m.IndexAddr == id))
            {
                int width = (int)monitor.Datatype.Width;
                if (data + width <= message.Length)
                    Post(monitor, Read(message, data, width) * monitor.Datatype.Factor + monitor.Datatype.Addend, timestamp);
            }
        }

        /// <summary>Posts each composite monitor whose components all have a value: their sum.</summary>
        public void PostCompositeChannelValues(DateTime timestamp)
        {
            foreach (ChannelMonitor composite in CompositeMonitors)
            {
                double[] parts;
                lock (latest)
                    parts = composite.Components.Where(latest.ContainsKey).Select(c => latest[c]).ToArray();
                if (parts.Length == composite.Components.Count)
                    Post(composite, parts.Sum(), timestamp);
            }
        }

        private void Post(ChannelMonitor monitor, double value, DateTime timestamp)
        {
            lock (latest)
                latest[monitor] = value;
            ValueProcessed?.Invoke(this, new MonitorValueProcessedEventArgs(monitor, value, timestamp));
        }

        private static long Read(byte[] data, int start, int count)
        {
            long value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | data[start + i];
            return value;
        }
    }
}
