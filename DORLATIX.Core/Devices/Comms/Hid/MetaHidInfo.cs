namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>What event a HID discovery result reports, and about which device path.</summary>
    public enum EventSource
    {
        /// <summary>The devices present, listed without a change.</summary>
        Enumeration,
        /// <summary>A device arrived; the list is the devices now present.</summary>
        DeviceChange,
        DEVICE_ARRIVAL = DeviceChange,
        /// <summary>A device went away (its last report); the list is the devices still present.</summary>
        HIDReport,
        DEVICE_REMOVAL_COMPLETE = HIDReport,
        Arrival = DeviceChange,
        Current = Enumeration,
        Removal = HIDReport,
    }

    /// <summary>
    /// The entry of a HID discovery result that says what happened: the event and the path of the
    /// device it is about.
    /// </summary>
    public class MetaHidInfo : HidInfo
    {
        public EventSource EventSource { get; set; }

        public string EventSourceDeviceName { get; set; }
    }
}
