/*
 * Holds a file image as a byte collection that starts as the given number of zero bytes. While
 * unlocked, PutBlock grows it with zero bytes as needed; once Lock is called, or the array is
 * built locked, the Insert, Remove and Clear overrides throw. That keeps the length fixed while
 * overwriting existing bytes still works.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DORLATIX.Reflash.files.security
{
    /// <summary>
    /// A file image: bytes that may still grow (writes past the end extend it) until Lock(), after
    /// which its extent is fixed and a write past the end throws.
    /// </summary>
    public class ProtectedByteArray : Collection<byte>
    {
        public ProtectedByteArray(int size, bool locked)
            : base(new List<byte>(new byte[size]))
        {
            Locked = locked;
        }

        public bool Locked { get; private set; }

        public void Lock()
        {
            Locked = true;
        }

        public byte[] GetBlock(int offset, int count)
        {
            // The cast holds because the constructor hands the base a List<byte>; CopyTo throws
            // when offset plus count runs past Count.
            var block = new byte[count];
            ((List<byte>)Items).CopyTo(offset, block, 0, count);
            return block;
        }

        public void PutBlock(byte[] data, int offset)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // This pads with zeros up to the index being written. With Count 10, offset 12 and
                // two bytes, indexes 10 to 12 are added, byte 12 is set, then 13 is added and set;
                // bytes 10 and 11 stay zero.
                while (offset + i >= Count)
                    Add(0);
                // The indexer's setter goes through SetItem, which is not overridden, so
                // overwriting works even when locked.
                this[offset + i] = data[i];
            }
        }

        protected override void InsertItem(int index, byte item)
        {
            // Add and Insert both end here, so a locked image cannot grow, including through
            // PutBlock's padding.
            if (Locked)
                throw new InvalidOperationException("The image is locked; its size cannot change.");
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (Locked)
                throw new InvalidOperationException("The image is locked; its size cannot change.");
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            if (Locked)
                throw new InvalidOperationException("The image is locked; its size cannot change.");
            base.ClearItems();
        }
    }
}
