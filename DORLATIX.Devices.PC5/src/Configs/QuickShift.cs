/*
 * Converts quick-shift settings between editable properties and a packed 35-byte record.
 * SerializeBinary writes every property at a fixed offset, and DeserializeBinary reads back every
 * one except the Size header. Both methods rely on the same offset table, so a field moved in one
 * must be moved in the other. The constructor sets nothing, so Size is serialized as 0 until
 * Default runs or a caller sets it. Multi-byte values go through BitConverter and use the host
 * byte order.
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
    [DisplayName("Quick Shifter")]
    [ConfigurationDisplayPath("User\\Features")]
    public sealed class QuickShift : BinaryConfiguration
    {
        #region Public constants.

        /// <summary>
        /// This must match the 35-byte buffer built by SerializeBinary. Default() copies it into
        /// the Size header.
        /// </summary>
        public const uint DefaultSize = 35;

        #endregion

        #region Public properties.

        /// <summary>
        /// Stored as 4 bytes at offset 0. It is not compared with the actual buffer length in
        /// either direction.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the quick shift configuration.")]
        public uint Size { get; set; }

        [Category("Digital")]
        [DisplayName("Input Channel")]
        [Description("The digital channel used to trigger the quick shift event.")]
        public DigitalProcessorChannel InputChannel { get; set; }

        [Category("Digital")]
        [DisplayName("Trigger Edge")]
        [Description("The digital input signal edge to trigger the quick shift event.")]
        public DigitalEdge TriggerEdge { get; set; }

        [Category("Mode")]
        [DisplayName("Mode")]
        [Description("The mode to determine the quick shift functionality.")]
        public QuickShiftMode Mode { get; set; }

        /// <summary>
        /// The value is stored as a UInt16, so it ranges from 0 to 65535 RPM.
        /// </summary>
        [Category("Value")]
        [DisplayName("Minimum RPM")]
        [Description("The minimum RPM that the vehicle must be above to trigger a quick shift event.")]
        public UInt16 MinimumRPM { get; set; }

        [Category("Value")]
        [DisplayName("Filter Time")]
        [Description("The time in milliseconds required to elapse between quick shift events.")]
        public UInt16 FilterTime { get; set; }

        /// <summary>
        /// The value keeps a resolution of 0.001 ms because it is stored as a whole number of
        /// thousandths in a UInt32.
        /// </summary>
        [Category("Kill Time")]
        [DisplayName("Kill Time Shift 1 to 2")]
        [Description("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 1 to 2.")]
        public float KillTimeShift1to2 { get; set; }

        [Category("Kill Time")]
        [DisplayName("Kill Time Shift 2 to 3")]
        [Description("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 2 to 3.")]
        public float KillTimeShift2to3 { get; set; }

        [Category("Kill Time")]
        [DisplayName("Kill Time Shift 3 to 4")]
        [Description("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 3 to 4.")]
        public float KillTimeShift3to4 { get; set; }

        [Category("Kill Time")]
        [DisplayName("Kill Time Shift 4 to 5")]
        [Description("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 4 to 5.")]
        public float KillTimeShift4to5 { get; set; }

        [Category("Kill Time")]
        [DisplayName("Kill Time Shift 5 to 6")]
        [Description("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 5 to 6.")]
        public float KillTimeShift5to6 { get; set; }

        /// <summary>
        /// Each of the four channel modes takes one byte. They are stored in order at offsets 31 to
        /// 34.
        /// </summary>
        [Category("Channel Enables")]
        [DisplayName("Quick Shift 1 Enabled")]
        [Description("Specifies whether the quick shift channel 1 output is enabled.")]
        public QuickShiftChannelMode ChannelMode1 { get; set; }

        [Category("Channel Enables")]
        [DisplayName("Quick Shift 2 Enabled")]
        [Description("Specifies whether the quick shift channel 2 output is enabled.")]
        public QuickShiftChannelMode ChannelMode2 { get; set; }

        [Category("Channel Enables")]
        [DisplayName("Quick Shift 3 Enabled")]
        [Description("Specifies whether the quick shift channel 3 output is enabled.")]
        public QuickShiftChannelMode ChannelMode3 { get; set; }

        [Category("Channel Enables")]
        [DisplayName("Quick Shift 4 Enabled")]
        [Description("Specifies whether the quick shift channel 4 output is enabled.")]
        public QuickShiftChannelMode ChannelMode4 { get; set; }

        #endregion

        #region Constructors

        public QuickShift()
        {
        }

        /// <summary>
        /// Only Size is reset here. Every other property keeps its current value, including values
        /// loaded earlier by DeserializeBinary.
        /// </summary>
        public override void Default()
        {
            Size = DefaultSize;
        }

        /// <summary>
        /// The buffer must be at least 35 bytes long, because data[34] is read last. A shorter
        /// array makes the indexing or the BitConverter calls throw an exception instead of
        /// returning partial settings.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            // Bytes 0-3 hold Size, which this method never reads back. Size keeps whatever value
            // it already had.
            InputChannel = (DigitalProcessorChannel)data[4];
            TriggerEdge = (DigitalEdge)data[5];
            // Casting a raw byte to an enum accepts any value, even one with no named member. Such
            // a byte is kept and written back unchanged by SerializeBinary.
            Mode = (QuickShiftMode)data[6];
            // MinimumRPM and FilterTime sit at the odd offsets 7 and 9. The layout is packed with
            // no alignment padding.
            MinimumRPM = BitConverter.ToUInt16(data, 7);
            FilterTime = BitConverter.ToUInt16(data, 9);
            // Kill times are stored as unsigned thousandths of a millisecond. For example, 45500
            // gives 45.5 ms.
            KillTimeShift1to2 = (float)Math.Round((BitConverter.ToUInt32(data, 11) / 1000.0f), 3);
            // The kill-time offsets step by 4, one UInt32 per gear change: 11, 15, 19, 23 and 27.
            // The last one ends at byte 30.
            KillTimeShift2to3 = (float)Math.Round((BitConverter.ToUInt32(data, 15) / 1000.0f), 3);
            KillTimeShift3to4 = (float)Math.Round((BitConverter.ToUInt32(data, 19) / 1000.0f), 3);
            KillTimeShift4to5 = (float)Math.Round((BitConverter.ToUInt32(data, 23) / 1000.0f), 3);
            KillTimeShift5to6 = (float)Math.Round((BitConverter.ToUInt32(data, 27) / 1000.0f), 3);
            // The channel modes follow straight after the last kill time, with no gap.
            ChannelMode1 = (QuickShiftChannelMode)data[31];
            ChannelMode2 = (QuickShiftChannelMode)data[32];
            ChannelMode3 = (QuickShiftChannelMode)data[33];
            ChannelMode4 = (QuickShiftChannelMode)data[34];
        }

        public override byte[] SerializeBinary()
        {
            // Offsets: Size 0-3, three single-byte settings at 4-6, two UInt16 values at 7-10,
            // five UInt32 kill times at 11-30 and four channel modes at 31-34.
            byte[] data = new byte[DefaultSize];
            // Size is written as it stands, even if it differs from DefaultSize. For example, 35
            // becomes 23 00 00 00 on a little-endian host.
            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // Casting each enum to byte keeps only its low 8 bits. This matches the single byte
            // that DeserializeBinary reads back.
            data[4] = (byte)InputChannel;
            data[5] = (byte)TriggerEdge;
            data[6] = (byte)Mode;
            BitConverter.GetBytes(MinimumRPM).CopyTo(data, 7);
            BitConverter.GetBytes(FilterTime).CopyTo(data, 9);
            // Adding 0.0005 before truncating to uint rounds to the nearest thousandth. For
            // example, 45.4996 becomes 45.5001, then 45500.1, then 45500. A negative kill time has
            // no valid encoding in the unsigned field.
            BitConverter.GetBytes((uint)((KillTimeShift1to2 + 0.0005f) * 1000)).CopyTo(data, 11);
            BitConverter.GetBytes((uint)((KillTimeShift2to3 + 0.0005f) * 1000)).CopyTo(data, 15);
            BitConverter.GetBytes((uint)((KillTimeShift3to4 + 0.0005f) * 1000)).CopyTo(data, 19);
            BitConverter.GetBytes((uint)((KillTimeShift4to5 + 0.0005f) * 1000)).CopyTo(data, 23);
            BitConverter.GetBytes((uint)((KillTimeShift5to6 + 0.0005f) * 1000)).CopyTo(data, 27);
            // The channel modes are written to offsets 31 to 34 in the same order
            // DeserializeBinary reads them, which keeps each mode paired with its channel number.
            data[31] = (byte)ChannelMode1;
            data[32] = (byte)ChannelMode2;
            data[33] = (byte)ChannelMode3;
            data[34] = (byte)ChannelMode4;
            return data;
        }

        #endregion

    }
}
