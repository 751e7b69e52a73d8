using DORLATIX.Design;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// This is the configuration for all configurable J1850 channel setup.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class J1850ChannelFlags : DORLATIX.Devices.Configs.ConfigurationFlagGroupU32
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="J1850ChannelFlags"/> class.
		/// </summary>
		public J1850ChannelFlags()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="J1850ChannelFlags"/> class.
		/// </summary>
		/// <param name="value">The binary flags values as a <see cref="byte" />.</param>
		public J1850ChannelFlags(byte value) : base(value)
		{ }

		/// <summary>
		/// Gets or sets whether the engine RPM channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Engine RPM Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the engine rpm channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool EngineRPM
		{
			// Bit 0 of the flag word. Each channel below owns one fixed bit index, so renumbering
			// a property moves its bit in the stored value and changes what existing saved
			// settings mean.
			get => this.GetFlag(0);
			set => this.SetFlag(0, value);
		}

		/// <summary>
		/// Gets or sets whether the vehicle speed channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Vehicle Speed Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the vehicle speed channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool VehicleSpeed
		{
			// Bit 1. The indices run consecutively from 0 to 16 with no gaps, and no two
			// properties may share an index.
			get => this.GetFlag(1);
			set => this.SetFlag(1, value);
		}

		/// <summary>
		/// Gets or sets whether the engine temperature channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Engine Temperature Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the engine temperature channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool EngineTemperature
		{
			// Bit 2, engine temperature.
			get => this.GetFlag(2);
			set => this.SetFlag(2, value);
		}

		/// <summary>
		/// Gets or sets whether the intake air temperature channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Intake Air Temperature Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the intake air temperature channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool IntakeAirTemperature
		{
			// Bit 3, intake air temperature.
			get => this.GetFlag(3);
			set => this.SetFlag(3, value);
		}

		/// <summary>
		/// Gets or sets whether the ignition for the front cylinder is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Ignition Advance Front Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the ignition advance channel for the front cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool IgnitionAdvanceFront
		{
			// Bit 4. Front and rear cylinders use separate bits so each side can be switched on
			// alone.
			get => this.GetFlag(4);
			set => this.SetFlag(4, value);
		}

		/// <summary>
		/// Gets or sets whether the ignition for the rear cylinder is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Ignition Advance Rear Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the ignition advance channel for the rear cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool IgnitionAdvanceRear
		{
			// Bit 5, the rear counterpart of bit 4.
			get => this.GetFlag(5);
			set => this.SetFlag(5, value);
		}

		/// <summary>
		/// Gets or sets whether the battery voltage channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Battery Voltage Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the battery voltage channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool BatteryVoltage
		{
			// Bit 6, battery voltage.
			get => this.GetFlag(6);
			set => this.SetFlag(6, value);
		}

		/// <summary>
		/// Gets or sets whether the target RPM channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Target Idle RPM Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the target idle RPM channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool TargetIdleRPM
		{
			// Bit 7 is the last bit that fits in one byte. The byte constructor can only seed bits
			// 0 to 7, so the higher flags start cleared when that overload is used.
			get => this.GetFlag(7);
			set => this.SetFlag(7, value);
		}

		/// <summary>
		/// Gets or sets whether the manifold pressure channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Manifold Pressure Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the manifold pressure channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool ManifoldPressure
		{
			// Bit 8 is the first index past the low byte. It relies on the base group being 32
			// bits wide.
			get => this.GetFlag(8);
			set => this.SetFlag(8, value);
		}

		/// <summary>
		/// Gets or sets whether the throttle position channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Throttle Position Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the throttle position channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool ThrottlePosition
		{
			// Bit 9, throttle position.
			get => this.GetFlag(9);
			set => this.SetFlag(9, value);
		}

		/// <summary>
		/// Gets or sets whether the idle air control motor position channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Idle Air Control Position Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the idle air control motor position channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool IdleAirControlPosition
		{
			// Bit 10. Leaving out "this." here calls the same inherited method as the other
			// properties.
			get => GetFlag(10);
			set => SetFlag(10, value);
		}

		/// <summary>
		/// Gets or sets whether the pulse width of the front cylinder channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Pulse Width Front Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the fuel pulse width channel for the front cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool PulseWidthFront
		{
			// Bit 11, front fuel pulse width.
			get => this.GetFlag(11);
			set => this.SetFlag(11, value);
		}

		/// <summary>
		/// Gets or sets whether the pulse width of the rear cylinder channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Pulse Width Rear Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the fuel pulse width channel for the rear cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool PulseWidthRear
		{
			// Bit 12, rear fuel pulse width.
			get => this.GetFlag(12);
			set => this.SetFlag(12, value);
		}

		/// <summary>
		/// Gets or sets whether the accel enrichment channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Accel Enrichment Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the accel enrichment channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool AccelEnrichment
		{
			// Bit 13, accel enrichment.
			get => this.GetFlag(13);
			set => this.SetFlag(13, value);
		}

		/// <summary>
		/// Gets or sets whether the decel enleanment channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Decel Enleanment Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the decel enleanment channel is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool DecelEnleanment
		{
			// Bit 14, decel enleanment.
			get => this.GetFlag(14);
			set => this.SetFlag(14, value);
		}

		/// <summary>
		/// Gets or sets whether the front knock channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Knock Front Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the knock channel for the front cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool KnockFront
		{
			// Bit 15, front knock.
			get => GetFlag(15);
			set => SetFlag(15, value);
		}

		/// <summary>
		/// Gets or sets whether the rear knock channel is enabled.
		/// </summary>
		[PC5UserConfigurationDisplayName("Knock Rear Enabled")]
		[PC5UserConfigurationDescription("Specifies whether the knock channel for the rear cylinder is enabled")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool KnockRear
		{
			// Bit 16 is the highest index used. Bits 17 to 31 of the word are left alone by this
			// class.
			get => GetFlag(16);
			set => SetFlag(16, value);
		}
	}
}
