/*
 * Parses the whole buffer once, in the constructor, into a list of entries. Each entry gets its
 * own copy of its value bytes. Entries then just returns that list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DORLATIX.Files.Binary
{
    /// <summary>
    /// Reads the key-length-value items a KLVEncoder wrote, from offset to the end of the data.
    /// </summary>
    public class KLVDecoder
    {
        public KLVDecoder(byte[] data, int offset)
        {
            var entries = new List<KLVEntry>();
            // Each item needs a 6-byte header: a 2-byte key, then a 4-byte length. Fewer than 6
            // trailing bytes are silently ignored.
            while (offset + 6 <= data.Length)
            {
                ushort key = BitConverter.ToUInt16(data, offset);
                int length = BitConverter.ToInt32(data, offset + 2);
                // A negative length, or one running past the end, throws. For example, 10 bytes
                // with length 5 at offset 0 need 11.
                if (length < 0 || offset + 6 + length > data.Length)
                    throw new InvalidDataException(string.Format("The item with key {0} at {1} runs past the end of the data.", key, offset));
                var value = new byte[length];
                Array.Copy(data, offset + 6, value, 0, length);
                entries.Add(new KLVEntry(key, value));
                offset += 6 + length;
            }
            Entries = entries;
        }

        public IEnumerable<KLVEntry> Entries { get; }
    }
}
