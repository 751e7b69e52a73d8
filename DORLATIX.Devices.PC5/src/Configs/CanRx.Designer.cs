namespace DORLATIX.Devices.PC5.Configs
{
    using System;
    using System.ComponentModel;
    using DORLATIX;
    using DORLATIX.Design;
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.Configs.Design;
    using DORLATIX.Devices.PC5;
    using DORLATIX.Devices.PC5.Channels;
    using DORLATIX.Localization;

    public partial class CanRx
    {
        #region Properties

        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the CanRx configuration.")]
        public UInt32 Size { get; set; }

        [Category("Events")]
        [DisplayName("CAN Events")]
        [Description("The enables/disables for various can messages triggered by events.")]
        [ReadOnly(true)]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        public CanRxEvents CanEvents { get; private set; }

        [Category("Channels")]
        [DisplayName("Number of Channels")]
        [Description("The number of channels defined within the configuration.")]
        public Byte NumberOfChannels { get; set; }

        [Category("Channels")]
        [DisplayName("CAN 1")]
        [Description("Provides configuration setup for the first CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel1 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 2")]
        [Description("Provides configuration setup for the second CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel2 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 3")]
        [Description("Provides configuration setup for the third CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel3 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 4")]
        [Description("Provides configuration setup for the fourth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel4 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 5")]
        [Description("Provides configuration setup for the fifth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel5 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 6")]
        [Description("Provides configuration setup for the sixth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel6 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 7")]
        [Description("Provides configuration setup for the seventh CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel7 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 8")]
        [Description("Provides configuration setup for the eighth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel8 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 9")]
        [Description("Provides configuration setup for the ninth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel9 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 10")]
        [Description("Provides configuration setup for the tenth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel10 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 11")]
        [Description("Provides configuration setup for the eleventh CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel11 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 12")]
        [Description("Provides configuration setup for the twelfth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel12 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 13")]
        [Description("Provides configuration setup for the thirteenth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel13 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 14")]
        [Description("Provides configuration setup for the fourteenth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel14 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 15")]
        [Description("Provides configuration setup for the fifteenth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel15 { get; private set; }

        [Category("Channels")]
        [DisplayName("CAN 16")]
        [Description("Provides configuration setup for the sixteenth CAN receive channel.")]
        [ReadOnly(true)]
        public CanRxChannelConfig Channel16 { get; private set; }

        #endregion
    }
}
