namespace DORLATIX.Devices.Memory
{
    /// <summary>What may be done with a memory sector from the program.</summary>
    public enum MemorySectorAccess
    {
        None,
        ReadWrite,
    }

    /// <summary>
    /// An erasable unit of device memory. EndAddress is the address of the last byte.
    /// </summary>
    public class MemorySector
    {
        /// <summary>A sector whose contents are kept when it is rewritten (Access None).</summary>
        public MemorySector(uint address, uint size)
            : this(address, size, MemorySectorAccess.None)
        {
        }

        public MemorySector(uint address, uint size, MemorySectorAccess access)
        {
            Address = address;
            Size = size;
            Access = access;
        }

        public uint Address { get; }

        public uint Size { get; }

        public uint EndAddress => Address + Size - 1;

        public MemorySectorAccess Access { get; }
    }
}
