using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// This configuration represents the J1850 configuration for the DORLATIX device.
    /// </summary>
    [DisplayName("J1850"), ConfigurationDisplayPath("User\\Comms")]
    public sealed class J1850 : BinaryConfiguration
    {
        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version")   , DisplayName("Size")      , Description("The size in bytes of the J1850 configuration.")]
        public UInt32       Size       { get; set; }
        /// <summary>
        /// Gets the flags.
        /// </summary>
        [Category("Control")   , DisplayName("Flags")     , Description("The flags for various enables/disables."), ReadOnly(true), TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        public J1850Flags  Flags       { get; private set; }
        /// <summary>
        /// Gets or sets the sample rate.
        /// </summary>
        [Category("Value")     , DisplayName("Sample Rate"), Description("The sample rate in milliseconds to retrieve the J1850 channel data.")]
        public UInt16       SampleRate { get; set; }
        /// <summary>
        /// Gets the channel flags.
        /// </summary>
        [Category("Channels")  , DisplayName("Channel Enables"), Description("The individual enables/disables for various channels."), ReadOnly(true), TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        public J1850ChannelFlags Channels    { get; private set; }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public J1850()
        {
            // Flags and Channels have private setters and are never replaced. Deserialization
            // writes into their Value instead, so these objects must exist before any read.
            this.Flags  = new J1850Flags();
            this.Channels = new J1850ChannelFlags();

            // Both groups are registered as read-only by property name. Renaming either property
            // without updating these strings breaks the registration.
            this.ReadOnlyProperties.Add("Flags");
            this.ReadOnlyProperties.Add("Channels");
        }
        /// <summary>
        /// Gets or sets the default action expectation of the user page
        /// </summary>
        public override void Default()
        {
            // Only Size is set here. Flags, SampleRate and Channels are left unchanged.
            this.Size   = DefaultSize;
        }
        /// <summary>
        /// Converts the binary representation to this configuration.
        /// This is called for each data page that is read.
        /// It is ordered MSB.
        /// This is primarily derived from the binary configuration where the device address is the beginning of the configuration.
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinary(byte[] data)
        {
            // Each field is read only if data covers all of its bytes, and otherwise it is zeroed.
            // Size at offset 0 is never read back.
            this.Flags.Value        = (uint)(data.Length >= 8 ? BitConverter.ToUInt32(data, 4) : 0);
            this.SampleRate         = data.Length >= 10 ? BitConverter.ToUInt16(data, 8) : (ushort)0;

            // Channels starts at offset 10, straight after the 2-byte SampleRate with no padding.
            // Its bytes are therefore 10 to 13, which makes 14 the minimum length.
            this.Channels.Value = (UInt32)(data.Length >= 14 ? BitConverter.ToUInt32(data, 10) : 0);
        }
        /// <summary>
        /// Converts this configuration to a binary representation.
        /// This is called for each data page that is compiled.
        /// It is ordered MSB.
        /// This is primarily derived from the binary configuration where the device address is the beginning of the configuration.
        /// </summary>
        /// <returns>An array of bytes.</returns>
        public override byte[] SerializeBinary()
        {
            // The length is fixed at 14, which equals DefaultSize. The layout is Size 0 to 3,
            // Flags 4 to 7, SampleRate 8 to 9 and Channels 10 to 13.
            byte[] binary = new byte[14];

            BitConverter.GetBytes(this.Size).CopyTo(binary, 0);
            // Only the packed flag Value is written, so each flag's bit position in the group
            // decides its place on the device.
            BitConverter.GetBytes(this.Flags.Value).CopyTo(binary, 4);
            BitConverter.GetBytes(this.SampleRate).CopyTo(binary, 8);

            BitConverter.GetBytes(this.Channels.Value).CopyTo(binary, 10);

            return binary;
        }

        /// <summary>
        /// The default size.
        /// </summary>
        public const UInt32     DefaultSize        = 14U;
    }

    /// <summary>
    /// This configuration represents the flags for the onboard J1850 element.
    /// </summary>
    public sealed class J1850Flags : ConfigurationFlagGroupU32
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public J1850Flags()
        {
        }
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="value">The initial value of the flags.</param>
        public J1850Flags(byte value) : base(value)
        {
        }

        /// <summary>
        /// Gets or sets the J1850 interface enable/disable flag.
        /// </summary>
        [DisplayName("Interface Enabled"), Description("Specifies whether the J1850 communication interface is enabled."), TypeConverter(typeof(BoolYesNoTypeConverter)), RefreshProperties(RefreshProperties.Repaint)]
        public Boolean InterfaceEnabled
        {
            // Bit 0 of the flag group holds the interface enable.
            get { return this.GetFlag(0); }
            set { this.SetFlag(0, value); }
        }
        /// <summary>
        /// Gets or sets the USB enable/disable flag.
        /// </summary>
        [DisplayName("USB Enabled"), Description("Specifies whether the USB to J1850 communications is enabled."), TypeConverter(typeof(BoolYesNoTypeConverter)), RefreshProperties(RefreshProperties.Repaint)]
        public Boolean USBEnabled
        {
            // Bit 1 of the flag group holds the USB enable. Changing either index moves the flag
            // within the stored value.
            get { return this.GetFlag(1); }
            set { this.SetFlag(1, value); }
        }
    }
}
