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
            timer = new Timer(OnTimerCallback, null, PollInterval, PollInterval);
        }

        protected abstract void OnTimerCallback(object state);
    }
}
