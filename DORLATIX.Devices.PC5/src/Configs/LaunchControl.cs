using DORLATIX.Design;
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// This is the configuration for the launch control function.
	/// </summary>
	[DisplayName("Launch Control")]
	[DORLATIX.Devices.Configs.Design.ConfigurationDisplayPathAttribute(@"User\Features")]
	public sealed class LaunchControl : DORLATIX.Devices.Configs.BinaryConfiguration
	{
		/// <summary>
		/// Length of the serialized record. It must equal the last offset written (31) plus the two
		/// bytes of the activate filter time, which gives 33.
		/// </summary>
		public const uint DefaultSize = 33;

		/// <summary>
		/// Gets or sets the size in bytes of the launch control configuration.
		/// </summary>
		[Category("Version"), DisplayName("Size"), Description("The size in bytes of the launch control configuration.")]
		public UInt32 Size { get; set; }

		/// <summary>
		/// Gets or sets the target RPM limit used during launch control.
		/// </summary>
		[Category("RPM"), DisplayName("Target RPM"), Description("The target rpm limit used during launch control.")]
		public UInt16 RPM { get; set; }

		/// <summary>
		/// Gets or sets the map position used to enable the launch controller.
		/// </summary>
		[Category("Map"), DisplayName("Enable Map Position"), Description("The map position used to enable the launch controller.")]
		public Byte EnableMapPosition { get; set; }

		/// <summary>
		/// Gets the digital input settings for the arm switch.
		/// </summary>
		[Category("ARM"), DisplayName("Arm Switch Input"), Description("The digital input settings for the arm switch."), System.Xml.Serialization.XmlAttribute]
		[ReadOnly(true)]
		public LaunchControlDigitalInput ArmSwitchInput { get; private set; }

		/// <summary>
		/// Gets the digital input settings for the activate switch.
		/// </summary>
		[Category("Activate"), DisplayName("Activate Switch Input"), Description("The digital input settings for the activate switch."), System.Xml.Serialization.XmlAttribute]
		[ReadOnly(true)]
		public LaunchControlDigitalInput ActivateSwitchInput { get; private set; }

		/// <summary>
		/// Gets or sets the arm mode.
		/// </summary>
		[Category("ARM"), DisplayName("Arm Mode"), Description("The mode that sets how the launch control becomes arm'd.")]
		public LaunchControlArmMode ArmMode { get; set; }

		/// <summary>
		/// Gets or sets the mode used when using the CAN network.
		/// </summary>
		[Category("CAN"), DisplayName("CAN Mode"), Description("The mode that sets how the launch control uses the CAN network.")]
		public LaunchControlCanMode CANMode { get; set; }

		/// <summary>
		/// Gets or sets the activated timer.
		/// </summary>
		[Category("Activate"), DisplayName("Activate Timer"), Description("The time in seconds the launch controller must remain active before allowing RPM limiting.")]
		public float ActivateTimer { get; set; }

		/// <summary>
		/// Gets the first channel launch control settings.
		/// </summary>
		[Category("Channels"), DisplayName("Launch Control 1"), Description("Provides configuration setup for the first launch control channel.")]
		[ReadOnly(true)]
		public LaunchControlChannelConfig Channel1 { get; private set; }

		/// <summary>
		/// Gets the second channel launch control settings.
		/// </summary>
		[Category("Channels"), DisplayName("Launch Control 2"), Description("Provides configuration setup for the second launch control channel.")]
		[ReadOnly(true)]
		public LaunchControlChannelConfig Channel2 { get; private set; }

		/// <summary>
		/// Gets the third channel launch control settings.
		/// </summary>
		[Category("Channels"), DisplayName("Launch Control 3"), Description("Provides configuration setup for the third launch control channel.")]
		[ReadOnly(true)]
		public LaunchControlChannelConfig Channel3 { get; private set; }

		/// <summary>
		/// Gets the fourth channel launch control settings.
		/// </summary>
		[Category("Channels"), DisplayName("Launch Control 4"), Description("Provides configuration setup for the fourth launch control channel.")]
		[ReadOnly(true)]
		public LaunchControlChannelConfig Channel4 { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LaunchControl"/> class.
		/// </summary>
		public LaunchControl()
		{
			// The nested objects are created here and are never replaced, because their setters
			// are private. Deserialization writes into these same instances.
			this.ArmSwitchInput = new LaunchControlDigitalInput();
			this.ActivateSwitchInput = new LaunchControlDigitalInput();
			this.CANMode = LaunchControlCanMode.UseHardwareOnly;
			this.Channel1 = new LaunchControlChannelConfig();
			this.Channel2 = new LaunchControlChannelConfig();
			this.Channel3 = new LaunchControlChannelConfig();
			this.Channel4 = new LaunchControlChannelConfig();
		}

		/// <summary>
		/// Restores the current configuration back to the defaults.
		/// </summary>
		public override void Default()
		{
			// Only Size is reset. Every other field keeps its current value.
			this.Size = LaunchControl.DefaultSize;
		}

		/// <summary>
		/// Deserializes the specified <see cref="byte" /> array into current configuration Instance.
		/// </summary>
		/// <param name="data">The byte array of serialized binary data.</param>
		public override void DeserializeBinary(byte[] data)
		{
			// Bytes 0 to 3 hold Size, which is never read back; Size changes only through Default
			// or the editor. Each field below is read only if the buffer is long enough to hold
			// all of its bytes, so a short or older record leaves the missing fields at 0 instead
			// of throwing.
			this.RPM = data.Length >= 6 ? BitConverter.ToUInt16(data, 4) : (UInt16)0;

			// Only the lowest bit of each enable byte counts. For example, 0x03 reads as enabled
			// and 0x02 reads as disabled.
			this.Channel1.Enabled = data.Length >= 7 ? (data[6] & 0x01) != 0 : false;
			this.Channel2.Enabled = data.Length >= 8 ? (data[7] & 0x01) != 0 : false;
			this.Channel3.Enabled = data.Length >= 9 ? (data[8] & 0x01) != 0 : false;
			this.Channel4.Enabled = data.Length >= 10 ? (data[9] & 0x01) != 0 : false;

			this.Channel1.ChannelRPMOffset = data.Length >= 12 ? BitConverter.ToUInt16(data, 10) : (UInt16)0;
			this.Channel2.ChannelRPMOffset = data.Length >= 14 ? BitConverter.ToUInt16(data, 12) : (UInt16)0;
			this.Channel3.ChannelRPMOffset = data.Length >= 16 ? BitConverter.ToUInt16(data, 14) : (UInt16)0;
			this.Channel4.ChannelRPMOffset = data.Length >= 18 ? BitConverter.ToUInt16(data, 16) : (UInt16)0;

			this.EnableMapPosition = data.Length >= 19 ? data[18] : (Byte)0;
			// The raw byte is cast straight to the enum, so a value with no named member is kept
			// as it is.
			this.ArmMode = (LaunchControlArmMode)(data.Length >= 20 ? data[19] : (Byte)0);
			this.CANMode = (LaunchControlCanMode)(data.Length >= 21 ? data[20] : (Byte)0);
			// The device stores milliseconds as a signed 32-bit value at bytes 21 to 24. For
			// example, 1500 reads as 1.5 s.
			this.ActivateTimer = data.Length >= 25 ? (float)Math.Round(((float)BitConverter.ToInt32(data, 21) / 1000.0f), 3) : (float)0.0;

			// Each switch input uses 4 bytes: the channel, the trigger state, then a 16-bit filter
			// time. The arm input is at 25 and the activate input at 29.
			this.ArmSwitchInput.InputChannel = (DigitalProcessorChannel)(data.Length >= 26 ? data[25] : (Byte)0);
			this.ArmSwitchInput.TriggerState = (DigitalState)(data.Length >= 27 ? data[26] : (Byte)0);
			this.ArmSwitchInput.FilterTime = data.Length >= 29 ? BitConverter.ToUInt16(data, 27) : (UInt16)0;

			this.ActivateSwitchInput.InputChannel = (DigitalProcessorChannel)(data.Length >= 30 ? data[29] : (Byte)0);
			this.ActivateSwitchInput.TriggerState = (DigitalState)(data.Length >= 31 ? data[30] : (Byte)0);
			this.ActivateSwitchInput.FilterTime = data.Length >= 33 ? BitConverter.ToUInt16(data, 31) : (UInt16)0;
		}

		/// <summary>
		/// Serializes the current configuration into a <see cref="byte" /> array.
		/// </summary>
		/// <returns>
		/// A byte array where the length is determined by the implementation.
		/// </returns>
		public override byte[] SerializeBinary()
		{
			// The buffer is always DefaultSize bytes, whatever Size holds.
			Byte[] data = new Byte[LaunchControl.DefaultSize];

			BitConverter.GetBytes(this.Size).CopyTo(data, 0);
			BitConverter.GetBytes(this.RPM).CopyTo(data, 4);
			data[6] = this.Channel1.Enabled ? (Byte)0x01 : (Byte)0x00;
			data[7] = this.Channel2.Enabled ? (Byte)0x01 : (Byte)0x00;
			data[8] = this.Channel3.Enabled ? (Byte)0x01 : (Byte)0x00;
			data[9] = this.Channel4.Enabled ? (Byte)0x01 : (Byte)0x00;
			BitConverter.GetBytes(this.Channel1.ChannelRPMOffset).CopyTo(data, 10);
			BitConverter.GetBytes(this.Channel2.ChannelRPMOffset).CopyTo(data, 12);
			BitConverter.GetBytes(this.Channel3.ChannelRPMOffset).CopyTo(data, 14);
			BitConverter.GetBytes(this.Channel4.ChannelRPMOffset).CopyTo(data, 16);
			data[18] = this.EnableMapPosition;
			data[19] = (Byte)this.ArmMode;
			data[20] = (Byte)this.CANMode;
			// Seconds are converted back to whole milliseconds, so 1.2345 s is stored as 1234 or
			// 1235 ms. A value too large for an int does not fit this field.
			BitConverter.GetBytes((int)Math.Round((this.ActivateTimer * (float)1000.0), 0)).CopyTo(data, 21);
			data[25] = (Byte)this.ArmSwitchInput.InputChannel;
			data[26] = (Byte)this.ArmSwitchInput.TriggerState;
			BitConverter.GetBytes(this.ArmSwitchInput.FilterTime).CopyTo(data, 27);
			data[29] = (Byte)this.ActivateSwitchInput.InputChannel;
			data[30] = (Byte)this.ActivateSwitchInput.TriggerState;
			BitConverter.GetBytes(this.ActivateSwitchInput.FilterTime).CopyTo(data, 31);

			return data;
		}
	}

	/// <summary>
	/// Describes the launch control channel configuration.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class LaunchControlChannelConfig : DORLATIX.Devices.Configs.Configuration
	{
		/// <summary>
		/// Gets or sets whether the channel is enabled or not.
		/// </summary>
		[DisplayName("Enabled"), Description("Specifies whether the channel should be enabled during a launch control event."),
		 TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets the rpm offset of the channel.
		/// </summary>
		[DisplayName("RPM Offset"), Description("The amount of RPM to offset from the base 'RPM' used to trigger the channel during a launch control event.")]
		public UInt16 ChannelRPMOffset { get; set; }
	}

	/// <summary>
	/// This is the class for the launch control input configuration.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class LaunchControlDigitalInput : DORLATIX.Devices.Configs.Configuration
	{
		/// <summary>
		/// Gets or sets the digital input channel that is being used by the limiter.
		/// </summary>
		[DisplayName("Input Channel"), Description("The digital channel used to trigger the launch controller.")]
		public DigitalProcessorChannel InputChannel { get; set; }

		/// <summary>
		/// Gets or sets whether the channel's logic must be high or low to trigger the limiter.
		/// </summary>
		[DisplayName("Trigger State"), Description("The digital logic state that triggers the launch controller.")]
		public DigitalState TriggerState { get; set; }

		/// <summary>
		/// Gets or sets the filter time that must elapsed between limiter events.
		/// </summary>
		[DisplayName("Filter Time"), Description("The time in milliseconds that must elapsed between launch controller events.")]
		public UInt16 FilterTime { get; set; }
	}
}
