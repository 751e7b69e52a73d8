/*
 * Holds a rev limiter setting, a base RPM plus four channels each with an on/off flag and an RPM
 * offset, and converts it to and from an 18-byte block. The block holds Size as 4 bytes at 0, RPM
 * at 4, one flag byte per channel at 6–9 and one 16-bit offset per channel at 10–17. Reading
 * tolerates short input field by field, while writing always emits the full 18 bytes. The four
 * RevLimiterChannel objects are created once and updated in place, and have no binary form of
 * their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    [DisplayName("Rev Limiter")]
    [ConfigurationDisplayPath("User\\Features")]
    public sealed class RevLimiter : BinaryConfiguration
    {
        /// <summary>
        /// Length of the full layout and the array size SerializeBinary allocates.
        /// </summary>
        public const uint DefaultSize = 18;

        /// <summary>
        /// Written as a 4-byte unsigned value at offset 0. A new instance holds 0 here until
        /// Default() runs or the property is set.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the rev limiter configuration.")]
        public uint Size { get; set; }

        [Category("Value")]
        [DisplayName("RPM")]
        [Description("The rpm to engage the limiter.")]
        public UInt16 RPM { get; set; }

        [Category("Channels")]
        [DisplayName("Rev Limiter 1")]
        [Description("The rev limiter channel 1 configuration.")]
        [ReadOnly(true)]
        public RevLimiterChannel RevLimiter1 { get; private set; }

        [Category("Channels")]
        [DisplayName("Rev Limiter 2")]
        [Description("The rev limiter channel 2 configuration.")]
        [ReadOnly(true)]
        public RevLimiterChannel RevLimiter2 { get; private set; }

        [Category("Channels")]
        [DisplayName("Rev Limiter 3")]
        [Description("The rev limiter channel 3 configuration.")]
        [ReadOnly(true)]
        public RevLimiterChannel RevLimiter3 { get; private set; }

        [Category("Channels")]
        [DisplayName("Rev Limiter 4")]
        [Description("The rev limiter channel 4 configuration.")]
        [ReadOnly(true)]
        public RevLimiterChannel RevLimiter4 { get; private set; }

        #region Constructors

        public RevLimiter()
        {
            RevLimiter1 = new RevLimiterChannel();
            RevLimiter2 = new RevLimiterChannel();
            RevLimiter3 = new RevLimiterChannel();
            RevLimiter4 = new RevLimiterChannel();
        }

        public override void Default()
        {
            Size = DefaultSize;
        }

        /// <summary>
        /// Each field is read only when the array is long enough to contain it, falling back to 0
        /// or false otherwise; e.g. a 10-byte array sets RPM and all four flags but leaves every
        /// offset 0. A null array throws on the first Length check.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            RPM = data.Length >= 6 ? BitConverter.ToUInt16(data, 4) : (UInt16)0;
            // Only bit 0 of each flag byte counts; any other bits are ignored.
            RevLimiter1.Enabled = data.Length >= 7 ? (data[6] & 0x01) != 0 : false;
            RevLimiter2.Enabled = data.Length >= 8 ? (data[7] & 0x01) != 0 : false;
            RevLimiter3.Enabled = data.Length >= 9 ? (data[8] & 0x01) != 0 : false;
            RevLimiter4.Enabled = data.Length >= 10 ? (data[9] & 0x01) != 0 : false;
            RevLimiter1.ChannelRPMOffset = data.Length >= 12 ? BitConverter.ToUInt16(data, 10) : (UInt16)0;
            RevLimiter2.ChannelRPMOffset = data.Length >= 14 ? BitConverter.ToUInt16(data, 12) : (UInt16)0;
            RevLimiter3.ChannelRPMOffset = data.Length >= 16 ? BitConverter.ToUInt16(data, 14) : (UInt16)0;
            RevLimiter4.ChannelRPMOffset = data.Length >= 18 ? BitConverter.ToUInt16(data, 16) : (UInt16)0;
        }

        /// <summary>
        /// Always 18 bytes whatever Size holds; flags are written as exactly 0x01 or 0x00, and the
        /// 16-bit values in host byte order.
        /// </summary>
        public override byte[] SerializeBinary()
        {
            byte[] data = new byte[DefaultSize];
            BitConverter.GetBytes(Size).CopyTo(data, 0);
            BitConverter.GetBytes(RPM).CopyTo(data, 4);
            data[6] = RevLimiter1.Enabled ? (byte)0x01 : (byte)0x00;
            data[7] = RevLimiter2.Enabled ? (byte)0x01 : (byte)0x00;
            data[8] = RevLimiter3.Enabled ? (byte)0x01 : (byte)0x00;
            data[9] = RevLimiter4.Enabled ? (byte)0x01 : (byte)0x00;
            BitConverter.GetBytes(RevLimiter1.ChannelRPMOffset).CopyTo(data, 10);
            BitConverter.GetBytes(RevLimiter2.ChannelRPMOffset).CopyTo(data, 12);
            BitConverter.GetBytes(RevLimiter3.ChannelRPMOffset).CopyTo(data, 14);
            BitConverter.GetBytes(RevLimiter4.ChannelRPMOffset).CopyTo(data, 16);

            return data;
        }

        #endregion

    }

    /// <summary>
    /// RevLimiterChannel User Configuration Implementation
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class RevLimiterChannel : Configuration
    {
        /// <summary>
        /// Packed by RevLimiter as bit 0 of one byte per channel, bytes 6–9.
        /// </summary>
        [DisplayName("Enabled")]
        [Description("Specifies whether the channel should be enabled during a rev limiting event.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// Packed by RevLimiter as an unsigned 16-bit value at bytes 10–17, two per channel, so
        /// 0–65535.
        /// </summary>
        [DisplayName("RPM Offset")]
        [Description("The amount of RPM to offset from the base 'RPM' used to trigger the channel during a rev limiting event.")]
        public UInt16 ChannelRPMOffset { get; set; }
        
        public RevLimiterChannel()
        {

        }
    }
}
