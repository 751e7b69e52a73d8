// Stands in for the devices behind the DZX WinUSB library: a unit on the stand-in USB bus.
using DORLATIX.Devices.Discovery;

namespace DZX.Devices.USB.Units
{
    /// <summary>
    /// A device on the stand-in bus, reached through one open handle at a time. Plugging it in and
    /// taking it out are announced through WinusbNotifier, as Windows announces them to the program.
    /// </summary>
    public abstract class UsbUnit
    {
        private readonly object sync = new object();
        private USBDevice host;
        private string plugged;

        /// <summary>The path of the interface the unit shows in its present mode.</summary>
        protected abstract string CurrentPath { get; }

        public void Plug()
        {
            plugged = CurrentPath;
            USBDevice.Attach(plugged, this);
            WinusbNotifier.Instance.OnDeviceChange(plugged, WinUSBEventType.Arrival);
        }

        public void Unplug()
        {
            string path = plugged;
            if (path == null)
                return;
            plugged = null;
            USBDevice.Remove(path);
            USBDevice handle;
            lock (sync)
            {
                handle = host;
                host = null;
            }
            handle?.Lost();
            WinusbNotifier.Instance.OnDeviceChange(path, WinUSBEventType.Removal);
        }

        internal void Open(USBDevice handle)
        {
            lock (sync)
                host = handle;
        }

        internal void Close(USBDevice handle)
        {
            lock (sync)
            {
                if (host == handle)
                    host = null;
            }
        }

        /// <summary>Sends a packet up to the open handle; with none open it is lost.</summary>
        protected void Send(byte[] packet)
        {
            USBDevice handle;
            lock (sync)
                handle = host;
            handle?.Deliver(packet);
        }

        /// <summary>A packet the host wrote.</summary>
        internal abstract void Receive(byte[] packet);

        internal virtual void Download(byte[] data)
        {
            throw new USBException("The device takes no firmware download in this mode.");
        }

        internal virtual void Detach()
        {
            throw new USBException("The device is not in its bootloader.");
        }
    }
}
