using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// A speed limiter configuration.
    /// </summary>
    [DisplayName("Speed Limiter")]
    [ConfigurationDisplayPath("User\\Features")]
    public sealed class SpeedLimiter : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// This must equal the length of the array SerializeBinary builds (49) and the offset of
        /// the last field read in DeserializeBinary (bytes 45-48).
        /// </summary>
        public const uint DefaultSize = 49;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the size of the binary data.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the speed limiter configuration.")]
        public uint Size { get; set; }

        /// <summary>
        /// Gets and sets the digital input pin/channel that is used to trigger the speed limiter.
        /// </summary>
        [Category("Digital")]
        [DisplayName("Input Channel")]
        [Description("The digital channel used to trigger the limiter.")]
        public DigitalProcessorChannel InputChannel { get; set; }

        /// <summary>
        /// Gets and sets the digital input state required to trigger the speed limiter.
        /// </summary>
        [Category("Digital")]
        [DisplayName("Trigger State")]
        [Description("The digital logic state that triggers the limiter.")]
        public DigitalState TriggerState { get; set; }

        /// <summary>
        /// Gets and sets the normal time without not triggering allowed between speed limiting events in milliseconds.
        /// </summary>
        [Category("Value")]
        [DisplayName("Filter Time")]
        [Description("The time in milliseconds that must elapsed between speed limiter events.")]
        public ushort FilterTime { get; set; }

        /// <summary>
        /// Gets and sets the speed limiter enable position, which is the 0-5 map position that indicates that the speed
        /// limiter is enabled.  This value is used when, and only when the enable mode is set FixedMapPosition.
        /// </summary>
        [Category("Map")]
        [DisplayName("Enabled Map Position")]
        [Description("The map position used to enable the speed limiter.")]
        public byte EnableMapPosition { get; set; }

        /// <summary>
        /// Gets and sets the various enable modes available for the speed limiter.
        /// </summary>
        [Category("Mode")]
        [DisplayName("Enable Mode")]
        [Description("The mode or method for enabling the speed limiter.")]
        public SpeedLimiterEnableMode EnableMode { get; set; }

        /// <summary>
        /// Gets and sets the speed in MPH for the speed limiting event to trigger.
        /// </summary>
        [Category("Value")]
        [DisplayName("Speed Limit")]
        [Description("The target vehicle speed for the limiter while active.")]
        public float SpeedLimit { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 1.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 1")]
        [Description("The target engine RPM limits for gear 1 while the limiter is active.")]
        public ushort RPMLimit1 { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 2.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 2")]
        [Description("The target engine RPM limits for gear 2 while the limiter is active.")]
        public ushort RPMLimit2 { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 3.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 3")]
        [Description("The target engine RPM limits for gear 3 while the limiter is active.")]
        public ushort RPMLimit3 { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 4.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 4")]
        [Description("The target engine RPM limits for gear 4 while the limiter is active.")]
        public ushort RPMLimit4 { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 5.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 5")]
        [Description("The target engine RPM limits for gear 5 while the limiter is active.")]
        public ushort RPMLimit5 { get; set; }

        /// <summary>
        /// Gets and sets the engine RPM (1000 RPM) that is the target limit when in gear 6.
        /// </summary>
        [Category("RPM Limits")]
        [DisplayName("RPM Limit 6")]
        [Description("The target engine RPM limits for gear 6 while the limiter is active.")]
        public ushort RPMLimit6 { get; set; }

        /// <summary>
        /// Gets and sets speed limiter channel 1 configuration.
        /// </summary>
        [Category("Channels")]
        [DisplayName("Speed Limiter 1")]
        [Description("The speed limiter channel 1 configurations.")]
        [ReadOnly(true)]
        public SpeedLimiterChannel SpeedLimiter1 { get; private set; }

        /// <summary>
        /// Gets and sets speed limiter channel 2 configuration.
        /// </summary>
        [Category("Channels")]
        [DisplayName("Speed Limiter 2")]
        [Description("The speed limiter channel 2 configurations.")]
        [ReadOnly(true)]
        public SpeedLimiterChannel SpeedLimiter2 { get; private set; }

        /// <summary>
        /// Gets and sets speed limiter channel 3 configuration.
        /// </summary>
        [Category("Channels")]
        [DisplayName("Speed Limiter 3")]
        [Description("The speed limiter channel 3 configurations.")]
        [ReadOnly(true)]
        public SpeedLimiterChannel SpeedLimiter3 { get; private set; }

        /// <summary>
        /// Gets and sets speed limiter channel 4 configuration.
        /// </summary>
        [Category("Channels")]
        [DisplayName("Speed Limiter 4")]
        [Description("The speed limiter channel 4 configurations.")]
        [ReadOnly(true)]
        public SpeedLimiterChannel SpeedLimiter4 { get; private set; }

        /// <summary>
        /// Gets and sets the speed limiter flags.
        /// </summary>
        [Category("Flags")]
        [DisplayName("Flags")]
        [Description("Gets and sets the enable/disable flags for the configuration.")]
        [TypeConverter(typeof(ConfigurationFlagGroup8TypeConverter))]
        [ReadOnly(true)]
        public SpeedLimiterFlags Flags { get; set; }

        /// <summary>
        /// Gets and sets the speed limiter flags for the individual gears.
        /// </summary>
        [Category("Hardware")] 
        [DisplayName("Gear Enables")]
        [Description("Gets and sets the enable/disable flags for triggering within individual gears.")]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        [ReadOnly(true)]
        public GearLimiterFlags Gears { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a SpeedLimiter configuration object.
        /// </summary>
        public SpeedLimiter()
        {
            // The flag groups and channels are created here because both serialization methods
            // write straight into their members and would throw on null.
            Flags = new SpeedLimiterFlags();
            Gears = new GearLimiterFlags();
            SpeedLimiter1 = new SpeedLimiterChannel();
            SpeedLimiter2 = new SpeedLimiterChannel();
            SpeedLimiter3 = new SpeedLimiterChannel();
            SpeedLimiter4 = new SpeedLimiterChannel();
            // Gears and Flags are named here as read-only properties, in line with the ReadOnly
            // attributes on those two members.
            ReadOnlyProperties.Add("Gears");
            ReadOnlyProperties.Add("Flags");
        }

        #endregion

        #region Configuration Methods

        /// <summary>
        /// Sets the configuration instance to use default values.
        /// </summary>
        public override void Default()
        {
            // Default only resets Size. Every other field keeps its current value.
            Size = DefaultSize;
        }

        #endregion

        #region Serializing Methods

        /// <summary>
        /// Deserializes into this configuration from binary into the nested properties of instance.
        /// </summary>
        /// <param name="data">The binary data that contains the data used to deserialize.</param>
        public override void DeserializeBinary(byte[] data)
        {
            // Bytes 0-3 hold Size, which is not read back here. Each field is read only when the
            // buffer reaches past its end, otherwise it becomes zero, so shorter and older layouts
            // still load. SpeedLimit is stored in hundredths, so a raw 6550 becomes 65.5.
            SpeedLimit = data.Length >= 6 ? (float)Math.Round(BitConverter.ToUInt16(data, 4) / 100f, 2) : 0;
            RPMLimit1 = data.Length >= 8 ? BitConverter.ToUInt16(data, 6) : (ushort)0;
            RPMLimit2 = data.Length >= 10 ? BitConverter.ToUInt16(data, 8) : (ushort)0;
            RPMLimit3 = data.Length >= 12 ? BitConverter.ToUInt16(data, 10) : (ushort)0;
            RPMLimit4 = data.Length >= 14 ? BitConverter.ToUInt16(data, 12) : (ushort)0;
            RPMLimit5 = data.Length >= 16 ? BitConverter.ToUInt16(data, 14) : (ushort)0;
            RPMLimit6 = data.Length >= 18 ? BitConverter.ToUInt16(data, 16) : (ushort)0;
            // Only bit 0 of each enable byte is tested, so other bits set by the module are
            // ignored and are cleared on the next write.
            SpeedLimiter1.Enabled = data.Length >= 19 ? (data[18] & 0x01) != 0 : false;
            SpeedLimiter2.Enabled = data.Length >= 20 ? (data[19] & 0x01) != 0 : false;
            SpeedLimiter3.Enabled = data.Length >= 21 ? (data[20] & 0x01) != 0 : false;
            SpeedLimiter4.Enabled = data.Length >= 22 ? (data[21] & 0x01) != 0 : false;
            // The speed offsets are signed hundredths, so a raw -250 becomes -2.5.
            SpeedLimiter1.SpeedOffset = data.Length >= 24 ? (float)Math.Round(BitConverter.ToInt16(data, 22) / 100.0, 2) : 0;
            SpeedLimiter2.SpeedOffset = data.Length >= 26 ? (float)Math.Round(BitConverter.ToInt16(data, 24) / 100.0, 2) : 0;
            SpeedLimiter3.SpeedOffset = data.Length >= 28 ? (float)Math.Round(BitConverter.ToInt16(data, 26) / 100.0, 2) : 0;
            SpeedLimiter4.SpeedOffset = data.Length >= 30 ? (float)Math.Round(BitConverter.ToInt16(data, 28) / 100.0, 2) : 0;
            SpeedLimiter1.RPMOffset = data.Length >= 32 ? BitConverter.ToInt16(data, 30) : (short)0;
            SpeedLimiter2.RPMOffset = data.Length >= 34 ? BitConverter.ToInt16(data, 32) : (short)0;
            SpeedLimiter3.RPMOffset = data.Length >= 36 ? BitConverter.ToInt16(data, 34) : (short)0;
            SpeedLimiter4.RPMOffset = data.Length >= 38 ? BitConverter.ToInt16(data, 36) : (short)0;
            EnableMapPosition = data.Length >= 39 ? data[38] : (byte)0;
            // A missing byte gives enum value 0. Out-of-range bytes are cast through without any
            // check.
            EnableMode = (SpeedLimiterEnableMode)(data.Length >= 40 ? data[39] : 0);
            Flags.Value = data.Length >= 41 ? data[40] : (byte)0;
            InputChannel = (DigitalProcessorChannel)(data.Length >= 42 ? data[41] : 0);
            TriggerState = (DigitalState)(data.Length >= 43 ? data[42] : 0);
            // FilterTime starts at odd offset 43 because the three single-byte fields before it
            // end the 2-byte alignment.
            FilterTime = data.Length >= 45 ? BitConverter.ToUInt16(data, 43) : (ushort)0;
            // Gears needs the full 4 bytes at 45-48. With a 45 to 48 byte buffer, Gears becomes
            // zero even though FilterTime was read.
            Gears.Value = (UInt32)(data.Length >= 49 ? BitConverter.ToUInt32(data, 45) : 0);
        }

        /// <summary>
        /// Serializes the class instance and all nest configuration objects into binary.
        /// </summary>
        /// <returns>The serialized binary data of this instance.</returns>
        public override byte[] SerializeBinary()
        {
            // Always 49 bytes, the full current layout, whatever value Size holds.
            byte[] data = new byte[DefaultSize];

            // The Size property is written as-is. It is not forced to match the length of this
            // array.
            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // Rounds to hundredths before packing. A speed above 655.35 or below zero does not fit
            // the ushort.
            BitConverter.GetBytes((ushort)Math.Round(SpeedLimit * 100.0f, 0)).CopyTo(data, 4);
            BitConverter.GetBytes(RPMLimit1).CopyTo(data, 6);
            BitConverter.GetBytes(RPMLimit2).CopyTo(data, 8);
            BitConverter.GetBytes(RPMLimit3).CopyTo(data, 10);
            BitConverter.GetBytes(RPMLimit4).CopyTo(data, 12);
            BitConverter.GetBytes(RPMLimit5).CopyTo(data, 14);
            BitConverter.GetBytes(RPMLimit6).CopyTo(data, 16);
            data[18] = (byte)(SpeedLimiter1.Enabled ? 0x01 : 0x00);
            data[19] = (byte)(SpeedLimiter2.Enabled ? 0x01 : 0x00);
            data[20] = (byte)(SpeedLimiter3.Enabled ? 0x01 : 0x00);
            data[21] = (byte)(SpeedLimiter4.Enabled ? 0x01 : 0x00);
            // The offsets are rounded to signed hundredths, which limits them to about ±327.67.
            BitConverter.GetBytes((short)Math.Round(SpeedLimiter1.SpeedOffset * 100.0f, 0)).CopyTo(data, 22);
            BitConverter.GetBytes((short)Math.Round(SpeedLimiter2.SpeedOffset * 100.0f, 0)).CopyTo(data, 24);
            BitConverter.GetBytes((short)Math.Round(SpeedLimiter3.SpeedOffset * 100.0f, 0)).CopyTo(data, 26);
            BitConverter.GetBytes((short)Math.Round(SpeedLimiter4.SpeedOffset * 100.0f, 0)).CopyTo(data, 28);
            BitConverter.GetBytes(SpeedLimiter1.RPMOffset).CopyTo(data, 30);
            BitConverter.GetBytes(SpeedLimiter2.RPMOffset).CopyTo(data, 32);
            BitConverter.GetBytes(SpeedLimiter3.RPMOffset).CopyTo(data, 34);
            BitConverter.GetBytes(SpeedLimiter4.RPMOffset).CopyTo(data, 36);
            data[38] = EnableMapPosition;
            data[39] = (byte)EnableMode;
            // Flags uses one byte, while Gears below uses all 4 bytes of its 32-bit value.
            data[40] = Flags.Value;
            data[41] = (byte)InputChannel;
            data[42] = (byte)TriggerState;
            BitConverter.GetBytes(FilterTime).CopyTo(data, 43);
            BitConverter.GetBytes(Gears.Value).CopyTo(data, 45);

            return (data);
        }

        #endregion
    }
}
