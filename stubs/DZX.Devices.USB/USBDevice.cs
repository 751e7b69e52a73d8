// Stands in for the DZX WinUSB library (DZX.Devices.USB), which cannot be had here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DZX.Devices.USB.Units;
using DZX.Devices.Watchers;

namespace DZX.Devices.USB
{
    /// <summary>
    /// A handle to one WinUSB device. In the stand-in the devices are the units plugged into the
    /// stand-in bus (see Units.UsbUnit); what is written goes to the unit, what it sends waits here to be read.
    /// </summary>
    public class USBDevice : IDisposable
    {
        /// <summary>The WinUSB device interface class the units are found under.</summary>
        public static readonly Guid DefaultInterfaceGuid = new Guid("0b7a1f44-6c6e-4a4f-9d3e-5a2f3c1e8b10");

        private static readonly Dictionary<string, UsbUnit> attached = new Dictionary<string, UsbUnit>(StringComparer.OrdinalIgnoreCase);
        private readonly BlockingCollection<USBMessage> received = new BlockingCollection<USBMessage>();
        private UsbUnit unit;
        private string path;

        public event EventHandler ConnectedChanged;

        public bool Connected { get; private set; }

        /// <summary>The paths of the device interfaces present.</summary>
        public static string[] GetAttached()
        {
            lock (attached)
                return attached.Keys.ToArray();
        }

        internal static void Attach(string path, UsbUnit unit)
        {
            lock (attached)
                attached[path] = unit;
        }

        internal static void Remove(string path)
        {
            lock (attached)
                attached.Remove(path);
        }

        public void Connect(string path)
        {
            lock (attached)
            {
                if (!attached.TryGetValue(path, out unit))
                    throw new USBException("No device at " + path);
            }
            this.path = path;
            unit.Open(this);
            SetConnected(true);
        }

        public void Write(byte[] data, int timeout)
        {
            Unit().Receive(data);
        }

        /// <summary>The next packet from the device, or null when none came within the timeout.</summary>
        public USBMessage ReadMessage(int timeout)
        {
            Unit();
            return received.TryTake(out USBMessage message, timeout) ? message : null;
        }

        /// <summary>Downloads a firmware file to a unit in its bootloader.</summary>
        public void Download(byte[] data)
        {
            Unit().Download(data);
        }

        /// <summary>Tells a unit in its bootloader to leave it and start its application.</summary>
        public void Detach()
        {
            Unit().Detach();
        }

        public void Disconnect()
        {
            UsbUnit current = unit;
            if (current == null)
                return;
            unit = null;
            current.Close(this);
            SetConnected(false);
        }

        /// <summary>The watcher's notice that an interface went away: closes this handle when it is that interface's.</summary>
        public void mNotifer_DeviceDetached(object sender, DeviceDetachedEventArgs e)
        {
            if (unit != null && string.Equals(path, e.Path, StringComparison.OrdinalIgnoreCase))
                Disconnect();
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>A packet the unit sends up.</summary>
        internal void Deliver(byte[] packet)
        {
            received.Add(new USBMessage(packet, DateTime.Now));
        }

        /// <summary>The unit left the bus (unplugged or restarted).</summary>
        internal void Lost()
        {
            unit = null;
            SetConnected(false);
        }

        private UsbUnit Unit()
        {
            return unit ?? throw new USBException("The device is not connected.");
        }

        private void SetConnected(bool value)
        {
            if (Connected == value)
                return;
            Connected = value;
            ConnectedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
