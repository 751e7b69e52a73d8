using System.Linq;

namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>
    /// A HID device present on the machine: its path and USB vendor and product IDs. The "HID"
    /// discovery results are an array of these, led by a MetaHidInfo saying what happened.
    /// </summary>
    public class HidInfo
    {
        public string Path { get; set; }

        public int VendorId { get; set; }

        public int ProductId { get; set; }

        /// <summary>The MetaHidInfo of a discovery result (an Enumeration one if it has none).</summary>
        public static MetaHidInfo GetMetaHidInfo(HidInfo[] infos)
        {
            return infos?.OfType<MetaHidInfo>().FirstOrDefault() ?? new MetaHidInfo { EventSource = EventSource.Enumeration };
        }
    }
}
