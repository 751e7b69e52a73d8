using System;

namespace DORLATIX.Devices.Updates
{
    /// <summary>
    /// What the auto-updater needs to know of a device kind: the stock code its firmware is listed
    /// under, and how to read a device's present firmware version.
    /// </summary>
    public abstract class AutoUpdateDescriptor
    {
        protected AutoUpdateDescriptor(string xmlStockCode)
        {
            XMLStockCode = xmlStockCode;
        }

        public string XMLStockCode { get; }

        public abstract Version GetDeviceFirmwareVersion(IDevice device);
    }
}
