using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

namespace DORLATIX.Devices.Drivers
{
    public delegate void RetryMethod();

    /// <summary>What program of the device a driver talks to.</summary>
    public enum DeviceDriverMode
    {
        Original,
        Main,
        Bootloader,
    }

    /// <summary>How much a driver is to be preferred over others of the same device.</summary>
    public enum DeviceDriverPreference
    {
        Normal,
        Preferred,
    }

    /// <summary>
    /// A driver reached through a path that uninstalls itself from its device when it has not been
    /// renewed for ExpirationTime milliseconds (never, by default). Disposed when uninstalled.
    /// </summary>
    public abstract class ExpiringDeviceDriver : IDeviceDriver, IDisposable
    {
        private readonly Timer expiryTimer;
        private int expirationTime = Timeout.Infinite;
        private bool disposed;

        protected ExpiringDeviceDriver(IDevice device, string path)
        {
            Device = device;
            Path = path;
            expiryTimer = new Timer(_ => Device.UninstallDriver(Path));
        }

        public IDevice Device { get; }

        public string Path { get; }

        /// <summary>The driver class's DisplayName attribute, else its class name.</summary>
        public string DisplayName => GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? GetType().Name;

        public DeviceDriverMode DriverMode { get; protected set; }

        public DeviceDriverPreference PreferenceLevel { get; protected set; }

        public int ExpirationTime
        {
            get { return expirationTime; }
            set
            {
                expirationTime = value;
                Renew();
            }
        }

        /// <summary>Starts the expiration time over.</summary>
        public void Renew()
        {
            if (!disposed)
                expiryTimer.Change(expirationTime, Timeout.Infinite);
        }

        /// <summary>Runs the method, running it again while it throws, at most count times in all; the last exception is passed on.</summary>
        protected void Retry(int count, RetryMethod method)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    method();
                    return;
                }
                catch (Exception)
                {
                    if (attempt >= count)
                        throw;
                }
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            expiryTimer.Dispose();
            OnDisposingManaged();
        }

        protected virtual void OnDisposingManaged()
        {
        }
    }
}
