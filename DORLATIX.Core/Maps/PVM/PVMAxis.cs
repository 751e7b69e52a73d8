using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored axis, 192 bytes: the point count at 0, the axis channel at 1, two spare bytes, then
    /// up to 47 break points as 4-byte floats.
    /// </summary>
    public class PVMAxis
    {
        public const int Size = 192;

        public int Address;
        public byte Channel;
        public float[] Values = new float[0];

        public static PVMAxis FromBinary(byte[] data)
        {
            var axis = new PVMAxis { Channel = data[1], Values = new float[Math.Min((int)data[0], (Size - 4) / 4)] };
            for (int i = 0; i < axis.Values.Length; i++)
                axis.Values[i] = BitConverter.ToSingle(data, 4 + 4 * i);
            return axis;
        }

        public byte[] ToBinary()
        {
            if (Values.Length > (Size - 4) / 4)
                throw new PVMException("An axis has more than 47 points.");
            var data = new byte[Size];
            data[0] = (byte)Values.Length;
            data[1] = Channel;
            for (int i = 0; i < Values.Length; i++)
                BitConverter.GetBytes(Values[i]).CopyTo(data, 4 + 4 * i);
            return data;
        }
    }
}
