// Stands in for the devices behind the DZX WinUSB library: a unit on the stand-in USB bus.
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

        /// <summary>Work the unit does after answering, so the host is listening for what follows.</summary>
        protected static void Later(Action work)
        {
            Task.Run(() =>
            {
                Thread.Sleep(100);
                work();
            });
        }

        /// <summary>The ECU identity record the units answer with (format 1, then fixed-size ASCII fields); with no vehicle the fields are blank.</summary>
        protected static byte[] VehicleInfo(PV3Vehicle v)
        {
            return BitConverter.GetBytes(1u).Concat(Field(v?.Vin, 20)).Concat(Field(v?.TuneCompat, 20)).Concat(Field(v?.Model, 20))
                .Concat(Field(v?.EcuSerialNumber, 20)).Concat(Field(v?.PatchNumber, 8)).Concat(Field(v?.EcuModel, 11)).ToArray();
        }

        /// <summary>A text as a fixed-size ASCII field, cut or padded with zeros.</summary>
        protected static byte[] Field(string text, int size)
        {
            var field = new byte[size];
            Encoding.ASCII.GetBytes(text ?? "").Take(size).ToArray().CopyTo(field, 0);
            return field;
        }
    }
}
