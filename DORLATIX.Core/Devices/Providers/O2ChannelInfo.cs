using DORLATIX.Channels;

namespace DORLATIX.Devices.Providers
{
    public enum O2ChannelType
    {
        /// <summary>A wideband sensor read as an analog air/fuel value.</summary>
        Analog,
        /// <summary>A sensor whose value channel is read as it is.</summary>
        Simple,
        /// <summary>A variable sensor resistance (VSR) input.</summary>
        VSR,
    }

    /// <summary>
    /// One oxygen sensor channel of an IO2SensorProvider: its value channel and the channel of its
    /// heater (sensor ready) state.
    /// </summary>
    public class O2ChannelInfo
    {
        public O2ChannelInfo(int index, bool calFactory, ChannelID channel, ChannelID calibrationHeater, O2ChannelType type)
        {
            Index = index;
            CalFactory = calFactory;
            Channel = channel;
            CalibrationHeater = calibrationHeater;
            Type = type;
        }

        /// <summary>calFac: whether the channel carries the factory calibration.</summary>
        public O2ChannelInfo(int index, bool calFactory, ChannelID channel, ChannelID calibrationHeater, O2ChannelType type, bool calFac)
            : this(index, calFactory, channel, calibrationHeater, type)
        {
            CalFac = calFac;
        }

        public bool CalFac { get; }

        public int Index { get; }
        public bool CalFactory { get; }
        public ChannelID Channel { get; }
        public ChannelID CalibrationHeater { get; }
        public O2ChannelType Type { get; }

        /// <summary>The device whose sensor this is.</summary>
        public IO2SensorProvider Provider { get; set; }
    }
}
