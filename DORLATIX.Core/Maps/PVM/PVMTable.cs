using System.Collections.Generic;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored table: Values[x, y] over XAxis and, for a two-axis table, YAxis. One table can
    /// serve several output channels and gears (one header each).
    /// </summary>
    public class PVMTable
    {
        public int Address;
        public int Position;
        public byte TableClass;
        public TableDimension Dimension;
        public byte Channel;
        public float[,] Values;
        public PVMAxis XAxis;
        public PVMAxis YAxis;
        public List<int> Channels = new List<int>();
        public List<PVMTableGear> Gears = new List<PVMTableGear>();

        /// <summary>
        /// A channel code holds the output channel index in bits 0-2, the value kind
        /// (TableChannelType) in bits 3-5 and the decimals in bits 6-7.
        /// </summary>
        public static TableChannelInfo GetChannelInfo(byte channel)
        {
            return new TableChannelInfo { ChannelType = (TableChannelType)((channel >> 3) & 0x07), Precision = channel >> 6 };
        }

        public static int GetDeviceChannelIndex(byte channel)
        {
            return channel & 0x07;
        }

        public void ApplyChannels(int channelIndex)
        {
            if (!Channels.Contains(channelIndex))
                Channels.Add(channelIndex);
        }

        public void ApplyGears(PVMTableGear gear)
        {
            if (!Gears.Contains(gear))
                Gears.Add(gear);
        }

        public PVMTable Clone()
        {
            var copy = (PVMTable)MemberwiseClone();
            copy.Values = (float[,])Values?.Clone();
            copy.Channels = new List<int>(Channels);
            copy.Gears = new List<PVMTableGear>(Gears);
            return copy;
        }
    }
}
