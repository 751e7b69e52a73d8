using System.Collections.Generic;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored table: Values[x, y] over XAxis and, for a two-axis table, YAxis. One table can
    /// serve several output channels (one header each) and gears (flags in each header).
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
        /// A channel code is the unit's channel (PC5 DeviceChannelID) the table drives: fuel
        /// adjustment 0xD0-0xD3 and ignition adjustment 0xD4-0xD7 of output channels 0-3; auto tune
        /// short term trim 0x7A/0x7B, target AFR 0x7C/0x7D and long term trim 0x7E/0x7F of wideband
        /// channels 0/1. Fuel adjustments and trims are signed tenths of percent, target AFRs
        /// unsigned tenths, ignition adjustments whole degrees as ADVANCE bytes; other codes have
        /// no kind (-1).
        /// </summary>
        public static TableChannelInfo GetChannelInfo(byte channel)
        {
            if (channel >= 0xD4 && channel <= 0xD7)
                return new TableChannelInfo { ChannelType = TableChannelType.ADVANCE, Precision = 0 };
            if (channel == 0x7C || channel == 0x7D)
                return new TableChannelInfo { ChannelType = TableChannelType.UNSIGNED_INT_16, Precision = 1 };
            if ((channel >= 0xD0 && channel <= 0xD3) || (channel >= 0x7A && channel <= 0x7F))
                return new TableChannelInfo { ChannelType = TableChannelType.SIGNED_INT_16, Precision = 1 };
            return new TableChannelInfo { ChannelType = (TableChannelType)(-1) };
        }

        /// <summary>The output channel (0-3) of an adjustment code, the wideband channel (0/1) of a trim or target AFR code.</summary>
        public static int GetDeviceChannelIndex(byte channel)
        {
            return channel >= 0xD0 ? channel & 0x03 : channel & 0x01;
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
