/*
 * Converts the CAN transmit settings to and from a 42-byte block: Size at 0, the event flag word
 * at 4, the transmit interval at 8, and eight 32-bit channel-enable words at 10-41. The eight
 * words hold 8 × 32 = 256 bits, the figure MaximumNumberOfChannels gives. The constructor creates
 * the event flags and the channel set once. DeserializeBinary updates them in place, and
 * SerializeBinary reads them back out.
 */
namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.Configs.Design;
    using System;
    using System.ComponentModel;

    [DisplayName("CAN Transmit")]
    [ConfigurationDisplayPath("System\\Inputs")]
    public sealed class CanTx : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// Gets the default byte size of the CAN transmit configuration.
        /// </summary>
        public const UInt32 DefaultSize = 42;

        /// <summary>
        /// Gets the maximum number of channels allowed within the transmit packet.
        /// </summary>
        public const Int32 MaximumNumberOfChannels = 256;

        #endregion

        #region Properties
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the CanTx configuration.")]
        public UInt32 Size
        {
            get;
            set;
        }

        [Category("Events")]
        [DisplayName("CAN Events")]
        [Description("The enables/disables for various can messages triggered by events.")]
        [ReadOnly(true)]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        public CanTxEvents CanEvents
        {
            get;
            private set;
        }

        [Category("Value")]
        [DisplayName("Rate")]
        [Description("The time interval in milliseconds between transmissions of the selected channels.")]
        public UInt16 Rate
        {
            get;
            set;
        }

        [Category("Channels")]
        [DisplayName("Enabled Channels")]
        [Description("The individual enables/disables for the device channels.")]
        [ReadOnly(true)]
        public CanTxChannels Channels
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        public CanTx()
        {
            this.CanEvents = new CanTxEvents();
            this.Channels = new CanTxChannels();

            // As in CanRx, this string must match the CanEvents property name for the base class's
            // read-only list to refer to it.
            this.ReadOnlyProperties.Add("CanEvents");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only Size is reset; the events, rate and channel words keep their values.
        /// </summary>
        public override void Default()
        {
            this.Size = DefaultSize;
        }

        public override void DeserializeBinary(Byte[] data)
        {
            this.CanEvents.Value = (data.Length >= 8) ? BitConverter.ToUInt32(data, 4) : 0;
            // Rate falls back to zero when the buffer is shorter than 10 bytes, just as the events
            // do below 8 bytes.
            this.Rate = (data.Length >= 10) ? BitConverter.ToUInt16(data, 8) : (UInt16)0;
            
            for (var i = 0; i < 8; i++)
            {
                // Word i sits at 10 + 4i and is read only when it fits completely, so word 7 needs
                // 42 bytes. Words past the end of a shorter buffer keep their current values
                // rather than being cleared.
                if (data.Length >= 14 + (i * 4))
                {
                    // A word is assigned only when it differs from the stored one, so unchanged
                    // words are never written.
                    if (this.Channels.Values[i] != BitConverter.ToUInt32(data, 10 + (i * 4)))
                    {
                        this.Channels.Values[i] = BitConverter.ToUInt32(data, 10 + (i * 4));
                    }
                }
            }
        }

        public override Byte[] SerializeBinary()
        {
            var data = new Byte[DefaultSize];

            BitConverter.GetBytes(this.Size).CopyTo(data, 0);
            BitConverter.GetBytes(this.CanEvents.Value).CopyTo(data, 4);
            BitConverter.GetBytes(this.Rate).CopyTo(data, 8);
            // All eight words are written, filling bytes 10-41 up to the end of the DefaultSize
            // buffer.
            for (var i = 0; i < 8; i++)
            {
                BitConverter.GetBytes(this.Channels.Values[i]).CopyTo(data, 10 + (i * 4));
            }

            return data;
        }

        #endregion
    }
}
