/*
 * Maps PC5 console configuration blocks between editable properties and raw byte arrays. Two
 * flag-group classes expose numbered flags of a 32-bit value as yes/no properties, 28 in the first
 * group and 9 in the second, all read and written through the base class's GetFlag and SetFlag.
 * Three BinaryConfiguration classes each describe a block that starts with a four-byte Size and
 * then holds fields at fixed offsets, which DeserializeBinary reads and SerializeBinary writes,
 * multi-byte values in BitConverter's machine byte order. Default only assigns Size, and each
 * serializer always emits a zero-filled array of its DefaultSize. Device gates every read on the
 * Size it already holds, so Default or an assigned Size must come before DeserializeBinary for any
 * of its fields to be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    #region Property Flag Objects



    /// <summary>
    /// Flags used for determining which modules are activated
    /// </summary>
    public sealed class SystemInfoModuleFlagsA : ConfigurationFlagGroupU32
    {
        #region Properties

        /// <summary>
        /// ADC Module Enabled
        /// </summary>
        [DisplayName("Module ADC Enabled")]
        [Description("Specifies whether the ADC module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleADCEnable
        {
            // Flag index 0 of this group; the properties below take indexes 0 through 27 in
            // declaration order, so a new module needs an unused index, and moving an existing
            // index would make stored values read as a different module.
            get { return GetFlag(0); }
            set { SetFlag(0, value); }
        }

        /// <summary>
        /// Gets or sets the pwm module enable
        /// </summary>
        [DisplayName("Module PWM Enabled")]
        [Description("Specifies whether the PWM module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModulePWMEnable
        {
            get { return GetFlag(1); }
            set { SetFlag(1, value); }
        }

        /// <summary>
        /// Gets or sets the dac module enable
        /// </summary>
        [DisplayName("Module DAC Enabled")]
        [Description("Specifies whether the DAC module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleDACEnable
        {
            get { return GetFlag(2); }
            set { SetFlag(2, value); }
        }

        /// <summary>
        /// Gets or sets the o2 module enable
        /// </summary>
        [DisplayName("Module O2 Enabled")]
        [Description("Specifies whether the O2 module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleO2Enable
        {
            get { return GetFlag(3); }
            set { SetFlag(3, value); }
        }

        /// <summary>
        /// Gets or sets the vrin module enable
        /// </summary>
        [DisplayName("Module VR Input Enabled")]
        [Description("Specifies whether the VR input module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleVRINEnable
        {
            get { return GetFlag(4); }
            set { SetFlag(4, value); }
        }

        /// <summary>
        /// Flag index 5; this and the following properties without summaries follow the same
        /// one-property-per-index pattern as the documented ones above.
        /// </summary>
        [DisplayName("Module VR Output Enabled")]
        [Description("Specifies whether the VR output module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleVROUTEnable
        {
            get { return GetFlag(5); }
            set { SetFlag(5, value); }
        }

        [DisplayName("Module Digital Enabled")]
        [Description("Specifies whether the digital module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleDigitalEnable
        {
            get { return GetFlag(6); }
            set { SetFlag(6, value); }
        }

        
        /// <summary>
        /// Index 7 sits between the digital module at 6 and J1850 at 8; the indexes run without
        /// gaps up to 27.
        /// </summary>
        [DisplayName("Module AD5247 Enabled")]
        [Description("Specifies whether the AD5247 module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleAD5247Enable
        {
            get { return GetFlag(7); }
            set { SetFlag(7, value); }
        }

        [DisplayName("Module J1850 Enabled")]
        [Description("Specifies whether the J1850 module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleJ1850Enable
        {
            get { return GetFlag(8); }
            set { SetFlag(8, value); }
        }

        [DisplayName("Module USB Enabled")]
        [Description("Specifies whether the USB module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleUSBEnable
        {
            get { return GetFlag(9); }
            set { SetFlag(9, value); }
        }

        [DisplayName("Module CAN Enabled")]
        [Description("Specifies whether the CAN module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleCANEnable
        {
            get { return GetFlag(10); }
            set { SetFlag(10, value); }
        }

        [DisplayName("Module I2C Enabled")]
        [Description("Specifies whether the I2C module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleI2CEnable
        {
            get { return GetFlag(11); }
            set { SetFlag(11, value); }
        }

        [DisplayName("Module TPS Enabled")]
        [Description("Specifies whether the TPS module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleTPSEnable
        {
            get { return GetFlag(12); }
            set { SetFlag(12, value); }
        }

        [DisplayName("Module Speed Gear Enabled")]
        [Description("Specifies whether the speed/gear module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleSpeedGearEnable
        {
            get { return GetFlag(13); }
            set { SetFlag(13, value); }
        }

        [DisplayName("Module Engine Temperaturature Enabled")]
        [Description("Specifies whether the engine temp module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleEngineTempEnable
        {
            get { return GetFlag(14); }
            set { SetFlag(14, value); }
        }

        [DisplayName("Module Pressure Enabled")]
        [Description("Specifies whether the pressure module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModulePressureEnable
        {
            get { return GetFlag(15); }
            set { SetFlag(15, value); }
        }

        [DisplayName("Module System Voltage Enabled")]
        [Description("Specifies whether the system voltage module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleSystemVoltageEnable
        {
            get { return GetFlag(16); }
            set { SetFlag(16, value); }
        }

        [DisplayName("Module Wideband Enabled")]
        [Description("Specifies whether the wideband module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleWidebandEnable
        {
            get { return GetFlag(17); }
            set { SetFlag(17, value); }
        }

        [DisplayName("Module CAN Rx Enabled")]
        [Description("Specifies whether the CAN RX module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleCANRxEnable
        {
            get { return GetFlag(18); }
            set { SetFlag(18, value); }
        }

        [DisplayName("Module CAN Tx Enabled")]
        [Description("Specifies whether the CAN TX module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleCANTxEnable
        {
            get { return GetFlag(19); }
            set { SetFlag(19, value); }
        }

        [DisplayName("Module HV Flyback Enabled")]
        [Description("Specifies whether the high voltage flyback module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleHVFlybackEnable
        {
            get { return GetFlag(20); }
            set { SetFlag(20, value); }
        }

        [DisplayName("Module AD5243 Enabled")]
        [Description("Specifies whether the AD5243 module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleAD5243Enable
        {
            get { return GetFlag(21); }
            set { SetFlag(21, value); }
        }

        [DisplayName("Module Trim Pot Enabled")]
        [Description("Specifies whether the trim pot module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleTrimPotEnable
        {
            get { return GetFlag(22); }
            set { SetFlag(22, value); }
        }

        [DisplayName("Module Global Trim Enabled")]
        [Description("Specifies whether the global trim module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleGlobalTrimEnable
        {
            get { return GetFlag(23); }
            set { SetFlag(23, value); }
        }

        [DisplayName("Module Multi Map Enabled")]
        [Description("Specifies whether the multi-map module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleMultiMapEnable
        {
            get { return GetFlag(24); }
            set { SetFlag(24, value); }
        }

        [DisplayName("Module Pulse Width Tuning Enabled")]
        [Description("Specifies whether the pulse width tuning module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModulePulseWidthTuningEnable
        {
            get { return GetFlag(25); }
            set { SetFlag(25, value); }
        }

        /// <summary>
        /// Module used when designing for custom users
        /// </summary>
        [DisplayName("Module Ex Unit Enabled")]
        [Description("Specifies whether the Ex module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleExUnitEnable
        {
            get { return GetFlag(26); }
            set { SetFlag(26, value); }
        }


        /// <summary>
        /// Module used for lab programming functions
        /// </summary>
        [DisplayName("Module UART Enabled")]
        [Description("Specifies whether the UART is enabled. (THANKS JORDAN)")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleUARTUnitEnable
        {
            // Index 27 is the highest index this class uses.
            get { return GetFlag(27); }
            set { SetFlag(27, value); }
        }

        #endregion
    }

    /// <summary>
    /// Additional Flags used for determining which modules are activated
    /// </summary>
    public sealed class SystemInfoModuleFlagsB : ConfigurationFlagGroupU32
    {
        #region Properties

        /// <summary>
        /// Module Map Switch Enable
        /// </summary>
        [DisplayName("Module Map Switch Enabled")]
        [Description("Specifies whether the map switch module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleMapSwitchEnable
        {
            // Indexing restarts at 0 because this is a separate flag group with its own value;
            // index 0 here is unrelated to ModuleADCEnable's index 0 in SystemInfoModuleFlagsA.
            get { return GetFlag(0); }
            set { SetFlag(0, value); }
        }

        /// <summary>
        /// Modules quick shft enable
        /// </summary>
        [DisplayName("Module Quick Shift Enabled")]
        [Description("Specifies whether the quick shift module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleQuickShiftEnable
        {
            get { return GetFlag(1); }
            set { SetFlag(1, value); }
        }

        /// <summary>
        /// Module Rev Limit Enable
        /// </summary>
        [DisplayName("Module Rev Limit Enabled")]
        [Description("Specifies whether the rev limit module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleRevLimitEnable
        {
            get { return GetFlag(2); }
            set { SetFlag(2, value); }
        }

        /// <summary>
        /// Module Rev Extend Enable
        /// </summary>
        [DisplayName("Module Rev Extend Enabled")]
        [Description("Specifies whether the rev x-tend module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleRevExtendEnable
        {
            get { return GetFlag(3); }
            set { SetFlag(3, value); }
        }

        /// <summary>
        /// Module Accel Pump Enable
        /// </summary>
        [DisplayName("Module Accel Pump Enabled")]
        [Description("Specifies whether the accel pump module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleAccelPumpEnable
        {
            get { return GetFlag(4); }
            set { SetFlag(4, value); }
        }

        /// <summary>
        /// Module Start Fuel Enable
        /// </summary>
        [DisplayName("Module Start Fuel Enabled")]
        [Description("Specifies whether the start fuel module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleStartFuelEnable
        {
            get { return GetFlag(5); }
            set { SetFlag(5, value); }
        }

        /// <summary>
        /// Module Auto Tune Enable
        /// </summary>
        [DisplayName("Module Auto Tune Enabled")]
        [Description("Specifies whether the auto tune module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleAutoTuneEnable
        {
            get { return GetFlag(6); }
            set { SetFlag(6, value); }
        }

        /// <summary>
        /// Module Launch Control Enable
        /// </summary>
        [DisplayName("Module Launch Control Enabled")]
        [Description("Specifies whether the launch control module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleLaunchControlEnable
        {
            get { return GetFlag(7); }
            set { SetFlag(7, value); }
        }

        /// <summary>
        /// Module Speed Limiter Enable
        /// </summary>
        [DisplayName("Module Speed Limit Enabled")]
        [Description("Specifies whether the speed limit module is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool ModuleSpeedLimitEnable
        {
            // Index 8 is the highest used here, so this group's properties cover indexes 0 through
            // 8 only.
            get { return GetFlag(8); }
            set { SetFlag(8, value); }
        }

        #endregion
    }

    #endregion

    #region System Settings

    /// <summary>
    /// The system voltage configurations
    /// </summary>
    [ConfigurationDisplayPath(@"System\Inputs")]
    [DisplayName("System Voltage")]
    public class SystemVoltage : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// Default size of the configuration
        /// </summary>
        public const uint DefaultSize = 9;

        #endregion

        #region Properties

        #region Version

        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the system voltage configuration.")]
        public uint Size { get; set; }

        #endregion

        #region Mode

        /// <summary>
        /// Gets or sets whether or not the system voltage input is enabled.
        /// </summary>
        [Category("Mode")]
        [DisplayName("Enabled")]
        [Description("Specifies whether the system voltage input is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool Enabled { get; set; }

        #endregion

        #region Analog

        /// <summary>
        /// The adc driver analog channel
        /// </summary>
        [Category("Analog")]
        [DisplayName("Analog Channel")]
        [Description("The analog channel to use for the input source.")]
        public AnalogProcessorChannel ADCChannel { get; set; }

        #endregion

        #region Value

        /// <summary>
        /// Gets or sets the sample rate
        /// </summary>
        [Category("Value")]
        [DisplayName("Sample Rate")]
        [Description("The sample rate for the analog measurement in milliseconds.")]
        public ushort SampleRate { get; set; }

        #endregion

        #region Analog Average Count

        /// <summary>
        /// The number of raw analog measurements averaged to produce final analog measurement. (1-20)
        /// </summary>
        [Category("Analog")]
        [DisplayName("Analog Average Count")]
        [Description("The number of raw analog measurements averaged to produce final analog measurement. (1-20)")]
        public byte ADCAverageCount { get; set; }
        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Loads the default values for the configuration based on
        /// a known PC5 console configuration.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset; Enabled, ADCChannel, SampleRate and ADCAverageCount keep
            // whatever values they already held.
            Size = DefaultSize;
        }

        /// <summary>
        /// Deserializes the binary data into the current configuration
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinary(byte[] data)
        {
            // Byte 4 holds the enable state in bit 0 only, so a stored 0x03 still reads as
            // enabled; this read has no length check, so data needs at least five bytes. Size is
            // not taken from data here and keeps its current value.
            Enabled = (data[4] & 0x01) != 0;

            // The channel falls back to 0 when data ends before byte 5, and the cast to
            // AnalogProcessorChannel accepts any byte value, including one that names no enum
            // member.
            int channel = 0;
            if(data.Length >= 6)
            {
                channel = data[5];
            }
            ADCChannel = (AnalogProcessorChannel)channel;

            // SampleRate spans bytes 6 and 7, so a block of 6 or 7 bytes gives 0 rather than a
            // partial value.
            SampleRate = (data.Length >= 8 ? BitConverter.ToUInt16(data, 6) : (ushort)0);
            // The 1-20 range in the property's description is not enforced here: any byte is taken
            // as it is, and the count is 0 when data has fewer than nine bytes.
            ADCAverageCount = (data.Length >= 9 ? data[8] : (byte)0);

        }

        /// <summary>
        /// Serializes the configuration into binary data for the console
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinary()
        {
            // The buffer is always nine bytes whatever Size holds, so changing Size alters only
            // the header value and not the written length.
            byte[] data = new byte[DefaultSize];

            // Size fills bytes 0-3. Example on a little-endian machine with Size 9, Enabled true,
            // channel 3, SampleRate 100 and count 10: 09 00 00 00 01 03 64 00 0A.
            BitConverter.GetBytes(Size).CopyTo(data, 0);
            

            // Only bit 0 of byte 4 is touched; because the array is freshly zeroed, the other
            // seven bits are always written as 0 and the clearing branch leaves the byte at 0.
            if (Enabled)
            {
                data[4] |= 0x01;
            }
            else
            {
                data[4] &= 0xFE;

            }

            // The channel goes into the single byte that DeserializeBinary reads back at offset 5.
            data[5] = (byte)ADCChannel;
            // The two bytes of SampleRate land at offsets 6 and 7, the same positions ToUInt16
            // reads them from.
            BitConverter.GetBytes(SampleRate).CopyTo(data, 6);
            data[8] = ADCAverageCount;
            return data;
        }

        #endregion
    }

    

    /// <summary>
    /// The default table list
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [ConfigurationDisplayPath(@"System\Address Tables")]
    [DisplayName("Default Address Table")]
    public sealed class DefaultAddressTable : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// Size of the default address table
        /// </summary>
        public const uint DefaultSize = 24;

        #endregion

        #region Properties

        /// <summary>
        /// The size of this address table
        /// </summary> 
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the default address table. (Default=20)")]
        public uint Size { get; set; }

        /// <summary>
        /// Table List Address
        /// </summary>
        [Category("Addresses")]
        [DisplayName("Table List Address")]
        [Description("The starting address for the table header list")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint TableListAddress { get; set; }

        /// <summary>
        /// Stored at offset 8 between TableListAddress and the FRAM address; it is still read and
        /// written although its description marks it as not used, so the offsets of the fields
        /// after it stay fixed.
        /// </summary>
        [Category("Addresses")]
        [DisplayName("Exempt Table List Address")]
        [Description("(NOT USED) The starting address for the exempt table header list")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint ExemptTableListAddress { get; set; }

        /// <summary>
        /// FRAM Address Table
        /// </summary>
        [Category("Addresses")]
        [DisplayName("FRAM Configuration Address")]
        [Description("The starting address for the FRAM memory configuration block.")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint FramAddressTableConfigurationAddress { get; set; }

        /// <summary>
        /// Flash Address Table
        /// </summary>
        [Category("Addresses")]
        [DisplayName("Read Only Flash Address")]
        [Description("The starting address for the read only flash memory configuration block.")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint ReadOnlyFlashAddressTableConfigurationAddress { get; set; }

        /// <summary>
        /// Flash Address Table
        /// </summary>
        [Category("Addresses")]
        [DisplayName("Read Write Flash Address")]
        [Description("The starting address for the read write flash memory cofiguration block.")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint ReadWriteFlashAddressTableConfigurationAddress { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Loads the default values for the configuration based on
        /// a known PC5 console configuration.
        /// </summary>
        public override void Default()
        {
            // Only Size is set to 24; every address keeps its current value.
            Size = DefaultSize;
        }

        /// <summary>
        /// Deserializes binary data into the current configuration
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinary(byte[] data)
        {
            // A missing or zero size header falls back to DefaultSize, so a short block or one
            // whose header is zero is treated as a full 24-byte table.
            Size = (uint)(data.Length >= 4 ? BitConverter.ToUInt32(data, 0) : 0);
            if (Size == 0)
            {
                Size = DefaultSize;
            }
            // Each address is gated by Size rather than data.Length, so data must really hold the
            // bytes that Size promises, because ToUInt32 throws when fewer than four bytes remain
            // at the offset. Example: an 8-byte array whose header reads 0 gets Size 24, reads
            // offset 4, then fails at offset 8.
            TableListAddress = (uint)(Size >= 8 ? BitConverter.ToUInt32(data, 4) : 0);
            ExemptTableListAddress = (uint)(Size >= 12 ? BitConverter.ToUInt32(data, 8) : 0);
            FramAddressTableConfigurationAddress = (uint)(Size >= 16 ? BitConverter.ToUInt32(data, 12) : 0);
            // Offset 16 holds the read-write flash address and offset 20 the read-only one, the
            // reverse of the order the properties are declared in; SerializeBinary writes them in
            // the same order as this reader.
            ReadWriteFlashAddressTableConfigurationAddress = (uint)(Size >= 20 ? BitConverter.ToUInt32(data, 16) : 0);
            // Comparing with DefaultSize here is the same as checking Size >= 24, the end of the
            // last field.
            ReadOnlyFlashAddressTableConfigurationAddress = (uint)(Size >= DefaultSize ? BitConverter.ToUInt32(data, 20) : 0);
            // A zero read-only address, whether stored as zero or skipped because Size is under
            // 24, is read again from offset 20 when the array itself holds 24 bytes or more.
            // Example: a header Size of 20 with a 24-byte array skips offset 20 above and picks it
            // up here.
            if (ReadOnlyFlashAddressTableConfigurationAddress == 0 && data.Length >= 24)
            {
                ReadOnlyFlashAddressTableConfigurationAddress = BitConverter.ToUInt32(data, 20);
            }
        }

        /// <summary>
        /// Serializes the configuration into binary data for the console
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinary()
        {
            // Always 24 bytes; the Size written into the header is the current property and may
            // differ from the array length.
            byte[] data = new byte[DefaultSize];

            BitConverter.GetBytes(Size).CopyTo(data, 0);
            BitConverter.GetBytes(TableListAddress).CopyTo(data, 4);
            BitConverter.GetBytes(ExemptTableListAddress).CopyTo(data, 8);
            BitConverter.GetBytes(FramAddressTableConfigurationAddress).CopyTo(data, 12);
            BitConverter.GetBytes(ReadWriteFlashAddressTableConfigurationAddress).CopyTo(data, 16);
            BitConverter.GetBytes(ReadOnlyFlashAddressTableConfigurationAddress).CopyTo(data, 20);
            return data;
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// The console configuration
    /// </summary>
    [DisplayName("Device")]
    [ConfigurationDisplayPath(@"System\Setup")]
    public sealed class Device : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// default version of the configuration
        /// </summary>
        public const uint DefaultSize = 24;

        #endregion

        #region Properties

        #region Version

        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the device configuration. (Default=24)")]
        public uint Size { get; set; }
        #endregion


        #region Source
        /// <summary>
        /// Gets or sets the source of the engine rpm for the console.
        /// </summary>
        [Category("Source")]
        [DisplayName("RPM Source")]
        [Description("Specifies the source for the engine rpm calculation.")]
        public DeviceRPMSource RPMSource { get; set; }
        #endregion

        #region Map

        /// <summary>
        /// Gets or sets the default map position.
        /// </summary>
        [Category("Map")]
        [DisplayName("Default Map Position")]
        [Description("Specifies the default map position that will be used when no other input is controlling the current map position.")]
        public byte DefaultMapPosition { get; set; }

        #endregion

        #region Dual Slope

        /// <summary>
        /// Gets or sets the dual slope threshold
        /// </summary>
        [Category("Dual Slope")]
        [DisplayName("Threshold")]
        [Description("Specifies the percent point for dual slope cells will begin changing in increments of 'Dual Slope Step Size' amounts. (i.e. fuel adjustment cells move in increments of 2% after they have a value greater than +60%)")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte DualSlopeThreshold { get; set; }


        /// <summary>
        /// Gets or sets the dual slope step size
        /// </summary>
        [Category("Dual Slope")]
        [DisplayName("Step Size")]
        [Description("Specifies the step size for incrementing for dual slope cells. (i.e. fuel adjustment cells move in increments of 2% after they have a value greater than +60%)")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte DualSlopeStepSize { get; set; }

        #endregion

        #region Limits

        /// <summary>
        /// Gets or sets the maximum fuel enrichment
        /// </summary>
        [Category("Limits")]
        [DisplayName("Maximum Fuel Enrichment")]
        [Description("Specifies the maximum total adjustment of percent fuel enrichment allowed by the device.")]
        [TypeConverter(typeof(DecimalPercentTypeConverter))]
        public decimal MaximumFuelEnrichment { get; set; }

        /// <summary>
        /// Gets or sets the maximum fuel enleanment
        /// </summary>
        [Category("Limits")]
        [DisplayName("Maximum Fuel Enleanment")]
        [Description("Specifies the maximum total adjustment of percent fuel enleanment allowed by the device.")]
        [TypeConverter(typeof(DecimalPercentTypeConverter))]
        public decimal MaximumFuelEnleanment { get; set; }

        /// <summary>
        /// Gets or sets the maximum ignition advance
        /// </summary>
        [Category("Limits")]
        [DisplayName("Maximum Ignition Advance")]
        [Description("Specifies the maximum total adjustment of ignition advance in degrees allowed by the device.")]
        [TypeConverter(typeof(DecimalDegreeTypeConverter))]
        public decimal MaximumIgnitionAdvance { get; set; }


        /// <summary>
        /// Gets or sets the maximum ignition retard
        /// </summary>
        [Category("Limits")]
        [DisplayName("Maximum Ignition Retard")]
        [Description("Specifies the maximum total adjustment of ignition retard in degrees allowed by the device.")]
        [TypeConverter(typeof(DecimalDegreeTypeConverter))]
        public decimal MaximumIgnitionRetard { get; set; }

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Loads the default values for the configuration based on
        /// a known PC5 console configuration.
        /// </summary>
        public override void Default()
        {
            // Only Size becomes 24. Because DeserializeBinary gates every field on this property,
            // an instance whose Size is below 5 reads none of the data bytes: RPMSource gets VR0
            // and the other fields get 0.
            Size = DefaultSize;
        }

        /// <summary>
        /// Deserializes the console settigns from binary data.
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinary(byte[] data)
        {

            // Size here is the current property, not a value read from data, and data[4] is read
            // only when Size is at least 5. Like the other Size-gated reads below, this throws
            // when data is shorter than Size claims.
            switch (Size >= 5 ? data[4] : (byte)0)
            {
                // Stored bytes 0 through 5 map to sources, and any other byte matches no case and
                // leaves RPMSource at its previous value. SerializeBinary writes the enum's
                // numeric value, so a source round-trips only when that value equals the case
                // number that reads it.
                case 0:
                    RPMSource = DeviceRPMSource.VR0;
                    break;
                case 1:
                    RPMSource = DeviceRPMSource.VR1;
                    break;
                case 2:
                    RPMSource = DeviceRPMSource.Channel0;
                    break;
                case 3:
                    RPMSource = DeviceRPMSource.Channel1;
                    break;
                case 4:
                    RPMSource = DeviceRPMSource.Channel2;
                    break;
                case 5:
                    RPMSource = DeviceRPMSource.Channel3;
                    break;
            }

            // The single-byte fields at offsets 5, 6 and 7 are each read only when Size covers
            // that byte, and are 0 otherwise.
            DefaultMapPosition = (Size >= 6 ? data[5] : (byte)0);

            DualSlopeThreshold = (Size >= 7 ? data[6] : (byte)0);
            DualSlopeStepSize = (Size >= 8 ? data[7] : (byte)0);

            // The limits are stored as signed 32-bit hundredths of a percent or degree. Example: a
            // stored 1250 reads as 12.50; dividing an int by 100 already gives at most two
            // decimals, so the rounding leaves the value unchanged.
            MaximumFuelEnrichment = (Size >= 12 ? Math.Round((decimal)BitConverter.ToInt32(data, 8) / 100, 2) : 0);
            // Enleanment and retard are stored negative and divided by -100 so the properties hold
            // positive magnitudes. Example: a stored -1000 becomes 10.00, and SerializeBinary's
            // multiply by -100 turns it back into -1000.
            MaximumFuelEnleanment = (Size >= 16 ? Math.Round((decimal)BitConverter.ToInt32(data, 12) / -100, 2) : 0);
            MaximumIgnitionAdvance = (Size >= 20 ? Math.Round((decimal)BitConverter.ToInt32(data, 16) / 100, 2) : 0);
            MaximumIgnitionRetard = (Size >= 24 ? Math.Round((decimal)BitConverter.ToInt32(data, 20) / -100, 2) : 0);
        }
        /// <summary>
        /// Serializes the configuration into binary data for the console
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinary()
        {
            // The output is always 24 bytes, with the current value of Size in the header whatever
            // that value is.
            byte[] data = new byte[DefaultSize];

            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // The enum's numeric value is narrowed to one byte, and the reader recognizes only 0
            // through 5.
            data[4] = (byte)RPMSource;
            data[5] = DefaultMapPosition;
            data[6] = DualSlopeThreshold;
            data[7] = DualSlopeStepSize;
            // Rounding to two places after multiplying by 100 leaves fractional hundredths in
            // place, and the cast to int then cuts them off toward zero. Example: 12.345 becomes
            // 1234.5, stays 1234.5 after rounding, and is written as 1234. A scaled value outside
            // the int range makes the decimal cast throw OverflowException.
            BitConverter.GetBytes((int)Math.Round(MaximumFuelEnrichment * 100, 2)).CopyTo(data, 8);
            // The negation mirrors the division by -100 in DeserializeBinary, so a positive
            // magnitude is stored as a negative count. Example: an enleanment of 7.25 is written
            // as -725, and the retard below follows the same rule.
            BitConverter.GetBytes((int)Math.Round(MaximumFuelEnleanment * -100, 2)).CopyTo(data, 12);
            BitConverter.GetBytes((int)Math.Round(MaximumIgnitionAdvance * 100, 2)).CopyTo(data, 16);
            BitConverter.GetBytes((int)Math.Round(MaximumIgnitionRetard * -100, 2)).CopyTo(data, 20);

            return data;
        }
        #endregion
    }
}
