/*
 * Packs the settings that map a received CAN value onto a device channel into a 20-byte block: a
 * flags byte, then input type, output type and channel id bytes, then four 32-bit limits at
 * offsets 4, 8, 12 and 16. Reading tolerates short input by zeroing fields that lie past the end.
 * Writing always produces the full 20 bytes, which CanRxChannelConfig places at offset 24.
 */
namespace DORLATIX.Devices.PC5.Configs
{
    using System;
    using DORLATIX.Devices.PC5.Channels;
    using System.ComponentModel;
    using DORLATIX.Localization;
    using DORLATIX;
    using DORLATIX.Devices.Configs;

    [TypeConverter(typeof(DORLATIX.Design.BlankExpandableObjectConverter))]
    public class CanRxTransform : BinaryConfiguration
    {
        #region Properties

        [DisplayName("Enabled")]
        [Description("Specifies whether the channel is enabled.")]
        [TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
        public Boolean Enabled { get; set; }

        [DisplayName("Offsets")]
        [Description("The zero based offset for the target data from within a CAN packet.")]
        public Byte Offset { get; set; }

        [DisplayName("Input Type")]
        [Description("The data type for the incoming data.")]
        public CanRxType InputType
        {
            get;
            set;
        }

        [DisplayName("Output Type")]
        [Description("The data type for the resulting data written to the target channel.")]
        public CanRxType OutputType
        {
            get;
            set;
        }

        [DisplayName("Channel ID")]
        [Description("The target device channel id to be written with the resulting data.")]
        public DeviceChannelID ChannelId
        {
            get;
            set;
        }

        [DisplayName("Minimum Input Value")]
        [Description("The minimum allowable value for the incoming CAN data.")]
        public Int32 MinimumInputValue
        {
            get;
            set;
        }

        [DisplayName("Maximum Input Value")]
        [Description("The maximum allowable value for the incoming CAN data.")]
        public Int32 MaximumInputValue
        {
            get;
            set;
        }

        [DisplayName("Minimum Output Value")]
        [Description("The minimum allowable value for the resulting data.")]
        public Int32 MinimumOutputValue
        {
            get;
            set;
        }

        [DisplayName("Maximum Output Value")]
        [Description("The maximum allowable value for the resulting data.")]
        public Int32 MaximumOutputValue
        {
            get;
            set;
        }

        #endregion



        #region Methods

        public override void DeserializeBinary(Byte[] data)
        {
            if (data.Length >= 1)
            {
                // Byte 0 carries the offset in its low nibble (0-15) and Enabled in bit 7, and
                // bits 4-6 are ignored; 0x83 gives Offset 3 and Enabled true. An empty array
                // leaves both properties unchanged, unlike the fields below, which fall back to
                // zero.
                this.Offset = (Byte)(data[0] & 0x0F);
                this.Enabled = Convert.ToBoolean(data[0] & 0x80);
            }
            this.InputType = (CanRxType)(Byte)(data.Length >= 2 ? data[1] : 0);
            this.OutputType = (CanRxType)(Byte)(data.Length >= 3 ? data[2] : 0);
            // Only one byte is stored for the channel id, so the value read back is at most 255.
            this.ChannelId = (DeviceChannelID)(UInt32)(data.Length >= 4 ? data[3] : 0);
            this.MinimumInputValue = (data.Length >= 8) ? BitConverter.ToInt32(data, 4) : 0;
            this.MaximumInputValue = (data.Length >= 12) ? BitConverter.ToInt32(data, 8) : 0;
            this.MinimumOutputValue = (data.Length >= 16) ? BitConverter.ToInt32(data, 12) : 0;
            this.MaximumOutputValue = (data.Length >= 20) ? BitConverter.ToInt32(data, 16) : 0;
        }

        public override Byte[] SerializeBinary()
        {
            var data = new Byte[20];

            // Offset keeps only its low four bits, so an Offset of 18 (0x12) is written as 2.
            // Enabled then sets bit 7, so Offset 3 with Enabled true gives 0x83.
            data[0] = (Byte)(this.Offset & 0x0F);
            if (this.Enabled) data[0] |= 0x80;
            data[1] = (Byte)this.InputType;
            data[2] = (Byte)this.OutputType;
            // Only a single byte is written for ChannelId, the same single byte DeserializeBinary
            // reads back.
            data[3] = (Byte)this.ChannelId;
            // The four limits are signed 32-bit values in BitConverter's byte order and are read
            // back with BitConverter.ToInt32.
            BitConverter.GetBytes(this.MinimumInputValue).CopyTo(data, 4);
            BitConverter.GetBytes(this.MaximumInputValue).CopyTo(data, 8);
            BitConverter.GetBytes(this.MinimumOutputValue).CopyTo(data, 12);
            BitConverter.GetBytes(this.MaximumOutputValue).CopyTo(data, 16);

            return data;
        }

        #endregion
    }
}
