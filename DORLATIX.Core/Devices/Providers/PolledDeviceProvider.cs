/*
 * Looks for units on a System.Threading.Timer that first fires PollInterval ms after construction
 * and then every PollInterval ms, on thread-pool threads. Each tick first drops driverless
 * devices, while removeDriverlessDevices is set, and then calls the subclass's OnTimerCallback.
 */
using System.Linq;
using System.Threading;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider that looks for its units on a timer, every PollInterval milliseconds.
    /// </summary>
    public abstract class PolledDeviceProvider<T> : DeviceProvider<T> where T : Device
    {
        public const int PollInterval = 500;

        private readonly Timer timer;

        protected PolledDeviceProvider()
        {
            timer = new Timer(Poll, null, PollInterval, PollInterval);
        }

        private void Poll(object state)
        {
            if (removeDriverlessDevices)
            {
                T[] driverless;
                // The driverless devices are copied out under the lock so the list is not being
                // enumerated while RemoveDevice changes it.
                lock (devices)
                    driverless = devices.Where(d => d.GetDriver() == null).ToArray();
                foreach (T device in driverless)
                    RemoveDevice(device);
            }
            OnTimerCallback(state);
        }

        protected abstract void OnTimerCallback(object state);
    }
}
