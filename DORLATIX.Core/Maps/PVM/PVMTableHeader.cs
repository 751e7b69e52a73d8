using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored table's 16-byte header, as the unit (and PC5DefinitionAdapter) reads it: byte 0 holds
    /// the map Position in bits 0-5, an in-use flag in bit 6 and the Y-axis (Dimension) flag in
    /// bit 7; then TableClass, TableId (the gear flags) and Channel one byte each; then the X axis, Y
    /// axis and data device addresses (FRAM ones with the top bit set) at 4, 8 and 12.
    /// </summary>
    public struct PVMTableHeader
    {
        public int DataAddress;
        public int XAxisAddress;
        public int YAxisAddress;
        public byte Channel;
        public byte TableClass;
        public TableDimension Dimension;
        public byte Position;
        public byte TableId;

        public static PVMTableHeader FromBinary(byte[] data)
        {
            return new PVMTableHeader
            {
                XAxisAddress = BitConverter.ToInt32(data, 4),
                YAxisAddress = BitConverter.ToInt32(data, 8),
                DataAddress = BitConverter.ToInt32(data, 12),
                Channel = data[3],
                TableClass = data[1],
                Dimension = (data[0] & 0x80) != 0 ? TableDimension.X_AXIS_AND_Y_AXIS : TableDimension.X_AXIS_ONLY,
                Position = (byte)(data[0] & 0x3F),
                TableId = data[2],
            };
        }

        public byte[] ToBinary()
        {
            var data = new byte[16];
            data[0] = (byte)((Position & 0x3F) | 0x40 | (Dimension == TableDimension.X_AXIS_AND_Y_AXIS ? 0x80 : 0));
            data[1] = TableClass;
            data[2] = TableId;
            data[3] = Channel;
            BitConverter.GetBytes(XAxisAddress).CopyTo(data, 4);
            BitConverter.GetBytes(YAxisAddress).CopyTo(data, 8);
            BitConverter.GetBytes(DataAddress).CopyTo(data, 12);
            return data;
        }
    }
}
