using DORLATIX.Reflash.definition;
using DORLATIX.Reflash.files.security;

namespace DORLATIX.Reflash.data
{
    /// <summary>
    /// A tune file: its image, the configuration tables kept beside the image, its name, and the
    /// compatibilities that say which definition and checksum it goes with.
    /// </summary>
    public class BaseFile
    {
        public ProtectedByteArray Image { get; set; }

        public ConfigTableCollection ConfigTables { get; set; } = new ConfigTableCollection();

        public string Name { get; set; }

        public string TuneCompatibility { get; set; }

        public string ChecksumCompatibility { get; set; }
    }
}
