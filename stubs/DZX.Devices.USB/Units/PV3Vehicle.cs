// Stands in for the vehicle a PV3 handheld is plugged into: its ECU's identity, tune image and channels.
using System.Collections.Generic;

namespace DZX.Devices.USB.Units
{
    /// <summary>
    /// The vehicle (ECU) a PV3Unit is connected to.
    /// </summary>
    public class PV3Vehicle
    {
        public string Vin { get; set; } = "";
        public string TuneCompat { get; set; } = "";
        public string ChecksumCompat { get; set; } = "";
        public string Model { get; set; } = "";
        public string EcuSerialNumber { get; set; } = "";
        public string PatchNumber { get; set; } = "";
        public string EcuModel { get; set; } = "";

        /// <summary>The tune in the ECU's flash, and the name of the file it came from.</summary>
        public byte[] EcuImage { get; set; } = new byte[0];
        public string EcuImageName { get; set; } = "";

        /// <summary>The channels the ECU offers.</summary>
        public List<PV3EcuChannel> Channels { get; } = new List<PV3EcuChannel>();
    }

    /// <summary>
    /// One channel an ECU offers; 255 in a unit field means no unit.
    /// </summary>
    public class PV3EcuChannel
    {
        public uint Id { get; set; }
        public string Name { get; set; } = "";
        public byte GenericUnit { get; set; } = 255;
        public byte SpecificUnit { get; set; } = 255;
        public int Precision { get; set; }
        public byte Permission { get; set; }
    }
}
