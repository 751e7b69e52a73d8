using System;
using System.Linq;
using System.Windows.Forms;

using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.PowerVision;
using DORLATIX.Devices.PowerVision.Channels;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;

namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// A portal for all things PowerVisionOG related.
    /// </summary>
    public static class PowerVisionPortal
    {
        /// <summary>
        /// Initialize (subscribe to events necessary) for the PowerVisionPortal.
        /// </summary>
        public static void Init()
        {
            DeviceService.DeviceConnected += DeviceService_DeviceConnected;
            DeviceService.DeviceAttached += DeviceService_DeviceAttached;
            PowerVisionLoggingChanged += PowerVisionPortal_PowerVisionLoggingChanged;
        }

        /// <summary>
        /// Handle the PowerVisionLoggingChanged event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void PowerVisionPortal_PowerVisionLoggingChanged(object sender, PowerVisionLoggingEnabledChangedEventArgs e)
        {
            if (!e.LoggingEnabled && GetDataLoggingAlwaysEnabled())
            {  // Datalogging was closed (likely due to pvog device being detected as attached) so open it again.
                // Re-enabling is posted asynchronously so it runs after the current
                // logging-changed notification finishes, instead of reopening logging from inside
                // the handler that reported it closed.
                Antifreeze.BeginInvoke_Async(new MethodInvoker(delegate
                {
                    try
                    {
                        // Any exception is logged and swallowed, because nothing is waiting on
                        // this queued call to report a failure to.
                        SetDataLoggingState(true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error enabling datalogging for PVOG in PowerVisionPortal.");
                    }
                }));
            }
        }

        /// <summary>
        /// Handle the DeviceService DeviceAttached event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void DeviceService_DeviceAttached(object sender, DeviceEventArgs e)
        {
            // Only PowerVision devices reopen logging on attach, and only while the always-enabled
            // setting is on.
            if (e.ID.Type == (uint)DeviceType.PowerVision && GetDataLoggingAlwaysEnabled())
            {
                // The device can already be gone by the time the attach event is handled, which is
                // why the result is checked for null.
                PowerVisionDevice device = DeviceService.GetDevice<PowerVisionDevice>(e.ID);
                
                if (device != null)
                {
                    try
                    {
                        device.OpenDataLogging();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error enabling datalogging for PVOG in PowerVisionPortal.");
                    }
                }
            }
        }

        /// <summary>
        /// Handle the DeviceService DeviceConnected event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void DeviceService_DeviceConnected(object sender, DeviceEventArgs e)
        {
            // Driver events are hooked on connect rather than on attach, so logging changes are
            // reported only for connected devices.
            Device device = DeviceService.GetDevice(e.ID);
            PowerVisionDevice pvogDevice = device as PowerVisionDevice;
            if (pvogDevice != null)
            {
                PVOGDriver driver = pvogDevice.GetDriver() as PVOGDriver;
                if (driver != null)
                {
                    // These handlers are added on every connect and never removed here, so
                    // connecting the same driver again would subscribe it twice.
                    driver.LoggingChanged += Driver_LoggingChanged;
                    driver.ExitDataloggerButtonPressed += Driver_ExitDataloggerButtonPressed;
                }
            }
        }

        /// <summary>
        /// Handle the Driver ExitDataloggerButtonPressed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void Driver_ExitDataloggerButtonPressed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handle the Driver LoggingChanged event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void Driver_LoggingChanged(object sender, PowerVisionLoggingEnabledChangedEventArgs e)
        {
            // Driver logging changes are forwarded through the portal event so that subscribers
            // need not track each driver themselves.
            PowerVisionLoggingChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Event that is raised when PVOG device logging is changed.
        /// </summary>
        public static event PowerVisionLoggingEnabledChangedHandler PowerVisionLoggingChanged;

        /// <summary>
        /// Event that is raised when the always enabled value is changed.
        /// </summary>
        public static event EventHandler LoggingAlwaysEnabledChanged
        {
            add
            {
                // Subscriptions are passed straight through to the provider's static event, so
                // this portal holds no subscriber list of its own.
                PowerVisionChannelValueProvider.PowerVisionLoggingAlwaysEnabledChanged += value;
            }
            remove
            {
                PowerVisionChannelValueProvider.PowerVisionLoggingAlwaysEnabledChanged -= value;
            }
        }

        /// <summary>
        /// Set the enabled state on data logging.
        /// </summary>
        /// <param name="connected">True / False.</param>
        public static void SetDataLoggingState(bool connected)
        {
            // Only the first attached PowerVision device is affected; if none is attached the call
            // does nothing.
            PowerVisionDevice device = DeviceService.GetAttachedDevices<PowerVisionDevice>().FirstOrDefault();

            if (device != null)
            {
                if (connected)
                {
                    device.OpenDataLogging();
                }
                else
                {
                    // Turning logging off also disconnects the device; this close, in turn, can
                    // raise the logging-changed event that reopens logging when always-enabled is
                    // on.
                    device.CloseDataLogging();
                    device.Disconnect();
                }
            }
        }

        /// <summary>
        /// Get the enabled state of data logging.
        /// </summary>
        /// <returns>True / False.</returns>
        public static bool GetDataLoggingState()
        {
            PowerVisionDevice device = DeviceService.GetAttachedDevice<PowerVisionDevice>();

            // Reports false when no device is attached instead of failing.
            return device == null ? false : device.IsLoggingActive();
        }

        /// <summary>
        /// Set the enabled state of always active data logging.
        /// </summary>
        /// <param name="connectAlwaysEnabled">True / False.</param>
        public static void SetDataLoggingAlwaysEnabled(bool connectAlwaysEnabled)
        {
            PowerVisionChannelValueProvider.SetDataLoggingAlwaysEnabled(connectAlwaysEnabled);
        }

        /// <summary>
        /// Get the enabled state of always active data logging.
        /// </summary>
        /// <returns>True / False.</returns>
        public static bool GetDataLoggingAlwaysEnabled()
        {
            return PowerVisionChannelValueProvider.GetDataLoggingAlwaysEnabled();
        }
    }
}
