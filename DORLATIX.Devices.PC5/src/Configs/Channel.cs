/*
 * Holds a 120-byte channel settings record: a uint Size, four nested ChannelConfiguration objects
 * in 25-byte slots and four blanking angles stored as unsigned hundredths of a degree.
 * SerializeBinary writes Size at 0, the channels at 4, 29, 54 and 79 and the angles at 104, 108,
 * 112 and 116. DeserializeBinary reads the channels and angles back from the same offsets, filling
 * each one only if the input is long enough to hold it. The constructor creates the four channel
 * objects that both methods call into, and their private setters keep them from being replaced.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;

using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    [DisplayName("Channel")]
    [ConfigurationDisplayPath("System\\Inputs")]
    public sealed class Channel : BinaryConfiguration
    {
        /// <summary>
        /// Record length that SerializeBinary produces; the last field ends at 116 + 4 = 120.
        /// </summary>
        public const uint DefaultSize = 120;

        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the channel configuration.")]
        public uint Size
        { get; set; }

        [Category("Channels")]
        [DisplayName("Channel 1")]
        [Description("Provides configuration setup for the first channel.")]
        [ReadOnly(true)]
        public ChannelConfiguration Channel1
        { get; private set; }
        [Category("Channels")]
        [DisplayName("Channel 2")]
        [Description("Provides configuration setup for the second channel.")]
        [ReadOnly(true)]
        public ChannelConfiguration Channel2
        { get; private set; }

        [Category("Channels")]
        [DisplayName("Channel 3")]
        [Description("Provides configuration setup for the third channel.")]
        [ReadOnly(true)]
        public ChannelConfiguration Channel3
        { get; private set; }

        [Category("Channels")]
        [DisplayName("Channel 4")]
        [Description("Provides configuration setup for the fourth channel.")]
        [ReadOnly(true)]
        public ChannelConfiguration Channel4
        { get; private set; }

        [Category("Blanking Degrees")]
        [DisplayName("Blanking Degree 1")]
        [Description("The first blanking degree configuration.")]
        [TypeConverter(typeof(FloatDegreeTypeConverter))]
        public float BlankingDegrees1
        { get; set; }

        [Category("Blanking Degrees")]
        [DisplayName("Blanking Degree 2")]
        [Description("The second blanking degree configuration.")]
        [TypeConverter(typeof(FloatDegreeTypeConverter))]
        public float BlankingDegrees2
        { get; set; }

        [Category("Blanking Degrees")]
        [DisplayName("Blanking Degree 3")]
        [Description("The third blanking degree configuration.")]
        [TypeConverter(typeof(FloatDegreeTypeConverter))]
        public float BlankingDegrees3
        { get; set; }

        [Category("Blanking Degrees")]
        [DisplayName("Blanking Degree 4")]
        [Description("The fourth blanking degree configuration.")]
        [TypeConverter(typeof(FloatDegreeTypeConverter))]
        public float BlankingDegrees4
        { get; set; }

        public Channel()
            : base()
        {
            Channel1 = new ChannelConfiguration();
            Channel2 = new ChannelConfiguration();
            Channel3 = new ChannelConfiguration();
            Channel4 = new ChannelConfiguration();
        }

        /// <summary>
        /// Resets only Size; the channel objects and blanking angles keep their current values.
        /// </summary>
        public override void Default()
        {
            Size = DefaultSize;
        }

        public override void DeserializeBinary(byte[] data)
        {
            // One 25-byte buffer is refilled for each channel in turn, so at each call a channel's
            // DeserializeBinary receives only its own slice.
            byte[] channelConfigData = new byte[25];

            // Each check requires the end of the slice being read, 4 + 25 = 29 for the first
            // channel; with 60 bytes, channels 1 and 2 load, channel 3 needs 79 and stays as it
            // was, and no angle is read.
            if (data.Length >= 29)
            {
                Array.Copy(data, 4, channelConfigData, 0, 25);
                Channel1.DeserializeBinary(channelConfigData);
            }

            if (data.Length >= 54)
            {
                Array.Copy(data, 29, channelConfigData, 0, 25);
                Channel2.DeserializeBinary(channelConfigData);
            }

            if (data.Length >= 79)
            {
                Array.Copy(data, 54, channelConfigData, 0, 25);
                Channel3.DeserializeBinary(channelConfigData);
            }

            if (data.Length >= 104)
            {
                Array.Copy(data, 79, channelConfigData, 0, 25);
                Channel4.DeserializeBinary(channelConfigData);
            }

            if (data.Length >= 108)
            {
                // The stored value is hundredths of a degree: a raw 4550 becomes 45.5 after
                // dividing by 100 and rounding to two places.
                BlankingDegrees1 = (float)Math.Round(((float)BitConverter.ToUInt32(data, 104) / 100), 2);
            }

            if (data.Length >= 112)
            {
                BlankingDegrees2 = (float)Math.Round(((float)BitConverter.ToUInt32(data, 108) / 100), 2);
            }

            if (data.Length >= 116)
            {
                BlankingDegrees3 = (float)Math.Round(((float)BitConverter.ToUInt32(data, 112) / 100), 2);
            }


            if (data.Length >= 120)
            {
                BlankingDegrees4 = (float)Math.Round(((float)BitConverter.ToUInt32(data, 116) / 100), 2);
            }

        }

        public override byte[] SerializeBinary()
        {
            byte[] data = new byte[DefaultSize];

            // BitConverter uses the machine's byte order for both writing and reading, so this
            // layout matches what DeserializeBinary reads on the same platform.
            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // Each channel goes into a 25-byte slot, matching the slices DeserializeBinary copies
            // out.
            Channel1.SerializeBinary().CopyTo(data, 4);
            Channel2.SerializeBinary().CopyTo(data, 29);
            Channel3.SerializeBinary().CopyTo(data, 54);
            Channel4.SerializeBinary().CopyTo(data, 79);
            // The cast to uint drops the fraction after scaling instead of rounding, so 12.345
            // degrees is stored as 1234.
            BitConverter.GetBytes((uint)(BlankingDegrees1 * 100)).CopyTo(data, 104);
            BitConverter.GetBytes((uint)(BlankingDegrees2 * 100)).CopyTo(data, 108);
            BitConverter.GetBytes((uint)(BlankingDegrees3 * 100)).CopyTo(data, 112);
            BitConverter.GetBytes((uint)(BlankingDegrees4 * 100)).CopyTo(data, 116);

            return data;
        }
    }
}
