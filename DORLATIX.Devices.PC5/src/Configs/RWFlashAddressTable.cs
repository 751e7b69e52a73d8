using System;
using System.ComponentModel;

using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// This configuration represents the Read/Write flash address table for the PC5 device.
    /// </summary>
    [DisplayName("Read Write Flash Address Table"), ConfigurationDisplayPath("System\\Address Tables")]
    public sealed class RWFlashAddressTable : BinaryConfiguration
    {
        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version"), DisplayName("Size"), Description("The size in bytes of the read write address table. (Default=20)")]
        public uint       Size { get; set; }
        /// <summary>
        /// Gets or sets the starting address for the device configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Device Configuration Address"), Description("The starting address for the primary device configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint DeviceConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for the channel configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("Channel Configuration Address"), Description("The starting address for the channel configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint ChannelConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for the variable reluctance (VR) configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("VR Configuration Address"), Description("The starting address for the variable reluctance (VR) configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint VRConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the starting address for the high voltage configuration.
        /// </summary>
        [Category("Addresses"), DisplayName("High Voltage Configuration Address"), Description("The starting address for the high voltage configuration"), TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint HighVoltageFlybackConfigurationAddress { get; set; }
        /// <summary>
        /// Gets or sets the default action expectation of the user page
        /// </summary>
        public override void Default()
        {
            // Only Size is set here. The address fields keep whatever values they already had, so
            // defaulting does not clear them.
            this.Size = RWFlashAddressTable.DefaultSize;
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
            this.DeviceConfigurationAddress             = (this.Size >= 8U ? BitConverter.ToUInt32(data, 4) : 0);
            // Each field is read only when Size reaches the end of its 4-byte slot. For example, a
            // Size of 12 reads offsets 4 and 8 and leaves the later fields at zero.
            this.ChannelConfigurationAddress            = (this.Size >= 12U ? BitConverter.ToUInt32(data, 8) : 0);
            this.VRConfigurationAddress                 = (this.Size >= 16U ? BitConverter.ToUInt32(data, 12) : 0);
            // DefaultSize is 20 (0x14), which is exactly the end of the last slot at offset 16. A
            // table shorter than that leaves this address at zero.
            this.HighVoltageFlybackConfigurationAddress = (this.Size >= DefaultSize ? BitConverter.ToUInt32(data, 16): 0);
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
            // The buffer is always DefaultSize bytes long, whatever Size holds. A smaller Size
            // still writes all five 4-byte slots.
            byte[] binary = new byte[ RWFlashAddressTable.DefaultSize];

            // MSB ordering
            BitConverter.GetBytes(this.Size).CopyTo(binary, 0);
            // The slot layout is Size at 0, then one address every 4 bytes starting at offset 4.
            // Deserialization uses the same offsets, so any change must be made in both places.
            BitConverter.GetBytes(this.DeviceConfigurationAddress).CopyTo(binary, 4);
            BitConverter.GetBytes(this.ChannelConfigurationAddress).CopyTo(binary, 8);
            BitConverter.GetBytes(this.VRConfigurationAddress).CopyTo(binary, 12);
            BitConverter.GetBytes(this.HighVoltageFlybackConfigurationAddress).CopyTo(binary, 16);
            
            // The result is 20 bytes: five 32-bit values in BitConverter byte order.
            return binary;
        }

        /// <summary>
        /// The default size.
        /// </summary>
        public const uint DefaultSize = 0x14U;
        /// <summary>
        /// The minimum address of the configuration.
        /// </summary>
        public const uint MinimumAddress = 0x00008000U;
        /// <summary>
        /// The maximum address of the configuration.
        /// </summary>
        public const uint MaximumAddress = 0x0000FFFFU;
    }
}
