using System;
using System.ComponentModel;

using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
namespace DORLATIX.Devices.PC5.Configs
{
  #region Feature Address Table

  // configures the feature address table within the configuration microcode
  [DisplayName("Feature Address Table")]
  [ConfigurationDisplayPath(@"System\Address Tables")]
  public sealed class FeatureAddressTable : BinaryConfiguration
  {
    /// <summary>
    /// Ten 4-byte fields: size, flags, then eight addresses.
    /// </summary>
    public const uint DefaultSize = 44;

    #region Version

    [Category(@"Version")]
    [DisplayName("Size")]
    [Description("The size in bytes of the feature address table. (Default=44)")]
    public uint Size
    {
      get;
      set;
    }

    #endregion

    #region Control

    [Category(@"Control")]
    [DisplayName("Flags")]
    [Description("The enable/disable flags for features within the feature address table configuration.")]
    public FeatureFlags Flags
    {
      get;
      private set;
    }
    #endregion Control

    #region Addresses

    [Category(@"Addresses")]
    [DisplayName(@"Map Switch Configuration Address")]
    [Description(@"The starting address for the map switch configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint MapSwitchConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Quick Shifter Configuration Address")]
    [Description(@"The starting address for the quick shifter configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint QuickShifterConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Rev Limiter Configuration Address")]
    [Description(@"The starting address for the rev limiter configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint RevLimiterConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Rev X-tend Configuration Address")]
    [Description(@"The starting address for the rev x-tend configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint RevXtendConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Start Up Fuel Configuration Address")]
    [Description(@"The starting address for the start up fuel configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint StartFuelConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Accel Pump Configuration Address")]
    [Description(@"The starting address for the accelerator pump configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint AccelPumpConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Auto Tune Configuration Address")]
    [Description(@"The starting address for the auto tune configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint AutoTuneConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Speed Limiter Configuration Address")]
    [Description(@"The starting address for the speed limiter configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint SpeedLimiterConfigurationAddress
    {
      get;
      set;
    }

    [Category(@"Addresses")]
    [DisplayName(@"Launch Controller Configuration Address")]
    [Description(@"The starting address for the launch controller configuration")]
    [TypeConverter(typeof(UInt32HexTypeConverter))]
    public uint LaunchControlConfigurationAddress
    {
      get;
      set;
    }

    #endregion Addresses

    public FeatureAddressTable()
      : base()
    {
      // Flags is edited through its own flag properties, never replaced from the grid, so it is
      // listed as read-only.
      Flags = new FeatureFlags();
      ReadOnlyProperties.Add("Flags");
    }

    public override void Default()
    {
      Size = DefaultSize;
    }

    #region IBinarySerializable Members
    public override void DeserializeBinary(byte[] data)
    {
      // A Size that is already set, for example by Default, is kept; the stored size is only taken
      // when Size is zero. Because Size is unsigned the "< 0" test is never true, so only values
      // above 44 are clamped to 44.
      if (Size == 0)
      {
        // ToUInt32 throws when data holds fewer than 4 bytes.
        Size = BitConverter.ToUInt32(data, 0);
        if (Size < 0 || Size > DefaultSize)
        {
          Size = DefaultSize;
        }
      }
      // Each field falls back to zero (or empty flags) when the buffer ends before it, so older,
      // shorter tables still load.
      Flags = data.Length >= 8 ? new FeatureFlags(BitConverter.ToInt32(data, 4)) : new FeatureFlags();
      MapSwitchConfigurationAddress = (uint)(data.Length >= 12 ? BitConverter.ToUInt32(data, 8) : 0);
      QuickShifterConfigurationAddress = (uint)(data.Length >= 16 ? BitConverter.ToUInt32(data, 12) : 0);
      RevLimiterConfigurationAddress = (uint)(data.Length >= 20 ? BitConverter.ToUInt32(data, 16) : 0);
      RevXtendConfigurationAddress = (uint)(data.Length >= 24 ? BitConverter.ToUInt32(data, 20) : 0);
      StartFuelConfigurationAddress = (uint)(data.Length >= 28 ? BitConverter.ToUInt32(data, 24) : 0);
      AccelPumpConfigurationAddress = (uint)(data.Length >= 32 ? BitConverter.ToUInt32(data, 28) : 0);
      AutoTuneConfigurationAddress = (uint)(data.Length >= 36 ? BitConverter.ToUInt32(data, 32) : 0);
      // On disk, launch control sits at 36 before speed limiter at 40, which is not the order of
      // the properties. SerializeBinary uses the same order and must stay in step.
      LaunchControlConfigurationAddress = (uint)(data.Length >= 40 ? BitConverter.ToUInt32(data, 36) : 0);
      SpeedLimiterConfigurationAddress = (uint)(data.Length >= 44 ? BitConverter.ToUInt32(data, 40) : 0);
    }

    public override byte[] SerializeBinary()
    {
      // Always 44 bytes, even when Size says less.
      byte[] data = new byte[DefaultSize];

      BitConverter.GetBytes(Size).CopyTo(data, 0);
      BitConverter.GetBytes(Flags.Value).CopyTo(data, 4);
      BitConverter.GetBytes(MapSwitchConfigurationAddress).CopyTo(data, 8);
      BitConverter.GetBytes(QuickShifterConfigurationAddress).CopyTo(data, 12);
      BitConverter.GetBytes(RevLimiterConfigurationAddress).CopyTo(data, 16);
      BitConverter.GetBytes(RevXtendConfigurationAddress).CopyTo(data, 20);
      BitConverter.GetBytes(StartFuelConfigurationAddress).CopyTo(data, 24);
      BitConverter.GetBytes(AccelPumpConfigurationAddress).CopyTo(data, 28);
      BitConverter.GetBytes(AutoTuneConfigurationAddress).CopyTo(data, 32);
      BitConverter.GetBytes(LaunchControlConfigurationAddress).CopyTo(data, 36);
      BitConverter.GetBytes(SpeedLimiterConfigurationAddress).CopyTo(data, 40);

      return data;
    }
    #endregion

  }

  /// <summary>
  /// Bit positions are the record's wire format; renumbering a flag changes what the device reads.
  /// </summary>
  public sealed class FeatureFlags : ConfigurationFlagGroup32
  {
    public FeatureFlags()
    {
    }

    public FeatureFlags(int value)
      : base(value)
    {
    }

    // This flag specifies whether or not the map switch feature will be included within the ECM software.
    [DisplayName("Map Switch")]
    [Description("Specifies whether or not the map switch feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool MapSwitch
    {
      get { return GetFlag(0); }
      set { SetFlag(0, value); }
    }

    // This flag specifies whether or not the rev limit feature will be included within the ECM software.
    [DisplayName("Rev Limit")]
    [Description("Specifies whether or not the rev limit feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool RevLimit
    {
      get { return GetFlag(1); }
      set { SetFlag(1, value); }
    }

    // This flag specifies whether or not the quick shift feature will be included within the ECM software.
    [DisplayName("Quick Shifter")]
    [Description("Specifies whether or not the quick shifter feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool QuickShift
    {
      get { return GetFlag(2); }
      set { SetFlag(2, value); }
    }

    // This flag specifies whether or not the rev x-tend feature will be included within the ECM software.
    [DisplayName("Rev X-tend")]
    [Description("Specifies whether or not the rev x-tend feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool RevXtend
    {
      get { return GetFlag(3); }
      set { SetFlag(3, value); }
    }

    // This flag specifies whether or not the accel pump feature will be included within the ECM software.
    [DisplayName("Accel Pump")]
    [Description("Specifies whether or not the accelerator pump feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool AccelPump
    {
      get { return GetFlag(4); }
      set { SetFlag(4, value); }
    }

    // This flag specifies whether or not the start fuel feature will be included within the ECM software.
    [DisplayName("Start-Up Fuel")]
    [Description("Specifies whether or not the start up fuel feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool StartFuel
    {
      get { return GetFlag(5); }
      set { SetFlag(5, value); }
    }

    // This flag specifies whether or not the auto tune feature will be included within the ECM software.
    [DisplayName("Auto Tune")]
    [Description("Specifies whether or not the autotune feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool AutoTune
    {
      get { return GetFlag(6); }
      set { SetFlag(6, value); }
    }

    // This flag specifies whether or not the O2 cold override feature will be in enabled.
    [DisplayName("O2 Cold Override")]
    [Description("Specifies whether or not the O2 sensor output is driven 1:1 while the input sensor is reading COLD.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool O2ColdOverrideEnabled
    {
      // Unlike its neighbours, this bit controls a behaviour rather than including a feature.
      get { return GetFlag(7); }
      set { SetFlag(7, value); }
    }

    // This flag specifies whether or not the Launch Control feature will be included within the ECM software.
    [DisplayName("Launch Controller")]
    [Description("Specifies whether or not the launch controller feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool LaunchControl
    {
      get { return GetFlag(8); }
      set { SetFlag(8, value); }
    }

    // This flag specifies whether or not the SpeedLimiter feature will be included within the ECM software.
    [DisplayName("Speed Limiter")]
    [Description("Specifies whether or not the speed limiter feature is enabled.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool SpeedLimiter
    {
      get { return GetFlag(9); }
      set { SetFlag(9, value); }
    }

    // This flag specifies whether or not the direct pressure compensation feature will be included within the ECM software.
    [DisplayName("Direct Pressure Compensation")]
    [Description("Enables/Disables the direct pressure compensation feature.")]
    [TypeConverter(typeof(BoolOnOffTypeConverter))]
    public bool DirectPressureCompensation
    {
      get { return GetFlag(10); }
      set { SetFlag(10, value); }
    }

  }

  #endregion Feature Address Table

}
