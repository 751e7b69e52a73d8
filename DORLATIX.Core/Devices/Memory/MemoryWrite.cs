using System.Collections.Generic;

namespace DORLATIX.Devices.Memory
{
    /// <summary>
    /// Bytes to be written at a device address. EndAddress is the address of the last byte.
    /// </summary>
    public class MemoryWrite
    {
        public MemoryWrite()
        {
        }

        public MemoryWrite(uint address, byte[] data)
        {
            Address = address;
            Data = data;
        }

        public uint Address { get; set; }

        public byte[] Data { get; set; }

        public uint EndAddress => Address + (uint)Data.Length - 1;

        /// <summary>
        /// The writes that turn the old contents into the new: runs of changed bytes, where runs
        /// less than margin bytes apart are sent as one. A new write that does not cover the same
        /// range as the old one is returned whole.
        /// </summary>
        public static MemoryWrite[] GetDifference(MemoryWrite oldWrite, MemoryWrite newWrite, int margin)
        {
            if (oldWrite == null || oldWrite.Address != newWrite.Address || oldWrite.Data.Length != newWrite.Data.Length)
                return new[] { newWrite };

            var writes = new List<MemoryWrite>();
            int start = -1, last = -1;
            for (int i = 0; i <= newWrite.Data.Length; i++)
            {
                bool changed = i < newWrite.Data.Length && oldWrite.Data[i] != newWrite.Data[i];
                if (changed && start >= 0 && i - last > margin)
                {
                    writes.Add(Part(newWrite, start, last));
                    start = -1;
                }
                if (changed)
                {
                    if (start < 0)
                        start = i;
                    last = i;
                }
            }
            if (start >= 0)
                writes.Add(Part(newWrite, start, last));
            return writes.ToArray();
        }

        private static MemoryWrite Part(MemoryWrite write, int first, int last)
        {
            var data = new byte[last - first + 1];
            System.Array.Copy(write.Data, first, data, 0, data.Length);
            return new MemoryWrite(write.Address + (uint)first, data);
        }
    }
}
