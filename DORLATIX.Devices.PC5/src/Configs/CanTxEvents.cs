namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX;
    using DORLATIX.Design;
    using DORLATIX.Devices.Configs;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Same bit layout as the receive event flags (bits 0 to 2), but held in the transmit block's
    /// own flag word at bytes 4 to 7.
    /// </summary>
    public sealed class CanTxEvents : ConfigurationFlagGroupU32
    {
        public CanTxEvents() : base() { }

        public CanTxEvents(Byte value) : base(value) { }

        #region Constants

        /// <summary>
        /// Bit positions, not masks: 0, 1 and 2 give values 1, 2 and 4. These must match the
        /// module's layout for the transmit flag word.
        /// </summary>
        private const Byte QuickShiftEnabled = 0;

        private const Byte SpeedLimitEnabled = 1;

        private const Byte LaunchControlEnabled = 2;

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets whether the CAN event message for a quick shift event is enabled.
        /// </summary>
        [DisplayName("Quick Shift Enabled")]
        [Description("Specifies whether the CAN event message for a quick shift event is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public Boolean QuickShift
        {
            get { return this.GetFlag(QuickShiftEnabled); }
            set { this.SetFlag(QuickShiftEnabled, value); }
        }

        /// <summary>
        /// Gets/sets whether the CAN event message for a speed limit is enabled.
        /// </summary>
        [DisplayName("Speed Limit Enabled")]
        [Description("Specifies whether the CAN event message for a speed limit event is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public Boolean SpeedLimit
        {
            get { return this.GetFlag(SpeedLimitEnabled); }
            set { this.SetFlag(SpeedLimitEnabled, value); }
        }

        /// <summary>
        /// Gets/sets whether the CAN event message for a launch control event is enabled.
        /// </summary>
        [DisplayName("Launch Control Enabled")]
        [Description("Specifies whether the CAN event message for a launch control event is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public Boolean LaunchControl
        {
            get { return this.GetFlag(LaunchControlEnabled); }
            set { this.SetFlag(LaunchControlEnabled, value); }
        }

        #endregion
    }
}
