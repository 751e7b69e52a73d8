using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.Memory
{
    /// <summary>
    /// A sparse image of device memory: blocks of bytes at their addresses. Bytes no block holds
    /// read as 0xFF, the value of erased flash.
    /// </summary>
    public class MemoryImage
    {
        public List<MemoryBlock> Blocks { get; } = new List<MemoryBlock>();

        /// <summary>The number of bytes the blocks hold.</summary>
        public long Size => Blocks.Sum(b => (long)b.Data.Length);

        /// <summary>The lowest address a block holds (0 when there is none).</summary>
        public uint StartAddress => Blocks.Count == 0 ? 0 : Blocks.Min(b => b.Address);

        /// <summary>The bytes from StartAddress to the end of the highest block, gaps included.</summary>
        public long ContiguousSize => Blocks.Count == 0 ? 0 : Blocks.Max(b => (long)b.Address + b.Data.Length) - StartAddress;

        /// <summary>Puts the blocks in address order.</summary>
        public void Sort()
        {
            Blocks.Sort((a, b) => a.Address.CompareTo(b.Address));
        }

        /// <summary>Writes the bytes as a block of their own; bytes of other blocks they cover are replaced.</summary>
        public void Write(uint address, byte[] data)
        {
            Write(address, data, false);
        }

        /// <summary>
        /// Writes the bytes at the address. With merge, they join the blocks they overlap or touch
        /// into one block; without, they stay a block of their own and are cut out of the others.
        /// </summary>
        public void Write(uint address, byte[] data, bool merge)
        {
            if (data.Length == 0)
                return;
            long start = address, end = (long)address + data.Length;
            var touched = Blocks.Where(b => b.Address <= end && (long)b.Address + b.Data.Length >= start).ToList();
            if (!merge)
            {
                foreach (MemoryBlock block in touched)
                {
                    Blocks.Remove(block);
                    long blockEnd = (long)block.Address + block.Data.Length;
                    if (block.Address < start)
                        Blocks.Add(new MemoryBlock(block.Address, block.Data.Take((int)(start - block.Address)).ToArray()));
                    if (blockEnd > end)
                        Blocks.Add(new MemoryBlock((uint)end, block.Data.Skip((int)(end - block.Address)).ToArray()));
                }
                Blocks.Add(new MemoryBlock(address, (byte[])data.Clone()));
            }
            else
            {
                foreach (MemoryBlock block in touched)
                {
                    start = Math.Min(start, block.Address);
                    end = Math.Max(end, (long)block.Address + block.Data.Length);
                }
                var merged = new byte[end - start];
                foreach (MemoryBlock block in touched)
                {
                    Array.Copy(block.Data, 0, merged, block.Address - start, block.Data.Length);
                    Blocks.Remove(block);
                }
                Array.Copy(data, 0, merged, address - start, data.Length);
                Blocks.Add(new MemoryBlock((uint)start, merged));
            }
            Sort();
        }

        public byte[] Read(uint address, uint count)
        {
            var data = Enumerable.Repeat((byte)0xFF, (int)count).ToArray();
            long end = (long)address + count;
            foreach (MemoryBlock block in Blocks)
            {
                long from = Math.Max(address, block.Address);
                long to = Math.Min(end, (long)block.Address + block.Data.Length);
                if (from < to)
                    Array.Copy(block.Data, from - block.Address, data, from - address, to - from);
            }
            return data;
        }
    }
}
