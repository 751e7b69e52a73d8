using System.IO;

namespace DORLATIX.Devices.DFU
{
    /// <summary>
    /// A device firmware update (DFU) file, as it is handed to a device's bootloader.
    /// </summary>
    public class DFUFile
    {
        private readonly byte[] contents;

        public DFUFile(byte[] contents)
        {
            this.contents = contents;
        }

        /// <summary>Writes the whole file to the stream.</summary>
        public void ToBinaryStream(Stream stream)
        {
            stream.Write(contents, 0, contents.Length);
        }
    }
}
