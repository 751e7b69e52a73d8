/*
 * Holds one CAN receive channel as a 46-byte record: a 12-byte mask at 0, a 12-byte filter at 12,
 * a 20-byte transform at 24 and a 2-byte timeout at 44. The constructor creates the three nested
 * objects. The binary methods hand each object its slice and join their output back together at
 * the same offsets.
 */
namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX.Devices.Configs;
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(DORLATIX.Design.BlankExpandableObjectConverter))]
    public class CanRxChannelConfig : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// 12 + 12 + 20 + 2 = 46, which matches the stride CanRx uses between channel records.
        /// </summary>
        public const UInt32 DefaultSize = 46;

        #endregion

        #region Properties

        [DisplayName("Mask")]
        [Description("The mask bits used to determine the bits of interest within a CAN packet.")]
        [ReadOnly(true)]
        public CanRxFilter Mask
        {
            get;
            private set;
        }

        [DisplayName("Filter")]
        [Description("The filter bits used to determine the value of bits of interest within a CAN packet.")]
        [ReadOnly(true)]
        public CanRxFilter Filter
        {
            get;
            private set;
        }

        [DisplayName("Transform")]
        [Description("The configuration defining the transformation from the input data to the resulting data.")]
        [ReadOnly(true)]
        public CanRxTransform Transform
        {
            get;
            private set;
        }

        [DisplayName("Timeout")]
        [Description("The timeout in milliseconds used to clear the channel if incoming data does not arrive.")]
        public UInt16 Timeout
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public CanRxChannelConfig()
        {
            this.Mask = new CanRxFilter();
            this.Filter = new CanRxFilter();
            this.Transform = new CanRxTransform();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Expects at least 46 bytes; a shorter array makes Array.Copy or BitConverter.ToUInt16
        /// throw, instead of zeroing fields as the nested readers do.
        /// </summary>
        public override void DeserializeBinary(Byte[] data)
        {
            // The scratch buffer is reused. Each copy overwrites its start, and each nested reader
            // looks only at the bytes just copied (12, 12, then 20), so older contents beyond them
            // are never read.
            var t = new Byte[46];

            Array.Copy(data, 0, t, 0, 12);
            this.Mask.DeserializeBinary(t);

            Array.Copy(data, 12, t, 0, 12);
            this.Filter.DeserializeBinary(t);

            Array.Copy(data, 24, t, 0, 20);
            this.Transform.DeserializeBinary(t);

            this.Timeout = BitConverter.ToUInt16(data, 44);
        }

        public override Byte[] SerializeBinary()
        {
            var data = new Byte[DefaultSize];

            this.Mask.SerializeBinary().CopyTo(data, 0);
            this.Filter.SerializeBinary().CopyTo(data, 12);
            this.Transform.SerializeBinary().CopyTo(data, 24);
            BitConverter.GetBytes(this.Timeout).CopyTo(data, 44);

            return data;
        }

        #endregion
        
    }
}
