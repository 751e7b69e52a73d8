using System;

namespace DORLATIX.Devices.Memory
{
    /// <summary>
    /// A run of bytes at a device address. EndAddress is the address of the last byte.
    /// </summary>
    public class MemoryBlock
    {
        public MemoryBlock()
        {
        }

        public MemoryBlock(uint address, byte[] data)
        {
            Address = address;
            Data = data;
        }

        public uint Address { get; set; }

        public byte[] Data { get; set; } = new byte[0];

        public uint Size => (uint)Data.Length;

        public uint EndAddress => Address + Size - 1;
    }
}
