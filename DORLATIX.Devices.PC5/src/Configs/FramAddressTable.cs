using System;
using System.ComponentModel;

using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// This configuration represents the Fram address table for the PC5 device.
    /// </summary>
    [DisplayName("Fram Address Table"), ConfigurationDisplayPath("System\\Address Tables")]
    public sealed class FramAddressTable : BinaryConfiguration
    {
        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version"), DisplayName("Size"), Description("The size in bytes of the FRAM address table. (Default=68)")]
        public uint Size { get; set; }
        /// <summary>
        /// Gets or sets the starting address for primary feature table.
        /// </summary>
        [Category("Addresses"), DisplayName("Feature Configuration Address"), Description("The starting address for the feature configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint FeatureAddressTableConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for throttle position configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("TPS Configuration Address"), Description("The starting address for the throttle position sensor (TPS) configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint TPSConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for speed/gear configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Speed/Gear Configuration Address"), Description("The starting address for the speed and gear sensor configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint SpeedGearConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for J1850 port configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("J1850 Port Configuration Address"), Description("The starting address for the SAE J1850 port configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint J1850ConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for engine temperature configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Engine Temperature Configuration Address"), Description("The starting address for the engine temperature sensor configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint EngineTemperatureConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for intake manifold pressure configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Pressure Configuration Address"), Description("The starting address for the pressure sensor configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint PressureConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for system voltage configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("System Voltage Configuration Address"), Description("The starting address for the system voltage configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint SystemVoltageConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for wideband oxygen configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Wideband O2 Configuration Address"), Description("The starting address for the wideband oxygen sensor configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint WidebandConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for narrowband oxygen configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Narrowband O2 Configuration Address"), Description("The starting address for the narrowband oxygen sensor configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint O2ConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for onboard trim pot configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Trim Pot Configuration Address"), Description("The starting address for the trim pot configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint TrimPotConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for pulse width configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Pulse Width Configuration Address"), Description("The starting address for the pulse width configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint PulseWidthTuningConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address DORLATIX-Bus network configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Network Configuration Address"), Description("The starting address for the network configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint NetworkConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for CAN receive configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("CAN Receive Configuration Address"), Description("The starting address for the CAN receive (RX) configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint CANReceiveConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for CAN transmit configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("CAN Transmit Configuration Address"), Description("The starting address for the CAN transmit (TX) configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint CANTransmitConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address of the multiple map configuration
        /// </summary>
        [Category("Addresses"), DisplayName("Multiple Map Configuration Address"), Description("The starting address for the multiple map configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint MultiMapConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address of the global trims configuration
        /// </summary>
        [Category("Addresses"), DisplayName("Global Trims Configuration Address"), Description("The starting address for the global trims configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint GlobalTrimConfigurationAddress { get; set; }

        /// <summary>
        /// Gets or sets the default action expectation of the user page
        /// </summary>
        public override void Default()
        {
            // Only Size is set here. The sixteen address fields are left as they are.
            this.Size = FramAddressTable.DefaultSize;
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
            // MSB ordering
            this.FeatureAddressTableConfigurationAddress    = (this.Size >= 8U ? BitConverter.ToUInt32(data, 4) : 0);
            // The gate is the current Size, not data.Length, and Size itself is never read back
            // from data here. This makes the read depend on whatever Size was before the call, for
            // example the value set by Default().
            this.TPSConfigurationAddress                    = (this.Size >= 12U ? BitConverter.ToUInt32(data, 8) : 0);
            // Each threshold is the slot offset plus 4. A field is read only when Size covers all
            // four of its bytes, and otherwise it is set to zero.
            this.SpeedGearConfigurationAddress              = (this.Size >= 16U ? BitConverter.ToUInt32(data, 12) : 0);
            // Offsets climb by 4 in the same order as the property declarations and the writes in
            // SerializeBinary. Reordering any one of them shifts every later address.
            this.J1850ConfigurationAddress                  = (this.Size >= 20U ? BitConverter.ToUInt32(data, 16) : 0);
            this.EngineTemperatureConfigurationAddress      = (this.Size >= 24U ? BitConverter.ToUInt32(data, 20) : 0);
            this.PressureConfigurationAddress               = (this.Size >= 28U ? BitConverter.ToUInt32(data, 24) : 0);
            // A Size of 32 stops after this field, so the wideband address and every later address
            // come back as zero.
            this.SystemVoltageConfigurationAddress          = (this.Size >= 32U ? BitConverter.ToUInt32(data, 28) : 0);
            this.WidebandConfigurationAddress               = (this.Size >= 36U ? BitConverter.ToUInt32(data, 32) : 0);
            this.O2ConfigurationAddress                     = (this.Size >= 40U ? BitConverter.ToUInt32(data, 36) : 0);
            this.TrimPotConfigurationAddress                = (this.Size >= 44U ? BitConverter.ToUInt32(data, 40) : 0);
            this.PulseWidthTuningConfigurationAddress       = (this.Size >= 48U ? BitConverter.ToUInt32(data, 44) : 0);
            // The thresholds run from 8 up to 64 in steps of 4, so a Size that is not a multiple
            // of 4 behaves like the next lower multiple. For example, 50 reads up to offset 44.
            this.NetworkConfigurationAddress                = (this.Size >= 52U ? BitConverter.ToUInt32(data, 48) : 0);
            this.CANReceiveConfigurationAddress             = (this.Size >= 56U ? BitConverter.ToUInt32(data, 52) : 0);
            this.CANTransmitConfigurationAddress            = (this.Size >= 60U ? BitConverter.ToUInt32(data, 56) : 0);
            this.MultiMapConfigurationAddress               = (this.Size >= 64U ? BitConverter.ToUInt32(data, 60) : 0);
            // DefaultSize is 68 (0x44), which is the end of the final slot at offset 64. Only a
            // full-length table fills this field.
            this.GlobalTrimConfigurationAddress             = (this.Size >= FramAddressTable.DefaultSize ? BitConverter.ToUInt32(data, 64) : 0);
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
            // The output is always 68 bytes regardless of Size, so all sixteen addresses are
            // written even when Size is smaller.
            byte[] binary = new byte[FramAddressTable.DefaultSize];

            // MSB ordering
            BitConverter.GetBytes(this.Size).CopyTo(binary, 0);
            // Size takes bytes 0 to 3, and the addresses follow at offsets 4 through 64. These
            // offsets must match those used in DeserializeBinary.
            BitConverter.GetBytes(this.FeatureAddressTableConfigurationAddress).CopyTo(binary, 4);
            BitConverter.GetBytes(this.TPSConfigurationAddress).CopyTo(binary, 8);
            BitConverter.GetBytes(this.SpeedGearConfigurationAddress).CopyTo(binary, 12);
            BitConverter.GetBytes(this.J1850ConfigurationAddress).CopyTo(binary, 16);
            BitConverter.GetBytes(this.EngineTemperatureConfigurationAddress).CopyTo(binary, 20);
            BitConverter.GetBytes(this.PressureConfigurationAddress).CopyTo(binary, 24);
            BitConverter.GetBytes(this.SystemVoltageConfigurationAddress).CopyTo(binary, 28);
            BitConverter.GetBytes(this.WidebandConfigurationAddress).CopyTo(binary, 32);
            BitConverter.GetBytes(this.O2ConfigurationAddress).CopyTo(binary, 36);
            BitConverter.GetBytes(this.TrimPotConfigurationAddress).CopyTo(binary, 40);
            BitConverter.GetBytes(this.PulseWidthTuningConfigurationAddress).CopyTo(binary, 44);
            BitConverter.GetBytes(this.NetworkConfigurationAddress).CopyTo(binary, 48);
            BitConverter.GetBytes(this.CANReceiveConfigurationAddress).CopyTo(binary, 52);
            BitConverter.GetBytes(this.CANTransmitConfigurationAddress).CopyTo(binary, 56);
            BitConverter.GetBytes(this.MultiMapConfigurationAddress).CopyTo(binary, 60);
            BitConverter.GetBytes(this.GlobalTrimConfigurationAddress).CopyTo(binary, 64);
    
            // The result is seventeen 32-bit values, 68 bytes in total.
            return binary;
        }

        /// <summary>
        /// The default size.
        /// </summary>
        public const uint DefaultSize = 0x00000044U;
        /// <summary>
        /// The minimum address of the configuration.
        /// </summary>
        public const uint MinimumAddress = 0x80006800U;
        /// <summary>
        /// The maximum address of the configuration.
        /// </summary>
        public const uint MaximumAddress = 0x800073FFU;

    }
}
