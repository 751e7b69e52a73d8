using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

//imports for visual studio intellisense
using DORLATIX.Localization;

#pragma warning disable 0169 // disable unused fields warning for this file.

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Stores the configuration information for the productsauto tune feature.
    /// </summary>
    [DisplayName("Auto Tune")]
    [ConfigurationDisplayPath("User\\Features")]
    public sealed class AutoTune : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// Specifies the default size.
        /// </summary>
        public const uint DefaultSize = 46;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the auto tune configuration.")]
        public uint Size { get; set; }

        /// <summary>
        /// Gets the flags indicating whether various features are enabled/disabled.
        /// </summary>
        [Category("Flags")]
        [DisplayName("Flags")]
        [Description("The flags with enables/disables for various features.")]
        [TypeConverter(typeof(ConfigurationFlagGroup32TypeConverter))]
        [ReadOnly(true)]
        public AutoTuneFlags Flags { get; private set; }

        /// <summary>
        /// Gets or sets the number of times the closed loop routine
        /// wil make a fueling change within 10 revolutions of the engine.
        /// </summary>
        [Category("Closed Loop")]
        [DisplayName("Closed Loop Rate")]
        [Description("The number of times the closed loop routine makes a fuel correction within 10 engine revolutions.")]
        public byte ClosedLoopRate { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of milliseconds between fuel corrections.
        /// </summary>
        [Category("Closed Loop")]
        [DisplayName("Minimum Closed Loop Rate")]
        [Description("The minimum bound for the time in milliseconds between calculating fuel corrections.")]
        public byte MinimumClosedLoopRate { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds that must be exceeded to enter closed loop.
        /// </summary>
        [Category("Engine")]
        [Description("The engine run time in seconds that must be exceeded before entering closed loop.")]
        [DisplayName("Engine Run Time")]
        public float EngineRunTime { get; set; }

        /// <summary>
        /// Gets or sets the temperature that must be exceeded to enter closed loop.
        /// </summary>
        [Category("Engine")]
        [DisplayName("Engine Temperature")]
        [Description("The engine temperature that must be exceeded before entering closed loop.")]
        [TypeConverter(typeof(FloatDegreeTypeConverter))]
        public float EngineTemperature { get; set; }

        /// <summary>
        /// Gets or sets the maximum amount of fuel enrichment allowable by auto tune.
        /// </summary>
        [Category("Fuel")]
        [DisplayName("Maximum Fuel Enrichment")]
        [Description("The maximum amount of fuel enrichment allowable by the closed loop trims.")]
        public sbyte MaximumFuelEnrichment { get; set; }

        /// <summary>
        /// Gets or sets the maximum amount of fuel enleanment allowable by auto tune.
        /// </summary>
        [Category("Fuel")]
        [DisplayName("Maximum Fuel Enleanment")]
        [Description("The maximum amount of fuel enleanment allowable by the closed loop trims.")]
        public sbyte MaximumFuelEnleanment { get; set; }

        /// <summary>
        /// Gets or sets the maximum target AFR.
        /// </summary>
        [Category("AFR")]
        [DisplayName("Maximum Target AFR")]
        [Description("The maximum allowable target AFR.")]
        public float MaximumTargetAFR { get; set; }

        /// <summary>
        /// Gets or sets the Minimum target AFR.
        /// </summary>
        [Category("AFR")]
        [DisplayName("Minimum Target AFR")]
        [Description("The minimum allowable target AFR.")]
        public float MinimumTargetAFR { get; set; }

        /// <summary>
        /// Gets or sets the Maximum sample AFR.
        /// </summary>
        [Category("AFR")]
        [DisplayName("Maximum Sample AFR")]
        [Description("The maximum allowable sample AFR to remain in closed loop.")]
        public float MaximumSampleAFR { get; set; }

        /// <summary>
        /// Gets or sets the minimum AFR for sample AFR.
        /// </summary>
        [Category("AFR")]
        [DisplayName("Minimim Sample AFR")]
        [Description("The minimum allowable sample AFR to remain in closed loop.")]
        public float MinimumSampleAFR { get; set; }

        /// <summary>
        /// Gets the TPS filter configuration settings.
        /// </summary>
        [Category("TPS")]
        [DisplayName("TPS Filter")]
        [Description("The configuration settings for the TPS filter.")]
        [ReadOnly(true)]
        public AutoTPSFilter TPSFilter { get; private set; }

        /// <summary>
        /// Gets the enrichment aggressiveness configuration settings.
        /// </summary>
        [Category("Aggressiveness")]
        [DisplayName("Enrichment Aggressiveness")]
        [Description("The configuration settings for the enrichment aggressiveness.")]
        [ReadOnly(true)]
        public AutoTuneAggressiveness EnrichmentAggressiveness { get; private set; }

        /// <summary>
        /// Gets the enleanment aggressiveness configuration settings.
        /// </summary>
        [Category("Aggressiveness")]
        [DisplayName("Enleanment Aggressiveness")]
        [Description("The configuration settings for the enleanment aggressiveness.")]
        [ReadOnly(true)]
        public AutoTuneAggressiveness EnleanmentAggressiveness { get; private set; }

        /// <summary>
        /// Gets the sensor check configuration settings.
        /// </summary>
        [Category("Sensor")]
        [DisplayName("Sensor Check")]
        [Description("The configuration settings for the sensor check routine.")]
        [ReadOnly(true)]
        public AutoTuneSensorCheck SensorCheck { get; private set; }

        /// <summary>
        /// Gets the hardware switch configuration settings.
        /// </summary>
        [Category("Hardware")]
        [DisplayName("Hardware Switch")]
        [Description("The configuration settings for the hardware switch input.")]
        [ReadOnly(true)]
        public AutoTuneHardwareSwitch HardwareSwitch { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTune()
        {
            // Every child object is created here because the deserialize methods write into these
            // instances rather than replacing them. Without them, a buffer that is long enough
            // would cause a null dereference.
            Flags = new AutoTuneFlags();
            TPSFilter = new AutoTPSFilter();
            EnrichmentAggressiveness = new AutoTuneAggressiveness();
            EnleanmentAggressiveness = new AutoTuneAggressiveness();
            SensorCheck = new AutoTuneSensorCheck();
            HardwareSwitch = new AutoTuneHardwareSwitch();
            // Flags is registered with the base class as read-only, on top of the ReadOnly
            // attribute already on the property.
            base.ReadOnlyProperties.Add("Flags");
        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Defaults the configuration to normal values.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset; every other field keeps its current value.
            this.Size = DefaultSize;
        }

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            //deserialize the auto tune flags
            this.Flags.Value = (data.Length >= 8 ? (int)BitConverter.ToUInt32(data, 4) : 0);

            //deserialize the closed loop rate as fpm
            this.ClosedLoopRate = (data.Length >= 9 ? (byte)data[8] : (byte)0);

            //deserialize the min closed loop rate
            this.MinimumClosedLoopRate = (data.Length >= 10 ? (byte)data[9] : (byte)0);

            //deserialize the engine run time as seconds to the millisecond
            this.EngineRunTime = (data.Length >= 14 ? (float)(Math.Round((float)BitConverter.ToUInt32(data, 10) / 1000f, 3)) : (float)0);

            //deserialize the engine temperature to 0.1 degrees
            this.EngineTemperature = (data.Length >= 16 ? (float)(Math.Round(BitConverter.ToInt16(data, 14) / 10f, 1)) : (float)0);

            //deserialize the maximum fuel enrichment and enleanment
            this.MaximumFuelEnrichment = (data.Length >= 17 ? (sbyte)data[16] : (sbyte)0);
            // Enleanment is stored on the device as a positive magnitude and exposed here as a
            // negative value, so a stored 20 reads as -20.
            this.MaximumFuelEnleanment = (data.Length >= 18 ? (sbyte)(data[17] * -1) : (sbyte)0);

            //deserialize the maximum and minimum target AFR
            this.MaximumTargetAFR = (data.Length >= 19 ? (float)(Math.Round(data[18] / 10f, 1)) : (float)0);
            // AFR values are stored in tenths, so a stored 147 reads as 14.7.
            this.MinimumTargetAFR = (data.Length >= 20 ? (float)(Math.Round(data[19] / 10f, 1)) : (float)0);

            //deserialize the maximum and minimum sample AFR
            this.MaximumSampleAFR = (data.Length >= 21 ? (float)(Math.Round(data[20] / 10f, 1)) : (float)0);
            // Every field before this point falls back to zero when the buffer is too short to
            // hold it. Size, in bytes 0 to 3, is never read back.
            this.MinimumSampleAFR = (data.Length >= 22 ? (float)(Math.Round(data[21] / 10f, 1)) : (float)0);

            //deserialize the tps filter
            if(data.Length >= 28)
                this.TPSFilter.DeserializeBinary(data);

            //deserialize the enrichment aggressiveness
            if (data.Length >= 32)
            {
                // The aggressiveness blocks are copied out to offset 0 because
                // AutoTuneAggressiveness reads from the start of its buffer. The TPS filter,
                // sensor check and hardware switch blocks instead read the whole buffer at fixed
                // offsets.
                byte[] enrichment = new byte[4];
                Array.Copy(data, 28, enrichment, 0, 4);
                // The buffer length is checked before each nested block, so a short buffer leaves
                // that block with its previous values.
                this.EnrichmentAggressiveness.DeserializeBinary(enrichment);
            }

            //deserialize the enleanment aggressiveness
            if (data.Length >= 36)
            {
                byte[] enleanment = new byte[4];
                Array.Copy(data, 32, enleanment, 0, 4);
                this.EnleanmentAggressiveness.DeserializeBinary(enleanment);
            }

            //deserialize the sensor check settings
            if (data.Length >= 42)
                this.SensorCheck.DeserializeBinary(data);

            //deserialize the hardware switch settings
            if (data.Length >= 46)
                this.HardwareSwitch.DeserializeBinary(data);
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            //make the data
            byte[] data = new byte[46];

            //add size to the data
            BitConverter.GetBytes(this.Size).CopyTo(data, 0);

            //add the flags to the data
            BitConverter.GetBytes(this.Flags.Value).CopyTo(data, 4);

            //add closed loop rate to the data
            data[8] = (byte)this.ClosedLoopRate;

            //add minimum closed loop rate to the data
            data[9] = (byte)this.MinimumClosedLoopRate;

            //add engine run time
            BitConverter.GetBytes((uint)Math.Round(this.EngineRunTime * 1000, 3)).CopyTo(data, 10);

            //add engine temperature
            BitConverter.GetBytes((ushort)Math.Round(this.EngineTemperature * 10, 1)).CopyTo(data, 14);

            //add maximum fuel enrichment and enleanment
            data[16] = (byte)this.MaximumFuelEnrichment;
            // This reverses the sign applied on read: -20 is written as 20. A positive value wraps
            // when cast to byte.
            data[17] = (byte)(this.MaximumFuelEnleanment * -1);

            //add maximum AFR settings
            data[18] = (byte)Math.Round(this.MaximumTargetAFR * 10, 1);
            // Values are scaled to tenths and must be between 0 and 25.5 to fit in one byte, for
            // example 14.7 becomes 147.
            data[19] = (byte)Math.Round(this.MinimumTargetAFR * 10, 1);

            //add sample afr settings
            data[20] = (byte)Math.Round(this.MaximumSampleAFR * 10, 1);
            // Rounding to one decimal place leaves the fraction intact, so the cast to byte
            // truncates it.
            data[21] = (byte)Math.Round(this.MinimumSampleAFR * 10, 1);

            //add tps filter
            this.TPSFilter.SerializeBinary().CopyTo(data, 22);

            //add enrichment aggressiveness
            this.EnrichmentAggressiveness.SerializeBinary().CopyTo(data, 28);

            //add enleanment aggressiveness
            this.EnleanmentAggressiveness.SerializeBinary().CopyTo(data, 32);

            //add sensor check
            this.SensorCheck.SerializeBinary().CopyTo(data, 36);

            //add hardware switch
            this.HardwareSwitch.SerializeBinary().CopyTo(data, 42);

            // The offsets here must match the fixed offsets that the nested deserializers read
            // from: 22, 28, 32, 36 and 42, which give 46 bytes in total.
            return (data);
        }

        #endregion
    }

    /// <summary>
    /// Extended configuration flags for the auto tune information.
    /// </summary>
    public class AutoTuneFlags : ConfigurationFlagGroup32
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTuneFlags()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTuneFlags(byte value)
            : base(value)
        {
        }

        /// <summary>
        /// Specifies whether closed loop requires reaching a specified run time.
        /// </summary>
        [DisplayName("Require Run Time")]
        [Description("Specifies whether there is the requirement of reaching the specified run time before entering closed loop control.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool RequireRunTime
        {
            // Bit 0 of the 32-bit flag word, read from offset 4 of the auto tune block.
            get { return (this.GetFlag(0)); }
            set { this.SetFlag(0, value); }
        }

        /// <summary>
        /// Specifies whether closed loop requires reaching a specified temeprature.
        /// </summary>
        [DisplayName("Require Temperature")]
        [Description("Specifies whether there is the requirement of reaching the specified temperature before entering closed loop control.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool RequireTemperature
        {
            // Bit 1 of the flag word.
            get { return (this.GetFlag(1)); }
            set { this.SetFlag(1, value); }
        }

        /// <summary>
        /// Specifies whether closed loop requires a hardware switch input.
        /// </summary>
        [DisplayName("Require Hardware Switch")]
        [Description("Specifies whether there is the requirement for hardware switch activation before entering closed loop control.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool RequireHardwareSwitch
        {
            // Bit 2 of the flag word.
            get { return (this.GetFlag(2)); }
            set { this.SetFlag(2, value); }
        }

        /// <summary>
        /// Specifies whether tuning should be paused on a TPS rate of change.
        /// </summary>
        [DisplayName("TPS Filter")]
        [Description("Specifies whether the throttle position filter option is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool TPSFilter
        {
            // Bit 3 of the flag word, separate from the TPSFilter settings object.
            get { return (this.GetFlag(3)); }
            set { this.SetFlag(3, value); }
        }

        /// <summary>
        /// Specifies whether checking the AFR sensors is enabled.
        /// </summary>
        [DisplayName("Sensor Check")]
        [Description("Specifies whether the checking of the afr sensor functionality is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool SensorCheck
        {
            // Bit 4 of the flag word.
            get { return (this.GetFlag(4)); }
            set { this.SetFlag(4, value); }
        }

        /// <summary>
        /// Specifies whether interpolation between closed loop cells is allowed.
        /// </summary>
        [DisplayName("Interpolation")]
        [Description("Specifies whether interpolation on the closed loop information is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool Interpolation
        {
            // Bit 5 of the flag word.
            get { return (this.GetFlag(5)); }
            set { this.SetFlag(5, value); }
        }
    }

    /// <summary>
    /// Represents the auto tune tps filter configuration information.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public class AutoTPSFilter : BinaryConfiguration
    {
        #region Properties

        /// <summary>
        /// Maximum allowable tps rate of change before tuning is exited.
        /// </summary>
        [DisplayName("Maximum Positive Rate Of Change")]
        [Description("The maximum allowable positive (accel) rate of change in throttle position before exiting closed loop.")]
        public float MaximumPositiveRateOfChange { get; set; }

        /// <summary>
        /// Maximum allowable tps rate of change before tuning is exited.
        /// </summary>
        [DisplayName("Maximum Negative Rate Of Change")]
        [Description("The maximum allowable negative (decel) rate of change in throttle position before exiting closed loop.")]
        public float MaximumNegativeRateOfChange { get; set; }

        /// <summary>
        /// Time in seconds to remain out of tune after a tps event.
        /// </summary>
        [DisplayName("Time")]
        [Description("The time in seconds to remain out of closed loop when triggered by a throttle change.")]
        public float Time { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTPSFilter()
        {
        }

        #endregion

        #region BinaryConfiguration

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            // This reads from the whole auto tune buffer, where the TPS filter block starts at
            // byte 22. The buffer returned by SerializeBinary starts at 0, so the two cannot be
            // round-tripped directly.
            int offset = 22;

            //deserialize max rate of changes
            this.MaximumPositiveRateOfChange = (float)(Math.Round((BitConverter.ToInt16(data, offset + 0) / 10f), 1));
            // Rates are signed tenths, so a stored -25 reads as -2.5.
            this.MaximumNegativeRateOfChange = (float)(Math.Round((BitConverter.ToInt16(data, offset + 2) / 10f), 1));

            //deserialize time
            this.Time = (float)(Math.Round((BitConverter.ToUInt16(data, offset + 4) / 1000f), 3));
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            // The 6-byte layout is two 16-bit rates followed by the time in milliseconds.
            byte[] data = new byte[6];

            //serialize max rate of changes
            BitConverter.GetBytes((short)Math.Round(this.MaximumPositiveRateOfChange * 10, 1)).CopyTo(data, 0);
            // Rounding to one decimal place leaves the fraction, and the cast to short truncates
            // it.
            BitConverter.GetBytes((short)Math.Round(this.MaximumNegativeRateOfChange * 10, 1)).CopyTo(data, 2);

            //serialize time
            BitConverter.GetBytes((ushort)Math.Round(this.Time * 1000, 3)).CopyTo(data, 4);

            // The caller copies this buffer to offset 22 of the auto tune block.
            return (data);
        }

        #endregion
    }

    /// <summary>
    /// Represents the unit's auto tune aggressiveness configuration
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public class AutoTuneAggressiveness : BinaryConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets or sets the minimum integrator step size.
        /// </summary>
        [DisplayName("Minimum Integrator Step Size")]
        [Description("The minimum allowable change made by the closed loop in a single calculation in 1/128th of a percent increments.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte MinimumIntegratorStepSize { get; set; }

        /// <summary>
        /// Gets or sets the maximum integrator step size.
        /// </summary>
        [DisplayName("Maximum Integrator Step Size")]
        [Description("The maximum allowable change made by the closed loop in a single calculation in 1/128th of a percent increments.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte MaximumIntegratorStepSize { get; set; }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        [DisplayName("Threshold")]
        [Description("The amount of error percent between target vs. sample AFR to calculate integrator between max and min step sizes.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte Threshold { get; set; }

        /// <summary>
        /// Gets or sets the slope value.
        /// </summary>
        [DisplayName("Slope")]
        [Description("The amount of gain percent of aggressiveness in proportion to error.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte Slope { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTuneAggressiveness()
        {
        }

        #endregion

        #region Base Overrides

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            // This reads a buffer that already starts at the block's first byte; AutoTune copies
            // the 4 bytes out before calling it.
            this.MinimumIntegratorStepSize = data[0];
            this.MaximumIntegratorStepSize = data[1];
            this.Threshold = data[2];
            this.Slope = data[3];
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            // The byte order must match DeserializeBinary: minimum, maximum, threshold, slope.
            return (new byte[4]
            {
                this.MinimumIntegratorStepSize,
                this.MaximumIntegratorStepSize,
                this.Threshold,
                this.Slope
            });
        }

        #endregion
    }

    /// <summary>
    /// Contains the auto tune sensor check configuration information.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public class AutoTuneSensorCheck : BinaryConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets or sets the rpm range.
        /// </summary>
        [DisplayName("RPM Range")]
        [Description("The range the engine RPM must remain within to perform a sensor check.")]
        public ushort RPMRange { get; set; }

        /// <summary>
        /// Gets or sets the tps range.
        /// </summary>
        [DisplayName("TPS Range")]
        [Description("The range the throttle position must remain within to perform a sensor check.")]
        public ushort TPSRange { get; set; }

        /// <summary>
        /// Gets or sets the percent adjustment change to use for the sensor check trigger.
        /// </summary>
        [DisplayName("Adjustment Trigger")]
        [Description("The percent change in fuel made by closed loop that triggers a sensor check.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte AdjustmentTrigger { get; set; }

        /// <summary>
        /// Gets or sets the percent adjustment change to use for the sensor check evaluation.
        /// </summary>
        [DisplayName("Adjustment Check")]
        [Description("The adjustment change in percent that must be seen to verify the sensor.")]
        [TypeConverter(typeof(BytePercentTypeConverter))]
        public byte AdjustmentCheck { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTuneSensorCheck()
        {
        }

        #endregion

        #region Base Overrides

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            // This reads from the whole auto tune buffer, where the sensor check block starts at
            // byte 36. A buffer from SerializeBinary alone starts at 0.
            int offset = 36;

            // Both ranges are 16-bit values in host byte order.
            this.RPMRange = BitConverter.ToUInt16(data, offset);
            this.TPSRange = BitConverter.ToUInt16(data, offset + 2);
            this.AdjustmentTrigger = data[offset + 4];
            this.AdjustmentCheck = data[offset + 5];
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            // The 6-byte layout is RPM range, TPS range, trigger, then check.
            byte[] data = new byte[6];

            BitConverter.GetBytes(this.RPMRange).CopyTo(data, 0);
            BitConverter.GetBytes(this.TPSRange).CopyTo(data, 2);
            data[4] = this.AdjustmentTrigger;
            data[5] = this.AdjustmentCheck;

            return (data);
        }

        #endregion
    }

    /// <summary>
    /// Represents the unit's auto tune hardware trigger configuration
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public class AutoTuneHardwareSwitch : BinaryConfiguration
    {
        /// <summary>
        /// Gets or sets the digital input bit used to filter the auto tune hardware trigger.
        /// </summary>
        [DisplayName("Input Channel")]
        [Description("The digital input channel for the hardware switch.")]
        public DigitalProcessorChannel InputChannel { get; set; }

        /// <summary>
        /// Gets or sets the digital input state that must be present to trigger the auto tune hardware trigger.
        /// </summary>
        [DisplayName("Trigger State")]
        [Description("The digital input state used to trigger the input.")]
        public DigitalState TriggerState { get; set; }

        /// <summary>
        /// Gets or sets the time in milliseconds to filter the hardware input for.
        /// Prevents from spurious events from triggering auto tune.
        /// </summary>
        [DisplayName("Filter Time")]
        [Description("The time in milliseconds that must elapsed between switch events.")]
        public ushort FilterTime { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoTuneHardwareSwitch()
        {
        }

        #region Base Overrides

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            // This reads from the whole auto tune buffer, where the hardware switch block starts
            // at byte 42.
            int offset = 42;

            // The enum casts are not checked, so an undefined byte value produces an enum value
            // with no name.
            this.InputChannel = (DigitalProcessorChannel)data[offset];
            this.TriggerState = (DigitalState)data[offset + 1];
            this.FilterTime = BitConverter.ToUInt16(data, offset + 2);
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            // The 4-byte layout is channel, state, then the filter time in milliseconds.
            byte[] data = new byte[4];

            data[0] = (byte)this.InputChannel;
            data[1] = (byte)this.TriggerState;
            BitConverter.GetBytes(this.FilterTime).CopyTo(data, 2);

            return (data);
        }

        #endregion //Base Overrides
    }
}
