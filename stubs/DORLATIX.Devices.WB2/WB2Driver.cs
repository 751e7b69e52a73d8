// Stands in for the WB2 wideband unit library (DORLATIX.Devices.WB2), which cannot be had here.
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.WB2.Configs;

namespace DORLATIX.Devices.WB2
{
    /// <summary>
    /// The link to a WB2; in the stand-in it is the unit's memory. A blank unit's data file has its
    /// lambda section.
    /// </summary>
    public class WB2Driver : IDeviceDriver
    {
        public WB2Driver()
        {
            DataFile = new DataFile();
            DataFile.AddConfiguration(new LambdaConfig());
        }

        /// <summary>Where the link is opened; the stand-in link has no path.</summary>
        public string Path => null;

        public string DisplayName => GetType().Name;

        internal DataFile DataFile { get; set; }
    }
}
