using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// An individual gear ratio translation table entry configuration.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class GearRatioTableEntry : BinaryConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the upper ratio limit for the ratio to gear translation.
        /// </summary>
        [DisplayName("Upper Ratio")]
        [Description("The upper limits of the gear ratio lookups used to translate into a gear position.")]
        public float Upper { get; set; }

        /// <summary>
        /// Gets and sets the lower ratio limit for the ratio to gear translation.
        /// </summary>
        [DisplayName("Lower Ratio")]
        [Description("The lower limits of the gear ratio lookups used to translate into a gear position.")]
        public float Lower { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a GearRatioTableEntry object.
        /// </summary>
        public GearRatioTableEntry()
        {
        }

        #endregion

        #region Serializing Methods

        /// <summary>
        /// Deserializes into this configuration from binary into the nested properties of instance.
        /// </summary>
        /// <param name="data">The binary data that contains the data used to deserialize.</param>
        public override void DeserializeBinary(byte[] data)
        {
            // Reads 8 bytes as two 32-bit unsigned values in thousandths, lower first at offset 0
            // and upper at offset 4, so the stored order is the reverse of the property order. For
            // example, a raw 2750 becomes a ratio of 2.75. The input must hold at least 8 bytes,
            // or BitConverter throws.
            Lower = (float)Math.Round((float)BitConverter.ToUInt32(data, 0) / 1000f, 3);
            Upper = (float)Math.Round((float)BitConverter.ToUInt32(data, 4) / 1000f, 3);
        }

        /// <summary>
        /// Serializes the class instance and all nest configuration objects into binary.
        /// </summary>
        /// <returns>The serialized binary data of this instance.</returns>
        public override byte[] SerializeBinary()
        {
            // The layout is fixed at 8 bytes: Lower in bytes 0-3 and Upper in bytes 4-7, matching
            // the read order in DeserializeBinary.
            byte[] data = new byte[8];

            // The cast truncates instead of rounding, so a ratio stored as 2.7499999 in float
            // packs as 2749 rather than 2750. A negative ratio gives an undefined result when it
            // is cast to uint.
            BitConverter.GetBytes((uint)(Lower * 1000f)).CopyTo(data, 0);
            BitConverter.GetBytes((uint)(Upper * 1000f)).CopyTo(data, 4);

            return (data);
        }

        #endregion
    }
}
