namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX;
    using DORLATIX.Design;
    using DORLATIX.Devices.Configs;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Event enables held as bit positions inside one 32-bit flag word, stored at bytes 4 to 7 of
    /// the receive block.
    /// </summary>
    public class CanRxEvents : ConfigurationFlagGroupU32
    {
        #region Constructors

        public CanRxEvents() : base() { }

        public CanRxEvents(Byte value) : base(value) { }

        #endregion

        #region Constants

        /// <summary>
        /// Bit positions in the flag word, not masks: quick shift is bit 0, value 1; speed limit is
        /// bit 1, value 2; launch control is bit 2, value 4. Changing these moves the bits that the
        /// module reads.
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
        [RefreshProperties(RefreshProperties.Repaint)]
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
        [RefreshProperties(RefreshProperties.Repaint)]
        public Boolean SpeedLimit
        {
            get { return this.GetFlag(SpeedLimitEnabled); }
            set { this.SetFlag(SpeedLimitEnabled, value); }
        }

        /// <summary>
        /// Gets/sets whether the CAN event message for a launch control event is enabled.
        /// </summary>
        [DisplayName("Launch Control Enabled")]
        [Description("Specfies whether the CAN event message for a launch control event is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Boolean LaunchControl
        {
            get { return this.GetFlag(LaunchControlEnabled); }
            set { this.SetFlag(LaunchControlEnabled, value); }
        }

        #endregion
    }

}
