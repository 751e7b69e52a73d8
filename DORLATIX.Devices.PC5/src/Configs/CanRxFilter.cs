/*
 * Packs a CAN ID and eight data bytes, split into two 32-bit words, into a 12-byte block with Id
 * at 0, DataA at 4 and DataB at 8. CanRxChannelConfig uses one instance as the mask and another as
 * the filter.
 */
namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX;
    using DORLATIX.Design;
    using DORLATIX.Devices.Configs;
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(DORLATIX.Design.BlankExpandableObjectConverter))]
    public class CanRxFilter : BinaryConfiguration
    {
        #region Properties

        [DisplayName("ID")]
        [Description("The 32-bit header id of a CAN packet.")]
        [TypeConverter(typeof(DORLATIX.Devices.Configs.Design.HexTypeConverterU32))]
        public UInt32 Id
        {
            get;
            set;
        }

        [DisplayName("Data A")]
        [Description("The first 4 bytes (0-3) of the data of a CAN packet.")]
        [TypeConverter(typeof(DORLATIX.Devices.Configs.Design.HexTypeConverterU32))]
        public UInt32 DataA
        {
            get;
            set;
        }

        [DisplayName("Data B")]
        [Description("The second 4 bytes (4-7) of the data of a CAN packet.")]
        [TypeConverter(typeof(DORLATIX.Devices.Configs.Design.HexTypeConverterU32))]
        public UInt32 DataB
        {
            get;
            set;
        }

        #endregion
        

        #region Methods

        /// <summary>
        /// Each field is read only if the array reaches its end, and is otherwise set to zero. A
        /// 6-byte array, for example, yields Id from bytes 0-3 and zero for both DataA and DataB.
        /// </summary>
        public override void DeserializeBinary(Byte[] data)
        {
            this.Id = (data.Length >= 4) ? BitConverter.ToUInt32(data, 0) : 0;
            this.DataA = (data.Length >= 8) ? BitConverter.ToUInt32(data, 4) : 0;
            this.DataB = (data.Length >= 12) ? BitConverter.ToUInt32(data, 8) : 0;
        }

        public override Byte[] SerializeBinary()
        {
            // Always 12 bytes, the slice width CanRxChannelConfig reserves for each filter.
            var data = new Byte[12];

            BitConverter.GetBytes(this.Id).CopyTo(data, 0);
            BitConverter.GetBytes(this.DataA).CopyTo(data, 4);
            BitConverter.GetBytes(this.DataB).CopyTo(data, 8);

            return data;
        }

        #endregion
    }
}
