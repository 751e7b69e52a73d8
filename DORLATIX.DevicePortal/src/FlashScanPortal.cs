using System.Collections.Generic;

using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.ThirdParty.EFILiveFlashScan;

/// <summary>
/// Utility portal for FlashScan
/// </summary>
namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// A portal for all things FlashScan related.
    /// </summary>
    public static class FlashScanPortal
    {
        /// <summary>
        /// Get the port name.
        /// </summary>
        public static string GetPortName()
        {
            // The port name lives in a static field shared by every FlashScan connection, so this
            // reflects the one value all of them use.
            return FlashScanComms.portName;
        }

        /// <summary>
        /// Set the port name.
        /// </summary>
        /// <param name="portName">Port.</param>
        public static void SetPortName(string portName)
        {
            FlashScanComms.portName = portName;
        }

        /// <summary>
        /// Get the connected state for FlashScan.
        /// </summary>
        /// <param name="id">Device ID</param>
        public static bool GetConnectedState(DeviceID id)
        {
            // A device counts as connected once it has a channel value provider; a null provider
            // means it is attached but not yet talking.
            if ((DeviceService.GetDevice(id) as FlashScanDevice).channelValueProvider != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get all string channels which are enabled.
        /// </summary>
        /// <returns>List of channel IDs</returns>
        public static List<ChannelID> GetStringChannelsEnabled(DeviceID id)
        {
            // Returns null rather than an empty list when there is no provider, so callers must
            // check for null before iterating.
            if ((DeviceService.GetDevice(id) as FlashScanDevice).channelValueProvider != null)
            {
                // The device is looked up a second time here; the provider was already checked as
                // non-null on the line above.
                return (DeviceService.GetDevice(id) as FlashScanDevice).channelValueProvider.GetChannelStringValuesEnabled();
            }
            return null;
        }

        /// <summary>
        /// Return strings associated with string channel.
        /// </summary>
        /// <param name="chanName">Given channel name.</param>
        /// <returns>List of strings</returns>
        public static List<string> GetStringsForStringChannel(string chanName)
        {
            return FlashScanComms.GetStringsForStringChannel(chanName);
        }
    }
}
