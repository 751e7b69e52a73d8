using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// A speed limiter mode flag configuration object.
    /// </summary>
    public sealed class SpeedLimiterFlags : ConfigurationFlagGroup8
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets if the speed limiter should be triggered by RPM rather than speed.
        /// </summary>               
        [DisplayName("Trigger By RPM")]
        [Description("Specifies if the speed limiter should be triggered by engine RPM rather than speed.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool TriggerByRPM
        {
            // Bit 0 of the byte stored at offset 40 of the speed limiter data.
            get { return (GetFlag(0)); }
            set { SetFlag(0, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be triggered by a CAN event.
        /// </summary>
        [DisplayName("Enabled Via CAN")]
        [Description("Specifies if the speed limiter should be based on CAN event.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool EnableViaCAN
        {
            // Bit 1 of the same byte. The remaining bits are not exposed here.
            get { return (GetFlag(1)); }
            set { SetFlag(1, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a speed limiter mode flags object.
        /// </summary>
        public SpeedLimiterFlags()
        {
        }

        /// <summary>
        /// Creates a speed limiter mode flags object from flags.
        /// </summary>
        /// <param name="value">The flags represented as a byte.</param>
        public SpeedLimiterFlags(byte value) : base(value)
        {
        }
        #endregion
    }
}
