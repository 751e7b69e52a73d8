using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored table's 16-byte header: the data, X axis and Y axis addresses (top address bit
    /// cleared) at 0, 4 and 8, then Channel, TableClass and Dimension one byte each, and a last
    /// byte with the map Position in its low nibble and TableId (the gear) in its high nibble.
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
                DataAddress = BitConverter.ToInt32(data, 0),
                XAxisAddress = BitConverter.ToInt32(data, 4),
                YAxisAddress = BitConverter.ToInt32(data, 8),
                Channel = data[12],
                TableClass = data[13],
                Dimension = (TableDimension)data[14],
                Position = (byte)(data[15] & 0x0F),
                TableId = (byte)(data[15] >> 4),
            };
        }

        public byte[] ToBinary()
        {
            var data = new byte[16];
            BitConverter.GetBytes(DataAddress).CopyTo(data, 0);
            BitConverter.GetBytes(XAxisAddress).CopyTo(data, 4);
            BitConverter.GetBytes(YAxisAddress).CopyTo(data, 8);
            data[12] = Channel;
            data[13] = TableClass;
            data[14] = (byte)Dimension;
            data[15] = (byte)((Position & 0x0F) | (TableId << 4));
            return data;
        }
    }
}
