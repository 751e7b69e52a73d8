// Stands in for the EFILive FlashScan serial-port unit library (DORLATIX.Devices.ThirdParty.EFILiveFlashScan), which cannot be had here.
using System.Collections.Generic;

namespace DORLATIX.Devices.ThirdParty.EFILiveFlashScan
{
    /// <summary>
    /// The serial link to FlashScan units: the port every connection uses and the texts the units
    /// gave for their string channels.
    /// </summary>
    public static class FlashScanComms
    {
        public static string portName;

        private static readonly Dictionary<string, List<string>> stringsByChannel = new Dictionary<string, List<string>>();

        /// <summary>The texts a string channel's values stand for (value 0 first); empty for an unknown channel.</summary>
        public static List<string> GetStringsForStringChannel(string chanName)
        {
            lock (stringsByChannel)
                return stringsByChannel.TryGetValue(chanName, out List<string> strings) ? new List<string>(strings) : new List<string>();
        }

        internal static void SetStringsForStringChannel(string chanName, IEnumerable<string> strings)
        {
            lock (stringsByChannel)
                stringsByChannel[chanName] = new List<string>(strings);
        }
    }
}
