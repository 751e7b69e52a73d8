// Stands in for the EFILive FlashScan serial-port unit library (DORLATIX.Devices.ThirdParty.EFILiveFlashScan), which cannot be had here.
using System.Collections.Generic;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.ThirdParty.EFILiveFlashScan
{
    /// <summary>
    /// The link to one FlashScan unit; in the stand-in it holds what the unit reports: its string
    /// channels by name, each with the texts its values 0, 1, ... stand for.
    /// </summary>
    public class FlashScanDriver : IDeviceDriver
    {
        public FlashScanDriver(IDictionary<string, string[]> stringChannels)
        {
            StringChannels = new Dictionary<string, string[]>(stringChannels);
        }

        /// <summary>The serial port the link was opened on.</summary>
        public string Path { get; } = FlashScanComms.portName;

        public string DisplayName => GetType().Name;

        internal Dictionary<string, string[]> StringChannels { get; }
    }
}
