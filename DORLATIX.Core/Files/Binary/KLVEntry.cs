using System;
using System.Text;

namespace DORLATIX.Files.Binary
{
    /// <summary>
    /// One key-length-value item: a 16-bit key and its data bytes.
    /// </summary>
    public class KLVEntry
    {
        public KLVEntry(ushort key, byte[] data)
        {
            Key = key;
            Data = data ?? new byte[0];
        }

        /// <summary>The 16-bit key, widened (callers compare it with uint constants).</summary>
        public uint Key { get; }

        public byte[] Data { get; }

        public int GetDataAsInt32()
        {
            return BitConverter.ToInt32(Data, 0);
        }

        /// <summary>The data as UTF-8 text, up to the first NUL.</summary>
        public string GetDataAsString()
        {
            string text = Encoding.UTF8.GetString(Data);
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }
    }
}
