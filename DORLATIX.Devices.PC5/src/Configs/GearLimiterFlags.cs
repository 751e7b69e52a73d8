using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// A speed limiter gear flag configuration object.
    /// </summary>
    public sealed class GearLimiterFlags : ConfigurationFlagGroupU32
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 1.
        /// </summary>               
        [DisplayName("Gear 1 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled for gear 1.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear1
        {
            // Bit 0 corresponds to gear 1. Each gear N uses bit N-1 of the 32-bit value packed at
            // offset 45 of the speed limiter data.
            get { return (GetFlag(0)); }
            set { SetFlag(0, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 2.
        /// </summary>               
        [DisplayName("Gear 2 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled in gear 2.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear2
        {
            get { return (GetFlag(1)); }
            set { SetFlag(1, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 3.
        /// </summary>               
        [DisplayName("Gear 3 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled in gear 3.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear3
        {
            get { return (GetFlag(2)); }
            set { SetFlag(2, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 4.
        /// </summary>               
        [DisplayName("Gear 4 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled in gear 4.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear4
        {
            get { return (GetFlag(3)); }
            set { SetFlag(3, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 5.
        /// </summary>               
        [DisplayName("Gear 5 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled in gear 5.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear5
        {
            get { return (GetFlag(4)); }
            set { SetFlag(4, value); }
        }

        /// <summary>
        /// Gets and sets if the speed limiter should be enabled in gear 6.
        /// </summary>               
        [DisplayName("Gear 6 Enabled")]
        [Description("Specifies whether the speed limiter should be enabled in gear 6.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Gear6
        {
            // Only bits 0-5 are exposed, so the upper bits of the 32-bit value can only be changed
            // through Value.
            get { return (GetFlag(5)); }
            set { SetFlag(5, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a speed limiter gear flags object.
        /// </summary>
        public GearLimiterFlags()
        {
        }

        /// <summary>
        /// Creates a speed limiter gear flags object from flags.
        /// </summary>
        /// <param name="value">The flags represented as a byte.</param>
        public GearLimiterFlags(byte value) : base(value)
        {
        }
        #endregion
    }
}
