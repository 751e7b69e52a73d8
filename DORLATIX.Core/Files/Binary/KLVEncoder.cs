using System;
using System.IO;

namespace DORLATIX.Files.Binary
{
    /// <summary>
    /// Writes key-length-value items one after another: the key (2 bytes), the data length
    /// (4 bytes), both little-endian, then the data. A KLVDecoder reads them back.
    /// </summary>
    public class KLVEncoder
    {
        private readonly Stream stream;
        private readonly bool closeStream;

        /// <summary>Encodes into memory; GetData returns the bytes.</summary>
        public KLVEncoder(bool closeStream)
            : this(new MemoryStream(), closeStream)
        {
        }

        /// <summary>Encodes into the stream; EndEncoding closes it when closeStream is set.</summary>
        public KLVEncoder(Stream stream, bool closeStream)
        {
            this.stream = stream;
            this.closeStream = closeStream;
        }

        /// <summary>The number of bytes written so far.</summary>
        public int Count { get; private set; }

        public void EncodeNext(KLVEntry entry)
        {
            stream.Write(BitConverter.GetBytes(entry.Key), 0, 2);
            stream.Write(BitConverter.GetBytes(entry.Data.Length), 0, 4);
            stream.Write(entry.Data, 0, entry.Data.Length);
            Count += 6 + entry.Data.Length;
        }

        public void EndEncoding()
        {
            stream.Flush();
            if (closeStream)
                stream.Close();
        }

        /// <summary>The bytes encoded into memory (the encoder made with no stream).</summary>
        public byte[] GetData()
        {
            return ((MemoryStream)stream).ToArray();
        }
    }
}
