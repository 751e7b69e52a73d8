using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.ThirdParty.DiabloSportPredator;

/// <summary>
/// Utility portal for Predator
/// </summary>
namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// A portal for all things Predator related.
    /// </summary>
    public static class PredatorPortal
    {
        /// <summary>
        /// Get the name of the port.
        /// </summary>
        /// <returns>The port.</returns>
        public static string GetPortName()
        {
            // The port name lives in a static field shared by every Predator connection.
            return PredatorComms.portName;
        }

        /// <summary>
        /// Set the name of the port.
        /// </summary>
        /// <param name="portName">Port.</param>
        public static void SetPortName(string portName)
        {
            PredatorComms.portName = portName;
        }

        /// <summary>
        /// Get the auto detect state.
        /// </summary>
        public static bool GetAutoDetectState()
        {
            // When auto-detect is on, the port may be found automatically and may not match the
            // stored port name.
            return PredatorProvider.autoDetectPort;
        }

        /// <summary>
        /// Set the auto detect state.
        /// </summary>
        /// <param name="autoDetectEnabled">True or false.</param>
        public static void SetAutoDetectState(bool autoDetectEnabled)
        {
            PredatorProvider.autoDetectPort = (autoDetectEnabled);
        }

        /// <summary>
        /// Get the connected state for Predator.
        /// </summary>
        /// <param name="id">Device ID</param>
        public static bool GetConnectedState(DeviceID id)
        {
            // A device counts as connected once it has a channel value provider.
            if ((DeviceService.GetDevice(id) as PredatorDevice).channelValueProvider != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the device info for a given Predator device.
        /// </summary>
        /// <param name="id">Device ID</param>
        public static IDeviceInfo GetDeviceInfo(DeviceID id)
        {
            // The id must refer to a Predator device; the result of the cast is used without any
            // check.
            return (DeviceService.GetDevice(id) as PredatorDevice).GetInfo();
        }
    }
}
