// Stands in for the DZX WinUSB library's device watcher (DZX.Devices.Watchers), which cannot be had here.
using System;

namespace DZX.Devices.Watchers
{
    /// <summary>
    /// A device interface was removed from the system.
    /// </summary>
    public class DeviceDetachedEventArgs : EventArgs
    {
        public DeviceDetachedEventArgs(string path, Guid interfaceGuid)
        {
            Path = path;
            InterfaceGuid = interfaceGuid;
        }

        public string Path { get; }

        public Guid InterfaceGuid { get; }
    }
}
