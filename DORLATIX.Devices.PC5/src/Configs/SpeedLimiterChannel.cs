using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// A channel that is used to configure a speed limiter channel.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class SpeedLimiterChannel : Configuration
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the enabled state indicating if this speed limiter channel
        /// should be used during a speed limiter event.
        /// </summary>
        [DisplayName("Enabled")]
        [Description("Specifies whether the channel should be enabled during a speed limiting event.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets and sets the offset in RPMs added to the base value of RPM to used to trigger
        /// this speed limiter channel during a speed limiting event.
        /// </summary>
        [DisplayName("RPM Offset")]
        [Description("The amount of RPM to offset from the base 'RPM' used to trigger the channel during a speed limiting event.")]
        public short RPMOffset { get; set; }

        /// <summary>
        /// Gets and sets the offset in MPH added to the base value of Vehicle Speed to used to trigger
        /// this speed limiter channel during a speed limiting event.
        /// </summary>
        [DisplayName("Speed Offset")]
        [Description("The amount of speed to offset from the base 'Speed' used to trigger the channel during a speed limiting event.")]
        public float SpeedOffset { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a speed limiter channel object.
        /// </summary>
        public SpeedLimiterChannel()
        {
        }

        #endregion
    }
}
