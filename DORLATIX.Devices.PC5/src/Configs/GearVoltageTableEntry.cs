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
    /// An individual gear voltage translation table entry configuration.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class GearVoltageTableEntry : BinaryConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the upper voltage limit for the voltage to gear translation.
        /// </summary>
        [DisplayName("Upper Voltage")]
        [Description("The upper limits of the gear voltage lookups used to translate into a gear position.")]
        public float Upper { get; set; }

        /// <summary>
        /// Gets and sets the lower voltage limit for the voltage to gear translation.
        /// </summary>
        [DisplayName("Lower Voltage")]
        [Description("The lower limits of the gear voltage lookups used to translate into a gear position.")]
        public float Lower { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a GearVoltageTableEntry object.
        /// </summary>
        public GearVoltageTableEntry()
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
            // Reads two 16-bit unsigned values in thousandths of a volt, lower at offset 0 and
            // upper at offset 2. For example, a raw 4500 becomes 4.5 V. The largest value that can
            // be stored is 65.535 V. The input must hold at least 4 bytes.
            Lower = (float)Math.Round(BitConverter.ToUInt16(data, 0) / 1000f, 3);
            Upper = (float)Math.Round(BitConverter.ToUInt16(data, 2) / 1000f, 3);
        }

        /// <summary>
        /// Serializes the class instance and all nest configuration objects into binary.
        /// </summary>
        /// <returns>The serialized binary data of this instance.</returns>
        public override byte[] SerializeBinary()
        {
            // The layout is fixed at 4 bytes: Lower in bytes 0-1 and Upper in bytes 2-3.
            byte[] data = new byte[4];

            // The cast truncates, and any voltage above 65.535 or below zero does not fit in a
            // ushort. The byte order follows BitConverter, which is little-endian on the usual
            // .NET platforms.
            BitConverter.GetBytes((ushort)(Lower * 1000f)).CopyTo(data, 0);
            BitConverter.GetBytes((ushort)(Upper * 1000f)).CopyTo(data, 2);

            return (data);
        }

        #endregion
    }
}
