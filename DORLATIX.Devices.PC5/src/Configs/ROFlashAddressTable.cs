/*
 * Holds four 32-bit configuration addresses behind a 4-byte size field and converts them to and
 * from a 20-byte block. DeserializeBinary decides how many addresses to read from the Size
 * property already set on the object, not from the buffer or its first four bytes. Size must
 * therefore be at least 8 before it runs for any address to be read; with Size 0, all four
 * addresses become 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
namespace DORLATIX.Devices.PC5.Configs
{
  [DisplayName("Read Only Flash Address Table")]
  [ConfigurationDisplayPath(@"System\Address Tables")]
  public sealed class ROFlashAddressTable : BinaryConfiguration
  {
    /// <summary>
    /// Four bytes of Size plus four 4-byte addresses: 4+4×4 = 20.
    /// </summary>
    public const uint DefaultSize = 20;
    public const uint MinimumAddress = 0x7000;
    public const uint MaximumAddress = 0x7fff;

    #region Version
    [Category(@"Version")]
    [DisplayName("Size")]
    [Description("The size in bytes of the read only address table. (Default=20)")]
    public uint Size
    {
      get;
      set;
    }
    #endregion

    #region Addresses

    [Category(@"Addresses")]
    [DisplayName(@"System Configuration Address")]
    [Description(@"The starting address for the system configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint SystemInfoConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"ADC Configuration Address")]
    [Description(@"The starting address for the analog-to-digital (ADC) configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint AnalogConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"DAC Configuration Address")]
    [Description(@"The starting address for the digital-to-analog (DAC) configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint DigitalConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Exempt Configuration Address")]
    [Description(@"The starting address for the exempt (EX) configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint EXConfigurationAddress
    {
      get;
      set;
    }

    #endregion Addresses

    public ROFlashAddressTable()
      : base()
    {
    }
    
    public override void Default()
    {
      Size = DefaultSize;
    }

    #region IBinarySerializable Members
    /// <summary>
    /// Offsets step by 4 from byte 4, and each address is read only when Size reaches the end of
    /// its slot. With Size 12, the system and analog addresses come from bytes 4 and 8, while the
    /// other two are set to 0.
    /// </summary>
    public override void DeserializeBinary(byte[] data)
    {
      SystemInfoConfigurationAddress = (uint)(Size >= 8 ? BitConverter.ToUInt32(data, 4) : 0);
      AnalogConfigurationAddress = (uint)(Size >= 12 ? BitConverter.ToUInt32(data, 8) : 0);
      DigitalConfigurationAddress = (uint)(Size >= 16 ? BitConverter.ToUInt32(data, 12) : 0);
      EXConfigurationAddress = (uint)(Size >= 20 ? BitConverter.ToUInt32(data, 16) : 0);
    }

    /// <summary>
    /// Writes Size and all four addresses into a fresh DefaultSize array whatever Size holds, so
    /// the output always has 20 bytes.
    /// </summary>
    public override byte[] SerializeBinary()
    {
      byte[] data = new byte[DefaultSize];

      BitConverter.GetBytes(Size).CopyTo(data, 0);
      BitConverter.GetBytes(SystemInfoConfigurationAddress).CopyTo(data, 4);
      BitConverter.GetBytes(AnalogConfigurationAddress).CopyTo(data, 8);
      BitConverter.GetBytes(DigitalConfigurationAddress).CopyTo(data, 12);
      BitConverter.GetBytes(EXConfigurationAddress).CopyTo(data, 16);

      return data;
    }
    #endregion

  }
}
